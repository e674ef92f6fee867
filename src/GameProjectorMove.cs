/*
 * Moves or turns this object toward random targets, one after another. Update picks a target while
 * isMove is false, then keeps handing it to iTween. iTween's oncomplete callback, ChangeTargetPos,
 * clears isMove so the next frame picks a new target.
 */
using UnityEngine;

public class GameProjectorMove : MonoBehaviour
{
	private bool isMove;
	
	private Vector3 mTargetPosition =Vector3.zero;

	private float mPosX;
	private float mPosZ;
	
	/// <summary>
	/// Set only for the object named "Ttai_deng_main_bottom", which rotates instead of moving.
	/// </summary>
	private bool isLight;
	void Start () 
	{
		if (gameObject.name == "Ttai_deng_main_bottom")
		{
			isLight = true;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (!isLight)
		{
			if (!isMove)
			{
				// Targets lie at height 1, with x in [-0.5, 0.5] and z in [-3, 0] in the parent's
				// space.
				mPosX = Random.Range(-0.5f, 0.5f);
				mPosZ = Random.Range(-3f, 0f);
				mTargetPosition = new Vector3(mPosX, 1f, mPosZ);
				isMove = true;
			}	
			else
			{
				iTween.MoveTo(gameObject, iTween.Hash("position", mTargetPosition, "movetopath", false, "speed", 1.1f, "easetype", iTween.EaseType.easeInOutSine, "oncomplete", "ChangeTargetPos"));
			}
		}
		else
		{
			if (!isMove)
			{
				mPosX = Random.Range(-25, -60);
				mPosZ = Random.Range(-20, 20);
				
				// In this branch the vector is used as Euler angles (x, y, 0) for RotateTo, not as
				// a position.
				mTargetPosition = new Vector3(mPosX, mPosZ, 0);
				isMove = true;
			}	
			else
			{
				iTween.RotateTo(gameObject, iTween.Hash("rotation", mTargetPosition, "movetopath", false, "speed", 20f, "easetype", iTween.EaseType.easeInOutSine, "oncomplete", "ChangeTargetPos"));
			}
		}
	}
	
	void ChangeTargetPos()
	{
		isMove = false;
	}
}
