/*
 * Base class for game scenes. It keeps a typed reference to the main controller and provides a
 * coroutine that opens the store scene. The coroutine checks StoreKit support and runs the
 * parental gate if it is enabled. It then refreshes product info if needed, and either switches to
 * the Store scene or runs the caller's failure action. While it runs,
 * mStoreProductInfoIsProcessing is true, which makes AllowUITouch false so derived scenes can
 * block taps.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;

/*
    ======== class GameSceneManagerBase ========
*/
public abstract class GameSceneManagerBase : TallenorSceneManagerBase
{
    protected GameMainController mGameMainController;
    protected bool mStoreProductInfoIsProcessing;
    
    #region Public Class Methods implementation of TallenorSceneManagerBase
    
    protected GameSceneManagerBase() {}
    
    // Properties
    public GameSceneId SceneId { get; set; }
    /// <summary>
    /// Only the setter is overridden; the typed field is filled only when the assigned controller
    /// is a GameMainController, otherwise it keeps its previous value.
    /// </summary>
    public override ITallenorSceneManagerController MainController 
    {
        set 
        {
            base.MainController = value;
            if (mMainController != null && mMainController is GameMainController)
            {
                mGameMainController = (GameMainController)mMainController;
            }
        }
    }
    
    // Methods
    protected override void Init()
    {
        base.Init();
        // Reset here so a reinitialised scene never starts with touches blocked.
        mStoreProductInfoIsProcessing = false;
    }
    
    #endregion
    
    
    #region Public Class Methods
    
    protected virtual bool AllowUITouch
    {
        get
        {
            return (!mStoreProductInfoIsProcessing);
        }
    }
    
    /// <summary>
    /// Started with StartCoroutine by derived scenes; mGameMainController must already be set,
    /// because a successful run calls it to switch scenes.
    /// </summary>
    protected IEnumerator UpdateProductInfosAndEnterStore(Action pFailureAction = null)
    {
        mStoreProductInfoIsProcessing = true;
        bool canEnter = false;
        
        GamePluginManager pluginManager = GamePluginManager.ShareManager;
        if (!pluginManager.StoreKitIsSupported)
        {
            yield return StartCoroutine(pluginManager.AlertViewShow(
                                            Localization.Get("txt_prompt_title_info"),
                                            Localization.Get("txt_prompt_info_store_not_supported"),
                                            Localization.Get("txt_prompt_button_ok"),
                                            null,
                                            null
                                        ));
        }
        else
        {
            // With the parental gate disabled the user counts as verified; otherwise the gate's
            // callback decides, and a failed gate leaves canEnter false.
            bool isVerified = (!pluginManager.IsParentalGateEnabled);
            if (!isVerified)
            {
                yield return StartCoroutine(pluginManager.ShowParentalGate(pIsVerified => {isVerified = pIsVerified;}));
            }
            
            if (isVerified)
            {
                if (!pluginManager.StoreProductInfoIsUpdated)
                {
                    yield return StartCoroutine(pluginManager.StoreKitUpdateProductInfos());
                }
                
                canEnter = true;
            }
        }
        
        // Cleared before either outcome, so UI touch is allowed again whether the store opens or
        // the failure action runs.
        mStoreProductInfoIsProcessing = false;
        
        if (canEnter)
        {
            mGameMainController.WillSwitchNextScene(GameSceneId.Store);
            PlayEnd();
        }
        else
        {
            if (pFailureAction != null)
            {
                pFailureAction();
            }
        }
    }
    
    #endregion
}
