// Stand-in for the engine (UnityEngine): Input with keys pressed by the host for one frame, and a landscape device.
namespace UnityEngine
{
	public enum KeyCode
	{
		Escape = 27,
	}

	public static class Input
	{
		public static bool GetKeyUp(KeyCode key) { return EngineHost.IsKeyInFrame(key); }
		public static DeviceOrientation deviceOrientation { get { return DeviceOrientation.LandscapeLeft; } }
	}
}
