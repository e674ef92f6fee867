/*
 * Builds and registers, by name, each scene's UI and scene manager prefabs and the extra prefabs
 * the managers spawn, all through GameWorld's builders. RegisterCommon runs first: the background
 * prefab it stores is given to the dress, store and photo managers, so it must exist before them.
 * Each scene's method makes a UI prefab of buttons and panels, wraps it in a manager through
 * Manager, then sets that manager's other prefab fields. The runway's groom clip uses Levels'
 * animation name, so it matches the prop that plays it.
 */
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
		GameObject transition = GameWorld.AsUIRoot(GameWorld.Prefab("UI Root (2D) - Transition"));
		// Half a second each, instead of the one second the shorter Clips overload gives.
		GameWorld.Clips(transition, 0.5f, "in", "idle", "out");
		
		// Kept in the field as well as registered, so later managers can hold the same prefab.
		mBackground = GameWorld.Prefab("scene_background", typeof(UITexture));
		
		// the screenshot's photo popup with its save and share buttons
		GameObject capture = GameWorld.AsUIRoot(GameWorld.UIPrefab("common_screenshot_capture"));
		// The photo and its buttons sit in a transition panel under the capture root. The share
		// choice group is passed to the capture component as its shareChoiceObject.
		GameObject popup = GameWorld.TransitionPanel(capture, "Popup");
		GameWorld.Child(popup, "Photo", typeof(UITexture), typeof(GameUIPopupPhotoContent));
		GameWorld.Button<TallenorUISpriteButton>(popup, "Button_Album");
		GameWorld.Button<TallenorUISpriteButton>(popup, "Button_Share");
		GameObject shareChoice = GameWorld.Child(popup, "Share Choice");
		GameWorld.Button<TallenorUISpriteButton>(shareChoice, "Button_Social");
		GameWorld.Button<TallenorUISpriteButton>(shareChoice, "Button_Mail");
		capture.AddComponent<GameScreenshotCapture>().shareChoiceObject = shareChoice;
	}
	
	/// <summary>
	/// Registers a prefab under pName with a T on it and sets its UI and background prefabs. The
	/// main, runway and studio managers pass null as the background.
	/// </summary>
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
		GameObject anchor = GameWorld.Child(ui, "Anchor (BottomRight)");
		GameWorld.IdButton(anchor, GameButtonId.Main_MoreGame);
		GameWorld.IdButton(anchor, GameButtonId.Main_Facebook);
		// Start carries its own transition player, so the click command's IsShowing treats it as
		// hidden until that player shows.
		GameWorld.IdButton(ui, GameButtonId.Main_Start).gameObject.AddComponent<TallenorUITransitionPlayer>();
		GameWorld.SwitchButton(ui, GameButtonId.Main_Music);
		GameWorld.IdButton(ui, GameButtonId.Main_Contest);
		GameWorld.IdButton(ui, GameButtonId.Main_ForParents);
		
		Manager<GameMainSceneManager>("scene_manager_main", ui, null);
	}
	
	#endregion
	
	#region Dress
	
	private static void RegisterDress()
	{
		GameObject ui = GameWorld.UIPrefab("ui_dress");
		
		GameObject makeupBackground = GameWorld.TransitionPanel(ui, "Makeup Background");
		// The tag lets scripts find the makeup background by tag rather than by holding it.
		makeupBackground.tag = "UIPanel_MakeupBG";
		GameWorld.Child(makeupBackground, "Texture", typeof(UITexture));
		
		// the category panel on the left moves the character aside while it shows
		GameObject categoryPanel = GameWorld.At(GameWorld.TransitionPanel(ui, "Category Panel", typeof(GameSceneContentAutoEvade)), -560.0f, 250.0f);
		GameObject categories = GameWorld.Child(categoryPanel, "Categories");
		categories.tag = "UIPanel_DressCategory";
		// The category list is clipped to 200 by 640 UI units and laid out one per line in
		// 110-unit cells.
		GameWorld.Clipped(categories, 200.0f, 640.0f);
		GameWorld.Grid(categories, "Grid", 1, 110.0f);
		
		// The icon panel scrolls, is clipped to 420 by 560, and lays out three per line in
		// 130-unit cells.
		GameObject icons = GameWorld.At(GameWorld.TransitionPanel(ui, "Icon Panel", typeof(UIScrollView)), 380.0f, 250.0f);
		icons.tag = "UIPanel_DressIcon";
		GameWorld.Clipped(icons, 420.0f, 560.0f);
		GameWorld.Grid(icons, "Grid", 3, 130.0f);
		
		GameWorld.IdButton(ui, GameButtonId.Common_Back);
		GameWorld.IdButton(ui, GameButtonId.Common_Next);
		GameWorld.IdButton(ui, GameButtonId.Dress_Store);
		GameWorld.SystemMenu(ui);
		
		GameObject categoryItem = GameWorld.UIPrefab("dress_category_item");
		GameWorld.Child(categoryItem, "Frame", typeof(UISprite));
		GameWorld.Child(categoryItem, "Icon", typeof(UISprite));
		// MakeButton runs after the frame and icon children exist and adds the collider, the click
		// sound and the button component to the root.
		GameWorld.MakeButton<GameUIDressCategoryFrameSpriteButton>(categoryItem);
		
		// The icon item's own sprite sits on the root with the collider, and its Select, Lock and
		// New sprites are children.
		GameObject iconItem = GameWorld.MakeButton<GameUIDressIconSpriteButton>(GameWorld.UIPrefab("dress_icon_item", typeof(UISprite)));
		GameWorld.Child(iconItem, "Select", typeof(UISprite));
		GameWorld.Child(iconItem, "Lock", typeof(UISprite));
		GameWorld.Child(iconItem, "New", typeof(UISprite));
		
		// Besides the UI and background, the dress manager holds the category, icon and clear-icon
		// item prefabs it spawns into the grids.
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
		GameWorld.IdButton(ui, GameButtonId.Common_Back);
		GameWorld.IdButton(ui, GameButtonId.Store_Restore);
		// the unlock-all product goes to the top grid, the others to the bottom one
		GameWorld.Grid(ui, "Top Grid", 1, 300.0f);
		GameWorld.Grid(ui, "Bottom Grid", 2, 260.0f);
		
		GameStoreSceneManager manager = Manager<GameStoreSceneManager>("scene_manager_store", ui, mBackground);
		manager.uiDressStoreProductBigItemObjectPrefab = StoreItem("store_item_big");
		manager.uiDressStoreProductSmallItemObjectPrefab = StoreItem("store_item_small");
		manager.storeProductPurchaseObjectPrefab = GameWorld.Prefab("store_product_purchase", typeof(GameStoreProductPurchase));
	}
	
	/// <summary>
	/// A sprite button with Title and Price label children, used for both the big and the small
	/// product item.
	/// </summary>
	private static GameObject StoreItem(string pName)
	{
		GameObject item = GameWorld.MakeButton<GameUIStoreProductSpriteButton>(GameWorld.UIPrefab(pName, typeof(UISprite)));
		GameWorld.Child(item, "Title", typeof(UILabel));
		GameWorld.Child(item, "Price", typeof(UILabel));
		return item;
	}
	
	#endregion
	
	#region Photo
	
	private static void RegisterPhoto()
	{
		GameObject ui = GameWorld.UIPrefab("ui_photo");
		// Tagged so scripts can find the move-background tip by tag.
		GameWorld.Child(ui, "Tips Move Background").tag = "Tips_MoveBackground";
		GameWorld.IdButton(ui, GameButtonId.Common_Back);
		GameWorld.IdButton(ui, GameButtonId.Common_Shoot);
		GameWorld.IdButton(ui, GameButtonId.Photo_Effect);
		GameWorld.IdButton(ui, GameButtonId.Photo_ImagePrev);
		GameWorld.IdButton(ui, GameButtonId.Photo_ImageNext);
		GameWorld.IdButton(ui, GameButtonId.Photo_ImageAlbum);
		GameWorld.IdButton(ui, GameButtonId.Photo_CameraSwitch);
		GameWorld.SwitchButton(ui, GameButtonId.Photo_ModeSwitch);
		GameWorld.IdButton(ui, GameButtonId.Dress_Store);
		GameObject enterTStage = GameWorld.IdButton(ui, GameButtonId.Photo_EnterTStage).gameObject;
		// A label under the runway entry button holds the invitation count.
		GameWorld.Child(enterTStage, "Invitations", typeof(UILabel));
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
		GameWorld.IdButton(ui, GameButtonId.Common_Next);
		GameWorld.IdButton(ui, GameButtonId.Common_Back);
		GameWorld.IdButton(ui, GameButtonId.Dress_Store);
		// The explicit names let click find Shoot and Effect either by button id or by these
		// sprite-style object names.
		GameWorld.IdButton(ui, GameButtonId.Common_Shoot, "Sprite_screencaptureshot");
		GameWorld.IdButton(ui, GameButtonId.Photo_Effect, "Sprite_effect");
		GameWorld.SystemMenu(ui);
		
		// the stooges walking the runway before the character
		GameObject stooge = GameWorld.Prefab("ttai_stooge");
		GameWorld.RoleClips(stooge);
		
		// the role a prop of the runway animates
		GameObject groom = GameWorld.Prefab("ttai_role_groom");
		// The groom's clip is two seconds long and is named by Levels.RoleAnimationName, the same
		// name the runway prop plays.
		GameWorld.Clips(groom, 2.0f, Levels.RoleAnimationName);
		
		// Registered by name only; its name is among the manager's effect resource names below.
		GameWorld.Prefab("ttai_effect_petals", typeof(ParticleSystem));
		
		GameTtaiSceneManger manager = Manager<GameTtaiSceneManger>("scene_manager_ttai", ui, null);
		// roleTypes and roleObjectPrefabs pair up by index, so Role_Groom maps to the groom
		// prefab.
		manager.roleTypes = new GameTtaiContentType[] { GameTtaiContentType.Role_Groom };
		manager.roleObjectPrefabs = new GameObject[] { groom };
		manager.mDollPrefab = stooge;
		manager.mLightResourceName = new string[] { "ttai_light_main", "ttai_light_stage", "ttai_flash" };
		manager.mEffectResourceName = new string[] { "ttai_effect_balloons", "ttai_effect_petals", "ttai_tap_marker" };
	}
	
	private static void RegisterYingpeng()
	{
		// The studio's UI has only back, shoot and replay buttons, and its manager gets no
		// background prefab.
		GameObject ui = GameWorld.UIPrefab("ui_yingpeng");
		GameWorld.IdButton(ui, GameButtonId.Common_Back);
		GameWorld.IdButton(ui, GameButtonId.Common_Shoot, "Sprite_screencaptureshot");
		GameWorld.IdButton(ui, GameButtonId.Ttai_Replay);
		
		Manager<GameYingpengSceneManger>("scene_manager_yingpeng", ui, null);
	}
	
	#endregion
}
