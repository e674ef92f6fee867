// Stand-in for the UI library's colour tween (TweenColor): a component the scenes turn on and off.
using UnityEngine;

public class TweenColor : MonoBehaviour
{
}
