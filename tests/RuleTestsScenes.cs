using UnityEngine;
using Xunit;

/// <summary>
/// The scene rules the game rests on: slot conflicts between worn items, the scene back stack and
/// the routing of gestures to the scene playing.
/// </summary>
public class RuleTestsScenes
{
	#region Slot conflicts
	
	[Fact]
	public void WearingAnItemTakesOffTheWornItemsItConflictsWith()
	{
		World world = new World().ToDress();
		world.Run("click dressup_icons_lianyiqun", "frames 60", "click _lianyiqun_top01_1", "frames 30");
		// the one-piece dress covers the top's and the trousers' slots at their layers
		Assert.Contains("worn: faxing_basic01_1, xiezi_basic01_1, lianyiqun_top01_1\n", world.State);
	}
	
	[Fact]
	public void ItemsWornOverEachOtherStayTogether()
	{
		World world = new World().ToDress();
		world.Run("click dressup_icons_kuwa", "frames 60", "click _kuwa_bottom01_1", "frames 30");
		// stockings under the trousers on the legs and under the shoes on the feet
		Assert.Contains("worn: shangyi_basic01_1, kuzi_basic01_1, faxing_basic01_1, xiezi_basic01_1, kuwa_bottom01_1\n", world.State);
	}
	
	[Fact]
	public void AStepLeavesOutCategoriesThatConflictWithTheStepBefore()
	{
		World world = new World().ToDress();
		GameData.SharedData.PurchaseStoreProduct(GamePluginManager.ShareManager.StoreProductBundleIdentifier(GameStoreProductId.Jewelry_Hair));
		world.Run("click Common_Next", "frames 60", "click Common_Next", "frames 60");
		Assert.Equal("", world.Run("click dressup_icons_maozi"));
		
		// a hair style as high on the head top as the hats leaves no room for them
		world.Run("frames 60", "click Common_Back", "frames 60", "click dressup_icons_faxing", "frames 60", "click _faxing_makeup02_2", "frames 30");
		world.Run("click Common_Next", "frames 60");
		Assert.Contains("click: no dressup_icons_maozi showing", world.Run("click dressup_icons_maozi"));
	}
	
	#endregion
	
	#region Scene back stack
	
	[Fact]
	public void BackFromTheStoreReturnsToTheSceneThatOpenedIt()
	{
		World world = new World().ToPhotoBooth();
		world.Run("click Button_Present", "frames 10", "click Dress_Store", "frames 120", "back", "frames 150");
		Assert.Contains("scene: Photo_ImageCamera\n", world.State);
		
		// entered again from the dress scene, the store goes back there
		world.Run("back", "frames 150", "click Dress_Store", "frames 120", "click Common_Back", "frames 150");
		Assert.Contains("scene: Dress\n", world.State);
	}
	
	[Fact]
	public void HomeInTheSystemMenuReturnsToTheMenu()
	{
		World world = new World().ToDress().PastDressSteps();
		world.Run("frames 30", "click Dress_SystemMenu", "frames 30", "click Common_Home", "frames 150");
		Assert.Contains("scene: Main\n", world.State);
	}
	
	#endregion
	
	#region Gestures
	
	[Fact]
	public void APinchInProgressSuppressesATwoFingerDrag()
	{
		World world = new World().ToPhotoBooth();
		world.Run("click Button_Present", "frames 10");
		Transform character = GameMainController.SharedController.SceneCharacterTrans;
		
		FingerGestures.Pinch(new Vector2(683.0f, 384.0f), 30.0f);
		world.Run("turn 100");
		Assert.Equal(0.0f, character.localEulerAngles.y);
		Assert.True(GameMainController.SharedController.SceneCharacterRootTrans.localScale.x > 1.1f);
		
		world.Run("turn 100");
		Assert.NotEqual(0.0f, character.localEulerAngles.y);
	}
	
	[Fact]
	public void NoGestureReachesThePhotoBoothDuringItsModeSwitch()
	{
		World world = new World().ToPhotoBooth();
		world.Run("click Button_Present", "frames 10");
		Transform character = GameMainController.SharedController.SceneCharacterTrans;
		
		world.Run("click Photo_ModeSwitch", "frames 2", "turn 100");
		Assert.Equal(0.0f, character.localEulerAngles.y);
		
		world.Run("frames 150", "turn 100");
		Assert.NotEqual(0.0f, character.localEulerAngles.y);
	}
	
	#endregion
}
