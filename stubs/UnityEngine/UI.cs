// Stand-in for Unity's UI package (UnityEngine.UI): the text, image, button and input field
// the game's screens use. Nothing is drawn; the host's "show" prints the texts.
namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
		public RectTransform rectTransform => transform as RectTransform;
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class Button : Behaviour { }

	public class InputField : Behaviour
	{
		public string text = "";
	}
}
