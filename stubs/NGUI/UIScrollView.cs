// Stand-in for the UI library's scroll view (UIScrollView): a component the scenes turn on and off.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
}
