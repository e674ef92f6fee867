/*
 * Checks the rules for saved records by writing PlayerPrefs entries directly and then starting a
 * new world on the same data folder. Each record is a value stored under the hash of its name,
 * plus a verification entry stored under the hash of the name followed by "_verification". The
 * verification holds the hash of an encryption prefix joined to the value. Tampered entries are
 * signed with either the world's own prefix or OTHER_PREFIX, and the test then reads the result
 * from the state text or the shared data.
 */
using UnityEngine;
using System;
using Xunit;

/// <summary>
/// The record rules the game rests on: invitation counts, daily present days, the record version,
/// purchase status and owned purchases. A tampered record is written to PlayerPrefs as it would be
/// found on disk, then a world is started again on the same data folder.
/// </summary>
public class RuleTests
{
	// another encryption prefix: the empty one the shared data holds before it reads the device's id
	private const string OTHER_PREFIX = "";
	
	#region Invitations
	
	[Fact]
	public void InvitationCountSavedUnderAnotherPrefixDoesNotVerify()
	{
		World world = new World();
		GameData.SharedData.InvitationAddRemainingTimes(3);
		world.Run("pause");
		
		PlayerPrefs.SetInt(InvitationKey(""), 5);
		// The count is signed with OTHER_PREFIX instead of the world's prefix, so the restarted
		// world must reject it and show 0 rather than 5 or the 3 added earlier.
		PlayerPrefs.SetInt(InvitationKey("_verification"), Hash(OTHER_PREFIX + "5"));
		PlayerPrefs.Save();
		Assert.Contains("invitations: 0\n", Restart(world).State);
	}
	
	[Fact]
	public void ReleasedInvitationLimitSurvivesARestart()
	{
		World world = new World();
		GameData.SharedData.InvitationReleaseRemainingTimesLimitation();
		world.Run("pause");
		Assert.Contains("invitations: unlimited\n", Restart(world).State);
	}
	
	private static string InvitationKey(string pSuffix)
	{
		// Turns the hash into its decimal text, because PlayerPrefs keys are strings.
		return Hash("invitation_remaining_times" + pSuffix).ToString();
	}
	
	#endregion
	
	#region Daily present
	
	[Fact]
	public void DailyPresentDaysAreOneWithoutAStoredDateAndNoneOnceSavedToday()
	{
		new World();
		Assert.Equal(1, GameData.SharedData.DailyPresentIntervalDays);
		GameData.SharedData.DailyPresentSaveDate();
		Assert.Equal(0, GameData.SharedData.DailyPresentIntervalDays);
	}
	
	[Fact]
	public void DailyPresentDaysCountOnlyFromAVerifiedDate()
	{
		World world = new World();
		// The date is three days back, in the current culture's short format, so a verified date
		// should produce an interval of exactly 3.
		string date = DateTime.Today.AddDays(-3).ToShortDateString();
		SaveDailyPresentDate(date, GameData.SharedData.EncryptionPrefix);
		Restart(world);
		Assert.Equal(3, GameData.SharedData.DailyPresentIntervalDays);
		
		// The same date signed with the other prefix gives 0 days, not the 1 day a missing date
		// gives.
		SaveDailyPresentDate(date, OTHER_PREFIX);
		Restart(world);
		Assert.Equal(0, GameData.SharedData.DailyPresentIntervalDays);
	}
	
	[Fact]
	public void DailyPresentDateIsWrittenOnceADay()
	{
		new World();
		GameData.SharedData.DailyPresentSaveDate();
		// With the verification gone, a second save on the same day would write it again if the
		// date were saved more than once a day.
		PlayerPrefs.DeleteKey(DailyPresentKey("_verification"));
		GameData.SharedData.DailyPresentSaveDate();
		Assert.False(PlayerPrefs.HasKey(DailyPresentKey("_verification")));
	}
	
	private static void SaveDailyPresentDate(string pDate, string pPrefix)
	{
		PlayerPrefs.SetString(DailyPresentKey(""), pDate);
		// This verification is stored as the hash's text, while the invitation verification is
		// stored as an int.
		PlayerPrefs.SetString(DailyPresentKey("_verification"), Hash(pPrefix + pDate).ToString());
		PlayerPrefs.Save();
	}
	
	private static string DailyPresentKey(string pSuffix)
	{
		return Hash("daily_present_last_date" + pSuffix).ToString();
	}
	
	#endregion
	
	#region Record version
	
	[Fact]
	public void RecordVersionIsNewOnAFreshInstallAndUnchangedOnTheNextStart()
	{
		World world = new World();
		Assert.True(GameData.SharedData.RecordIsNewInstalled);
		Assert.True(GameData.SharedData.RecordVersionIsChanged);
		
		Restart(world);
		Assert.False(GameData.SharedData.RecordIsNewInstalled);
		Assert.False(GameData.SharedData.RecordVersionIsChanged);
	}
	
	#endregion
	
	#region Purchase status
	
	[Fact]
	public void APurchaseSurvivesARestartAndUnlocksItsPacks()
	{
		World world = new World();
		GameData.SharedData.PurchaseStoreProduct(Sku(GameStoreProductId.Dresses));
		// the packs' own unlock records lost: the purchase alone unlocks them again
		PlayerPrefs.DeleteKey("dress_model_pack_unlocked_top_02");
		// These unlock keys are plain names, not hashes.
		PlayerPrefs.DeleteKey("dress_model_pack_unlocked_bottom_02");
		PlayerPrefs.Save();
		
		string state = Restart(world).State;
		Assert.Contains("unlocked packs: top_02, bottom_02\n", state);
		Assert.Contains("purchased: " + Sku(GameStoreProductId.Dresses) + "\n", state);
	}
	
	[Fact]
	public void ACopiedPurchaseStatusUnlocksNothing()
	{
		World world = new World();
		string bought = Sku(GameStoreProductId.Invitations);
		GameData.SharedData.PurchaseStoreProduct(bought);
		Assert.True(PlayerPrefs.HasKey(PurchaseKey(bought, "")));
		
		string copied = Sku(GameStoreProductId.Dresses);
		// Copies both the value and the verification of the bought SKU to another SKU's keys;
		// after the restart only the bought product is listed and no packs are unlocked.
		PlayerPrefs.SetInt(PurchaseKey(copied, ""), PlayerPrefs.GetInt(PurchaseKey(bought, "")));
		PlayerPrefs.SetInt(PurchaseKey(copied, "_verification"), PlayerPrefs.GetInt(PurchaseKey(bought, "_verification")));
		PlayerPrefs.Save();
		
		string state = Restart(world).State;
		Assert.Contains("unlocked packs: none\n", state);
		Assert.Contains("purchased: " + bought + "\n", state);
	}
	
	[Fact]
	public void AProductIsObtainedOnlyWithEveryContent()
	{
		World world = new World();
		GameData.SharedData.PurchaseStoreProduct(Sku(GameStoreProductId.Invitations));
		GameData.SharedData.PurchaseStoreProduct(Sku(GameStoreProductId.Dresses));
		
		// the unlock-all product holds both, but also packs still locked
		Assert.Contains("purchased: " + Sku(GameStoreProductId.Dresses) + ", " + Sku(GameStoreProductId.Invitations) + "\n", world.State);
	}
	
	private static string PurchaseKey(string pSku, string pSuffix)
	{
		return Hash("store_product_purchase_status_" + pSku + pSuffix).ToString();
	}
	
	#endregion
	
	#region Owned purchases
	
	[Fact]
	public void AnOwnedPurchaseIsRestoredWhenTheStoreOpens()
	{
		World world = new World().ToDress();
		// Marks the SKU as paid on the store side only; opening the store and running 120 frames
		// lets the restore reach the record.
		GoogleIABCustomAndroid.TestMarkSkuPaid(Sku(GameStoreProductId.Invitations));
		world.Run("click Dress_Store", "frames 120");
		string state = world.State;
		Assert.Contains("invitations: unlimited\n", state);
		Assert.Contains("unlocked packs: none\n", state);
		Assert.Contains("purchased: " + Sku(GameStoreProductId.Invitations) + "\n", state);
	}
	
	#endregion
	
	private static string Sku(GameStoreProductId pProductId)
	{
		// The same SKU text builds the purchase keys and appears in the state's "purchased" line.
		return GamePluginManager.ShareManager.StoreProductBundleIdentifier(pProductId);
	}
	
	private static int Hash(string pText)
	{
		// The same hash builds key names and verification values, so the entries the tests write
		// sit where the restarted world looks for them.
		return TallenorGlobalDefs.StableHashCode(pText);
	}
	
	private static World Restart(World pWorld)
	{
		// Starts a second world on the old data folder, so it loads whatever the test left in
		// PlayerPrefs.
		return new World(pWorld.DataPath);
	}
}
