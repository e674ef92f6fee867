// Stand-in for the gesture library's recognizer base (GestureRecognizer): raises the queued gestures of its type, one a frame.
using UnityEngine;

public abstract class GestureRecognizer<T> : MonoBehaviour where T : class
{
	// Set by the game; nothing here depends on them.
	public bool UseSendMessage = true;
	public bool IsExclusive = false;

	public int RequiredFingerCount = 1;

	public event System.Action<T> OnGesture;

	private object[] mGestures;
	private int mNext;

	void Update()
	{
		if (mGestures == null)
		{
			mGestures = FingerGestures.Take(typeof(T), RequiredFingerCount);
			if (mGestures == null) return;
			mNext = 0;
		}

		T gesture = (T)mGestures[mNext++];
		if (mNext == mGestures.Length) mGestures = null;
		if (OnGesture != null) OnGesture(gesture);
	}
}
