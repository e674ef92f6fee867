// Stand-in for the gesture library's recognizer base (GestureRecognizer): raises its gestures to listeners.
using UnityEngine;

public abstract class GestureRecognizer<T> : MonoBehaviour where T : class
{
	public bool UseSendMessage = true;
	public bool IsExclusive = false;

	public event System.Action<T> OnGesture;

	/// <summary>
	/// Raises the event and, when UseSendMessage is on, sends e.g. "OnTap" to this object.
	/// </summary>
	protected void RaiseGesture(T pGesture)
	{
		if (OnGesture != null) OnGesture(pGesture);
		if (UseSendMessage) SendMessage("On" + typeof(T).Name.Replace("Gesture", string.Empty), pGesture);
	}
}
