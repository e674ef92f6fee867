// Stand-in for the UI library's scale tween (TweenScale): a component the scenes turn on and off.
using UnityEngine;

public class TweenScale : MonoBehaviour
{
}
