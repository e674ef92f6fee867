/*
 * Spawns one prefab chosen at random from objectResNames under the trigger area and destroys it
 * after objectDuration seconds.
 */
using UnityEngine;
using System.Collections;

public class GameSceneContentInteractionInstantiatePrefabObject : GameSceneContentInteraction
{
	public string[] objectResNames;
	public float objectDuration = 5.0f;
	protected override IEnumerator ProcessInteraction()
	{
		if (objectResNames == null || objectResNames.Length <= 0)
		{
			yield break;
		}

		// The integer Random.Range excludes its maximum, so with 3 names the index is 0, 1 or 2.
		string resName = objectResNames[Random.Range(0, objectResNames.Length)];
		GameObject obj = Instantiate(Resources.Load(resName, typeof(GameObject))) as GameObject;
		if (obj != null)
		{
			Transform objectTrans = obj.transform;
			// The prefab's local values are saved before reparenting because setting parent keeps
			// the world pose. Applying them again makes them offsets from triggerArea.
			Vector3 pos = objectTrans.localPosition;
			Quaternion rotation = objectTrans.localRotation;
			Vector3 scale = objectTrans.localScale;
			objectTrans.parent = triggerArea.transform;
			objectTrans.localPosition = pos;
			objectTrans.localRotation = rotation;
			objectTrans.localScale = scale;
			// Scheduled destruction lets the coroutine end at once, without waiting the duration.
			Destroy(obj, objectDuration);
		}
	}
}
