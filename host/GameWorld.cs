using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// Makes a fresh game world: the engine reset, the prefabs and levels the scripts load, and the first
/// scene's objects that GameMainController finds by tag. Also the small builders the other host
/// files use.
/// </summary>
public static class GameWorld
{
	private const int UILayer = 5;
	private const float UIScale = 2.0f / 768.0f;
	private static readonly Vector3 UIRootPosition = new Vector3(0.0f, 50.0f, 0.0f);
	
	// each static field of the game, the stand-ins and the host with its value before the first world
	private static readonly Dictionary<FieldInfo, object> mFirstStaticValues = new Dictionary<FieldInfo, object>();
	
	#region World
	
	public static void Start(string pDataPath)
	{
		RestoreStaticFields();
		EngineHost.Reset(pDataPath);
		
		ScenePrefabs.Register();
		Levels.Register();
		BuildFirstScene();
	}
	
	private static void RestoreStaticFields()
	{
		if (mFirstStaticValues.Count == 0)
		{
			Assembly[] assemblies = { typeof(GameMainController).Assembly, typeof(EngineHost).Assembly, typeof(GameWorld).Assembly };
			foreach (Assembly assembly in assemblies)
			{
				foreach (Type type in assembly.GetTypes())
				{
					if (type.ContainsGenericParameters)
						continue;
					foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (!field.IsLiteral && !field.IsInitOnly)
							mFirstStaticValues[field] = CopyOf(field.GetValue(null));
					}
				}
			}
			return;
		}
		
		foreach (KeyValuePair<FieldInfo, object> pair in mFirstStaticValues)
			pair.Key.SetValue(null, CopyOf(pair.Value));
	}
	
	// arrays and collections are copied, so a world's changes stay out of the first values
	private static object CopyOf(object pValue)
	{
		if (pValue is Array)
			return ((Array)pValue).Clone();
		if (pValue == null || pValue is string || !(pValue is IEnumerable) || !pValue.GetType().IsGenericType)
			return pValue;
		
		foreach (ConstructorInfo ctor in pValue.GetType().GetConstructors())
		{
			ParameterInfo[] parameters = ctor.GetParameters();
			if (parameters.Length == 1 && parameters[0].ParameterType.IsInstanceOfType(pValue))
				return ctor.Invoke(new object[] { pValue });
		}
		return pValue;
	}
	
	#endregion
	
	#region First scene
	
	private static void BuildFirstScene()
	{
		// the screen root holds the mask over everything and the popups
		GameObject screenRoot = UIRoot("Screen Root", "Screen_Root");
		Child(screenRoot, "Screen Mask", typeof(UITexture), typeof(TallenorUIScreenMask), typeof(BoxCollider));
		
		// the scenes' UI goes under the UI root, drawn by the UI camera
		GameObject uiRoot = UIRoot("UI Root", "UI_Root");
		Camera uiCamera = Child(uiRoot, "UI Camera").AddComponent<Camera>();
		uiCamera.transform.position = UIRootPosition + new Vector3(0.0f, 0.0f, -10.0f);
		uiCamera.orthographic = true;
		uiCamera.orthographicSize = 1.0f;
		uiCamera.cullingMask = 1 << UILayer;
		
		GameObject gestureIcons = Child(uiRoot, "Gesture Icons");
		gestureIcons.tag = "UIPanel_GestureIcon";
		foreach (TallenorGestureType type in new TallenorGestureType[] { TallenorGestureType.Drag, TallenorGestureType.TwoFingerDrag, TallenorGestureType.Pinch })
			Child(gestureIcons, type.ToString());
		gestureIcons.AddComponent<GameGesturePanel>();
		
		BuildSceneRoot();
		
		GameObject controller = new GameObject("Game Main Controller");
		controller.AddComponent<AudioSource>();
		Child(controller, "Finger Gestures", typeof(FingerGestures));
		controller.AddComponent<GameMainController>();
	}
	
	private static void BuildSceneRoot()
	{
		GameObject sceneRoot = new GameObject("Scene Root");
		sceneRoot.tag = "Scene_Root";
		
		Camera mainCamera = Child(sceneRoot, "Main Camera").AddComponent<Camera>();
		mainCamera.tag = "MainCamera";
		mainCamera.transform.localPosition = new Vector3(0.0f, 1.0f, -4.0f);
		mainCamera.cullingMask = ~(1 << UILayer);
		
		GameObject content = Child(sceneRoot, "Scene Content Root");
		content.tag = "Scene_Content_Root";
		
		// the background spans the camera's view with 2 local units each way, and takes the swipes
		GameObject background = Child(content, "Scene Background Root");
		background.tag = "Scene_Background_Root";
		background.transform.localPosition = new Vector3(0.0f, 1.0f, 5.0f);
		float distance = Vector3.Distance(mainCamera.transform.position, background.transform.position);
		float viewHeight = 2.0f * distance * Mathf.Tan(mainCamera.fieldOfView * 0.5f * Mathf.Deg2Rad);
		background.transform.localScale = new Vector3(viewHeight * mainCamera.aspect / 2.0f, viewHeight / 2.0f, 1.0f);
		background.AddComponent<BoxCollider>().size = new Vector3(2.0f, 2.0f, 0.01f);
		
		GameObject characterRoot = Child(content, "Scene Character Root", typeof(WindowAutoYaw));
		characterRoot.tag = "Scene_Character_Root";
		BoxCollider body = characterRoot.AddComponent<BoxCollider>();
		body.center = new Vector3(0.0f, 0.9f, 0.0f);
		body.size = new Vector3(0.6f, 1.8f, 0.6f);
		
		GameObject player = Child(characterRoot, "Player", typeof(AudioSource), typeof(TallenorRoleIdleAnimationPlayer));
		player.tag = "Player";
		Clips(player, "ttai_tuijin", "ttai_tingzhu_1", "ttai_genjin_zhengmian", "ttai_genjin_cemian", "ttai_tingzhu_2",
			"ttai_xuanzhuan", "ttai_tingzhu_3", "ttai_tingzhu_4", "yingpeng_tuijin", "yingpeng_tingzhu", "yingpeng_houtui",
			"yingpeng_tingzhu1", "makeup_daiji", "huanzhuang", "huanzhuang0", "huanzhuang1", "huanzhuang2", "huanzhuang3",
			"makeup", "makeup0", "makeup1", "makeup2");
		RoleClips(player);
		Child(player, "Bip002").transform.localPosition = new Vector3(0.0f, 1.0f, 0.0f);
		Child(player, "Shadow", typeof(TallenorSceneObjectShadow)).transform.localPosition = new Vector3(0.0f, 0.01f, 0.0f);
		
		GameObject suitEffect = Child(characterRoot, "Suit Effect", typeof(ParticleSystem));
		suitEffect.tag = "Scene_Character_ParticleEffect";
		suitEffect.particleSystem.playOnAwake = false;
	}
	
	#endregion
	
	#region Builders
	
	/// <summary>
	/// A child object at the parent's origin on the parent's layer, then its components. Under an
	/// asset it is an asset too and gets no messages.
	/// </summary>
	public static GameObject Child(GameObject pParent, string pName, params Type[] pComponents)
	{
		GameObject go = new GameObject(pName);
		go.layer = pParent.layer;
		Transform trans = go.transform;
		trans.parent = pParent.transform;
		trans.localPosition = Vector3.zero;
		trans.localRotation = Quaternion.identity;
		trans.localScale = Vector3.one;
		foreach (Type type in pComponents)
			go.AddComponent(type);
		return go;
	}
	
	public static GameObject Prefab(string pName, params Type[] pComponents)
	{
		GameObject prefab = EngineHost.CreatePrefab(pName);
		foreach (Type type in pComponents)
			prefab.AddComponent(type);
		EngineHost.RegisterAsset(pName, prefab);
		return prefab;
	}
	
	public static GameObject UIPrefab(string pName, params Type[] pComponents)
	{
		GameObject prefab = Prefab(pName, pComponents);
		prefab.layer = UILayer;
		return prefab;
	}
	
	/// <summary>
	/// Places a root object like the UI root: on the UI layer, one unit a pixel.
	/// </summary>
	public static GameObject AsUIRoot(GameObject pRoot)
	{
		pRoot.layer = UILayer;
		pRoot.transform.position = UIRootPosition;
		pRoot.transform.localScale = Vector3.one * UIScale;
		return pRoot;
	}
	
	private static GameObject UIRoot(string pName, string pTag)
	{
		GameObject root = AsUIRoot(new GameObject(pName));
		root.tag = pTag;
		return root;
	}
	
	public static GameObject At(GameObject pObject, float pX, float pY, float pZ = 0.0f)
	{
		pObject.transform.localPosition = new Vector3(pX, pY, pZ);
		return pObject;
	}
	
	/// <summary>
	/// A button as the scenes' UI has them: the widget, its sprite, a collider and a click sound.
	/// </summary>
	public static GameObject Button<T>(GameObject pParent, string pName) where T : Component
	{
		return MakeButton<T>(Child(pParent, pName, typeof(UISprite)));
	}
	
	public static GameObject MakeButton<T>(GameObject pObject) where T : Component
	{
		pObject.AddComponent<BoxCollider>();
		pObject.AddComponent<UIPlaySound>().audioClip = Resources.Load("ui_click", typeof(AudioClip)) as AudioClip;
		pObject.AddComponent<T>();
		return pObject;
	}
	
	public static GameUISpriteIDButton IdButton(GameObject pParent, GameButtonId pId, string pName = null)
	{
		GameUISpriteIDButton button = Button<GameUISpriteIDButton>(pParent, pName ?? pId.ToString()).GetComponent<GameUISpriteIDButton>();
		button.buttonId = pId;
		return button;
	}
	
	public static void SwitchButton(GameObject pParent, GameButtonId pId)
	{
		Button<GameUISwitchSpriteIDButton>(pParent, pId.ToString()).GetComponent<GameUISwitchSpriteIDButton>().buttonId = pId;
	}
	
	/// <summary>
	/// A panel shown and hidden by a transition player; hidden at start.
	/// </summary>
	public static GameObject TransitionPanel(GameObject pParent, string pName, params Type[] pComponents)
	{
		GameObject panel = Child(pParent, pName, typeof(TallenorUITransitionPlayer));
		foreach (Type type in pComponents)
			panel.AddComponent(type);
		return panel;
	}
	
	/// <summary>
	/// The system menu: its switch button beside the container it opens, with Home and Music in it.
	/// </summary>
	public static void SystemMenu(GameObject pParent)
	{
		GameObject group = Child(pParent, "System Menu");
		SwitchButton(group, GameButtonId.Dress_SystemMenu);
		GameObject container = TransitionPanel(group, "Menu");
		IdButton(container, GameButtonId.Common_Home);
		SwitchButton(container, GameButtonId.Common_Music);
	}
	
	public static void Grid(GameObject pParent, string pName, int pMaxPerLine, float pCellSize)
	{
		UIGrid grid = Child(pParent, pName, typeof(UIGrid)).GetComponent<UIGrid>();
		grid.maxPerLine = pMaxPerLine;
		grid.cellWidth = pCellSize;
		grid.cellHeight = pCellSize;
	}
	
	public static void Clipped(GameObject pObject, float pWidth, float pHeight)
	{
		pObject.AddComponent<UIPanel>().baseClipRegion = new Vector4(0.0f, 0.0f, pWidth, pHeight);
	}
	
	/// <summary>
	/// An Animation with a clip of pLength seconds for each name.
	/// </summary>
	public static void Clips(GameObject pObject, float pLength, params string[] pNames)
	{
		Animation anim = pObject.GetComponent<Animation>() ?? pObject.AddComponent<Animation>();
		foreach (string name in pNames)
		{
			AnimationClip clip = new AnimationClip();
			clip.name = name;
			clip.length = pLength;
			anim.AddClip(clip, name);
		}
	}
	
	public static void Clips(GameObject pObject, params string[] pNames)
	{
		Clips(pObject, 1.0f, pNames);
	}
	
	/// <summary>
	/// The idle, walk and pose clips every dressed role plays.
	/// </summary>
	public static void RoleClips(GameObject pRole)
	{
		Clips(pRole, "daiji0", "daiji1", "daiji", "zoulu", "zoulu_daiji",
			"pose", "pose0", "pose1", "pose2", "pose3", "pose4", "pose5", "pose6", "pose7", "pose8");
	}
	
	#endregion
}
