/*
 * Forwards trigger enter and exit events from this object's collider to a
 * GameSceneContentInteraction. If none is assigned, Start looks for one in the parents.
 */
using UnityEngine;

public class GameSceneContentInteractionArea : MonoBehaviour
{
	public GameSceneContentInteraction contentInteraction;

	// Use this for initialization
	void Start()
	{
		if (contentInteraction == null)
		{
			contentInteraction = TallenorGlobalDefs.FindInParents<GameSceneContentInteraction>(gameObject);
		}
	}

	void OnTriggerEnter(Collider pCollider)
	{
		if (contentInteraction == null)
		{
			return;
		}
		// Exact transform match, so a collider on a child of targetTrans does not count.
		if (pCollider.transform != contentInteraction.targetTrans)
		{
			return;
		}
		contentInteraction.OnTriggerAreaEnter();
	}
	void OnTriggerExit(Collider pCollider)
	{
		if (contentInteraction == null)
		{
			return;
		}
		if (pCollider.transform != contentInteraction.targetTrans)
		{
			return;
		}
		contentInteraction.OnTriggerAreaExit();
	}
}
