// Stand-in for the gesture library's swipe recognizer (SwipeRecognizer): raises each queued swipe.
public class SwipeRecognizer : GestureRecognizer<SwipeGesture>
{
}
