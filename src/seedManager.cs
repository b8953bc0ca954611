using System;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

/// <summary>
/// Persists across scenes and drives Random.seed so each level can be replayed from a stored seed.
/// </summary>
[Serializable]
public class seedManager : MonoBehaviour
{
    // global variables
    public int seed;
    UnityScript.Lang.Array savedSeeds;
    int seedStep;
    bool canSave;
    bool usingSavedSeed;

    // initialization
    public virtual void Start()
    {
        // keep object after each level
        DontDestroyOnLoad(gameObject);

        // check for truly random mode
        if (seed == 0)
        {
            // save new seeds, make sure all seeds are new
            canSave = true;
            // The list starts empty, so updateSeed takes its fresh-random branch and draws a new
            // seed.
            savedSeeds = new UnityScript.Lang.Array();
            updateSeed(false);

            // setup saved seeds
            Random.seed = seed;
            // The 1000 follow-up seeds come from the new seed, so the whole run's sequence is
            // reproducible from that one value.
            savedSeeds = new UnityScript.Lang.Array();
            for(int i = 0; i < 1000; i++)
            {
                int nextSeed = Random.Range(0, 1000000000);
                savedSeeds.Add(nextSeed);
            }
        }
    }

    // level loaded
    public virtual void OnLevelWasLoaded()
    {
        // new seed per level
        if (Application.loadedLevelName == "game")
        {
            // reset seed state if on beginning level
            if (PlayerPrefs.GetInt("lastSeed") == 0)
            {
                usingSavedSeed = false;
            }

            // new seed
            if (!usingSavedSeed)
            {
                updateSeed(true);
            }
            else
            {
                // The saved seed is used for one level only, then the flag drops back to normal
                // per-level seeding.
                Random.seed = seed = PlayerPrefs.GetInt("lastSeed");
                Debug.Log("Using Saved Seed: " + seed);
                usingSavedSeed = false;
            }
        }
        // set last seed to -1, randomize next game
        if (Application.loadedLevelName == "boss")
        {
            // Storing -1 marks the run as finished, so the next game is not treated as a replay.
            PlayerPrefs.SetInt("lastSeed", -1);
        }
    }

    // call to change current seed
    public virtual void changeSeed()
    {
        updateSeed(true);
    }

    // set a new seed
    public virtual void updateSeed(bool save)
    {
        // only for random mode
        if (canSave)
        {
            // get next seed
            // The step goes up before the read, so the last step reads the last entry.
            if (seedStep < savedSeeds.length - 1)
            {
                seedStep++;
                seed = System.Convert.ToInt32(savedSeeds[seedStep]);
            }
            // get new seed
            else
            {
                seed = Random.Range(0, 1000000000);
            }
        }

        // set seed
        Random.seed = seed;
        Debug.Log("Using Seed: " + seed);

        // set last seed in player prefs
        if (save)
        {
            PlayerPrefs.SetInt("lastSeed", seed);
        }
    }

    /// <summary>
    /// Makes the next "game" load reuse lastSeed instead of advancing to a new seed.
    /// </summary>
    public virtual void setSavedSeed()
    {
        usingSavedSeed = true;
    }

    public virtual int getSeed()
    {
        return seed;
    }

}
