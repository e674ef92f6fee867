/*
 * Store scene. It loads a store atlas, gives it to sprites that have none, and wires the back and
 * restore buttons. It builds one product button per store product data entry, placing the
 * unlock-all product in the top grid with the big prefab and the others in the bottom grid. A
 * PlayStatus value gates input: taps count only in StorePlay, and a purchase preview or restore
 * moves the scene to StorePreview or StoreRestore. When the spawned GameStoreProductPurchase
 * raises onProcessFinished, the scene clears its reference, refreshes price labels and returns to
 * StorePlay.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Game/Global/Scene Manager - Store")]
public class GameStoreSceneManager : GameSceneManagerBase
{
    /// <summary>
    /// None after PlayEnd, StorePlay while idle and accepting taps, StorePreview during a product
    /// purchase flow, StoreRestore during a restore flow.
    /// </summary>
    protected enum PlayStatus
    {
        None,
        StorePlay,
        StorePreview,
        StoreRestore,
    }
    
    private PlayStatus mPlayStatus;
    
    private UIAtlas mDressStoreUIAtlas;
    public string uiDressStoreUIAtlasResourceName = "uiatlas_fashion_store";
    public GameObject uiDressStoreProductBigItemObjectPrefab;
    public GameObject uiDressStoreProductSmallItemObjectPrefab;
    /// <summary>
    /// Kept so UpdateStoreProductItemPriceLabels can refresh every created button; entries skipped
    /// for lack of a grid are not in it.
    /// </summary>
    private List<GameUIStoreProductSpriteButton> mProductButtons;
    
    public GameObject storeProductPurchaseObjectPrefab;
    /// <summary>
    /// Non-null while a purchase or restore flow is running; both button handlers refuse to start a
    /// second flow while it is set.
    /// </summary>
    private GameStoreProductPurchase mGameStoreProductPurchase;
    
    public string backgroundResourceName = "fashion_store_bg";
    private UITexture mBackground;
    
    #region Class Method Override from TallenorSceneManagerBase

    protected override void InitSceneElementTypes()
    {
        base.InitSceneElementTypes();
        // Bitwise OR keeps whatever flags the base class set and adds UI and Background.
        mOwnedSceneElementTypes |= (SceneElementType.UI | SceneElementType.Background);
    }
    
    protected override void InitBackground()
    {
        base.InitBackground();
        
        // Stored so CleanBackground can destroy the texture's GameObject.
        mBackground = GenerateBackgroundUiTexture(Vector3.one, 0, null, backgroundResourceName);
    }
    
    protected override void CleanBackground()
    {
        if (mBackground != null)
        {
            Destroy(mBackground.gameObject);
            // Nulled so a repeated clean does not destroy it twice.
            mBackground = null;
        }
        
        base.CleanBackground();
    }

    protected override void InitUI()
    {
        base.InitUI();
        mDressStoreUIAtlas = TallenorPlatformSpecialSettings.LoadResourceMatchDevice<UIAtlas>(uiDressStoreUIAtlasResourceName);
        
        // Sprites that already have an atlas keep it; only those left empty get the store atlas.
        UISprite[] allUISprites = mUiRootTrans.GetComponentsInChildren<UISprite>();
        foreach (UISprite sprite in allUISprites)
        {
            if (sprite.atlas == null)
            {
                sprite.atlas = mDressStoreUIAtlas;
            }
        }
        
        GameUISpriteIDButton[] allSpriteButtons = mUiRootTrans.GetComponentsInChildren<GameUISpriteIDButton>();
        foreach (GameUISpriteIDButton button in allSpriteButtons)
        {
            // When restore is not supported, the restore button is hidden and, because of the
            // continue, gets no handlers.
            if (button.buttonId == GameButtonId.Store_Restore && !GamePluginManager.ShareManager.StoreKitCanRestore)
            {
                button.gameObject.SetActive(false);
                continue;
            }
            
            button.onWidgetClicked += OnSpriteButtonClicked;
            button.onWidgetPressed += OnSpriteButtonPressed;
        }
        
        InitStoreProductItems();
    }
    
    protected override void CleanUI()
    {
        // The UI root can be missing at clean time, so unsubscription is skipped then.
        if (mUiRootTrans != null)
        {
            GameUISpriteIDButton[] allSpriteButtons = mUiRootTrans.GetComponentsInChildren<GameUISpriteIDButton>();
            foreach (GameUISpriteIDButton button in allSpriteButtons)
            {
                button.onWidgetClicked -= OnSpriteButtonClicked;
                button.onWidgetPressed -= OnSpriteButtonPressed;
            }

        }
        
        base.CleanUI();
    }
    
    protected override void PlayStart()
    {
        base.PlayStart();
        // Set after base start so button handlers begin accepting taps.
        mPlayStatus = PlayStatus.StorePlay;
    }
    
    protected override void PlayEnd()
    {
        // Set to None first so any taps during the base exit are ignored.
        mPlayStatus = PlayStatus.None;
        base.PlayEnd();
    }

    public override bool ProcessBackEvent() 
    {
        if (base.ProcessBackEvent())
        {
            return true;
        }
        // StorePlay leaves the scene, StorePreview forwards the back press to the purchase object,
        // and StoreRestore or None do nothing; the event is reported as handled in every case.
        switch (mPlayStatus)
        {
        case PlayStatus.StorePlay:
            GameMainController.SharedController.WillReturnPrevScene();
            PlayEnd();
            break;
            
        case PlayStatus.StorePreview:
            if (mGameStoreProductPurchase != null)
            {
                mGameStoreProductPurchase.ProcessBackEvent();
            }
            break;
        }
        
        return true;
    }
    #endregion
    
    #region Private Instance Methods
    
    private void OnSpriteButtonClicked(TallenorUIWidget<TallenorUISpriteButtonData> pButton)
    {
        // Ignores taps while a preview or restore runs or after PlayEnd.
        if (mPlayStatus != PlayStatus.StorePlay)
        {
            return;
        }
        
        GameUISpriteIDButton button = (GameUISpriteIDButton)pButton;
        switch (button.buttonId)
        {
        case GameButtonId.Common_Back:
            GameMainController.SharedController.WillReturnPrevScene();
            PlayEnd();
            break;
        case GameButtonId.Store_Restore:
        {
            if (mGameStoreProductPurchase != null)
            {
                break;
            }
            
            // The prefab must carry a GameStoreProductPurchase component, since the result of
            // GetComponent is used without a check.
            GameObject objStoreProductPurchase = Instantiate(storeProductPurchaseObjectPrefab) as GameObject;
            if (objStoreProductPurchase != null)
            {
                mGameStoreProductPurchase = objStoreProductPurchase.GetComponent<GameStoreProductPurchase>();
                mGameStoreProductPurchase.onProcessFinished += OnStoreProductProductProcessFinished;
                
                // The status changes before the coroutine starts, so further taps are dropped
                // until onProcessFinished restores StorePlay.
                mPlayStatus = PlayStatus.StoreRestore;
                StartCoroutine(mGameStoreProductPurchase.ProcessRestore());
            }
        }
            break;
        }
    }
    
    private void OnSpriteButtonPressed(TallenorUIWidget<TallenorUISpriteButtonData> pButton, bool pIsDown)
    {
        // Press feedback here is gated on the scene status, not on mPlayStatus, unlike the product
        // buttons.
        if (mSceneStatus != SceneStatus.ScenePlay)
        {
            return;
        }
        pButton.Pressed = pIsDown;
    }

    
    /// <summary>
    /// The first grid found becomes the top grid and every later one overwrites the bottom grid.
    /// For grids A, B and C the top is A, the bottom is C, and B is unused.
    /// </summary>
    private void InitStoreProductItems()
    {
        UIGrid uiGridTop = null;
        UIGrid uiGridBottom = null;
        
        UIGrid[] allUIGrids = mUiRootTrans.GetComponentsInChildren<UIGrid>();
        foreach (UIGrid grid in allUIGrids)
        {
            if (uiGridTop == null)
            {
                uiGridTop = grid;
            }
            else
            {
                uiGridBottom = grid;
            }
        } 
        
        // If the first grid sits inside the other, they are swapped so the outer grid holds the
        // big item.
        if (uiGridTop != null && uiGridBottom != null && uiGridTop.transform.IsChildOf(uiGridBottom.transform))
        {
            UIGrid temp = uiGridTop;
            uiGridTop = uiGridBottom;
            uiGridBottom = temp;
        }
        
        mProductButtons = new List<GameUIStoreProductSpriteButton>();
        
        List<TallenorStoreProductItemData> storeProductDatas = GameData.SharedData.StoreProductDatas;
        string bundleIdOfUnlockAllProduct = GamePluginManager.ShareManager.StoreProductBundleIdentifier(GameStoreProductId.Unlock_All);
        
        for (int i = 0; i < storeProductDatas.Count; i++)
        {
            GameObject objItem = null;
            
            // The unlock-all product goes to the top grid with the big prefab and every other
            // product to the bottom grid with the small prefab; with no matching grid the item is
            // skipped.
            if (storeProductDatas[i].BundleId == bundleIdOfUnlockAllProduct)
            {
                if (uiGridTop != null)
                {
                    objItem = TallenorGlobalDefs.AddChild(uiGridTop.gameObject, uiDressStoreProductBigItemObjectPrefab);
                }
            }
            else if (uiGridBottom != null)
            {
                objItem = TallenorGlobalDefs.AddChild(uiGridBottom.gameObject, uiDressStoreProductSmallItemObjectPrefab);
            }
            
            if (objItem == null)
            {
                continue;
            }
            
            GameUIStoreProductSpriteButton button = objItem.GetComponent<GameUIStoreProductSpriteButton>();
            button.onWidgetClicked += OnStoreProductButtonClicked;
            button.onWidgetPressed += OnStoreProductButtonPressed;
            
            button.UiAtlas = mDressStoreUIAtlas;
            button.StoreProductData = storeProductDatas[i];
            // Depth rises with the data index. The name pads the index to three digits, so i = 7
            // gives "007 StoreProduct - " followed by the bundle id, and name order follows data
            // order.
            button.Depth = 100+i;
            button.name = string.Format("{0:D3}", i) 
                        + " StoreProduct - " 
                        + storeProductDatas[i].BundleId;
            
            mProductButtons.Add(button);
        }
        
        if (uiGridBottom != null)
        {
            // Asks the NGUI grid to lay out its newly added children on its next update.
            uiGridBottom.repositionNow = true;
        }
        
        if (uiGridTop != null)
        {
            uiGridTop.repositionNow = true;
        }
    }
    
    private void OnStoreProductButtonClicked(TallenorUIWidget<TallenorUISpriteButtonData> pButton)
    {
        if (mPlayStatus != PlayStatus.StorePlay)
        {
            return;
        }
        
        GameUIStoreProductSpriteButton button = (GameUIStoreProductSpriteButton)pButton;
        
        // A product already obtained opens no purchase flow; at most an informational alert is
        // shown, depending on StoreKitShouldShowPrompt.
        if (button.StoreProductData.IsContentsObtained)
        {
            if (GamePluginManager.ShareManager.StoreKitShouldShowPrompt)
            {
                StartCoroutine(
                    GamePluginManager.ShareManager.AlertViewShow(
                        Localization.Get("txt_prompt_title_info"),
                        Localization.Get("txt_prompt_info_store_unlocked"),
                        Localization.Get("txt_prompt_button_ok"),
                        null,
                        null
                    )
                );
            }
            return;
        }
        
        // Only one purchase flow may exist at a time.
        if (mGameStoreProductPurchase != null)
        {
            return;
        }
        
        GameObject objStoreProductPurchase = Instantiate(storeProductPurchaseObjectPrefab) as GameObject;
        if (objStoreProductPurchase != null)
        {
            mGameStoreProductPurchase = objStoreProductPurchase.GetComponent<GameStoreProductPurchase>();
            mGameStoreProductPurchase.onProcessFinished += OnStoreProductProductProcessFinished;
            
            mPlayStatus = PlayStatus.StorePreview;
            StartCoroutine(mGameStoreProductPurchase.ProcessPreviewPurchase(button.StoreProductData));
        }
    }
    
    private void OnStoreProductButtonPressed(TallenorUIWidget<TallenorUISpriteButtonData> pButton, bool pIsDown)
    {
        if (mPlayStatus != PlayStatus.StorePlay)
        {
            return;
        }
        
        pButton.Pressed = pIsDown;
    }
    
    /// <summary>
    /// Runs when a preview or restore flow ends. It clears the reference so a new flow can start,
    /// requests asset cleanup, refreshes prices, and reopens input by restoring StorePlay.
    /// </summary>
    private void OnStoreProductProductProcessFinished()
    {
        mGameStoreProductPurchase = null;
        
        GameMainController.SharedController.RequestCleanAssets();
        
        UpdateStoreProductItemPriceLabels();
        
        mPlayStatus = PlayStatus.StorePlay;
    }
    
    public void UpdateStoreProductItemPriceLabels()
    {
        // Returns without work if called before InitStoreProductItems has built the list.
        if (mProductButtons == null)
        {
            return;
        }
        
        foreach (GameUIStoreProductSpriteButton button in mProductButtons)
        {
            button.UpdatePriceLabel();
        }
    }
    #endregion
}
