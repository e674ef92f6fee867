/*
 * Binds a UITexture to one node of a linked list of asset references and shows that node's texture
 * in it. Switching to another node first clears the texture and unloads the previous node's asset,
 * then loads the new asset and normalises the UV rect. BackgroundIsUpdated is true after a load
 * and false after a clean. The exposed node gives access to its neighbours in the list.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A picture slot of the photo scene: a UITexture showing the picture of one node of the ring of
/// background assets.
/// </summary>
public class SceneImageBackground
{
	private UITexture mUiBackground;
	private LinkedListNode<TallenorAssetRefData> mLinkedAssetDataNode;
	private bool mBackgroundIsUpdated;
	
	public SceneImageBackground(UITexture pUiBackground, LinkedListNode<TallenorAssetRefData> pAssetDataNode)
	{
		mUiBackground = pUiBackground;
		// Loads at once, so the node passed in must not be null.
		SwitchLinkedAssetDataNode(pAssetDataNode);
	}
	
	public UITexture UiBackground
	{
		get
		{
			return mUiBackground;
		}
	}
	
	public LinkedListNode<TallenorAssetRefData> LinkedAssetDataNode
	{
		get
		{
			return mLinkedAssetDataNode;
		}
	}
	
	public bool BackgroundIsUpdated
	{
		get
		{
			return mBackgroundIsUpdated;
		}
	}
	
	public void SwitchLinkedAssetDataNode(LinkedListNode<TallenorAssetRefData> pAssetDataNode)
	{
		CleanBackground();
		mLinkedAssetDataNode = pAssetDataNode;
		mUiBackground.mainTexture = mLinkedAssetDataNode.Value.LoadAsset() as Texture;
		TallenorGlobalDefs.NormalizeUITextureUVRect(mUiBackground);
		mBackgroundIsUpdated = true;
	}
	
	public void CleanBackground()
	{
		mBackgroundIsUpdated = false;
		mUiBackground.mainTexture = null;
		if (mLinkedAssetDataNode != null)
		{
			mLinkedAssetDataNode.Value.UnloadAsset();
		}
	}
}
