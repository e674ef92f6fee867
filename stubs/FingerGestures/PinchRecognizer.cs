// Stand-in for the gesture library's pinch recognizer (PinchRecognizer): raises each queued pinch.
public class PinchRecognizer : GestureRecognizer<PinchGesture>
{
}
