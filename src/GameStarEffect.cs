/*
 * Spins the object around Z at 45 degrees a second, frame-rate independent.
 */
using UnityEngine;

[AddComponentMenu("Game/UI/Star Effect")]
public class GameStarEffect : MonoBehaviour
{
	private const float TWINKLE_DEGREES_PER_SECOND = 45.0f;
	
	void Update()
	{
		transform.Rotate(0.0f, 0.0f, TWINKLE_DEGREES_PER_SECOND * Time.deltaTime);
	}
}
