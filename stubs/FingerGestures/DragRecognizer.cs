// Stand-in for the gesture library's drag recognizer (DragRecognizer): raises each queued drag of its finger count.
public class DragRecognizer : GestureRecognizer<DragGesture>
{
}
