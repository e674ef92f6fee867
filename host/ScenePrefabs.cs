using UnityEngine;

/// <summary>
/// The prefabs the scripts load by name or hold: the scene managers with their UI, and the items,
/// popups and roles the scenes make. Only what the scripts look up; art stays blank.
/// </summary>
public static class ScenePrefabs
{
	// the prefab of the scenes' background pictures
	private static GameObject mBackground;
	
	public static void Register()
	{
		RegisterCommon();
		RegisterMain();
		RegisterDress();
		RegisterStore();
		RegisterPhoto();
		RegisterTtai();
		RegisterYingpeng();
	}
	
	#region Common
	
	private static void RegisterCommon()
	{
		// the scene transition plays its in, idle and out animations
		GameObject transition = GameWorld.OnUIRoot(GameWorld.Prefab("UI Root (2D) - Transition"));
		GameWorld.Clips(transition, 0.5f, "in", "idle", "out");
		
		mBackground = GameWorld.Prefab("scene_background", typeof(UITexture));
		
		// the screenshot's photo popup with its save and share buttons
		GameObject capture = GameWorld.OnUIRoot(GameWorld.UIPrefab("common_screenshot_capture"));
		GameObject popup = GameWorld.TransitionPanel(capture, "Popup");
		GameWorld.Child(popup, "Photo", typeof(UITexture), typeof(GameUIPopupPhotoContent));
		GameWorld.At(GameWorld.Button<TallenorUISpriteButton>(popup, "Button_Album"), -100.0f, -250.0f);
		GameWorld.At(GameWorld.Button<TallenorUISpriteButton>(popup, "Button_Share"), 100.0f, -250.0f);
		GameObject shareChoice = GameWorld.At(GameWorld.Child(popup, "Share Choice"), 100.0f, -130.0f);
		GameWorld.Button<TallenorUISpriteButton>(shareChoice, "Button_Social");
		GameWorld.At(GameWorld.Button<TallenorUISpriteButton>(shareChoice, "Button_Mail"), 0.0f, 110.0f);
		capture.AddComponent<GameScreenshotCapture>().shareChoiceObject = shareChoice;
	}
	
	private static T Manager<T>(string pName, GameObject pUI, GameObject pBackground) where T : GameSceneManagerBase
	{
		T manager = GameWorld.Prefab(pName).AddComponent<T>();
		manager.sceneUIObjectPrefab = pUI;
		manager.sceneBackgroundObjectPrefab = pBackground;
		return manager;
	}
	
	#endregion
	
	#region Main
	
	private static void RegisterMain()
	{
		GameObject ui = GameWorld.UIPrefab("ui_main");
		GameWorld.Child(ui, "BackGround", typeof(UITexture));
		GameObject anchor = GameWorld.At(GameWorld.Child(ui, "Anchor (BottomRight)"), 600.0f, -300.0f);
		GameWorld.IdButton(anchor, GameButtonId.Main_MoreGame);
		GameWorld.At(GameWorld.IdButton(anchor, GameButtonId.Main_Facebook).gameObject, -110.0f, 0.0f);
		GameWorld.At(GameWorld.IdButton(ui, GameButtonId.Main_Start).gameObject, 0.0f, -200.0f).AddComponent<TallenorUITransitionPlayer>();
		GameWorld.At(GameWorld.SwitchButton(ui, GameButtonId.Main_Music).gameObject, -600.0f, 300.0f);
		GameWorld.At(GameWorld.IdButton(ui, GameButtonId.Main_Contest).gameObject, -600.0f, -300.0f);
		GameWorld.At(GameWorld.IdButton(ui, GameButtonId.Main_ForParents).gameObject, -490.0f, -300.0f);
		
		Manager<GameMainSceneManager>("scene_manager_main", ui, null);
	}
	
	#endregion
	
	#region Dress
	
	private static void RegisterDress()
	{
		GameObject ui = GameWorld.UIPrefab("ui_dress");
		
		GameObject makeupBackground = GameWorld.TransitionPanel(ui, "Makeup Background");
		makeupBackground.tag = "UIPanel_MakeupBG";
		GameWorld.Child(makeupBackground, "Texture", typeof(UITexture));
		
		// the category panel on the left moves the character aside while it shows
		GameObject categoryPanel = GameWorld.At(GameWorld.TransitionPanel(ui, "Category Panel", typeof(GameSceneContentAutoEvade)), -560.0f, 250.0f);
		GameObject categories = GameWorld.Child(categoryPanel, "Categories");
		categories.tag = "UIPanel_DressCategory";
		GameWorld.Clipped(categories, 200.0f, 640.0f);
		GameWorld.Grid(categories, "Grid", 1, 110.0f);
		
		GameObject icons = GameWorld.At(GameWorld.TransitionPanel(ui, "Icon Panel", typeof(UIScrollView)), 380.0f, 250.0f);
		icons.tag = "UIPanel_DressIcon";
		GameWorld.Clipped(icons, 420.0f, 560.0f);
		GameWorld.Grid(icons, "Grid", 3, 130.0f);
		
		GameWorld.At(GameWorld.IdButton(ui, GameButtonId.Common_Back).gameObject, -600.0f, -300.0f);
		GameWorld.At(GameWorld.IdButton(ui, GameButtonId.Common_Next).gameObject, 600.0f, -300.0f);
		GameWorld.At(GameWorld.IdButton(ui, GameButtonId.Dress_Store).gameObject, 600.0f, -180.0f);
		GameWorld.SystemMenu(ui);
		
		GameObject categoryItem = GameWorld.UIPrefab("dress_category_item");
		GameWorld.Child(categoryItem, "Frame", typeof(UISprite));
		GameWorld.Child(categoryItem, "Icon", typeof(UISprite));
		GameWorld.MakeButton<GameUIDressCategoryFrameSpriteButton>(categoryItem);
		
		GameObject iconItem = GameWorld.MakeButton<GameUIDressIconSpriteButton>(GameWorld.UIPrefab("dress_icon_item", typeof(UISprite)));
		GameWorld.Child(iconItem, "Select", typeof(UISprite));
		GameWorld.Child(iconItem, "Lock", typeof(UISprite));
		GameWorld.Child(iconItem, "New", typeof(UISprite));
		
		GameDressSceneManager manager = Manager<GameDressSceneManager>("scene_manager_dress", ui, mBackground);
		manager.uiCategoryButtonObjectPrefab = categoryItem;
		manager.uiIconItemObjectPrefab = iconItem;
		manager.uiIconClearItemObjectPrefab = GameWorld.MakeButton<GameUIDressIconSpriteButton>(GameWorld.UIPrefab("dress_icon_clear", typeof(UISprite)));
	}
	
	#endregion
	
	#region Store
	
	private static void RegisterStore()
	{
		GameObject ui = GameWorld.UIPrefab("ui_store");
		GameWorld.At(GameWorld.IdButton(ui, GameButtonId.Common_Back).gameObject, -600.0f, 300.0f);
		GameWorld.At(GameWorld.IdButton(ui, GameButtonId.Store_Restore).gameObject, 600.0f, 300.0f);
		// the unlock-all product goes to the top grid, the others to the bottom one
		GameWorld.At(GameWorld.Grid(ui, "Top Grid", 1, 300.0f), -350.0f, 100.0f);
		GameWorld.At(GameWorld.Grid(ui, "Bottom Grid", 2, 260.0f), 50.0f, 100.0f);
		
		GameStoreSceneManager manager = Manager<GameStoreSceneManager>("scene_manager_store", ui, mBackground);
		manager.uiDressStoreProductBigItemObjectPrefab = StoreItem("store_item_big");
		manager.uiDressStoreProductSmallItemObjectPrefab = StoreItem("store_item_small");
		manager.storeProductPurchaseObjectPrefab = GameWorld.Prefab("store_product_purchase", typeof(GameStoreProductPurchase));
	}
	
	private static GameObject StoreItem(string pName)
	{
		GameObject item = GameWorld.MakeButton<GameUIStoreProductSpriteButton>(GameWorld.UIPrefab(pName, typeof(UISprite)));
		GameWorld.At(GameWorld.Child(item, "Title", typeof(UILabel)), 0.0f, 80.0f);
		GameWorld.At(GameWorld.Child(item, "Price", typeof(UILabel)), 0.0f, -80.0f);
		return item;
	}
	
	#endregion
	
	#region Photo
	
	private static void RegisterPhoto()
	{
		GameObject ui = GameWorld.UIPrefab("ui_photo");
		GameWorld.At(GameWorld.Child(ui, "Tips Move Background", typeof(UISprite)), 0.0f, 200.0f).tag = "Tips_MoveBackground";
		GameWorld.At(GameWorld.IdButton(ui, GameButtonId.Common_Back).gameObject, -600.0f, -300.0f);
		GameWorld.At(GameWorld.IdButton(ui, GameButtonId.Common_Shoot).gameObject, 600.0f, -300.0f);
		GameWorld.At(GameWorld.IdButton(ui, GameButtonId.Photo_Effect).gameObject, 600.0f, -190.0f);
		GameWorld.At(GameWorld.IdButton(ui, GameButtonId.Photo_ImagePrev).gameObject, -600.0f, 0.0f);
		GameWorld.At(GameWorld.IdButton(ui, GameButtonId.Photo_ImageNext).gameObject, 600.0f, 0.0f);
		GameWorld.At(GameWorld.IdButton(ui, GameButtonId.Photo_ImageAlbum).gameObject, -600.0f, 120.0f);
		GameWorld.At(GameWorld.IdButton(ui, GameButtonId.Photo_CameraSwitch).gameObject, -600.0f, 120.0f);
		GameWorld.At(GameWorld.SwitchButton(ui, GameButtonId.Photo_ModeSwitch).gameObject, -600.0f, 240.0f);
		GameWorld.At(GameWorld.IdButton(ui, GameButtonId.Dress_Store).gameObject, 480.0f, -300.0f);
		GameObject enterTStage = GameWorld.At(GameWorld.IdButton(ui, GameButtonId.Photo_EnterTStage).gameObject, 360.0f, -300.0f);
		GameWorld.At(GameWorld.Child(enterTStage, "Invitations", typeof(UILabel)), 30.0f, 30.0f);
		GameWorld.SystemMenu(ui);
		
		// the daily present pops up with one button that closes it
		GameObject present = GameWorld.UIPrefab("daily_present_invitation", typeof(GameInvitationPresent));
		GameWorld.Button<TallenorUISpriteButton>(present, "Button_Present");
		
		GameImageCameraPhotoSceneManager manager = Manager<GameImageCameraPhotoSceneManager>("scene_manager_photo_image_camera", ui, mBackground);
		manager.dailyPresentInvitationObjectPrefab = present;
	}
	
	#endregion
	
	#region Runway and studio
	
	private static void RegisterTtai()
	{
		GameObject ui = GameWorld.UIPrefab("ui_ttai");
		GameWorld.At(GameWorld.IdButton(ui, GameButtonId.Common_Next).gameObject, 600.0f, -300.0f);
		GameWorld.At(GameWorld.IdButton(ui, GameButtonId.Common_Back).gameObject, -600.0f, -300.0f);
		GameWorld.At(GameWorld.IdButton(ui, GameButtonId.Dress_Store).gameObject, 480.0f, -300.0f);
		GameWorld.At(GameWorld.IdButton(ui, GameButtonId.Common_Shoot, "Sprite_screencaptureshot").gameObject, 600.0f, -180.0f);
		GameWorld.At(GameWorld.IdButton(ui, GameButtonId.Photo_Effect, "Sprite_effect").gameObject, 600.0f, -60.0f);
		GameWorld.SystemMenu(ui);
		
		// the stooges walking the runway before the character
		GameObject stooge = GameWorld.Prefab("ttai_stooge");
		GameWorld.RoleClips(stooge);
		
		// the role a prop of the runway animates
		GameObject groom = GameWorld.Prefab("ttai_role_groom");
		GameWorld.Clips(groom, 2.0f, Levels.RoleAnimationName);
		
		GameWorld.Prefab("ttai_effect_petals", typeof(ParticleSystem));
		
		GameTtaiSceneManger manager = Manager<GameTtaiSceneManger>("scene_manager_ttai", ui, null);
		manager.roleTypes = new GameTtaiContentType[] { GameTtaiContentType.Role_Groom };
		manager.roleObjectPrefabs = new GameObject[] { groom };
		manager.mDollPrefab = stooge;
		manager.mLightResourceName = new string[] { "ttai_light_main", "ttai_light_stage", "ttai_flash" };
		manager.mEffectResourceName = new string[] { "ttai_effect_balloons", "ttai_effect_petals", "ttai_tap_marker" };
	}
	
	private static void RegisterYingpeng()
	{
		GameObject ui = GameWorld.UIPrefab("ui_yingpeng");
		GameWorld.At(GameWorld.IdButton(ui, GameButtonId.Common_Back).gameObject, -600.0f, -300.0f);
		GameWorld.At(GameWorld.IdButton(ui, GameButtonId.Common_Shoot, "Sprite_screencaptureshot").gameObject, 600.0f, -300.0f);
		GameWorld.At(GameWorld.IdButton(ui, GameButtonId.Ttai_Replay).gameObject, 600.0f, -180.0f);
		
		Manager<GameYingpengSceneManger>("scene_manager_yingpeng", ui, null);
	}
	
	#endregion
}
