// Stand-in for the UI library's sprite atlas (UIAtlas): a component that sprites refer to.
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
}
