/*
 * Turns one text line into simulated input or a report, then steps the engine so the game reacts
 * before the next line is read. Gestures, keys, alerts and album answers go to FingerGestures,
 * EngineHost and EtceteraAndroid. Click looks for its target among the live objects and skips
 * anything under a hidden transition player. State reads the game's shared controller, data and
 * dress catalogue. Inventory builds the UI library's inventory example on first use and keeps it
 * in the two static fields, so later calls only read it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;

/// <summary>
/// The host's commands, one a line: frames, click, back, tap, drag, pinch, swipe, turn, alert, album,
/// pause, resume, state, inventory. Run returns what the command prints; the engine log prints itself.
/// </summary>
public static class HostCommands
{
	// frames run for a drag or pinch: its gestures, one a frame, then one more
	private const int GESTURE_FRAMES = 8;
	/// <summary>
	/// State counts a pack as unlocked only when this key plus the pack name exists in PlayerPrefs
	/// and the dress asset manager also reports the pack unlocked.
	/// </summary>
	private const string PACK_UNLOCKED_KEY_PREFIX = "dress_model_pack_unlocked_";
	
	/// <summary>
	/// Null until BuildInventory runs, which is how Inventory tells whether the example still has
	/// to be built.
	/// </summary>
	private static InvEquipment mInventoryEquipment;
	private static UIItemStorage mInventoryStorage;
	
	#region Commands
	
	/// <summary>
	/// Blank lines and lines starting with # return an empty string, so a command script can hold
	/// comments.
	/// </summary>
	public static string Run(string pLine)
	{
		string line = pLine.Trim();
		if (line.Length == 0 || line.StartsWith("#"))
			return string.Empty;
		
		// The command is the text before the first space. The rest is passed whole to click,
		// swipe, alert and album, so an alert title with spaces survives. The args drop empty
		// entries, so "drag 10 20  30 40" still gives four values.
		int space = line.IndexOf(' ');
		string command = (space < 0) ? line : line.Substring(0, space);
		string rest = (space < 0) ? string.Empty : line.Substring(space + 1).Trim();
		string[] args = rest.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		
		// Bad numbers and missing arguments end up in the catch blocks and fall through to the
		// usage text. For "drag 1 2 3", Point(args, 2) reads past the end before the gesture is
		// sent, so nothing reaches the game.
		try
		{
			switch (command)
			{
			// The whole rest is parsed as the count. "frames" alone parses an empty string and
			// prints usage; a negative count steps nothing.
			case "frames":
				return Frames(int.Parse(rest, CultureInfo.InvariantCulture));
			case "click":
				return Click(rest);
			case "back":
				EngineHost.PressKey(KeyCode.Escape);
				return Frames(1);
			case "tap":
				FingerGestures.Tap(Point(args, 0));
				return Frames(1);
			// Two arguments per point: x0 y0 go to the start and x1 y1 to the end, in screen
			// pixels.
			case "drag":
				FingerGestures.Drag(Point(args, 0), Point(args, 2), 1);
				return Frames(GESTURE_FRAMES);
			case "pinch":
				FingerGestures.Pinch(ScreenCenter, Number(args[0]));
				return Frames(GESTURE_FRAMES);
			// A horizontal drag of dx pixels from the screen centre. It passes 2 where drag passes
			// 1.
			case "turn":
				FingerGestures.Drag(ScreenCenter, ScreenCenter + new Vector2(Number(args[0]), 0.0f), 2);
				return Frames(GESTURE_FRAMES);
			case "swipe":
				return Swipe(rest);
			case "alert":
				// Answers only while an alert is showing; rest is passed on as the button title
				// chosen.
				if (!EtceteraAndroid.AlertIsShowing)
					return "alert: none is showing\n";
				EtceteraAndroid.AnswerAlert(rest);
				return Frames(1);
			case "album":
				if (!EtceteraAndroid.AlbumIsShowing)
					return "album: not showing\n";
				// The word "cancel" answers with null; any other text is passed as the picked
				// path.
				EtceteraAndroid.AnswerAlbum(rest == "cancel" ? null : rest);
				return Frames(1);
			// Pause and resume change the application state without stepping a frame.
			case "pause":
				EngineHost.ApplicationPause(true);
				return string.Empty;
			case "resume":
				EngineHost.ApplicationPause(false);
				return string.Empty;
			case "state":
				return State();
			case "inventory":
				return Inventory();
			}
		}
		catch (FormatException)
		{
		}
		catch (IndexOutOfRangeException)
		{
		}
		// Reached by unknown commands and by any FormatException or IndexOutOfRangeException
		// inside the switch.
		return "usage: frames N | click ID | back | tap x y | drag x0 y0 x1 y1 | pinch d | swipe left|right | turn dx"
			+ " | alert TITLE | album PATH|cancel | pause | resume | state | inventory\n";
	}
	
	/// <summary>
	/// Stops early once the game asks to quit, so a command that quits does not keep stepping. It
	/// always returns empty, so a command's output is only what the engine log prints.
	/// </summary>
	private static string Frames(int pCount)
	{
		for (int i = 0; i < pCount && !EngineHost.QuitRequested; i++)
			EngineHost.Step();
		return string.Empty;
	}
	
	/// <summary>
	/// Any word but left or right throws FormatException, which Run turns into the usage text.
	/// </summary>
	private static string Swipe(string pDirection)
	{
		if (pDirection != "left" && pDirection != "right")
			throw new FormatException();
		
		// from the side of the screen it leaves, clear of the character in the middle
		bool toLeft = (pDirection == "left");
		// On a 1024-pixel-wide screen, a left swipe starts at x 819.2 and a right swipe at 204.8,
		// both at half the height.
		Vector2 start = new Vector2(Screen.width * (toLeft ? 0.8f : 0.2f), Screen.height * 0.5f);
		FingerGestures.Swipe(start, toLeft ? FingerGestures.SwipeDirection.Left : FingerGestures.SwipeDirection.Right, 2000.0f);
		return Frames(1);
	}
	
	/// <summary>
	/// Recomputed on each read from the current screen size, in pixels.
	/// </summary>
	private static Vector2 ScreenCenter
	{
		get
		{
			return new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);
		}
	}
	
	/// <summary>
	/// The invariant culture makes "1.5" parse the same whatever the machine's locale.
	/// </summary>
	private static float Number(string pText)
	{
		return float.Parse(pText, CultureInfo.InvariantCulture);
	}
	
	/// <summary>
	/// Reads the values at pIndex and pIndex + 1; too few args throw IndexOutOfRangeException.
	/// </summary>
	private static Vector2 Point(string[] pArgs, int pIndex)
	{
		return new Vector2(Number(pArgs[pIndex]), Number(pArgs[pIndex + 1]));
	}
	
	#endregion
	
	#region Click
	
	/// <summary>
	/// Presses, releases and clicks as NGUI does: by button id, else by object name, else the object
	/// whose collider holds a sprite of that name; only what shows (no hidden transition above it).
	/// </summary>
	private static string Click(string pId)
	{
		// The chain stops at the first hit, so a name that is also a GameButtonId always matches
		// the button before an object or sprite of that name.
		GameObject target = FindButton(pId) ?? FindObject(pId) ?? FindSprite(pId);
		if (target == null)
			return "click: no " + pId + " showing\n";
		
		// Press down, press up, then click, in that order. DontRequireReceiver keeps objects
		// without these handlers from raising errors.
		target.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		target.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		return Frames(1);
	}
	
	private static GameObject FindButton(string pId)
	{
		// Enum.IsDefined and Enum.Parse match names case-sensitively, so "common_back" does not
		// find Common_Back.
		if (pId.Length == 0 || !char.IsLetter(pId[0]) || !Enum.IsDefined(typeof(GameButtonId), pId))
			return null;
		
		GameButtonId id = (GameButtonId)Enum.Parse(typeof(GameButtonId), pId);
		// Returns the first showing behaviour whose identifier matches. With two showing buttons
		// of one id, the winner depends on the search order.
		foreach (MonoBehaviour behaviour in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
		{
			IGameUIButtonIdentifier button = behaviour as IGameUIButtonIdentifier;
			if (button != null && button.ButtonId == id && IsShowing(behaviour.gameObject))
				return behaviour.gameObject;
		}
		return null;
	}
	
	private static GameObject FindObject(string pName)
	{
		foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<GameObject>())
		{
			// The name must match exactly; the first showing object found wins.
			if (go.name == pName && IsShowing(go))
				return go;
		}
		return null;
	}
	
	private static GameObject FindSprite(string pSpriteName)
	{
		foreach (UISprite sprite in UnityEngine.Object.FindObjectsOfType<UISprite>())
		{
			if (sprite.spriteName != pSpriteName || !IsShowing(sprite.gameObject))
				continue;
			// Walks up from the sprite itself to the nearest object with a collider. A matching
			// sprite with no collider above it is skipped and the search goes on.
			for (Transform trans = sprite.transform; trans != null; trans = trans.parent)
			{
				if (trans.GetComponent<Collider>() != null)
					return trans.gameObject;
			}
		}
		return null;
	}
	
	private static bool IsShowing(GameObject pObject)
	{
		// A transition player that is not showed, on the object or any ancestor, hides it.
		// Otherwise activeInHierarchy decides.
		for (Transform trans = pObject.transform; trans != null; trans = trans.parent)
		{
			TallenorUITransitionPlayer player = trans.GetComponent<TallenorUITransitionPlayer>();
			if (player != null && !player.IsShowed)
				return false;
		}
		return pObject.activeInHierarchy;
	}
	
	#endregion
	
	#region State
	
	private static string State()
	{
		StringBuilder text = new StringBuilder();
		GameMainController controller = GameMainController.SharedController;
		GameData data = GameData.SharedData;
		TallenorDressAssetManager dressAssets = TallenorDressAssetManager.SharedManager;
		
		// With no controller the report says scene none, bgm stopped and nothing worn.
		GameSceneManagerBase scene = (controller != null) ? controller.GetComponentInChildren<GameSceneManagerBase>() : null;
		text.Append("scene: ").Append(scene != null ? SceneName(scene.SceneId) : "none").Append('\n');
		text.Append("music: ").Append(TallenorGlobalDefs.Settings_MusicIsOn ? "on" : "off").Append('\n');
		AudioSource music = (controller != null) ? controller.audio : null;
		text.Append("bgm: ").Append(music != null && music.isPlaying ? "playing " + music.clip.name : "stopped").Append('\n');
		// Prints "unlimited" once the limit is released, otherwise the remaining count.
		text.Append("invitations: ").Append(data.InvitationTimesLimitationIsReleased ? "unlimited" : data.InvitationRemainingTimes.ToString()).Append('\n');
		
		// what the character wears: its children named after catalogue items
		List<string> worn = new List<string>();
		string skin = "none";
		Transform character = (controller != null) ? controller.SceneCharacterTrans : null;
		if (character != null)
		{
			// Only direct children are checked, and children matching no catalogue item are
			// ignored. If several skins match, the last one found is printed.
			foreach (Transform child in character)
			{
				TallenorDressIconCategoryItemData item = dressAssets.ItemDatas.Find(pData => pData.itemInfo.name == child.name);
				if (item is TallenorDressStyleCategoryItemData)
					worn.Add(child.name);
				else if (item is TallenorDressSkinCategoryItemData)
					skin = child.name;
			}
		}
		text.Append("worn: ").Append(ListText(worn)).Append('\n');
		text.Append("skin: ").Append(skin).Append('\n');
		
		// the packs a purchase unlocked: those with a saved unlock that verifies
		List<string> packs = new List<string>();
		foreach (TallenorDressIconCategoryItemData item in dressAssets.ItemDatas)
		{
			string pack = item.itemInfo.modelPack;
			// Contains keeps each pack once, however many items share it.
			if (!packs.Contains(pack) && PlayerPrefs.HasKey(PACK_UNLOCKED_KEY_PREFIX + pack) && !dressAssets.DressModelPackIsLocked(pack))
				packs.Add(pack);
		}
		text.Append("unlocked packs: ").Append(ListText(packs)).Append('\n');
		
		List<string> purchased = new List<string>();
		// A null product list prints "none" for purchased.
		if (data.StoreProductDatas != null)
		{
			foreach (TallenorStoreProductItemData product in data.StoreProductDatas)
			{
				if (product.IsContentsObtained)
					purchased.Add(product.BundleId);
			}
		}
		text.Append("purchased: ").Append(ListText(purchased)).Append('\n');
		return text.ToString();
	}
	
	// the first name declared for the id: Share and Info are other names of Ttai and Photo_ImageCamera
	private static string SceneName(GameSceneId pId)
	{
		foreach (FieldInfo field in typeof(GameSceneId).GetFields())
		{
			// IsLiteral skips the enum's instance value field. A number with no declared name
			// falls through to ToString.
			if (field.IsLiteral && (GameSceneId)field.GetValue(null) == pId)
				return field.Name;
		}
		return pId.ToString();
	}
	
	private static string ListText(List<string> pItems)
	{
		// An empty list prints "none"; otherwise the items are joined with commas.
		return (pItems.Count > 0) ? string.Join(", ", pItems.ToArray()) : "none";
	}
	
	#endregion
	
	#region Inventory
	
	/// <summary>
	/// The UI library's inventory examples on a small item database, built on first use: a character
	/// equipping its items at start, equipment and storage slots that swap items on click, and a
	/// button equipping a random item. Prints the equipped items by slot and the storage.
	/// </summary>
	private static string Inventory()
	{
		if (mInventoryEquipment == null)
		{
			BuildInventory();
			// One frame after building lets the example's start-time equipping run before the
			// first report.
			Frames(1);
		}
		
		StringBuilder text = new StringBuilder();
		// Every slot but None is checked, and empty slots are left out of the report.
		foreach (InvBaseItem.Slot slot in Enum.GetValues(typeof(InvBaseItem.Slot)))
		{
			if (slot == InvBaseItem.Slot.None)
				continue;
			InvGameItem item = mInventoryEquipment.GetItem(slot);
			if (item == null)
				continue;
			text.Append(slot).Append(": ").Append(item.name).Append(" (level ").Append(item.itemLevel).Append(", ").Append(item.quality).Append(")");
			// The point is found by the same "<slot> Point" name BuildInventory gives it. Its
			// first child, if any, is printed as the attached object.
			Transform point = mInventoryEquipment.transform.Find(slot + " Point");
			if (point != null && point.childCount > 0)
				text.Append(" on ").Append(point.name).Append(": ").Append(point.GetChild(0).name);
			text.Append('\n');
		}
		// Every storage index up to maxItemCount is listed, with "empty" where no item is held.
		for (int i = 0; i < mInventoryStorage.maxItemCount; i++)
		{
			InvGameItem item = mInventoryStorage.GetItem(i);
			text.Append("storage ").Append(i).Append(": ").Append(item != null ? item.name : "empty").Append('\n');
		}
		return text.ToString();
	}
	
	private static void BuildInventory()
	{
		GameObject root = new GameObject("Inventory Example");
		
		InvDatabase database = GameWorld.Child(root, "Item Database").AddComponent<InvDatabase>();
		database.databaseID = 0;
		string[] names = { "Sword", "Shield", "Armor", "Boots", "Ring" };
		InvBaseItem.Slot[] slots = { InvBaseItem.Slot.Weapon, InvBaseItem.Slot.Shield, InvBaseItem.Slot.Body, InvBaseItem.Slot.Boots, InvBaseItem.Slot.Trinket };
		// names and slots pair up by index: Sword in Weapon through Ring in Trinket.
		for (int i = 0; i < names.Length; i++)
		{
			InvBaseItem item = new InvBaseItem();
			item.id16 = i;
			item.name = names[i];
			item.slot = slots[i];
			// Each item's level range moves up by five per index; Armor, at index 2, gets 11 to
			// 20.
			item.minItemLevel = 1 + 5 * i;
			item.maxItemLevel = 10 + 5 * i;
			// Each item's attachment is a registered prefab named after it, such as item_sword.
			item.attachment = GameWorld.Prefab("item_" + names[i].ToLower());
			database.items.Add(item);
		}
		
		// the character equips the sword and the armor at start, each shown on its attachment point
		GameObject character = GameWorld.Child(root, "Inventory Character", typeof(InvEquipment));
		mInventoryEquipment = character.GetComponent<InvEquipment>();
		foreach (InvBaseItem.Slot slot in slots)
			GameWorld.Child(character, slot + " Point").AddComponent<InvAttachmentPoint>().slot = slot;
		// Each ID puts the database id, 0, in the high 16 bits and the item's id16 in the low
		// bits, so the values 0 and 2 name Sword and Armor.
		character.AddComponent<EquipItems>().itemIDs = new int[] { (0 << 16) | 0, (0 << 16) | 2 };
		
		foreach (InvBaseItem.Slot slot in slots)
		{
			// One equipment slot per item slot, each with a label child and bound to the
			// character's equipment.
			UIEquipmentSlot equipmentSlot = GameWorld.Child(root, "Slot " + slot).AddComponent<UIEquipmentSlot>();
			equipmentSlot.equipment = mInventoryEquipment;
			equipmentSlot.slot = slot;
			equipmentSlot.label = GameWorld.Child(equipmentSlot.gameObject, "Label", typeof(UILabel)).GetComponent<UILabel>();
		}
		
		mInventoryStorage = GameWorld.Child(root, "Storage", typeof(UIItemStorage)).GetComponent<UIItemStorage>();
		mInventoryStorage.maxItemCount = 4;
		// Four storage slots, each holding its own index into the storage.
		for (int i = 0; i < mInventoryStorage.maxItemCount; i++)
		{
			UIStorageSlot storageSlot = GameWorld.Child(mInventoryStorage.gameObject, "Storage " + i).AddComponent<UIStorageSlot>();
			storageSlot.storage = mInventoryStorage;
			storageSlot.slot = i;
		}
		
		// This button equips a random item on the same character.
		GameWorld.Child(root, "Random Item").AddComponent<EquipRandomItem>().equipment = mInventoryEquipment;
	}
	
	#endregion
}
