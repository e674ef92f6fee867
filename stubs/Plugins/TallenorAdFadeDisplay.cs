// Stand-in for the maker's embedded ad display: a marker component on an ad sprite, shows nothing.
using UnityEngine;

namespace TallenorCommon.EmbeddedAdvertising
{
	public class TallenorAdFadeDisplay : MonoBehaviour
	{
	}
}
