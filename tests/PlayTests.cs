/*
 * Drives the game end to end through World, which takes text commands such as frames, click, drag,
 * pinch, back and alert and answers with a reply, a State text, a log and files under DataPath.
 * Most tests build a fresh World, move it to a scene with ToDress, PastDressSteps or ToPhotoBooth,
 * act, and then check State lines, scene objects found by name or tag, and files written. Some
 * asserts also read static state directly (EngineHost, GoogleIABCustomAndroid,
 * GameMainController.SharedController). xUnit runs the tests of one class one at a time, so that
 * shared state is never touched by two tests at once.
 */
using UnityEngine;
using System.IO;
using Xunit;

/// <summary>
/// One test for each thing the player does, each driving a world the host builds through its commands.
/// </summary>
public class PlayTests
{
	private const string DRESSES_SKU = "com.example.fashionforkids_gp.fashion_clothing";
	/// <summary>
	/// The store item's object is named with this prefix before the SKU; the store test finds and
	/// clicks it by that name.
	/// </summary>
	private const string DRESSES_ITEM = "001 StoreProduct - " + DRESSES_SKU;
	
	#region Menu
	
	[Fact]
	public void StartUpReachesThePlayingMenuWithMusic()
	{
		World world = new World();
		world.Run("frames 30");
		
		string state = world.State;
		Assert.Contains("scene: Main", state);
		Assert.Contains("music: on", state);
		Assert.Contains("bgm: playing 5.1", state);
		// An empty reply means the click went through; a button that is not showing gives a reply
		// such as the one the dress test expects for Common_Back.
		Assert.Equal("", world.Run("click Main_Start"));
		world.AssertNoException();
	}
	
	[Fact]
	public void MenuButtonsToggleMusicOpenLinksAndStart()
	{
		World world = new World();
		world.Run("frames 30", "click Main_Music");
		Assert.Contains("music: off", world.State);
		Assert.Contains("bgm: stopped", world.State);
		
		world.Run("click Main_Music", "click Main_Contest", "click Main_Facebook", "click Main_MoreGame");
		Assert.Contains("bgm: playing 5.1", world.State);
		// Main_Music only turns the music back on, and each of the other three buttons adds one
		// URL, so 3 holds only if a new World starts with no URLs opened.
		Assert.Equal(3, EngineHost.OpenedUrls.Count);
		
		// Scene changes are given 100 to 200 frames throughout, before State is read for the new
		// scene's name.
		world.Run("click Main_Start", "frames 150");
		Assert.Contains("scene: Dress", world.State);
		world.AssertNoException();
	}
	
	[Fact]
	public void BackOnTheMenuAsksToQuit()
	{
		World world = new World();
		world.Run("frames 30", "back", "frames 3");
		Assert.True(world.Logged("Do you really want to quit the game?"));
		
		// An alert command picks the dialog's button by its label. Stay must leave the quit flag
		// false, which assumes a new World starts with it cleared.
		world.Run("alert Stay", "frames 3");
		Assert.False(EngineHost.QuitRequested);
		Assert.Contains("scene: Main", world.State);
		
		world.Run("back", "frames 3", "alert Quit");
		Assert.True(EngineHost.QuitRequested);
		world.AssertNoException();
	}
	
	#endregion
	
	#region Dress and store
	
	[Fact]
	public void DressUpStepsItemsSkinLockedItemAndNextScene()
	{
		World world = new World().ToDress();
		// Common_Back is not offered on the first dress step, and it is hidden again once Back
		// returns there.
		Assert.Contains("click: no Common_Back showing", world.Run("click Common_Back"));
		
		// Clicking the same item twice puts it on and then takes it off again.
		world.Run("click _shangyi_top01_1", "frames 10");
		Assert.Contains("shangyi_top01_1", world.State);
		world.Run("click _shangyi_top01_1", "frames 10");
		Assert.DoesNotContain("shangyi_top01_1", world.State);
		
		// Next leads to the step where the dressup_icons_fuse icon opens the skins, and a chosen
		// skin shows in State as skin: followed by its name.
		world.Run("click Common_Next", "frames 60", "click dressup_icons_fuse", "frames 60", "click _pifu_basic01_2", "frames 10");
		Assert.Contains("skin: pifu_basic01_2", world.State);
		world.Run("click Common_Back", "frames 60");
		Assert.Contains("click: no Common_Back showing", world.Run("click Common_Back"));
		
		world.Run("click Common_Next", "frames 60", "click Common_Next", "frames 60", "click _xianglian_jewelry01_1", "frames 10");
		Assert.Contains("xianglian_jewelry01_1", world.State);
		// __Clear takes off what was put on in this step.
		world.Run("click __Clear", "frames 10");
		Assert.DoesNotContain("xianglian_jewelry01_1", world.State);
		
		// The test name counts this item as locked: clicking it opens the store instead of putting
		// it on.
		world.Run("click xianglian_jewelry02_1", "frames 150");
		Assert.Contains("scene: Store", world.State);
		
		world.Run("back", "frames 150");
		// Leaving the store brings back the dress scene, so PastDressSteps can then reach Ttai,
		// the scene the runway tests start from.
		world.PastDressSteps();
		Assert.Contains("scene: Ttai", world.State);
		world.AssertNoException();
	}
	
	[Fact]
	public void DressGesturesTurnPanZoomAndHideTheirPrompts()
	{
		World world = new World().ToDress();
		Transform character = GameMainController.SharedController.SceneCharacterTrans;
		Transform content = GameObject.FindWithTag("Scene_Content_Root").transform;
		Assert.NotNull(GameObject.Find("Drag"));
		Assert.NotNull(GameObject.Find("Pinch"));
		
		float yaw = character.localEulerAngles.y;
		// A mostly sideways drag turns the character about its vertical axis, while a straight
		// vertical drag at the same x moves the content root up or down.
		world.Run("drag 600 400 800 410");
		Assert.NotEqual(yaw, character.localEulerAngles.y);
		
		float height = content.position.y;
		world.Run("drag 683 300 683 400");
		Assert.NotEqual(height, content.position.y);
		
		float scale = content.localScale.x;
		world.Run("pinch 100");
		Assert.True(content.localScale.x > scale);
		
		// Using the gestures removes the Drag and Pinch prompts checked at the start.
		Assert.Null(GameObject.Find("Drag"));
		Assert.Null(GameObject.Find("Pinch"));
		world.AssertNoException();
	}
	
	[Fact]
	public void StoreShowsPricesFailsUnpaidAndUnlocksPaid()
	{
		World world = new World().ToDress();
		world.Run("click Dress_Store", "frames 120");
		Assert.Contains("scene: Store", world.State);
		UILabel price = GameObject.Find(DRESSES_ITEM).transform.Find("Price").GetComponent<UILabel>();
		Assert.Equal("$1.99", price.text);
		
		world.Run("click " + DRESSES_ITEM, "frames 5");
		Assert.True(world.Logged("Alert: Info | The purchase could not be completed."));
		// The unpaid attempt fails with an alert, and after OK nothing is recorded as bought.
		world.Run("alert OK", "frames 5");
		Assert.Contains("purchased: none", world.State);
		
		// With the SKU marked as paid, the same click succeeds. One purchase unlocks two packs,
		// and the price label changes to Unlocked.
		GoogleIABCustomAndroid.TestMarkSkuPaid(DRESSES_SKU);
		world.Run("click " + DRESSES_ITEM, "frames 5", "alert OK", "frames 5");
		Assert.Contains("unlocked packs: top_02, bottom_02", world.State);
		Assert.Contains("purchased: " + DRESSES_SKU, world.State);
		Assert.Equal("Unlocked", price.text);
		
		// A third click on an item already owned only shows an alert and buys nothing.
		world.Run("click " + DRESSES_ITEM, "frames 3");
		Assert.True(world.Logged("You already own this item."));
		world.Run("alert OK", "back", "frames 120");
		Assert.Contains("scene: Dress", world.State);
		world.AssertNoException();
	}
	
	#endregion
	
	#region Photo booth
	
	[Fact]
	public void PhotoBoothBackgroundsAlbumCameraCharacterAndEffect()
	{
		World world = new World().ToPhotoBooth();
		// Button_Present takes away the daily present, as the present test shows. Every
		// photo-booth test clicks it first.
		world.Run("click Button_Present", "frames 10");
		foreach (string change in new string[] { "click Photo_ImageNext", "click Photo_ImagePrev", "swipe left", "drag 1300 300 100 300" })
		{
			Texture shown = CenterBackground();
			world.Run(change, "frames 120");
			// References are compared, so each of the four ways must put a different texture in
			// the centre after 120 frames of easing.
			Assert.True(!ReferenceEquals(shown, CenterBackground()), change);
		}
		// a finger held on the strip while it still eases to the next picture moves it alone
		float moveAtRest = HeldDragMove(world);
		// Only 10 frames after Next the strip is still moving, and the move must match the one
		// measured at rest to 3 decimal places.
		world.Run("frames 120", "click Photo_ImageNext", "frames 10");
		Assert.Equal(moveAtRest, HeldDragMove(world), 3);
		world.Run("frames 120");
		
		string picture = Path.Combine(world.DataPath, "picture.png");
		// The PNG is 64 by 48. Since only the header's size is read back, a centre height of 48 is
		// the sign that the album picture was used. A cancelled pick must keep it.
		File.WriteAllBytes(picture, new Texture2D(64, 48).EncodeToPNG());
		world.Run("click Photo_ImageAlbum", "album " + picture, "frames 10");
		Assert.Equal(48, CenterBackground().height);
		world.Run("click Photo_ImageAlbum", "album cancel", "frames 10");
		Assert.Equal(48, CenterBackground().height);
		
		// The camera mode shows a WebCamTexture, and switching back must restore the album picture
		// rather than a default one.
		world.Run("click Photo_ModeSwitch", "frames 150");
		Assert.IsType<WebCamTexture>(CenterBackground());
		world.Run("click Photo_ModeSwitch", "frames 150");
		Assert.Equal(48, CenterBackground().height);
		
		Transform root = GameMainController.SharedController.SceneCharacterRootTrans;
		// A drag moves the character root, a pinch scales it and a turn rotates the character; the
		// thresholds assume the root starts near x 0 with a scale of 1.
		world.Run("drag 683 384 800 384", "pinch 50", "turn 100");
		Assert.True(root.position.x > 0.1f);
		Assert.True(root.localScale.x > 1.1f);
		Assert.NotEqual(0.0f, GameMainController.SharedController.SceneCharacterTrans.localEulerAngles.y);
		
		ParticleSystem effect = GameObject.FindWithTag("Scene_Character_ParticleEffect").particleSystem;
		Assert.False(effect.isPlaying);
		world.Run("click Photo_Effect");
		Assert.True(effect.isPlaying);
		world.Run("click Photo_Effect");
		Assert.False(effect.isPlaying);
		world.AssertNoException();
	}
	
	[Fact]
	public void ScreenshotIsSavedAndShared()
	{
		World world = new World().ToPhotoBooth();
		// Shoot, then Album, saves one PNG to the gallery. The social and mail shares together
		// must leave exactly four files in the outbox.
		world.Run("click Button_Present", "frames 10", "click Common_Shoot", "frames 30", "click Button_Album", "frames 5");
		world.Run("click Button_Share", "click Button_Social", "frames 5", "alert OK", "click Button_Share", "click Button_Mail", "frames 5");
		// Clicking Screen Mask must also remove the GameScreenshotCapture object.
		world.Run("click Screen Mask", "frames 30");
		
		Assert.Single(Directory.GetFiles(Path.Combine(world.DataPath, "gallery"), "*.png"));
		Assert.Equal(4, Directory.GetFiles(Path.Combine(world.DataPath, "outbox")).Length);
		Assert.Null(Object.FindObjectOfType<GameScreenshotCapture>());
		world.AssertNoException();
	}
	
	[Fact]
	public void DailyPresentGivesOneInvitationOnceADay()
	{
		World world = new World().ToDress().PastDressSteps();
		Assert.Contains("invitations: 0", world.State);
		// Within 200 frames after leaving the runway, the daily present appears and has added one
		// invitation.
		world.Run("frames 30", "back", "frames 200");
		Assert.NotNull(Object.FindObjectOfType<GameInvitationPresent>());
		Assert.Contains("invitations: 1", world.State);
		
		// After the present is taken, pause and resume must not give a second one on the same day,
		// so the count stays at 1.
		world.Run("click Button_Present", "frames 10", "pause", "resume", "frames 60");
		Assert.Null(Object.FindObjectOfType<GameInvitationPresent>());
		Assert.Contains("invitations: 1", world.State);
		world.AssertNoException();
	}
	
	// how far the picture nearest the centre moves while a finger drags across the strip and stays down
	private static float HeldDragMove(World pWorld)
	{
		Transform picture = CenterPicture().transform;
		float start = picture.localPosition.x;
		// The drag is sent straight to FingerGestures rather than through Run, so the finger is
		// still down while the six frames run.
		FingerGestures.Drag(new Vector2(100.0f, 300.0f), new Vector2(400.0f, 300.0f), 1);
		pWorld.Run("frames 6");
		return picture.localPosition.x - start;
	}
	
	private static Texture CenterBackground()
	{
		return CenterPicture().mainTexture;
	}
	
	/// <summary>
	/// Picks the texture with the smallest absolute local x under the background root; the first
	/// one wins a tie. With no textures it returns null, and CenterBackground would then throw.
	/// </summary>
	private static UITexture CenterPicture()
	{
		UITexture nearest = null;
		foreach (UITexture texture in GameObject.FindWithTag("Scene_Background_Root").GetComponentsInChildren<UITexture>())
		{
			if (nearest == null || Mathf.Abs(texture.transform.localPosition.x) < Mathf.Abs(nearest.transform.localPosition.x))
				nearest = texture;
		}
		return nearest;
	}
	
	#endregion
	
	#region Runway and studio
	
	[Fact]
	public void RunwayFlowFreeWalkPropsAndInvitationCost()
	{
		World world = new World().ToDress().PastDressSteps();
		Assert.True(world.RunUntil(() => GameObject.Find("Sprite_effect") != null));
		// a raised stage
		GameObject.FindWithTag("Environment").transform.position += Vector3.up * 0.5f;
		
		Transform root = GameMainController.SharedController.SceneCharacterRootTrans;
		// The tap moves the root off the origin onto the raised stage, and the height it reaches
		// there is kept to check that the props leave it unchanged.
		world.Run("tap 683 450", "frames 30");
		Assert.NotEqual(Vector3.zero, root.position);
		float stageHeight = root.position.y;
		
		AudioSource music = GameMainController.SharedController.audio;
		world.Tap(Object.FindObjectOfType<GameSceneContentInteractionPlayAudio>());
		// Tapping the audio prop switches the controller's own AudioSource to the prop's clip;
		// RunUntil allows up to 300 frames.
		Assert.True(world.RunUntil(() => music.isPlaying && music.clip.name == Levels.PropMusicName, 300));
		AudioSource roleSound = Object.FindObjectOfType<GameSceneContentInteractionPlayRoleAnimation>().audio;
		world.Tap(roleSound);
		Assert.True(world.RunUntil(() => roleSound.isPlaying, 300));
		Assert.Equal(stageHeight, root.position.y, 3);
		world.Run("frames 60");
		world.Tap(Object.FindObjectOfType<GameSceneContentInteractionInstantiatePrefabObject>());
		// Instantiate names a copy after its prefab with (Clone) added, which is how the spawned
		// prop is found.
		Assert.True(world.RunUntil(() => GameObject.Find(Levels.PropObjectName + "(Clone)") != null, 300));
		
		// seen before: entering from the photo booth costs the present's invitation, then there is none
		world.Run("back", "frames 200", "click Button_Present", "frames 10", "click Photo_EnterTStage", "frames 200");
		Assert.Contains("scene: Ttai", world.State);
		Assert.Contains("invitations: 0", world.State);
		world.Run("back", "frames 200", "click Photo_EnterTStage", "frames 5");
		// With no invitations, entering the runway asks first, and Yes leads to the store.
		Assert.True(world.Logged("You have no invitations left"));
		world.Run("alert Yes", "frames 150");
		Assert.Contains("scene: Store", world.State);
		world.AssertNoException();
	}
	
	[Fact]
	public void StudioFlowPlaysToItsEndThenThePhotoBooth()
	{
		World world = new World().ToDress().PastDressSteps();
		world.Run("frames 30", "click Common_Next", "frames 100");
		Assert.Contains("scene: Yingpeng", world.State);
		// Back is sent after Album while the studio is still playing, and the test then expects
		// the studio to play on to its end, that animation, and then the photo booth, each within
		// 600 frames.
		world.Run("click Common_Shoot", "frames 10", "click Button_Album", "frames 5", "back");
		
		Animation character = GameMainController.SharedController.SceneCharacterTrans.animation;
		Assert.True(world.RunUntil(() => character.IsPlaying("yingpeng_tingzhu1"), 600));
		Assert.True(world.RunUntil(() => world.State.Contains("scene: Photo_ImageCamera"), 600));
		world.AssertNoException();
	}
	
	[Fact]
	public void BackKeyInEveryScene()
	{
		World world = new World();
		// Taken before any scene has moved the camera. The main camera must be back at this
		// position after a return from the runway.
		Vector3 cameraStart = Camera.main.transform.position;
		world.ToDress().Run("back", "frames 150");
		Assert.Contains("scene: Main", world.State);
		
		world.ToDress().Run("click Dress_Store", "frames 120", "back", "frames 150");
		Assert.Contains("scene: Dress", world.State);
		
		// a first visit's runway goes on to the studio, as its visible Next button does
		world.PastDressSteps().Run("frames 30", "back", "frames 100");
		Assert.Contains("scene: Yingpeng", world.State);
		world.Run("back", "frames 150");
		Assert.Contains("scene: Dress", world.State);
		
		// A second runway visit through the photo booth returns there on back, not to the studio.
		world.PastDressSteps().Run("click Button_Present", "frames 10", "click Photo_EnterTStage", "frames 200", "back", "frames 200");
		Assert.Contains("scene: Photo_ImageCamera", world.State);
		Assert.Equal(cameraStart, Camera.main.transform.position);
		world.Run("back", "frames 150");
		Assert.Contains("scene: Dress", world.State);
		world.AssertNoException();
	}
	
	#endregion
	
	#region Records and the rest
	
	[Fact]
	public void PauseSavesAndResumeChecksTheDailyPresentAgain()
	{
		World world = new World().ToPhotoBooth();
		world.Run("click Button_Present", "frames 10");
		string record = Path.Combine(world.DataPath, "playerprefs.txt");
		
		File.Delete(record);
		world.Run("pause");
		Assert.True(File.Exists(record));
		
		File.Delete(record);
		// Frames alone must not write the record; only pause and resume do. Resume finds today's
		// present already taken and shows none.
		world.Run("frames 30");
		Assert.False(File.Exists(record));
		world.Run("resume", "frames 30");
		Assert.True(File.Exists(record));
		Assert.Null(Object.FindObjectOfType<GameInvitationPresent>());
		world.AssertNoException();
	}
	
	[Fact]
	public void RecordsPersistAndAnEditedRecordDoesNotVerify()
	{
		World first = new World().ToPhotoBooth();
		first.Run("click Button_Present", "frames 10");
		first.AssertNoException();
		
		// The second World reads the first one's data folder, so the invitation is kept, and a
		// runway already seen sends PastDressSteps on to the photo booth.
		World again = new World(first.DataPath).ToDress().PastDressSteps();
		Assert.Contains("invitations: 1", again.State);
		Assert.Contains("scene: Photo_ImageCamera", again.State);
		again.AssertNoException();
		
		string record = Path.Combine(first.DataPath, "playerprefs.txt");
		// Record lines are type, key and value separated by tabs, with the key being
		// StableHashCode of the pref name. If the format ever differs, Replace changes nothing and
		// the final assert fails because the count is still 1.
		string key = TallenorGlobalDefs.StableHashCode("invitation_remaining_times").ToString();
		File.WriteAllText(record, File.ReadAllText(record).Replace("i\t" + key + "\t1\n", "i\t" + key + "\t5\n"));
		// The edited count of 5 is not accepted, so the new World reports 0 instead.
		Assert.Contains("invitations: 0", new World(first.DataPath).State);
	}
	
	[Fact]
	public void InventoryExamplesEquipStoreAndRandomItems()
	{
		World world = new World();
		string inventory = world.Run("inventory");
		Assert.Contains("Weapon: Sword", inventory);
		Assert.Contains("on Weapon Point: item_sword(Clone)", inventory);
		Assert.Contains("Body: Armor", inventory);
		
		// Clicking the weapon slot and then Storage 1 moves the sword out of its slot into
		// storage.
		inventory = world.Run("click Slot Weapon", "click Storage 1", "inventory");
		Assert.DoesNotContain("Weapon:", inventory);
		Assert.Contains("storage 1: Sword", inventory);
		
		// The assert expects three random draws to include a shield.
		inventory = world.Run("click Random Item", "click Random Item", "click Random Item", "inventory");
		Assert.Contains("Shield: Shield", inventory);
		world.AssertNoException();
	}
	
	[Fact]
	public void StageLightsMove()
	{
		World world = new World().ToDress().PastDressSteps();
		Transform light = GameObject.Find("Ttai_deng_main_1").transform;
		Transform bottomLight = GameObject.Find("Ttai_deng_main_bottom").transform;
		Vector3 position = light.position;
		Quaternion rotation = bottomLight.rotation;
		
		// Both stage lights must have moved from their first position or rotation within 30
		// frames.
		world.Run("frames 30");
		Assert.NotEqual(position, light.position);
		Assert.NotEqual(rotation, bottomLight.rotation);
		world.AssertNoException();
	}
	
	#endregion
}
