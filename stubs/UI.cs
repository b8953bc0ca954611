// Stand-in for the engine's UI components (UnityEngine.UI): they keep the text, sprite, colour and
// flags set on them; nothing is drawn. Written for this project from what src/ calls.
namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
		public bool raycastTarget = true;
	}

	public class Text : Graphic
	{
		public string text = "";
		public int fontSize = 14;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class CanvasScaler : Behaviour { }
}
