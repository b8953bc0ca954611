/*
 * Drives a player who walks a grid one unit at a time and turns in 90 degree steps. Each frame
 * Update casts rays forward, back, left and right to measure walls, reads keys and mouse swipes or
 * taps, and turns them into step, turn, turn-around or jump requests. The move methods set
 * start/end positions or startAngle/endAngle and clear canMove. Update then advances goTime from 0
 * to 1 to animate the move, and sets canMove again when it finishes. Health is loaded from and
 * saved to PlayerPrefs, and damage, freezing, death, revive and teleport arrive as messages from
 * other objects.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

[System.Serializable]

public class playerControls : MonoBehaviour
{
    
    /// <summary>
    /// Multiplies the rate goTime grows, so at 4 a step or turn takes 0.25 s at full speed, and a
    /// jump, which uses speed/2, takes 0.5 s.
    /// </summary>
    public float speed = 4.0f;
    public AudioClip footStep;
    public GameObject weaponsPos;
    public AudioSource playerSound;
    public AudioClip startSound;
    public AudioClip hurtSound;
    public AudioClip deathSound;
    public AudioClip reverseDeathSound;
	public AudioClip exitSound;
    public AudioClip jumpSound;
    public GameObject mapIcon;
    public GameObject cam;
    /// <summary>
    /// Object whose cornerCheck component is asked, through checkLeft and checkRight, whether a
    /// side opening lies just ahead when a turn is requested.
    /// </summary>
    public GameObject cornerCheck;

    /// <summary>
    /// When true, Start enables control at once; otherwise canControl stays false until startMoving
    /// is received.
    /// </summary>
    public bool canStart;
    /// <summary>
    /// Heading 1 to 4, giving yaw 90, 180, 270 and 360; moveForward steps +x, -z, -x and +z for
    /// these. Right turns add one and left turns subtract one, with wraparound.
    /// </summary>
    public int dir = 4;

    public GameObject frozenSprite;
    public GameObject crackSprite;
    public Text frozenText;
    public AudioClip freezeTap;
    public AudioClip freezeBreak;

    /// <summary>
    /// Current hit points, written to PlayerPrefs "currentHealth" and sent to uiManager on every
    /// change; origHealth is the maximum worked out in Start and is used as the cap and the revive
    /// value.
    /// </summary>
    private int health = 3;
    private int origHealth;

    /// <summary>
    /// Endpoints of the current step. Only x and z are interpolated, so the y part of end has no
    /// effect.
    /// </summary>
    private Vector3 start;
    private Vector3 end;
    /// <summary>
    /// Target of a step cut short by a turn-around, used by moveForward to resume it; the zero
    /// vector means nothing is stored.
    /// </summary>
    private Vector3 oldEnd = Vector3.zero;

    /// <summary>
    /// Yaw endpoints interpolated during a turn.
    /// </summary>
    private Vector3 startAngle;
    private Vector3 endAngle;

    /// <summary>
    /// Screen-pixel positions of a mouse press and of the latest drag point, compared in endTouch.
    /// </summary>
    private Vector2 startTouchPos;
    private Vector2 endTouchPos;

    private RaycastHit hit;
    private RaycastHit hitBack;
    private RaycastHit hitLeft;
    private RaycastHit hitRight;

    /// <summary>
    /// Wall distances from the last ray that hit something; front and back fall back to 2 when the
    /// hit is not a blocking tag.
    /// </summary>
    private float backDist;
    private float frontDist;
    private float leftDist;
    private float rightDist;

    /// <summary>
    /// True when no step or turn is animating. The move methods clear it, and Update sets it again
    /// once goTime reaches 1.
    /// </summary>
    private bool canMove = true;
    private bool isTurning;
    /// <summary>
    /// Pending turn requests, taken up by Update when the player is idle and aligned; resetCall
    /// drops them after 1.25 s.
    /// </summary>
    private bool calledLeft;
    private bool calledRight;
    /// <summary>
    /// Master input gate, cleared during death and teleport.
    /// </summary>
    private bool canControl;

    /// <summary>
    /// Set by startPlayer; until then Update only waits for the starting tap or Space.
    /// </summary>
    private bool firstTap;
    private bool invincible;
    /// <summary>
    /// Progress 0 to 1 of the current animation; oldGoTime keeps the progress of a step cut short
    /// by moveBackward.
    /// </summary>
    private float goTime;
    private float oldGoTime;
    /// <summary>
    /// Resting local height of the weapons holder, the base for the weapon bob.
    /// </summary>
    private float origWeaponPos;

    private weaponsManager weaponsScript;

    /// <summary>
    /// A side counts as open when its ray reaches beyond 1.5 or hits a Door or InvisibleWall; a ray
    /// that hits nothing leaves the side closed.
    /// </summary>
    private bool canLeft;
    private bool canRight;

    /// <summary>
    /// Whether the current animation moves the position as well as turning.
    /// </summary>
    private bool movingForward;

    /// <summary>
    /// Set by stopForBomb. It pauses the animation and makes the next touch release or Space press
    /// only clear itself.
    /// </summary>
    private bool bombStop;
    private bool canHurt;
    /// <summary>
    /// Seconds the mouse button has been held; doTap fires the weapon only for presses shorter than
    /// 0.2 s.
    /// </summary>
    private bool isTouching;
    private float touchCount;
    /// <summary>
    /// slowPlayer sets slowGoTime to 0, and slowSpeed then climbs from 0.5 back to 1 over 0.5 s;
    /// starting at 1 means full speed.
    /// </summary>
    private float slowGoTime = 1;
    private float slowSpeed;

    /// <summary>
    /// True while a jump is in progress; lastJumpPos is the height at take-off, and the arc is
    /// measured from it.
    /// </summary>
    private bool canJump;
    private float jumpTime;
    private float lastJumpPos;

    private float hammerSpeed = 1; //this increments while on hammer invincibility

    /// <summary>
    /// While true, Update skips movement and counts taps toward breaking free.
    /// </summary>
    private bool frozen;
    private bool canBob = true;

    private int freezeCount;

    private bool autoCall;
    private bool doingBackward;
	private bool usingPad;

    /// <summary>
    /// Keyboard input gate; Update clears it whenever timeScale drops below 0.5, and enableTap sets
    /// it again.
    /// </summary>
    private bool canTap = true;
    /// <summary>
    /// Set by stopPlayer and cleared by resumePlayer; while set, the animation is held.
    /// </summary>
    private bool holding;

    void Start()
    {
        if(canStart){
            canControl = true;
        }

        // Map the heading to a yaw; dir 4 uses 360 instead of 0 so that interpolating a right turn
        // from dir 3 goes 270 to 360, not the long way from 270 down to 0.
        if(dir == 1){
            startAngle = new Vector3(0, 90, 0);
        }
        if(dir == 2){
            startAngle = new Vector3(0, 180, 0);
        }
        if(dir == 3){
            startAngle =  new Vector3(0, 270, 0);
        }
        if(dir == 4){
            startAngle = new Vector3(0, 360, 0);
        }

        transform.eulerAngles = startAngle;
        start = transform.position;
        end = transform.position;

        // Reread from the transform so the turn endpoints match the angles the transform reports.
        startAngle = transform.eulerAngles;
        endAngle = transform.eulerAngles;

        weaponsScript = GetComponent<weaponsManager>();
        origWeaponPos = weaponsPos.transform.localPosition.y;

        // GetInt returns 0 for a missing key. endure2 takes precedence: endure1 alone gives 4,
        // endure2 with or without endure1 gives 5, and neither gives 3.
        int currentHealth = PlayerPrefs.GetInt("currentHealth");
        int endureOne = PlayerPrefs.GetInt("endure1");
        int endureTwo = PlayerPrefs.GetInt("endure2");
        int totalHealth = 0;

        if(endureOne <= 0 && endureTwo <= 0){
            totalHealth = 3;
            Debug.Log("SET TOTAL HEALTH TO 3");
        }else{
            if(endureOne > 0){
                totalHealth = 4;
                Debug.Log("SET TOTAL HEALTH TO 4");
            }
            if(endureTwo > 0){
                totalHealth = 5;
                Debug.Log("SET TOTAL HEALTH TO 5");
            }
        }

        Debug.Log("CURRENT HEALTH: " + currentHealth);

        origHealth = totalHealth;

        // A saved value of 0 or less, meaning a fresh run or a death, refills health; otherwise it
        // is clamped, so a saved 5 with no endure perks becomes 3.
        if(currentHealth <= 0){
            currentHealth = totalHealth;
            health = totalHealth;
        }else{
            health = currentHealth;
            health = Mathf.Clamp(health, 0, totalHealth);
        }

        PlayerPrefs.SetInt("currentHealth", health);

        GameObject uiManager = GameObject.Find("uiManager");
        if(uiManager){
            uiManager.SendMessage("healthTotal", totalHealth);
            uiManager.SendMessage("updateHealth", health);
        }

		// canHurt starts false, so the player can't be damaged until this 0.5 s delay ends.
		StartCoroutine(resetHurt());

        // Reset the per-run counters.
        PlayerPrefs.SetInt("crystalsFound", 0);     

        PlayerPrefs.SetInt("familySaved", 0);

        PlayerPrefs.SetInt("enemiesKilled", 0);

        PlayerPrefs.SetFloat("dungeonTime", 0);

        // Option value 0 enables the head bob; any other value disables it.
        int getHeadbob =  PlayerPrefs.GetInt("headbobOption");
        if(getHeadbob == 0){
            canBob = true;
        }else{
            canBob = false;
        }
    }

    void Update()
    {

        // A slowed or paused timeScale disables keyboard commands; this method never turns them
        // back on.
        if(Time.timeScale >= 0.5f){

        }else{
            canTap = false;
        }
                    
		if(Input.GetKeyDown(KeyCode.Escape)){     
			Application.LoadLevel("menu");
		}

        if(isTouching){
            touchCount = touchCount + (Time.deltaTime);
        }

        // Movement and input run only after control is granted and the first tap is made, and not
        // while frozen.
        if(canControl && firstTap && !frozen){
            // Because && binds tighter than ||, the trigger test applies only to Event hits;
            // Terrain, Door and InvisibleWall block even as triggers. If the ray misses, frontDist
            // keeps its previous value.
            if(Physics.Raycast(transform.position, transform.forward, out hit)){
                if(hit.collider.tag == "Terrain" || hit.collider.tag == "Door" || hit.collider.tag == "InvisibleWall" || hit.collider.tag == "Event" && !hit.collider.isTrigger){
                    // Coming within 2 units of exitManager sends it unlockMap.
                    if(hit.collider.transform.name == "exitManager"){
                        if(!(hit.distance >= 2)){
                            hit.transform.SendMessage("unlockMap");                               
                        }

                    }
                    frontDist = hit.distance;
                }else{
                    // A non-blocking hit is treated as 2 units, which is enough for the forward
                    // step check (over 1.15) to pass.
                    frontDist = 2;
                }


                // A chest closer than 1 unit is triggered automatically, without a tap.
                if(hit.collider.tag == "Door" || hit.collider.tag == "Event"){
                    if(hit.collider.name == "chest"){
                        if(!(hit.distance >= 1)){
                            autoCall = true;
                            hit.transform.SendMessage("autoCallEvent", SendMessageOptions.DontRequireReceiver);
                        }
                    }
                }else{
                    autoCall = false;
                }
            }
            if(Physics.Raycast(transform.position, transform.forward * -1, out hitBack)){
                if(hitBack.collider.tag == "Terrain" || hitBack.collider.tag == "Door" || hitBack.collider.tag == "InvisibleWall" || hitBack.collider.tag == "Event" && !hitBack.collider.isTrigger){
                    backDist = hitBack.distance;
                }else{
                    backDist = 2;
                }
            }

            if(Physics.Raycast(transform.position, -transform.right, out hitLeft)){
                leftDist = hitLeft.distance;
                if(hitLeft.distance > 1.5 || hitLeft.transform.tag == "Door" || hitLeft.collider.tag == "InvisibleWall"){
                    canLeft = true;
                }else{
                    canLeft = false;
                }
            }else{
                canLeft = false;
            }

            if(Physics.Raycast(transform.position, transform.right, out hitRight)){
                rightDist = hitRight.distance;
                if(hitRight.distance > 1.5 || hitRight.transform.tag == "Door" || hitRight.collider.tag == "InvisibleWall"){
                    canRight = true;   
                }else{
                    canRight = false;
                }
            }else{
                canRight = false;
            }

            // s acts on key release; a, d and w act on key press.
            if(canTap){
                if(Input.GetKeyUp("s")){

                    moveBackward();

                }

                if(Input.GetKeyDown("a")){

                    callLeft();

                }

                if(Input.GetKeyDown("d")){

                    callRight();

                }

                if(Input.GetKeyDown("w")){          

                    callJump();

                }

                // A pending bomb stop swallows this Space press and does not tap.
                if(Input.GetKeyDown(KeyCode.Space)){
                    if(!bombStop){

                        doTap();

                    }else{
                        bombStop = false;
                        isTouching = false;
                        touchCount = 0;
                    }
                }
            }

            // Mouse tracking is skipped while the game is paused.
            if(Time.timeScale > 0){
                if(Input.GetMouseButtonDown(0)){
                    //start touch
                    startTouch();
                }

                if(Input.GetMouseButton(0)){
                    //keep updating end touch pos when touching the screen
                    endTouchPos = Input.mousePosition;
                }

                if(Input.GetMouseButtonUp(0)){
                    //end touch
                    endTouch();
                }
            }

            // A left request is tried when the way ahead is blocked (under 1.5), cornerCheck
            // reports an opening or the left ray is open. It runs only on whole-number x and z,
            // unless blocked ahead. An opening with a clear front steps and turns at once, because
            // moveLeft resets goTime and sets isTurning after moveForward has set the step. With
            // both sides closed the player turns around. Right after a turn-around, a request
            // instead resumes walking.
            if(calledLeft && canMove){
                if(!doingBackward){
                    bool getOpen = cornerCheck.GetComponent<cornerCheck>().checkLeft();
                    if(frontDist < 1.5f || getOpen || canLeft){
                        if(frontDist < 1.5f){
                            getOpen = false;
                        }
                        // Exact whole positions are reachable because Mathf.Lerp clamps t, so a
                        // finished step lands exactly on end.
                        if((transform.position.x % 1 == 0 && transform.position.z % 1 == 0) || frontDist < 1.5f){
                            if(getOpen && frontDist > 1.5f){
                                moveForward();
                                moveLeft();
                            }else if(!canLeft && !canRight){
                                moveBackward();
                            }else{
                                moveLeft();
                            }
                        }
                    }
                }else{
                    doingBackward = false;
                    moveForward();
                }
            }

            // Same decision as for left, using checkRight and moveRight.
            if(calledRight && canMove){
                if(!doingBackward){
                    bool getOpen = cornerCheck.GetComponent<cornerCheck>().checkRight();
                    if(frontDist < 1.5f || getOpen || canRight){
                        if(frontDist < 1.5f){
                            getOpen = false;
                        }
                        if((transform.position.x % 1 == 0 && transform.position.z % 1 == 0) || frontDist < 1.5f){
                            if(getOpen && frontDist > 1.5f){
                                moveForward();
                                moveRight();
                            }else if(!canLeft && !canRight){
                                moveBackward();
                            }else{
                                moveRight();
                            }
                        }
                    }
                }else{
                    doingBackward = false;
                    moveForward();
                }
            }

            // The player keeps stepping forward whenever idle and the wall ahead is farther than
            // 1.15.
            if(canMove == true){
                if(frontDist > 1.15f){
                    moveForward();
                }
            }
            slowGoTime = slowGoTime + Time.deltaTime*2;
            slowSpeed = Mathf.Lerp(0.5f, 1.0f, slowGoTime);

            // The animation advances only while a move is in progress and it is not paused by a
            // bomb or by stopPlayer.
            if(!canMove && !bombStop && !holding){
                goTime = goTime + Time.deltaTime*speed* slowSpeed * hammerSpeed;

                if(!canJump){
                    if(canBob){
                        // Sets absolute height to sin(goTime·π)/12, peaking at 1/12 halfway
                        // through the step. The weapon bobs the opposite way at half that
                        // amplitude; during a jump it follows jumpTime instead.
                        float lerpYPos = Mathf.Sin(goTime * Mathf.PI) / 12;
                        Vector3 addYPos = transform.position;
                        addYPos.y = lerpYPos;
                        transform.position = addYPos;
                    }

                    float lerpYWeap = origWeaponPos + (Mathf.Sin(-goTime * Mathf.PI) / 24);
                    Vector3 weapYPos = weaponsPos.transform.localPosition;
                    weapYPos.y = lerpYWeap;
                    weaponsPos.transform.localPosition = weapYPos;
                }else{
                    float lerpYWeap = origWeaponPos + (Mathf.Sin(-jumpTime * Mathf.PI) / 24);
                    Vector3 weapYPos = weaponsPos.transform.localPosition;
                    weapYPos.y = lerpYWeap;
                    weaponsPos.transform.localPosition = weapYPos;
                }

                if(movingForward){
                    float xPos = Mathf.Lerp(start.x, end.x, goTime);
                    Vector3 newX = transform.position;
                    newX.x = xPos;
                    transform.position = newX;

                    float zPos = Mathf.Lerp(start.z, end.z, goTime);
                    Vector3 newZ = transform.position;
                    newZ.z = zPos;
                    transform.position = newZ;
                }

                if(isTurning){
                    transform.eulerAngles = Vector3.Lerp(startAngle, endAngle, goTime);
                }

                // goTime may pass 1 by a frame's worth; interpolation clamps, and checkDown runs
                // on arrival at each cell.
                if(goTime >= 1){
                    movingForward = false;
                    isTurning = false;
                    canMove = true;

                    checkDown();
                }
            }

            // Jump height is lastJumpPos + sin(jumpTime·π)/2, peaking 0.5 above take-off at
            // jumpTime 0.5. It runs separately from the step animation.
            if(canJump){
                jumpTime = jumpTime + Time.deltaTime*speed/2;
                float lerpYPos = lastJumpPos + (Mathf.Sin(jumpTime * Mathf.PI) / 2);
                Vector3 addYPos = transform.position;
                addYPos.y = lerpYPos;
                transform.position = addYPos;

                if(jumpTime >= 1){
                    jumpTime = 0;
                    canJump = false;
                }
            }
        }else{
            // Before the first tap, releasing the mouse button or Space starts play.
            if(canControl && !frozen){
                if(Input.GetMouseButtonUp(0) || Input.GetKeyUp(KeyCode.Space)){
                    startPlayer();
                }
            }

            if(frozen){
                if(Input.GetMouseButtonDown(0) || Input.GetKeyUp(KeyCode.Space)){
                    freezeCount = freezeCount + 1;
                    crackSprite.SendMessage("addCrack", SendMessageOptions.DontRequireReceiver);
                    BroadcastMessage("doCameraShake", 0.15f, SendMessageOptions.DontRequireReceiver);

                    GetComponent<AudioSource>().PlayOneShot(freezeTap);

                    // Five taps break the ice early; otherwise freezeHit breaks it after about 5
                    // s.
                    if(freezeCount >= 5){
                        stopFrozen();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Casts straight down, and if the surface is tagged Ground, broadcasts activateMap through its
    /// parent's hierarchy; Ground objects are expected to have a parent.
    /// </summary>
    public void checkDown()
    {
        RaycastHit downHit = new RaycastHit();
        if(Physics.Raycast(transform.position, -transform.up, out downHit)){
            if(downHit.transform.tag == "Ground"){
                downHit.transform.parent.transform.BroadcastMessage("activateMap", SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    void slowPlayer()
    {
        slowGoTime = 0;
    }

    /// <summary>
    /// Sets firstTap, which switches Update from waiting to active play, then alerts the music,
    /// maze and UI objects and marks the current cell.
    /// </summary>
    void startPlayer()
    {
        firstTap = true;
        GetComponent<AudioSource>().PlayOneShot(startSound);

        GameObject getMusic = GameObject.Find("musicManager");
        if(getMusic){
            getMusic.SendMessage("startNewGameSong");
        }

        mapIcon.SetActive(true);
        checkDown();

        GameObject getMazeManager = GameObject.Find("mazeManager");
        if(getMazeManager){
            getMazeManager.BroadcastMessage("startControl", SendMessageOptions.DontRequireReceiver);
        }

        GameObject getUIManager = GameObject.Find("uiManager");
        if(getUIManager){
            getUIManager.SendMessage("checkTotalCrystals");
        }
    }

    IEnumerator enableTap()
    {
        yield return new WaitForSeconds(0.1f);

        Debug.Log("tap enabled");
        canTap = true;
    }

    void startTouch()
    {
        if(!frozen){
            startTouchPos = Input.mousePosition;

            isTouching = true;
        }
    }

    /// <summary>
    /// Positive touchLeft means the finger moved left; positive touchUp means it moved down, since
    /// mouse y increases upward. Priority is jump, then left, right and back, and doMove lets only
    /// the first match act.
    /// </summary>
    void endTouch()
    {
        bool isOkDefault = false;
        float tapLimit = 50;

        if(!frozen){
            float touchLeft = startTouchPos.x - endTouchPos.x;
            float touchUp = startTouchPos.y - endTouchPos.y;

            float touchHoriz;
            float touchVert;

            float touchDistance = Vector2.Distance(startTouchPos, endTouchPos);

            if(touchLeft >= 0){
                touchHoriz = touchLeft;
            }else{
                touchHoriz = touchLeft * -1;
            }

            if(touchUp >= 0){
                touchVert = touchUp;
            }else{
                touchVert = touchUp * -1;
            }
            // Presses that start or end in the top tenth of the screen are ignored; with integer
            // division a 1080 px screen gives 108·9 = 972 px as the limit.
            if(endTouchPos.y < Screen.height / 10 * 9 && startTouchPos.y < Screen.height / 10 * 9 || isOkDefault){
                // A drag over 50 px is a swipe, and one under 20 px that ends above the bottom
                // tenth is a tap; 20 to 50 px does nothing.
                if(touchDistance > tapLimit){
                    bool doMove = true;

                    //JUMP FIRST
                    if(touchUp < 0 && touchVert > (touchHoriz / 3 * 2)){
                        callJump();
                        doMove = false;
                    }

                    //THEN LEFT
                    if(touchLeft > 0 && touchHoriz > touchVert){
                        if(doMove){
                            callLeft();
                            doMove = false;
                        }
                    }

                    //THEN RIGHT
                    if(touchLeft < 0 && touchHoriz > touchVert){
                        if(doMove){
                            callRight();
                            doMove = false;
                        }
                    }

                    //THEN BACK
                    if(touchUp > 0 && touchUp > touchHoriz){
                        if(doMove){
                            moveBackward();
                        }
                    }
                }else if(touchDistance < 20 && endTouchPos.y > Screen.height / 10 && !bombStop && !isOkDefault){
                    doTap();           
                }
            }

            // Clears any bomb stop and the hold timer after every release, whether or not it
            // acted.
            bombStop = false;
            isTouching = false;
            touchCount = 0;
        }
    }

    /// <summary>
    /// An Event or Door within 2.5 units receives callEvent. Otherwise a press under 0.2 s fires
    /// the weapon; a forward ray that hits nothing does neither.
    /// </summary>
    void doTap(){
        if(Time.timeScale > 0){
            RaycastHit tapHit = new RaycastHit();

            if(Physics.Raycast(transform.position, transform.forward, out tapHit)){
                Debug.Log("Tap hit: " + tapHit.transform.name);
                Debug.Log("Tap tag: " + tapHit.transform.tag);
                if(tapHit.transform.tag == "Event" || tapHit.transform.tag == "Door"){
                    if(tapHit.distance < 2.5f){
                        tapHit.transform.SendMessage("callEvent", SendMessageOptions.DontRequireReceiver);
                    }else if(touchCount < 0.2f){
                        weaponsScript.callEvent();
                    }
                }else if(touchCount < 0.2f){
                    weaponsScript.callEvent();
                }
            }       
        }
    }

    /// <summary>
    /// Ignored mid-turn; otherwise records a left request that lasts up to 1.25 s and starts the
    /// scrape feedback.
    /// </summary>
    void callLeft()
    {
        if(!isTurning){
            BroadcastMessage("scrapeLeft", SendMessageOptions.DontRequireReceiver);

            calledLeft = true;
            calledRight = false;

            StartCoroutine(resetCall());
        }
    }

    void callRight()
    {
        if(!isTurning){
            BroadcastMessage("scrapeRight", SendMessageOptions.DontRequireReceiver);

            calledRight = true;
            calledLeft = false;

            StartCoroutine(resetCall());
        }
    }

    /// <summary>
    /// Polls once per frame. It ends quietly if a turn has consumed the request, and after 1.25 s
    /// cancels the scrape and drops it.
    /// </summary>
    IEnumerator resetCall()
    {
        bool doReset = true;
        float resetCounter = 0;

        while(doReset){

            resetCounter = resetCounter + Time.deltaTime;

            if(calledLeft == false && calledRight == false){
                yield break;
            }

            if(resetCounter > 1.25f){
                doReset = false;
            }

            yield return new WaitForEndOfFrame();
        }
        BroadcastMessage("cancelScrape", SendMessageOptions.DontRequireReceiver);
        calledLeft = false;
        calledRight = false;      
    }

    /// <summary>
    /// Acts only when idle. After a turn-around it rebuilds the cut-short step reversed: on a step
    /// from z=0 to 1 cut at 0.3 and heading back, start becomes 1, end becomes 0 and goTime becomes
    /// 0.7, so interpolation resumes at z=0.3.
    /// </summary>
    void moveForward()
    {
        if(canMove){
            doingBackward = false;
            movingForward = true;

            if(oldEnd != Vector3.zero){
                start = end;
                end = oldEnd;
                oldEnd = Vector3.zero;

                // If the earlier step had already finished, this becomes an ordinary full step
                // from its target.
                if(oldGoTime < 1){
                    goTime = 1 - oldGoTime;
                }else{
                    goTime = 0;
                }
            }else{
                start = transform.position;
                end = transform.position;

                goTime = 0;
            }

            // No footstep sound while airborne.
            if(!canJump){
                StartCoroutine(playStep());
            }
        
            canMove = false;
            if(dir == 1){
                end = end + new Vector3(1, transform.position.y, 0);
            }
            if(dir == 2){
                end = end + new Vector3(0, transform.position.y, -1);
            }
            if(dir == 3){
                end = end + new Vector3(-1, transform.position.y, 0);          
            }
            if(dir == 4){
                end = end + new Vector3(0, transform.position.y, 1);    
            }
        }
    }

    /// <summary>
    /// Needs more than 1 unit behind and no turn in progress. It rotates 180 degrees in place
    /// without moving, and keeps the old target and progress for moveForward.
    /// </summary>
    void moveBackward()
    {
        if(backDist > 1 && !isTurning){
            BroadcastMessage("cancelScrape", SendMessageOptions.DontRequireReceiver);

            movingForward = false;
            canMove = false;
            isTurning = true;
            doingBackward = true;

            oldEnd = end;
            oldGoTime = goTime;
            goTime = 0;

            if(dir == 1){
                startAngle = new Vector3(0, 90, 0);
            }
            if(dir == 2){
                startAngle = new Vector3(0, 180, 0);
            }
            if(dir == 3){
                startAngle = new Vector3(0, 270, 0);
            }
            if(dir == 4){
                startAngle = new Vector3(0, 360, 0);
            }
            endAngle = startAngle;

            // A right request turns clockwise, +180; otherwise the turn is counterclockwise, -180.
            if(calledRight){
                endAngle = endAngle - new Vector3(0, -180, 0);
            }else{
                endAngle = endAngle + new Vector3(0, -180, 0);
            }

            calledLeft = false;
            calledRight = false;

            // Reverses the heading: 1↔3 and 2↔4, with 2 - 2 = 0 wrapping to 4.
            dir = dir - 2;
            if(dir <= 0){
                dir = dir + 4;
            }
        }
    }

    void callJump()
    {
        // A second jump can't start until the current one lands.
        if(!canJump){
            GetComponent<AudioSource>().PlayOneShot(jumpSound);

            canJump = true;
            jumpTime = 0;

            lastJumpPos = transform.position.y;
        }
    }

    /// <summary>
    /// Rotation-only 90 degree turn; dir 1 turns from 90 to 0 and becomes 4, and dir 4 turns from
    /// 360 to 270 and becomes 3.
    /// </summary>
    void moveLeft()
    {
        BroadcastMessage("cancelScrape", SendMessageOptions.DontRequireReceiver);

        calledLeft = false;
        calledRight = false;
        isTurning = true;

        goTime = 0;
        canMove = false;
        if(dir == 1){
            startAngle = new Vector3(0, 90, 0);
        }
        if(dir == 2){
            startAngle = new Vector3(0, 180, 0);
        }
        if(dir == 3){
            startAngle = new Vector3(0, 270, 0);
        }
        if(dir == 4){
            startAngle = new Vector3(0, 360, 0);
        }
        endAngle = startAngle;
        endAngle = endAngle + new Vector3(0, -90, 0);

        dir = dir - 1;
        if(dir == 0){
            dir = 4;
        }
    }

    /// <summary>
    /// Mirror of moveLeft: +90 yaw and dir + 1, so dir 4 turns 360 to 450 and wraps to 1.
    /// </summary>
    void moveRight()
    {
        BroadcastMessage("cancelScrape", SendMessageOptions.DontRequireReceiver);

        calledLeft = false;
        calledRight = false;
        isTurning = true;

        goTime = 0;
        canMove = false;
        if(dir == 1){
            startAngle = new Vector3(0, 90, 0);
        }
        if(dir == 2){
            startAngle = new Vector3(0, 180, 0);
        }
        if(dir == 3){
            startAngle = new Vector3(0, 270, 0);
        }
        if(dir == 4){
            startAngle = new Vector3(0, 360, 0);
        }
        endAngle = startAngle;
        endAngle = endAngle + new Vector3(0, 90, 0);

        dir = dir + 1;
        if(dir == 5){
            dir = 1;
        }
    }

    IEnumerator playStep()
    {
		// The sound is delayed to land partway through the step, with a randomized pitch.
		yield return new WaitForSeconds (0.25f);

        playerSound.pitch = Random.Range(0.7f, 0.85f);
        if(footStep){
            playerSound.PlayOneShot(footStep);
        }
    }

    void startMoving()
    {
        canControl = true;
    }

    /// <summary>
    /// Traps can't hit a jumping player. trapper1 sets the avoid threshold to 25 and trapper2
    /// overrides it with 50. The int Random.Range gives 0 to 99, and a roll above the threshold
    /// hits, so with 25 the player is hit on 74 of 100 rolls.
    /// </summary>
    void trapHit()
    { 
        if(canControl && !canJump){
            int getTrapper = PlayerPrefs.GetInt("trapper1");
            int getTrapper2 = PlayerPrefs.GetInt("trapper2");

            if(getTrapper > 0 || getTrapper2 > 0){
                int getChance = 100;
                if(getTrapper > 0){
                    getChance = 25;
                }
                if(getTrapper2 > 0){
                    getChance = 50;
                }

                float getRand = Random.Range(0, 100);

                if(getRand > getChance){
                    gotHit();
                }
            }else{
                gotHit();
            }
        }
    }

    void OnTriggerEnter(Collider other){
        if(other.tag == "Enemy"){
            // Any Enemy-tagged trigger touching the player receives noXpGotHit with 10.
            other.transform.SendMessage("noXpGotHit", 10);
        }
    }

    void gotHit()
    {


        // With thickskin1, a roll of 0 out of 0 to 9 dodges the hit and starts the 0.5 s grace
        // period.
        if(PlayerPrefs.GetInt("thickskin1") > 0){      
            int getRand = Random.Range(0, 10);

            if(getRand == 0){
                canHurt = false;
                StartCoroutine(resetHurt());
                return;
            }
        }

        // canHurt gives 0.5 s of immunity after each hit; invincible blocks damage entirely.
        if(canHurt && !invincible){
            canHurt = false;

            BroadcastMessage("doCameraShake", 0.25f);
            StartCoroutine(resetHurt());
            health--;

            // The tutorial scene never lets health drop below 1.
            if(Application.loadedLevelName == "tutorial"){
                if(health <= 0){
                    health = 1;
                }
            }

            GameObject.Find("uiManager").SendMessage("updateHealth", health);
            PlayerPrefs.SetInt("currentHealth", health);

            GetComponent<AudioSource>().PlayOneShot(hurtSound);

            if(health <= 0){
                StartCoroutine(doDeath());
            }else{
                GameObject.Find("Canvas").BroadcastMessage("hurtAnimation", SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    void explosiveHit(){
    }

    /// <summary>
    /// Raises health by one, capped at origHealth, then updates the UI and the saved value.
    /// </summary>
    void addHealth(int amount)
    {
        health = health + 1;

        if(health > origHealth){
            health = origHealth;
        }
        
        GameObject.Find("uiManager").SendMessage("updateHealth", health);
        PlayerPrefs.SetInt("currentHealth", health);
    }

    IEnumerator resetHurt(){
		yield return new WaitForSeconds (0.5f);
		canHurt = true;
	}

    /// <summary>
    /// Sprint perks speed up movement while invincible: 1.5 with sprint1, and 2 with sprint2
    /// overriding it.
    /// </summary>
    void startInvincible(){
        invincible = true;

        int getSprint = PlayerPrefs.GetInt("sprint1");
        int getSprint2 = PlayerPrefs.GetInt("sprint2");

        if(getSprint > 0){
            hammerSpeed = 1.5f;
        }
        if(getSprint2 > 0){
            hammerSpeed = 2;
        }
    }

    void endInvincible(){
        invincible = false;

        hammerSpeed = 1; //revert to default
    }

	void doExit(){
		invincible = true;	

		GetComponent<AudioSource>().PlayOneShot(exitSound);
	}

    /// <summary>
    /// Acts only while canControl is set and clears it, so repeated calls after the first do
    /// nothing. The revive menu opens 1 s after the fade starts.
    /// </summary>
    public IEnumerator doDeath(){
        if(canControl){

            GameObject getBoard = GameObject.Find("AndroidLeaderboard");
            if(getBoard){
                if(Application.loadedLevelName == "boss"){
                    getBoard.SendMessage("submitEvent", "dieBoss", SendMessageOptions.DontRequireReceiver);
                }else{
                    getBoard.SendMessage("submitEvent", "dieLevel", SendMessageOptions.DontRequireReceiver);
                }
            }

            GetComponent<AudioSource>().PlayOneShot(deathSound);

            canControl = false;
            GameObject.Find("Canvas").BroadcastMessage("doDeathFade", SendMessageOptions.DontRequireReceiver);

            GameObject getUI = GameObject.Find("uiManager");
            if(getUI){
                getUI.SendMessage("saveContent", SendMessageOptions.DontRequireReceiver);
            }

            yield return new WaitForSeconds(1);

            GameObject getRevive = GameObject.Find("reviveManager");
            if(getRevive){
                getRevive.SendMessage("openReviveMenu", SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    /// <summary>
    /// Shows the ice overlays and blocks movement. After 4 s, if not yet broken by taps, it shakes
    /// the camera and breaks automatically 1 s later.
    /// </summary>
    IEnumerator freezeHit(){
        freezeCount = 0;

        frozenText.enabled = true;

        frozenSprite.SetActive(true);
        crackSprite.SetActive(true);   
        frozen = true;

        yield return new WaitForSeconds(4);

        if(frozen){
            BroadcastMessage("doCameraShake", 1f, SendMessageOptions.DontRequireReceiver);

            yield return new WaitForSeconds(1);

            stopFrozen();
        }
    }

    void stopFrozen(){
        GetComponent<AudioSource>().PlayOneShot(freezeBreak);

        frozenSprite.SetActive(false);
        crackSprite.SetActive(false);

        frozenText.enabled = false;
        frozen = false;
    }

    void stopForBomb(){
        bombStop = true;
    }

    void stopPlayer(){
        holding = true;
    }

    void resumePlayer(){
        holding = false;
    }

    /// <summary>
    /// Clears the saved inventory and level, fades out, then after 1 s flags game over and loads
    /// the experience scene.
    /// </summary>
    IEnumerator gameOver(){
        BroadcastMessage("deleteItems");
        PlayerPrefs.SetInt("arrowQuantity", 0);
        PlayerPrefs.SetInt("bombQuantity", 0);
        PlayerPrefs.SetInt("currentLevel", 0);
        PlayerPrefs.SetInt("keys", 0);

        GameObject.Find("Canvas").BroadcastMessage("doFadeOut", SendMessageOptions.DontRequireReceiver);
        yield return new WaitForSeconds(1);

        PlayerPrefs.SetInt("isGameOver", 1);
        PlayerPrefs.SetInt("lastSeed", 0);
        Application.LoadLevel("experience");
    }

    /// <summary>
    /// Restores full health. Clearing firstTap puts Update back into the waiting branch, so the
    /// player must tap again to restart.
    /// </summary>
    IEnumerator revivePlayer(){
        Debug.Log("Revive player happened");

        health = origHealth;
        GameObject getUI = GameObject.Find("uiManager");
        getUI.SendMessage("updateHealth", health);

        GameObject.Find("Canvas").BroadcastMessage("reverseDeathFade", SendMessageOptions.DontRequireReceiver);
        GetComponent<AudioSource>().PlayOneShot(reverseDeathSound);

        yield return new WaitForSeconds(1);

        canControl = true;
		firstTap = false;
    }

    /// <summary>
    /// pos packs the target cell and heading: x in pos.x, z in pos.y and dir in pos.z, so (3, 7, 2)
    /// places the player at x 3, z 7 facing yaw 180. Any step in progress is abandoned by forcing
    /// canMove and goTime.
    /// </summary>
    IEnumerator moveToPosition(Vector3 pos){
        canControl = false;
        GameObject.Find("Canvas").BroadcastMessage("fadeInAndOut", SendMessageOptions.DontRequireReceiver);

        yield return new WaitForSeconds(1);

        canMove = true;
        goTime = 1;

        transform.position = new Vector3(pos.x, transform.position.y, pos.y);
        dir = Mathf.FloorToInt(pos.z);
        if(dir == 1){
            startAngle = new Vector3(0, 90, 0);
        }
        if(dir == 2){
            startAngle = new Vector3(0, 180, 0);
        }
        if(dir == 3){
            startAngle = new Vector3(0, 270, 0);
        }
        if(dir == 4){
            startAngle = new Vector3(0, 360, 0);
        }

        mazeManager getMaze = GameObject.Find("mazeManager").GetComponent<mazeManager>();
        string type = getMaze.getPortalType();

        if(type == "toad"){
            GameObject.Find("toadRoom").BroadcastMessage("getPlayerDir", dir, SendMessageOptions.DontRequireReceiver);
        }
        if(type == "survival"){
            GameObject.Find("survivalRoom").BroadcastMessage("getPlayerDir", dir, SendMessageOptions.DontRequireReceiver);
        }

        transform.eulerAngles = startAngle;
        endAngle = startAngle;

        // start and end are set to the new spot so the next step begins there.
        start = transform.position;
        end = start;

        yield return new WaitForSeconds(1);

        canControl = true;
    }
}
