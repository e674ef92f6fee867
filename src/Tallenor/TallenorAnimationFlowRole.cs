/*
 * Pairs a role's GameObject with the bone found under it by name.
 */
using UnityEngine;

public class TallenorAnimationFlowRole
{
	public TallenorAnimationFlowRole(GameObject pRoleObject, string pRootBoneName)
	{
		RoleObject = pRoleObject;
		RoleBone = TallenorGlobalDefs.FindBone(pRoleObject.transform, pRootBoneName);
	}
	
	public GameObject RoleObject { get; private set; }
	
	public Transform RoleBone { get; private set; }
}
