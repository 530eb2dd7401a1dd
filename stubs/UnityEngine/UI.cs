// Plain stand-in for the Unity engine's UI: values only, nothing draws.
namespace UnityEngine.UI {
	public class Text : Component {
		public string text = "";
	}

	public class Image : Component {
		public Color color = new Color(1, 1, 1);
		public float fillAmount;
		public Sprite sprite;
	}

	public class Slider : Component {
		public float value;
	}
}
