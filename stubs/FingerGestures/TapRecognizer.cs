// Stand-in for the gesture library's tap recognizer (TapRecognizer): raises each queued tap.
public class TapRecognizer : GestureRecognizer<TapGesture>
{
}
