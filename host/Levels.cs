using UnityEngine;

/// <summary>
/// The levels the runway and the studio load: their camera and walk paths, the photo flasher, the
/// stage lights, and the environment with the floor and the props to play with.
/// </summary>
public static class Levels
{
	private const int FloorLayer = 13;
	private const int IgnoreRaycastLayer = 2;
	public const string RoleAnimationName = "groom_wave";
	public const string PropMusicName = "ttai_prop_music";
	public const string PropObjectName = "ttai_prop_balloons";
	
	public static void Register()
	{
		EngineHost.RegisterLevel("Empty", () => {});
		EngineHost.RegisterLevel("Ttai", BuildTtai);
		EngineHost.RegisterLevel("Yingpeng", BuildYingpeng);
		
		// the prop's music plays long enough to be heard
		AudioClip propMusic = AudioClip.Create(PropMusicName, 44100 * 5, 1, 44100, false, false);
		EngineHost.RegisterAsset(PropMusicName, propMusic);
	}
	
	#region Runway
	
	private static void BuildTtai()
	{
		GameObject flasher = new GameObject("PhotoFlasher");
		flasher.transform.position = new Vector3(0.0f, 1.3f, -4.0f);
		
		GameObject paths = new GameObject("Paths");
		CameraPaths(paths, 8);
		// the stooges' walks: out along the runway and back to one of four stops, then off
		RolePath(paths, 100, new Vector3(1.3f, 0.0f, -4.3f), new Vector3(0.0f, 0.0f, -3.0f));
		RolePath(paths, 101, new Vector3(0.0f, 0.0f, -3.0f), new Vector3(0.0f, 0.0f, 2.0f));
		RolePath(paths, 102, new Vector3(0.0f, 0.0f, 2.0f), new Vector3(0.0f, 0.0f, 2.5f));
		RolePath(paths, 103, new Vector3(0.0f, 0.0f, 2.5f), new Vector3(0.0f, 0.0f, -1.0f));
		int[] stops = { 104, 1041, 1042, 1043 };
		for (int i = 0; i < stops.Length; i++)
		{
			Vector3 stop = new Vector3(-0.5f * i, 0.0f, -2.5f);
			RolePath(paths, stops[i], new Vector3(0.0f, 0.0f, -1.0f), stop);
			RolePath(paths, stops[i] + ((stops[i] < 1000) ? 1 : 10), stop, new Vector3(-1.5f, 0.0f, -4.3f));
		}
		
		GameObject environment = Environment();
		Floor(environment, "Ttai_02");
		
		// the stage lights move around; mid-range devices lose the main ones 4 and 5
		foreach (string light in new string[] { "1", "2", "3", "4", "5", "bottom" })
		{
			GameObject lightObject = GameWorld.At(GameWorld.Child(environment, "Ttai_deng_main_" + light), 0.0f, 3.0f, 0.0f);
			lightObject.AddComponent<GameProjectorMove>();
		}
		
		// props: a tap on one walks the character to its area, then it plays
		GameSceneContentInteractionPlayAudio music = Prop<GameSceneContentInteractionPlayAudio>(environment, new Vector3(-1.2f, 0.0f, -1.5f));
		music.audioClipResourceName = PropMusicName;
		
		GameSceneContentInteractionPlayRoleAnimation role = Prop<GameSceneContentInteractionPlayRoleAnimation>(environment, new Vector3(1.2f, 0.0f, -1.5f));
		role.targetRoleType = GameTtaiContentType.Role_Groom;
		role.roleAnimName = RoleAnimationName;
		role.playWithMainCharacter = true;
		role.mainCharacterAnimName = "pose1";
		role.animAudioClip = Resources.Load("ttai_prop_wave", typeof(AudioClip)) as AudioClip;
		role.gameObject.AddComponent<AudioSource>();
		
		GameSceneContentInteractionInstantiatePrefabObject spawn = Prop<GameSceneContentInteractionInstantiatePrefabObject>(environment, new Vector3(0.6f, 0.0f, -3.0f));
		spawn.objectResNames = new string[] { PropObjectName };
		
		environment.SetActive(true);
	}
	
	/// <summary>
	/// A prop on the floor's layer: the runway walks only to objects named like the floor. Its area in
	/// front of it notes when the character is there.
	/// </summary>
	private static T Prop<T>(GameObject pEnvironment, Vector3 pPosition) where T : GameSceneContentInteraction
	{
		GameObject prop = GameWorld.Child(pEnvironment, "Ttai_02");
		prop.layer = FloorLayer;
		prop.transform.localPosition = pPosition;
		BoxCollider box = prop.AddComponent<BoxCollider>();
		box.center = new Vector3(0.0f, 0.4f, 0.0f);
		box.size = new Vector3(0.4f, 0.8f, 0.4f);
		T interaction = prop.AddComponent<T>();
		
		GameObject area = GameWorld.At(GameWorld.Child(prop, "Area"), -0.4f * Mathf.Sign(pPosition.x), 0.0f, 0.6f);
		area.layer = IgnoreRaycastLayer;
		BoxCollider areaBox = area.AddComponent<BoxCollider>();
		areaBox.isTrigger = true;
		areaBox.center = new Vector3(0.0f, 0.5f, 0.0f);
		areaBox.size = new Vector3(0.5f, 1.0f, 0.5f);
		area.AddComponent<GameSceneContentInteractionArea>();
		interaction.triggerArea = areaBox;
		return interaction;
	}
	
	private static void RolePath(GameObject pPaths, int pWay, Vector3 pFrom, Vector3 pTo)
	{
		Path(pPaths, "Role_move_" + pWay, pFrom, pTo);
	}
	
	#endregion
	
	#region Studio
	
	private static void BuildYingpeng()
	{
		GameObject paths = new GameObject("Paths");
		CameraPaths(paths, 4);
		
		GameObject environment = Environment();
		Floor(environment, "Yingpeng_floor");
		GameWorld.Child(environment, "Studio Sound", typeof(AudioSource));
		environment.SetActive(true);
	}
	
	#endregion
	
	#region Builders
	
	// built inactive, so the props wake with their fields set
	private static GameObject Environment()
	{
		GameObject environment = new GameObject("Environment");
		environment.tag = "Environment";
		environment.SetActive(false);
		return environment;
	}
	
	private static void Floor(GameObject pEnvironment, string pName)
	{
		GameObject floor = GameWorld.At(GameWorld.Child(pEnvironment, pName), 0.0f, -0.01f, 0.0f);
		floor.layer = FloorLayer;
		floor.AddComponent<BoxCollider>().size = new Vector3(8.0f, 0.02f, 12.0f);
	}
	
	// the flow's camera runs along camera_motion_N looking at camera_focus_N
	private static void CameraPaths(GameObject pPaths, int pCount)
	{
		for (int i = 1; i <= pCount; i++)
		{
			float side = (i % 2 == 0) ? 1.0f : -1.0f;
			Path(pPaths, "camera_motion_" + i, new Vector3(2.0f * side, 1.5f, -3.0f + 0.5f * i), new Vector3(1.5f * side, 1.3f, -2.0f + 0.5f * i));
			Path(pPaths, "camera_focus_" + i, new Vector3(0.0f, 1.0f, 0.0f), new Vector3(0.0f, 1.1f, 0.3f));
		}
	}
	
	private static void Path(GameObject pPaths, string pName, Vector3 pFrom, Vector3 pTo)
	{
		iTweenPath path = GameWorld.Child(pPaths, pName).AddComponent<iTweenPath>();
		path.pathName = pName;
		path.nodes.Add(pFrom);
		path.nodes.Add(pTo);
	}
	
	#endregion
}
