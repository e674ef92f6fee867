/*
 * Describes selectable content: a pack maps string keys to content entries, and each entry holds
 * UI widget data plus changeable locked and selected flags. Role entries name a resource, and
 * scene entries name a scene id. Role packs also carry the root bone name, a basic idle animation
 * with the other available ones, and the idle placement and follow type used in the scene and for
 * photos.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameTtaiContentPackInfo
{
    public GameTtaiContentPackInfo(Dictionary<string, GameTtaiContentInfoBase> pContents)
    {
        this.ContentInfos = pContents;
    }

    /// <summary>
    /// The dictionary reference is stored as passed, so later changes the caller makes to it show
    /// up in this pack.
    /// </summary>
    public Dictionary<string, GameTtaiContentInfoBase> ContentInfos { get; private set; }
}

public class GameTtaiRolePackInfo : GameTtaiContentPackInfo
{
    public GameTtaiRolePackInfo(Dictionary<string, GameTtaiContentInfoBase> pContents, string pRootBoneName, TallenorRoleIdleAnimData pBasicIdleAnimData, List<TallenorRoleIdleAnimData> pAvailableIdleAnimDatas, Vector3 pIdlePos, Vector3 pIdleAngle, GameTtaiContentIdleFollowType pFollowType, Vector3 pPhotoIdlePos)
        : base(pContents)
    {
        this.RootBoneName = pRootBoneName;
        this.SceneBasicIdleAnimationData = pBasicIdleAnimData;
        this.SceneAvailableIdleAnimationDatas = pAvailableIdleAnimDatas;
        this.SceneIdlePosition = pIdlePos;
        this.SceneIdleEulerAngles = pIdleAngle;
        this.SceneIdleFollowType = pFollowType;
        this.PhotoIdlePosition = pPhotoIdlePos;
    }

    public string RootBoneName { get; private set; }
    public TallenorRoleIdleAnimData SceneBasicIdleAnimationData { get; private set; }
    public List<TallenorRoleIdleAnimData> SceneAvailableIdleAnimationDatas { get; private set; }
    public Vector3 SceneIdlePosition { get; private set; }
    public Vector3 SceneIdleEulerAngles { get; private set; }
    public GameTtaiContentIdleFollowType SceneIdleFollowType { get; private set; }
    public Vector3 PhotoIdlePosition { get; private set; }
}


public abstract class GameTtaiContentInfoBase
{
    public GameTtaiContentInfoBase(TallenorUIWidgetData pUiData, bool pIsLocked)
    {
        this.UiData = pUiData;
        this.IsLocked = pIsLocked;
        // Entries always start unselected, whatever their lock state; only IsLocked comes from the
        // caller.
        this.IsSelected = false;
    }

    public TallenorUIWidgetData UiData { get; private set; }
    /// <summary>
    /// Unlike UiData, both flags have public setters, so lock and selection state can change after
    /// construction.
    /// </summary>
    public bool IsLocked { get; set; }
    public bool IsSelected { get; set; }
}

public class GameTtaiRoleInfo : GameTtaiContentInfoBase
{
    /// <summary>
    /// Without the optional arguments, a role entry has no UI data and starts locked; scene entries
    /// use the same defaults.
    /// </summary>
    public GameTtaiRoleInfo(string pResName, TallenorUIWidgetData pUiData = null, bool pIsLocked = true)
        : base(pUiData, pIsLocked)
    {
        this.ResourceName = pResName;
    }

    public string ResourceName { get; private set; }
}

public class GameTtaiSceneInfo : GameTtaiContentInfoBase
{
    public GameTtaiSceneInfo(GameSceneId pSceneId, TallenorUIWidgetData pUiData = null, bool pIsLocked = true)
        : base(pUiData, pIsLocked)
    {
        this.SceneId = pSceneId;
    }

    public GameSceneId SceneId { get; private set; }
}
