// Stand-in for the engine (UnityEngine): immediate-mode GUI whose calls draw nothing (OnGUI is never called by this engine).
namespace UnityEngine
{
	public enum TextAnchor
	{
		MiddleCenter = 4,
	}

	public sealed class GUIStyle
	{
		public GUIStyle()
		{
		}

		public GUIStyle(GUIStyle other)
		{
			fontSize = other.fontSize;
			alignment = other.alignment;
		}

		public int fontSize { get; set; }
		public TextAnchor alignment { get; set; }
	}

	public sealed class GUISkin : Object
	{
		public GUIStyle label { get; } = new GUIStyle();
	}

	public static class GUI
	{
		public static GUISkin skin { get; } = new GUISkin();
		public static Color color { get; set; }

		public static void Label(Rect position, string text, GUIStyle style)
		{
		}

		public static void DrawTexture(Rect position, Texture image)
		{
		}
	}
}
