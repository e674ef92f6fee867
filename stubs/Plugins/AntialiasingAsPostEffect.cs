// Stand-in for the camera's anti-aliasing image effect: an empty component (nothing is rendered).
using UnityEngine;

public class AntialiasingAsPostEffect : MonoBehaviour
{
}
