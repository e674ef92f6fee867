using UnityEngine;
using System.Collections;

public class TallenorAnimationFlowRole
{
	/// <summary>
	/// RoleBone is the transform named pRootBoneName in the role's hierarchy, or the role's own
	/// transform when there is none.
	/// </summary>
	public TallenorAnimationFlowRole(GameObject pRoleObject, string pRootBoneName)
	{
		RoleObject = pRoleObject;
		RoleBone = pRoleObject.transform;
		
		if (string.IsNullOrEmpty(pRootBoneName))
		{
			return;
		}
		
		foreach (Transform lTrans in pRoleObject.GetComponentsInChildren<Transform>(true))
		{
			if (lTrans.name == pRootBoneName)
			{
				RoleBone = lTrans;
				break;
			}
		}
	}
	
	public GameObject RoleObject { get; private set; }
	
	public Transform RoleBone { get; private set; }
}
