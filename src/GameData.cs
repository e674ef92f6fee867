/*
 * Holds the game's fixed configuration tables and its small saved player record, all behind one
 * lazily created shared instance. Init must run once before any other member is used. It builds
 * the music, character animation, dress category, asset manager, store and camera-flow tables in
 * an order where later steps read fields that earlier steps filled, and then calls LoadRecord.
 * Saved values go through PlayerPrefs. The invitation count and the daily present date sit under
 * hashed keys next to a hash of the device prefix plus the value, and a stored value that fails
 * that check is ignored on load.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GameData
{
    /// <summary>
    /// Version written to the record_version key. LoadRecord compares the stored value with this
    /// constant to set RecordVersionIsChanged, so raising it makes every existing record read as
    /// changed on the next launch after the change.
    /// </summary>
    private const int RECORD_VERSION = 1;

    /// <summary>
    /// Created on the first read of SharedData. Every caller of SharedData gets this same object,
    /// so the tables and counters below are shared across the whole game.
    /// </summary>
    private static GameData mSharedInstance;

    /// <summary>
    /// SharedData sets this to String.Empty. The EncryptionPrefix getter treats empty as unset and
    /// fills it from the platform UUID on first use.
    /// </summary>
    private string mEncryptionPrefix;
    /// <summary>
    /// Holds -1 when no version key existed, otherwise the stored int. Only LoadRecordVersion sets
    /// it, and UpdateRecordVersion leaves it alone, so it still describes the record as it was
    /// found at launch.
    /// </summary>
    private int mLoadedRecordVersion;

    /// <summary>
    /// Starts at 0 as an int field, so a fresh install has no invitations until something adds
    /// them. int.MaxValue is used as the marker for unlimited.
    /// </summary>
    private int mInvitationRemainingTimes;

    /// <summary>
    /// Purchasable products in display order, rebuilt by InitStoreProductInfos. LoadRecord and
    /// PurchaseStoreProduct both walk this list.
    /// </summary>
    private List<TallenorStoreProductItemData> mStoreProductDatas;

    /// <summary>
    /// Products kept out of the store list and looked up by id through HiddenStoreData. LoadRecord
    /// loads their purchase status too, but PurchaseStoreProduct does not search them.
    /// </summary>
    private Dictionary<GameStoreProductId, TallenorStoreProductItemData> mHiddenProductDatas;

    /// <summary>
    /// Single animation clips built by InitMainCharacterInfos. The same clip objects are shared by
    /// several of the player data entries below.
    /// </summary>
    private TallenorRoleIdleAnimData mCharacterBasicIdleAnimData;

    private TallenorRoleIdleAnimData mCharacterMakeupIdleAnimData;

    private TallenorRoleIdleAnimData mCharacterBasicIdleToSpecialAnimData;

    private TallenorRoleIdleAnimData mCharacterBasicSpecialToIdleAnimData;

    private TallenorRoleIdleAnimData mCharacterWalkAnimData;

    /// <summary>
    /// Pose lists used as the special animations of the player data. The dress and TShow lists are
    /// also copied into the photo player's list.
    /// </summary>
    private List<TallenorRoleIdleAnimData> mCharacterDressPoseAnimDatas;

    private List<TallenorRoleIdleAnimData> mCharacterMakeupPoseAnimDatas;

    private List<TallenorRoleIdleAnimData> mCharacterTShowPoseAnimDatas;

    private List<TallenorRoleIdleAnimData> mCharacterWalkStopAnimDatas;

    /// <summary>
    /// Player configurations returned by the properties in the main character region. They stay
    /// null until Init has run InitMainCharacterInfos.
    /// </summary>
    private TallenorRoleIdleAnimPlayerData mCharacterDressPoseAnimPlayerData;

    private TallenorRoleIdleAnimPlayerData mCharacterMakeupPoseAnimPlayerData;

    private TallenorRoleIdleAnimPlayerData mCharacterTShowPoseAnimPlayerData;

    private TallenorRoleIdleAnimPlayerData mCharacterPhotoPoseAnimPlayerData;

    private TallenorRoleIdleAnimPlayerData mCharacterFreeWalkAnimPlayerData;

    /// <summary>
    /// Maps main category to sub category to UI category name. These strings are the keys used by
    /// the asset manager registrations and by the clean-allowed set.
    /// </summary>
    private Dictionary<GameDressMainCategory, Dictionary<GameDressSubCategory, string>> mDressCategoryStepInfos;

    /// <summary>
    /// DressCategoryStepOrders returns this same array instance, so a caller that writes into it
    /// changes the step order for every user.
    /// </summary>
    private GameDressMainCategory[] mDressCategoryStepOrders;

    /// <summary>
    /// Holds UI category names, not enum values, for the categories whose selection may be cleared.
    /// DressUICategoryAllowCleaned checks it.
    /// </summary>
    private HashSet<string> mDressAllowCleanUICategories;


    /// <summary>
    /// Each music type maps to an array of candidates. BgMusicContentInfo picks one at random when
    /// an array holds more than one.
    /// </summary>
    private Dictionary<GameBgMusicType, GameBgMusicContentInfo[]> mBgMusicContentInfos;

    /// <summary>
    /// Each Ttai clip type maps to a list of alternative flows, and each flow is an ordered array
    /// of clip infos.
    /// </summary>
    private Dictionary<GameTtaiFlowClipType, List<TallenorSceneRoleAnimFlowClipInfo[]>> mTtaiFlowInfos;

    private Dictionary<GameTtaiContentType, GameTtaiContentPackInfo> mTtaiContentPackInfos;

    /// <summary>
    /// Same shape as mTtaiFlowInfos, keyed by Yingpeng clip type.
    /// </summary>
    private Dictionary<GameYingpengFlowClipType, List<TallenorSceneRoleAnimFlowClipInfo[]>> mYingpengFlowInfos;

    #region Record

    /// <summary>
    /// Creates the instance lazily but does not call Init. The first caller must call Init before
    /// reading any table or record value, or those fields stay null.
    /// </summary>
    public static GameData SharedData
    {
        get
        {
            if (mSharedInstance == null)
            {

                mSharedInstance = new GameData();
                // Set to empty rather than left null; either way the EncryptionPrefix getter
                // replaces it with the platform UUID on the first read.
                mSharedInstance.mEncryptionPrefix = String.Empty;

            }

            return mSharedInstance;
        }
    }

    /// <summary>
    /// Does nothing. An instance built directly instead of through SharedData starts with a null
    /// prefix and no tables, and still needs Init.
    /// </summary>
    public GameData()
    {
    }

    /// <summary>
    /// Order matters here. InitDressUICategoryInfos fills the category dictionary that
    /// InitDressConfigurationInfos indexes, and InitStoreProductInfos must build both product
    /// collections before LoadRecord iterates them, since foreach over a null collection throws
    /// NullReferenceException.
    /// </summary>
    public void Init()
    {

        InitBgMusicInfos();
        InitMainCharacterInfos();
        InitDressUICategoryInfos();
        InitDressConfigurationInfos();
        InitStoreProductInfos();
        InitTtaiFlowInfos();
        InitYingpengFlowInfos();
        // Runs last so the products created above can read their stored purchase status.
        LoadRecord();

    }

    /// <summary>
    /// Read by the store product constructors and by every verification hash. All of them must see
    /// the same value for a stored check value to match on a later launch.
    /// </summary>
    public string EncryptionPrefix
    {
        get
        {

            // Null or empty means the prefix has not been fetched yet. If the platform UUID itself
            // is empty, the lookup repeats on every read.
            if (string.IsNullOrEmpty(mEncryptionPrefix))
            {

                mEncryptionPrefix = TallenorPlatformSpecialSettings.UUID;

            }

            return mEncryptionPrefix;
        }
    }

    /// <summary>
    /// Reads the stored version, rewrites it if it differed, then restores the invitation count and
    /// the purchase flag of each product. It needs the store setup from Init, because both product
    /// collections are iterated here.
    /// </summary>
    public void LoadRecord()
    {

        // UpdateRecordVersion decides from mLoadedRecordVersion, so the load has to come first.
        LoadRecordVersion();
        UpdateRecordVersion();

        InvitationLoadRemainingTimes();

        foreach (TallenorStoreProductItemData lData in mStoreProductDatas)
        {

            lData.LoadPurchaseStatus();

        }

        foreach (TallenorStoreProductItemData lData in mHiddenProductDatas.Values)
        {

            lData.LoadPurchaseStatus();

        }

    }

    /// <summary>
    /// Flushes every pending PlayerPrefs write to storage. That includes the invitation, daily
    /// present and gesture values, which their own methods set without saving.
    /// </summary>
    public void SaveRecord()
    {

        PlayerPrefs.Save();

    }

    #endregion

    #region Version

    /// <summary>
    /// A plain key used as is, unlike the invitation and daily present keys, which are hashed.
    /// </summary>
    private string mRecordVersionKey = "record_version";

    /// <summary>
    /// True whenever the stored version differs from RECORD_VERSION, and that includes a fresh
    /// install. With no key the loaded version is -1, and -1 differs from 1.
    /// </summary>
    public bool RecordVersionIsChanged
    {

        get
        {

            return !(mLoadedRecordVersion == RECORD_VERSION);

        }

    }

    /// <summary>
    /// True only on the run where no version key existed. From the next launch on the key holds 1,
    /// so this reads false.
    /// </summary>
    public bool RecordIsNewInstalled
    {

        get
        {

            return mLoadedRecordVersion < 0;

        }

    }

    /// <summary>
    /// PlayerPrefs.GetInt returns 0 for a missing key, so HasKey is checked first to mark a missing
    /// record as -1 instead.
    /// </summary>
    private void LoadRecordVersion()
    {

        if (PlayerPrefs.HasKey(mRecordVersionKey))
        {

            mLoadedRecordVersion = PlayerPrefs.GetInt(mRecordVersionKey);

        }
        else
        {

            mLoadedRecordVersion = -1;

        }
    }

    /// <summary>
    /// Writes the current version and saves at once, so a missing or older record is stamped even
    /// if the game quits before any other save. For example, a stored 0 loads as 0, which makes the
    /// changed flag true, and the key becomes 1.
    /// </summary>
    private void UpdateRecordVersion()
    {

        if (!RecordVersionIsChanged)
        {

            return;

        }

        PlayerPrefs.SetInt(mRecordVersionKey, RECORD_VERSION);
        SaveRecord();

    }

    #endregion

    #region Role dresses

    /// <summary>
    /// Builds the main-to-sub-to-UI-name table, the step order array and the clean-allowed set. It
    /// must run before InitDressConfigurationInfos, which reads this table by enum pair and would
    /// throw KeyNotFoundException for a missing entry.
    /// </summary>
    private void InitDressUICategoryInfos()
    {

        mDressCategoryStepInfos = new Dictionary<GameDressMainCategory, Dictionary<GameDressSubCategory, string>>();

        Dictionary<GameDressSubCategory, string> lCategoryNames;

        lCategoryNames = new Dictionary<GameDressSubCategory, string>();
        lCategoryNames.Add(GameDressSubCategory.Shangyi, "shangyi");
        lCategoryNames.Add(GameDressSubCategory.Lianyiqun, "lianyiqun");
        lCategoryNames.Add(GameDressSubCategory.Taozhuang, "taozhuang");
        lCategoryNames.Add(GameDressSubCategory.Kuzi, "kuzi");
        lCategoryNames.Add(GameDressSubCategory.Qunzi, "qunzi");
        lCategoryNames.Add(GameDressSubCategory.Kuwa, "kuwa");

        mDressCategoryStepInfos.Add(GameDressMainCategory.Dress, lCategoryNames);

        lCategoryNames = new Dictionary<GameDressSubCategory, string>();
        lCategoryNames.Add(GameDressSubCategory.Faxing, "faxing");
        lCategoryNames.Add(GameDressSubCategory.Tongkong, "tongkong");
        lCategoryNames.Add(GameDressSubCategory.Jiemao, "jiemao");
        lCategoryNames.Add(GameDressSubCategory.Chuncai, "chuncai");
        lCategoryNames.Add(GameDressSubCategory.Meimao, "meimao");
        lCategoryNames.Add(GameDressSubCategory.Yanying, "yanying");
        lCategoryNames.Add(GameDressSubCategory.Lianhui, "lianhui");
        lCategoryNames.Add(GameDressSubCategory.Pifu, "pifu");
        mDressCategoryStepInfos.Add(GameDressMainCategory.Makeup, lCategoryNames);

        lCategoryNames = new Dictionary<GameDressSubCategory, string>();
        // The jewellery category uses the necklace name "xianglian", so the UI category name differs
        // from the enum member name.
        lCategoryNames.Add(GameDressSubCategory.Shoushi, "xianglian");
        lCategoryNames.Add(GameDressSubCategory.maozi, "maozi");
        lCategoryNames.Add(GameDressSubCategory.Weijin, "weijin");
        lCategoryNames.Add(GameDressSubCategory.Yanjing, "yanjing");
        lCategoryNames.Add(GameDressSubCategory.Bao, "bao");
        lCategoryNames.Add(GameDressSubCategory.Xiezi, "xiezi");
        mDressCategoryStepInfos.Add(GameDressMainCategory.Accessories, lCategoryNames);

        mDressCategoryStepOrders = new GameDressMainCategory[] { GameDressMainCategory.Dress, 
            GameDressMainCategory.Makeup, 
            GameDressMainCategory.Accessories};

        // The names are read back from the table rather than written out again, so changing a UI
        // name above keeps this set in step. Xiezi is the only accessory category left out, and no
        // Dress or Makeup category is in the set.
        mDressAllowCleanUICategories = new HashSet<string>();
        mDressAllowCleanUICategories.Add(mDressCategoryStepInfos[GameDressMainCategory.Accessories][GameDressSubCategory.Shoushi]);
        mDressAllowCleanUICategories.Add(mDressCategoryStepInfos[GameDressMainCategory.Accessories][GameDressSubCategory.Weijin]);
        mDressAllowCleanUICategories.Add(mDressCategoryStepInfos[GameDressMainCategory.Accessories][GameDressSubCategory.Bao]);
        mDressAllowCleanUICategories.Add(mDressCategoryStepInfos[GameDressMainCategory.Accessories][GameDressSubCategory.Yanjing]);
        mDressAllowCleanUICategories.Add(mDressCategoryStepInfos[GameDressMainCategory.Accessories][GameDressSubCategory.maozi]);


    }

    /// <summary>
    /// Returns the stored dictionary itself, not a copy, so edits made by the caller change the
    /// shared table. Returns null for a main category that was never added.
    /// </summary>
    public Dictionary<GameDressSubCategory, string> DressUISubCategoryInfos(GameDressMainCategory pMainCategory)
    {
        if (!mDressCategoryStepInfos.ContainsKey(pMainCategory))
        {

            return null;

        }

        return mDressCategoryStepInfos[pMainCategory];
    }

    public GameDressMainCategory[] DressCategoryStepOrders
    {

        get
        {

            return mDressCategoryStepOrders;

        }

    }

    /// <summary>
    /// Null or empty input returns false before the lookup. Matching is by exact UI name:
    /// "xianglian", the Shoushi entry, gives true, while "xiezi" gives false.
    /// </summary>
    public bool DressUICategoryAllowCleaned(string pUICategoryName)
    {

        if (string.IsNullOrEmpty(pUICategoryName))
        {

            return false;

        }

        return mDressAllowCleanUICategories.Contains(pUICategoryName);
    }

    /// <summary>
    /// Registers one UI category per sub category with the dress asset manager, then the model pack
    /// flags, the light effect settings and the dress pose animation player. Each category name
    /// comes from mDressCategoryStepInfos, so InitDressUICategoryInfos must run first.
    /// </summary>
    private void InitDressConfigurationInfos()
    {

        TallenorDressAssetManager lAssetManager = TallenorDressAssetManager.SharedManager;

        // Each style category gets three things: its UI name, a button built from an icon sprite
        // plus two shared background sprites, and the asset category names whose items it lists.
        // For most entries that asset list is just the UI name.
        lAssetManager.AddUICategoryData(new TallenorUIDressStyleCategoryData(mDressCategoryStepInfos[GameDressMainCategory.Dress][GameDressSubCategory.Shangyi],
            new TallenorUIFrameSpriteButtonData("dressup_icons_shangyi", "fashion_dressup_nav_btn_bg", "fashion_dressup_nav_btn_bg_s"),
            new string[] { "shangyi" }));

        lAssetManager.AddUICategoryData(new TallenorUIDressStyleCategoryData(mDressCategoryStepInfos[GameDressMainCategory.Dress][GameDressSubCategory.Lianyiqun],
            new TallenorUIFrameSpriteButtonData("dressup_icons_lianyiqun", "fashion_dressup_nav_btn_bg", "fashion_dressup_nav_btn_bg_s"),
            new string[] { "lianyiqun" }));

        lAssetManager.AddUICategoryData(new TallenorUIDressStyleCategoryData(mDressCategoryStepInfos[GameDressMainCategory.Dress][GameDressSubCategory.Taozhuang],
            new TallenorUIFrameSpriteButtonData("dressup_icons_taozhuang", "fashion_dressup_nav_btn_bg", "fashion_dressup_nav_btn_bg_s"),
            new string[] { "taozhuang" }));

        lAssetManager.AddUICategoryData(new TallenorUIDressStyleCategoryData(mDressCategoryStepInfos[GameDressMainCategory.Dress][GameDressSubCategory.Kuzi],
            new TallenorUIFrameSpriteButtonData("dressup_icons_kuzi", "fashion_dressup_nav_btn_bg", "fashion_dressup_nav_btn_bg_s"),
            new string[] { "kuzi" }));

        lAssetManager.AddUICategoryData(new TallenorUIDressStyleCategoryData(mDressCategoryStepInfos[GameDressMainCategory.Dress][GameDressSubCategory.Qunzi],
            new TallenorUIFrameSpriteButtonData("dressup_icons_qunzi", "fashion_dressup_nav_btn_bg", "fashion_dressup_nav_btn_bg_s"),
            new string[] { "qunzi" }));

        lAssetManager.AddUICategoryData(new TallenorUIDressStyleCategoryData(mDressCategoryStepInfos[GameDressMainCategory.Dress][GameDressSubCategory.Kuwa],
            new TallenorUIFrameSpriteButtonData("dressup_icons_kuwa", "fashion_dressup_nav_btn_bg", "fashion_dressup_nav_btn_bg_s"),
            new string[] { "kuwa" }));

        lAssetManager.AddUICategoryData(new TallenorUIDressStyleCategoryData(mDressCategoryStepInfos[GameDressMainCategory.Makeup][GameDressSubCategory.Faxing],
            new TallenorUIFrameSpriteButtonData("dressup_icons_faxing", "fashion_dressup_nav_btn_bg", "fashion_dressup_nav_btn_bg_s"),
            new string[] { "faxing" }));

        lAssetManager.AddUICategoryData(new TallenorUIDressStyleCategoryData(mDressCategoryStepInfos[GameDressMainCategory.Makeup][GameDressSubCategory.Tongkong],
            new TallenorUIFrameSpriteButtonData("dressup_icons_tongkong", "fashion_dressup_nav_btn_bg", "fashion_dressup_nav_btn_bg_s"),
            new string[] { "tongkong" }));

        lAssetManager.AddUICategoryData(new TallenorUIDressStyleCategoryData(mDressCategoryStepInfos[GameDressMainCategory.Makeup][GameDressSubCategory.Jiemao],
            new TallenorUIFrameSpriteButtonData("dressup_icons_jiemao", "fashion_dressup_nav_btn_bg", "fashion_dressup_nav_btn_bg_s"),
            new string[] { "jiemao" }));

        lAssetManager.AddUICategoryData(new TallenorUIDressStyleCategoryData(mDressCategoryStepInfos[GameDressMainCategory.Makeup][GameDressSubCategory.Chuncai],
            new TallenorUIFrameSpriteButtonData("dressup_icons_chuncai", "fashion_dressup_nav_btn_bg", "fashion_dressup_nav_btn_bg_s"),
            new string[] { "chuncai" }));

        lAssetManager.AddUICategoryData(new TallenorUIDressStyleCategoryData(mDressCategoryStepInfos[GameDressMainCategory.Makeup][GameDressSubCategory.Meimao],
            new TallenorUIFrameSpriteButtonData("dressup_icons_meimao", "fashion_dressup_nav_btn_bg", "fashion_dressup_nav_btn_bg_s"),
            new string[] { "meimao" }));

        lAssetManager.AddUICategoryData(new TallenorUIDressStyleCategoryData(mDressCategoryStepInfos[GameDressMainCategory.Makeup][GameDressSubCategory.Yanying],
            new TallenorUIFrameSpriteButtonData("dressup_icons_yanying", "fashion_dressup_nav_btn_bg", "fashion_dressup_nav_btn_bg_s"),
            new string[] { "yanying" }));

        // Skin uses a different category data type that takes no asset category list. Its icon
        // name does not follow the dressup_icons_ plus UI name pattern.
        lAssetManager.AddUICategoryData(new TallenorUIDressSkinCategoryData(mDressCategoryStepInfos[GameDressMainCategory.Makeup][GameDressSubCategory.Pifu],
            new TallenorUIFrameSpriteButtonData("dressup_icons_fuse", "fashion_dressup_nav_btn_bg", "fashion_dressup_nav_btn_bg_s")));

        lAssetManager.AddUICategoryData(new TallenorUIDressStyleCategoryData(mDressCategoryStepInfos[GameDressMainCategory.Accessories][GameDressSubCategory.maozi],
            new TallenorUIFrameSpriteButtonData("dressup_icons_maozi", "fashion_dressup_nav_btn_bg", "fashion_dressup_nav_btn_bg_s"),
            new string[] { "maozi" }));

        // This is the only UI category covering two asset categories: xianglian and erhuan items
        // both list under this one button.
        lAssetManager.AddUICategoryData(new TallenorUIDressStyleCategoryData(mDressCategoryStepInfos[GameDressMainCategory.Accessories][GameDressSubCategory.Shoushi],
            new TallenorUIFrameSpriteButtonData("dressup_icons_shipin", "fashion_dressup_nav_btn_bg", "fashion_dressup_nav_btn_bg_s"),
            new string[] { "xianglian", "erhuan" }));

        lAssetManager.AddUICategoryData(new TallenorUIDressStyleCategoryData(mDressCategoryStepInfos[GameDressMainCategory.Accessories][GameDressSubCategory.Weijin],
            new TallenorUIFrameSpriteButtonData("dressup_icons_weijin", "fashion_dressup_nav_btn_bg", "fashion_dressup_nav_btn_bg_s"),
            new string[] { "weijin" }));

        lAssetManager.AddUICategoryData(new TallenorUIDressStyleCategoryData(mDressCategoryStepInfos[GameDressMainCategory.Accessories][GameDressSubCategory.Yanjing],
            new TallenorUIFrameSpriteButtonData("dressup_icons_yanjin", "fashion_dressup_nav_btn_bg", "fashion_dressup_nav_btn_bg_s"),
            new string[] { "yanjing" }));

        lAssetManager.AddUICategoryData(new TallenorUIDressStyleCategoryData(mDressCategoryStepInfos[GameDressMainCategory.Accessories][GameDressSubCategory.Bao],
            new TallenorUIFrameSpriteButtonData("dressup_icons_bao", "fashion_dressup_nav_btn_bg", "fashion_dressup_nav_btn_bg_s"),
            new string[] { "bao" }));

        lAssetManager.AddUICategoryData(new TallenorUIDressStyleCategoryData(mDressCategoryStepInfos[GameDressMainCategory.Accessories][GameDressSubCategory.Xiezi],
            new TallenorUIFrameSpriteButtonData("dressup_icons_xiezi", "fashion_dressup_nav_btn_bg", "fashion_dressup_nav_btn_bg_s"),
            new string[] { "xiezi" }));


        // Each model pack name maps to two flags. Every "_01" pack has the first flag false and
        // every "_02" pack has it true, and the second flag is false throughout. The "_02" names
        // match the packs listed in the store products built by InitStoreProductInfos.
        Dictionary<string, TallenorDressModelPackConfigurationData> lModelPackConfigurationInfos =
            new Dictionary<string, TallenorDressModelPackConfigurationData>();
        lModelPackConfigurationInfos.Add("basic_01", new TallenorDressModelPackConfigurationData(false, false));
        lModelPackConfigurationInfos.Add("top_01", new TallenorDressModelPackConfigurationData(false, false));
        lModelPackConfigurationInfos.Add("bottom_01", new TallenorDressModelPackConfigurationData(false, false));
        lModelPackConfigurationInfos.Add("shoe_01", new TallenorDressModelPackConfigurationData(false, false));
        lModelPackConfigurationInfos.Add("makeup_01", new TallenorDressModelPackConfigurationData(false, false));
        lModelPackConfigurationInfos.Add("accessories_01", new TallenorDressModelPackConfigurationData(false, false));
        lModelPackConfigurationInfos.Add("jewelry_01", new TallenorDressModelPackConfigurationData(false, false));
        lModelPackConfigurationInfos.Add("basic_02", new TallenorDressModelPackConfigurationData(true, false));
        lModelPackConfigurationInfos.Add("top_02", new TallenorDressModelPackConfigurationData(true, false));
        lModelPackConfigurationInfos.Add("bottom_02", new TallenorDressModelPackConfigurationData(true, false));
        lModelPackConfigurationInfos.Add("shoe_02", new TallenorDressModelPackConfigurationData(true, false));
        lModelPackConfigurationInfos.Add("makeup_02", new TallenorDressModelPackConfigurationData(true, false));
        lModelPackConfigurationInfos.Add("accessories_02", new TallenorDressModelPackConfigurationData(true, false));
        lModelPackConfigurationInfos.Add("jewelry_02", new TallenorDressModelPackConfigurationData(true, false));

        lAssetManager.InitConfigurationDatas(lModelPackConfigurationInfos);

        // Light effect settings keyed by asset category name, all set to false. faxing, the makeup
        // categories and pifu have no entry. The separate set names the three asset categories
        // passed as light effect material categories.
        Dictionary<string, bool> lLightEffectCategoryConfigurationDatas = new Dictionary<string, bool>();

        lLightEffectCategoryConfigurationDatas.Add("shangyi", false);
        lLightEffectCategoryConfigurationDatas.Add("kuzi", false);
        lLightEffectCategoryConfigurationDatas.Add("qunzi", false);
        lLightEffectCategoryConfigurationDatas.Add("xiezi", false);
        lLightEffectCategoryConfigurationDatas.Add("lianyiqun", false);
        lLightEffectCategoryConfigurationDatas.Add("taozhuang", false);
        lLightEffectCategoryConfigurationDatas.Add("kuwa", false);
        lLightEffectCategoryConfigurationDatas.Add("xianglian", false);
        lLightEffectCategoryConfigurationDatas.Add("erhuan", false);
        lLightEffectCategoryConfigurationDatas.Add("weijin", false);
        lLightEffectCategoryConfigurationDatas.Add("yanjing", false);
        lLightEffectCategoryConfigurationDatas.Add("bao", false);
        lLightEffectCategoryConfigurationDatas.Add("maozi", false);

        HashSet<string> lLightEffectMaterialCategories = new HashSet<string>();

        lLightEffectMaterialCategories.Add("shangyi");
        lLightEffectMaterialCategories.Add("kuzi");
        lLightEffectMaterialCategories.Add("qunzi");

        lAssetManager.InitLightEffectCategoryConfigurationDatas(lLightEffectCategoryConfigurationDatas,
            lLightEffectMaterialCategories);

        // Depends on InitMainCharacterInfos having run first; see Init.
        lAssetManager.InitRoleAnimationConfigurationDatas(mCharacterDressPoseAnimPlayerData);

    }

    #endregion

    #region Bg music

    /// <summary>
    /// Returns null for a type with no entry, or with a null or empty array. A single candidate is
    /// returned directly. Otherwise Random.Range with int bounds excludes the upper bound, so with
    /// three candidates the index is 0, 1 or 2. All four registered types currently hold one entry
    /// each.
    /// </summary>
    public GameBgMusicContentInfo BgMusicContentInfo(GameBgMusicType pMusicType)
    {

        if (!mBgMusicContentInfos.ContainsKey(pMusicType))
        {

            return null;

        }

        GameBgMusicContentInfo[] lContentInfos = mBgMusicContentInfos[pMusicType];
        if (lContentInfos == null || lContentInfos.Length <= 0)
        {

            return null;

        }

        if (lContentInfos.Length == 1)
        {

            return lContentInfos[0];

        }

        return lContentInfos[UnityEngine.Random.Range(0, lContentInfos.Length)];
    }

    /// <summary>
    /// Each entry pairs an audio resource name with a float: 0.6 for Default and 1.0 for the rest.
    /// Adding a second element to any array is enough to make that type pick at random.
    /// </summary>
    private void InitBgMusicInfos()
    {

        mBgMusicContentInfos = new Dictionary<GameBgMusicType, GameBgMusicContentInfo[]>();

        mBgMusicContentInfos.Add(GameBgMusicType.Default, new GameBgMusicContentInfo[] { new GameBgMusicContentInfo("5.1", 0.6f) });

        mBgMusicContentInfos.Add(GameBgMusicType.TtaiFlow, new GameBgMusicContentInfo[] { new GameBgMusicContentInfo("Ttai_animation_1", 1.0f) });
        mBgMusicContentInfos.Add(GameBgMusicType.TtaiFreeWalk, new GameBgMusicContentInfo[] { new GameBgMusicContentInfo("yingpeng_lefthanded", 1.0f) });

        mBgMusicContentInfos.Add(GameBgMusicType.YingpengFlow, new GameBgMusicContentInfo[] { new GameBgMusicContentInfo("yingpeng_animation_1", 1.0f) });

    }

    #endregion

    #region Invitation
    /// <summary>
    /// Hashed with StableHashCode before use, and the same name plus "_verification" is hashed to
    /// form the key of the check value.
    /// </summary>
    private string mInvitationRemainngTimesKey = "invitation_remaining_times";
    /// <summary>
    /// int.MaxValue is the marker for unlimited. InvitationReleaseRemainingTimesLimitation sets it,
    /// and a stored count that passes verification restores it on the next load.
    /// </summary>
    public bool InvitationTimesLimitationIsReleased
    {

        get
        {
            return mInvitationRemainingTimes == int.MaxValue;
        }

    }

    /// <summary>
    /// Returns early when the count is already unlimited, so repeated calls do not rewrite storage.
    /// </summary>
    public void InvitationReleaseRemainingTimesLimitation()
    {

        if (InvitationTimesLimitationIsReleased)
        {

            return;

        }

        mInvitationRemainingTimes = int.MaxValue;
        InvitationSaveRemainingTimes();
    }

    /// <summary>
    /// Unlimited counts as having times left. Otherwise any positive count does, so 0 or a negative
    /// value reads as none.
    /// </summary>
    public bool InvitationHasRemainingTimes
    {

        get
        {

            if (InvitationTimesLimitationIsReleased)
            {

                return true;

            }

            return mInvitationRemainingTimes > 0;
        }

    }

    /// <summary>
    /// The raw value, which is int.MaxValue when unlimited, so a caller that shows it should check
    /// InvitationTimesLimitationIsReleased first.
    /// </summary>
    public int InvitationRemainingTimes
    {

        get
        {

            return mInvitationRemainingTimes;

        }

    }

    /// <summary>
    /// Ignored while the count is unlimited. pTimes may be negative to spend invitations, so 3 plus
    /// -1 leaves 2. The sum is plain int arithmetic, which in C#'s default unchecked context wraps
    /// past int.MaxValue. Each change is written to PlayerPrefs but not flushed here.
    /// </summary>
    public void InvitationAddRemainingTimes(int pTimes)
    {

        if (InvitationTimesLimitationIsReleased)
        {

            return;

        }

        mInvitationRemainingTimes += pTimes;

        InvitationSaveRemainingTimes();
    }

    private void InvitationSaveRemainingTimes()
    {

        // Storage keys are string hashes of readable names rather than the names themselves; the
        // same StableHashCode result comes back on every launch, so saved values are found again.
        string lKey = TallenorGlobalDefs.StableHashCode(mInvitationRemainngTimesKey).ToString();
        PlayerPrefs.SetInt(lKey, mInvitationRemainingTimes);

        // The check value is the hash of EncryptionPrefix followed by the count as text; with a
        // count of 3 it is StableHashCode(prefix + "3"). Both values go through PlayerPrefs.SetInt
        // only, and SaveRecord flushes them.
        string lVerificationKey = TallenorGlobalDefs.StableHashCode(mInvitationRemainngTimesKey + "_verification").ToString();
        int lVerificationValue = TallenorGlobalDefs.StableHashCode(EncryptionPrefix + mInvitationRemainingTimes.ToString());

        PlayerPrefs.SetInt(lVerificationKey, lVerificationValue);

    }

    /// <summary>
    /// Leaves mInvitationRemainingTimes as it is when no value was stored, or when the stored check
    /// value differs from the hash recomputed from the current prefix and the read value. A
    /// hand-edited count, or a record written under a different prefix, almost always fails the
    /// check and so leaves the startup value of 0.
    /// </summary>
    private void InvitationLoadRemainingTimes()
    {

        string lKey = TallenorGlobalDefs.StableHashCode(mInvitationRemainngTimesKey).ToString();

        if (!PlayerPrefs.HasKey(lKey))
        {

            return;

        }

        int lReadValue = PlayerPrefs.GetInt(lKey);

        string lVerificationKey = TallenorGlobalDefs.StableHashCode(mInvitationRemainngTimesKey + "_verification").ToString();
        int lVerificationValueCal = TallenorGlobalDefs.StableHashCode(EncryptionPrefix + lReadValue.ToString());
        int lVerificationValueHistory = PlayerPrefs.GetInt(lVerificationKey);

        // A missing check key reads as 0 from GetInt, which passes only if the recomputed hash
        // also happens to be 0.
        if (lVerificationValueCal != lVerificationValueHistory)
        {

            return;

        }

        // Reached only when the check passes. A stored int.MaxValue restores the unlimited state
        // here.
        mInvitationRemainingTimes = lReadValue;
    }

    #endregion

    #region Daily present

    /// <summary>
    /// Hashed before use, like the invitation key.
    /// </summary>
    private string mDailyPresentLastDayKey = "daily_present_last_date";

    /// <summary>
    /// Stores today's date as short date text, plus a check hash of the prefix and that text. It
    /// returns without writing when the stored text already equals today's, so several calls on one
    /// day change nothing. Nothing is flushed here; SaveRecord persists it.
    /// </summary>
    public void DailyPresentSaveDate()
    {

        string lDateKey = TallenorGlobalDefs.StableHashCode(mDailyPresentLastDayKey).ToString();
        string lLastDate = PlayerPrefs.GetString(lDateKey);

        // Both this call and the TryParse in DailyPresentIntervalDays use the current culture's
        // date format.
        string lTodayMonthDay = DateTime.Today.ToShortDateString();

        if (lLastDate == lTodayMonthDay)
        {

            return;

        }


        // The date and its check value are written as a pair, so the getter can verify the text it
        // later reads back.
        PlayerPrefs.SetString(lDateKey, lTodayMonthDay);

        string lVerificationKey = TallenorGlobalDefs.StableHashCode(mDailyPresentLastDayKey + "_verification").ToString();
        string lVerificationValueCal = TallenorGlobalDefs.StableHashCode(EncryptionPrefix + lTodayMonthDay).ToString();

        PlayerPrefs.SetString(lVerificationKey, lVerificationValueCal);

    }

    /// <summary>
    /// Whole days since the saved date. It gives 1 when nothing has been saved yet and 0 when the
    /// text does not parse or fails the check; otherwise it gives today minus that date. A date
    /// saved yesterday gives 1, and one saved today gives 0.
    /// </summary>
    public int DailyPresentIntervalDays
    {

        get
        {

            string lDateKey = TallenorGlobalDefs.StableHashCode(mDailyPresentLastDayKey).ToString();
            string lLastDateMonthDay = PlayerPrefs.GetString(lDateKey);

            if (string.IsNullOrEmpty(lLastDateMonthDay))
            {

                return 1;

            }

            DateTime lLastDate;

            if (!DateTime.TryParse(lLastDateMonthDay, out lLastDate))
            {

                return 0;

            }

            string lVerificationKey = TallenorGlobalDefs.StableHashCode(mDailyPresentLastDayKey + "_verification").ToString();
            string lVerificationValueCal = TallenorGlobalDefs.StableHashCode(EncryptionPrefix + lLastDateMonthDay).ToString();
            string lVerificationValueHistory = PlayerPrefs.GetString(lVerificationKey);

            if (lVerificationValueCal != lVerificationValueHistory)
            {

                return 0;

            }

            // Both values are midnight times, DateTime.Today and a date-only parse, so Days counts
            // calendar days. A saved date later than today gives a negative number.
            return (DateTime.Today - lLastDate).Days;
        }

    }

    #endregion

    #region Store product

    /// <summary>
    /// Builds the five store products in display order and the two hidden ones. It clears any
    /// existing collections first, so a repeated call does not add duplicates. Every product is
    /// given EncryptionPrefix, and each store product takes its bundle id from GamePluginManager
    /// for a product id.
    /// </summary>
    private void InitStoreProductInfos()
    {

        GamePluginManager lPluginManager = GamePluginManager.ShareManager;

        TallenorStoreProductItemData lStoreProductData = null;

        // normal

        if (mStoreProductDatas == null)
        {

            mStoreProductDatas = new List<TallenorStoreProductItemData>();

        }
        else
        {

            mStoreProductDatas.Clear();
        }

        // The arguments are the prefix, the bundle id, a title text key, the button sprite data,
        // an empty string and then the content items. This first product holds all seven "_02"
        // packs plus the invitation limitation content.
        lStoreProductData = new TallenorStoreProductItemData(
                EncryptionPrefix,
                lPluginManager.StoreProductBundleIdentifier(GameStoreProductId.Unlock_All),
                "txt_store_product_title_01",
                new TallenorUISpriteButtonData("fashion_store_btn_package_01", string.Empty),
                string.Empty,
                new TallenorStoreProductItemContentBaseData[] { new GameStoreProductItemContentDressModelPackData(new string[] { "basic_02", "top_02", "bottom_02", "shoe_02", "makeup_02", "accessories_02", "jewelry_02" }),
                new GameStoreProductItemContentInvitationLimitationData()}
            );

        mStoreProductDatas.Add(lStoreProductData);

        lStoreProductData = new TallenorStoreProductItemData(
                EncryptionPrefix,
                lPluginManager.StoreProductBundleIdentifier(GameStoreProductId.Dresses),
                "txt_store_product_title_02",
                new TallenorUISpriteButtonData("fashion_store_btn_package_02", string.Empty),
                string.Empty,
                new TallenorStoreProductItemContentBaseData[] { new GameStoreProductItemContentDressModelPackData(new string[] { "top_02", "bottom_02" }) }
            );

        mStoreProductDatas.Add(lStoreProductData);

        lStoreProductData = new TallenorStoreProductItemData(
                EncryptionPrefix,
                lPluginManager.StoreProductBundleIdentifier(GameStoreProductId.Invitations),
                "txt_store_product_title_03",
                new TallenorUISpriteButtonData("fashion_store_btn_package_03", string.Empty),
                string.Empty,
                new TallenorStoreProductItemContentBaseData[] { new GameStoreProductItemContentInvitationLimitationData() }
            );

        mStoreProductDatas.Add(lStoreProductData);

        lStoreProductData = new TallenorStoreProductItemData(
                EncryptionPrefix,
                lPluginManager.StoreProductBundleIdentifier(GameStoreProductId.Jewelry_Hair),
                "txt_store_product_title_04",
                new TallenorUISpriteButtonData("fashion_store_btn_package_04", string.Empty),
                string.Empty,
                new TallenorStoreProductItemContentBaseData[] { new GameStoreProductItemContentDressModelPackData(new string[] { "makeup_02" }) }
            );

        mStoreProductDatas.Add(lStoreProductData);

        lStoreProductData = new TallenorStoreProductItemData(
                EncryptionPrefix,
                lPluginManager.StoreProductBundleIdentifier(GameStoreProductId.Veils_Gloves_Shoes),
                "txt_store_product_title_05",
                new TallenorUISpriteButtonData("fashion_store_btn_package_05", string.Empty),
                string.Empty,
                new TallenorStoreProductItemContentBaseData[] { new GameStoreProductItemContentDressModelPackData(new string[] { "accessories_02", "jewelry_02", "shoe_02" }) }
            );

        mStoreProductDatas.Add(lStoreProductData);

        // hidden
        if (mHiddenProductDatas == null)
        {

            mHiddenProductDatas = new Dictionary<GameStoreProductId, TallenorStoreProductItemData>();

        }
        else
        {

            mHiddenProductDatas.Clear();
        }

        // Hidden products use literal ids instead of plugin bundle identifiers, have no title and
        // null button data, and each holds one dress model pack.
        lStoreProductData = new TallenorStoreProductItemData(
                EncryptionPrefix,
                "hidden_cinderella",
                string.Empty,
                null,
                string.Empty,
                new TallenorStoreProductItemContentBaseData[] { new GameStoreProductItemContentDressModelPackData(new string[] { "gongzhu_01" }) }
            );

        mHiddenProductDatas.Add(GameStoreProductId.Hidden_Cinderella, lStoreProductData);

        lStoreProductData = new TallenorStoreProductItemData(
                EncryptionPrefix,
                "hidden_princess_bell",
                string.Empty,
                null,
                string.Empty,
                new TallenorStoreProductItemContentBaseData[] { new GameStoreProductItemContentDressModelPackData(new string[] { "gongzhu_02" }) }
            );

        mHiddenProductDatas.Add(GameStoreProductId.Hidden_PrincessBell, lStoreProductData);

    }

    /// <summary>
    /// Returns the live list, so callers see, and can change, the shared products.
    /// </summary>
    public List<TallenorStoreProductItemData> StoreProductDatas
    {

        get
        {

            return mStoreProductDatas;

        }

    }

    /// <summary>
    /// Returns null for any id that is not one of the two hidden entries, and that includes the
    /// normal store ids.
    /// </summary>
    public TallenorStoreProductItemData HiddenStoreData(GameStoreProductId pProductId)
    {

        if (!mHiddenProductDatas.ContainsKey(pProductId))
        {

            return null;

        }

        return mHiddenProductDatas[pProductId];
    }

    /// <summary>
    /// Matches by BundleId in the normal list only. The first match is purchased and the record is
    /// saved at once; an id with no match does nothing. Hidden products cannot be bought through
    /// this method.
    /// </summary>
    public void PurchaseStoreProduct(string pProductBundleId)
    {

        foreach (TallenorStoreProductItemData lData in mStoreProductDatas)
        {

            if (lData.BundleId == pProductBundleId)
            {

                // Purchase runs before SaveRecord, so any PlayerPrefs writes it makes are flushed
                // in the same step.
                lData.Purchase();
                SaveRecord();
                break;

            }

        }

    }

    #endregion

    #region main character

    /// <summary>
    /// A fixed bone name, not derived from any of the tables here.
    /// </summary>
    public string CharacterRootBoneName
    {

        get
        {

            return "Bip002";

        }

    }

    /// <summary>
    /// This property and the four after it return the objects created by InitMainCharacterInfos, or
    /// null before Init.
    /// </summary>
    public TallenorRoleIdleAnimPlayerData CharacterDressPoseAnimPlayerData
    {

        get
        {

            return mCharacterDressPoseAnimPlayerData;

        }

    }

    public TallenorRoleIdleAnimPlayerData CharacterMakeupPoseAnimPlayerData
    {

        get
        {

            return mCharacterMakeupPoseAnimPlayerData;

        }

    }

    public TallenorRoleIdleAnimPlayerData CharacterTShowPoseAnimPlayerData
    {

        get
        {

            return mCharacterTShowPoseAnimPlayerData;

        }

    }

    public TallenorRoleIdleAnimPlayerData CharacterPhotoPoseAnimPlayerData
    {

        get
        {

            return mCharacterPhotoPoseAnimPlayerData;

        }

    }

    public TallenorRoleIdleAnimPlayerData CharacterFreeWalkAnimPlayerData
    {

        get
        {

            return mCharacterFreeWalkAnimPlayerData;

        }

    }

    /// <summary>
    /// Creates the single clips first and the pose lists next, because each player data entry takes
    /// references to them. The basic idle clip and its two transition clips are shared objects used
    /// by the dress, TShow and photo players.
    /// </summary>
    private void InitMainCharacterInfos()
    {


        //Animation configuration
        mCharacterBasicIdleAnimData = new TallenorRoleIdleAnimData("daiji0", null, null);
        mCharacterMakeupIdleAnimData = new TallenorRoleIdleAnimData("makeup_daiji", null, null);
        mCharacterBasicIdleToSpecialAnimData = new TallenorRoleIdleAnimData("daiji1", null, null);
        mCharacterBasicSpecialToIdleAnimData = new TallenorRoleIdleAnimData("daiji", null, null);
        mCharacterWalkAnimData = new TallenorRoleIdleAnimData("zoulu", null, null);

        mCharacterDressPoseAnimDatas = new List<TallenorRoleIdleAnimData>();
        // Only the dress poses carry audio data; each names an audio resource and passes false.
        // The makeup, TShow and walk-stop clips pass null instead.
        mCharacterDressPoseAnimDatas.Add(new TallenorRoleIdleAnimData("huanzhuang", new TallenorRoleIdleAnimAudioData("2.1.1", false), null));
        mCharacterDressPoseAnimDatas.Add(new TallenorRoleIdleAnimData("huanzhuang0", new TallenorRoleIdleAnimAudioData("2.1.2", false), null));
        mCharacterDressPoseAnimDatas.Add(new TallenorRoleIdleAnimData("huanzhuang1", new TallenorRoleIdleAnimAudioData("2.1.3", false), null));
        mCharacterDressPoseAnimDatas.Add(new TallenorRoleIdleAnimData("huanzhuang2", new TallenorRoleIdleAnimAudioData("2.1.4", false), null));
        mCharacterDressPoseAnimDatas.Add(new TallenorRoleIdleAnimData("huanzhuang3", new TallenorRoleIdleAnimAudioData("2.1.5", false), null));

        mCharacterMakeupPoseAnimDatas = new List<TallenorRoleIdleAnimData>();
        mCharacterMakeupPoseAnimDatas.Add(new TallenorRoleIdleAnimData("makeup", null, null));
        mCharacterMakeupPoseAnimDatas.Add(new TallenorRoleIdleAnimData("makeup0", null, null));
        mCharacterMakeupPoseAnimDatas.Add(new TallenorRoleIdleAnimData("makeup1", null, null));
        mCharacterMakeupPoseAnimDatas.Add(new TallenorRoleIdleAnimData("makeup2", null, null));

        mCharacterTShowPoseAnimDatas = new List<TallenorRoleIdleAnimData>();
        mCharacterTShowPoseAnimDatas.Add(new TallenorRoleIdleAnimData("pose", null, null));
        mCharacterTShowPoseAnimDatas.Add(new TallenorRoleIdleAnimData("pose0", null, null));
        mCharacterTShowPoseAnimDatas.Add(new TallenorRoleIdleAnimData("pose1", null, null));
        mCharacterTShowPoseAnimDatas.Add(new TallenorRoleIdleAnimData("pose2", null, null));
        mCharacterTShowPoseAnimDatas.Add(new TallenorRoleIdleAnimData("pose3", null, null));
        mCharacterTShowPoseAnimDatas.Add(new TallenorRoleIdleAnimData("pose4", null, null));
        mCharacterTShowPoseAnimDatas.Add(new TallenorRoleIdleAnimData("pose5", null, null));
        mCharacterTShowPoseAnimDatas.Add(new TallenorRoleIdleAnimData("pose6", null, null));
        mCharacterTShowPoseAnimDatas.Add(new TallenorRoleIdleAnimData("pose7", null, null));
        mCharacterTShowPoseAnimDatas.Add(new TallenorRoleIdleAnimData("pose8", null, null));

        mCharacterWalkStopAnimDatas = new List<TallenorRoleIdleAnimData>();
        mCharacterWalkStopAnimDatas.Add(new TallenorRoleIdleAnimData("zoulu_daiji", null, null));


        //Player
        mCharacterDressPoseAnimPlayerData = new TallenorRoleIdleAnimPlayerData(TallenorRoleIdleAnimPlayerData.AnimSwitchMode.SpecialRandomDifferently,
            0.4f, mCharacterBasicIdleAnimData, mCharacterDressPoseAnimDatas, mCharacterBasicIdleToSpecialAnimData, mCharacterBasicSpecialToIdleAnimData);
        // Makeup uses its own idle clip and passes null for both transition clips, unlike the
        // dress, TShow and photo players.
        mCharacterMakeupPoseAnimPlayerData = new TallenorRoleIdleAnimPlayerData(TallenorRoleIdleAnimPlayerData.AnimSwitchMode.SpecialRandomDifferently,
            0.5f, mCharacterMakeupIdleAnimData, mCharacterMakeupPoseAnimDatas, null, null);
        mCharacterTShowPoseAnimPlayerData = new TallenorRoleIdleAnimPlayerData(TallenorRoleIdleAnimPlayerData.AnimSwitchMode.SpecialRandomDifferently,
            0.1f, mCharacterBasicIdleAnimData, mCharacterTShowPoseAnimDatas, mCharacterBasicIdleToSpecialAnimData, mCharacterBasicSpecialToIdleAnimData);

        // A new list, so the photo set holds the 5 dress clips and the 10 TShow clips, 15 in all,
        // and later changes to either source list do not reach it. The clip objects themselves are
        // shared.
        List<TallenorRoleIdleAnimData> lPhotoAnimData = new List<TallenorRoleIdleAnimData>(mCharacterDressPoseAnimDatas);
        lPhotoAnimData.AddRange(mCharacterTShowPoseAnimDatas);

        mCharacterPhotoPoseAnimPlayerData = new TallenorRoleIdleAnimPlayerData(TallenorRoleIdleAnimPlayerData.AnimSwitchMode.SpecialRandomDifferently,
            0.8f, mCharacterBasicIdleAnimData, lPhotoAnimData, mCharacterBasicIdleToSpecialAnimData, mCharacterBasicSpecialToIdleAnimData);

        // Free walk differs from the other players in several ways: it uses a different switch
        // mode, the walk clip as its base, the single walk-stop clip as its list, -1 as its float
        // and no transition clips.
        mCharacterFreeWalkAnimPlayerData = new TallenorRoleIdleAnimPlayerData(TallenorRoleIdleAnimPlayerData.AnimSwitchMode.SpecialOneByOneOnce,
            -1f, mCharacterWalkAnimData, mCharacterWalkStopAnimDatas, null, null);

    }

    #endregion

    #region Gesture icons

    /// <summary>
    /// The key is the enum names of the scene id and gesture type joined by an underscore, stored
    /// unhashed and without a check value; 1 marks the icon as used. Nothing is flushed here.
    /// </summary>
    public void GestureIconUsed(GameSceneId pSceneId, TallenorGestureType pGestureType)
    {

        PlayerPrefs.SetInt(pSceneId + "_" + pGestureType, 1);

    }

    /// <summary>
    /// GetInt returns 0 for a key that was never set, so an icon reads as unused until
    /// GestureIconUsed runs for that exact scene and gesture pair.
    /// </summary>
    public bool GestureIconIsUsed(GameSceneId pSceneId, TallenorGestureType pGestureType)
    {

        return PlayerPrefs.GetInt(pSceneId + "_" + pGestureType) != 0;

    }

    #endregion

    #region Ttai flow clips

    /// <summary>
    /// These audio and resource names are fixed strings kept apart from mBgMusicContentInfos.
    /// TtaiFlowAnimAudioResourceName and TtaiMainCharacterResName return the same text as the
    /// TtaiFreeWalk and TtaiFlow music entries, and changing one place does not change the other.
    /// </summary>
    public string TtaiFreeWalkAudioResourceName
    {

        get
        {

            return "1.5";

        }

    }

    public string TtaiFlowAnimAudioResourceName
    {

        get
        {

            return "yingpeng_lefthanded";

        }

    }

    public string TtaiMainCharacterResName
    {

        get
        {

            return "Ttai_animation_1";

        }

    }

    /// <summary>
    /// Each clip info here has one animation name, a focus path named camera_focus_N with linear
    /// easing, a 0 float, one camera motion path named camera_motion_N with the same N, and the
    /// ints 1 and 1. Ttai_flow holds one flow of five clips using paths 1 to 5, and Ttai_xuanzhuan
    /// holds one flow of three clips using paths 6 to 8.
    /// </summary>
    private void InitTtaiFlowInfos()
    {

        mTtaiFlowInfos = new Dictionary<GameTtaiFlowClipType, List<TallenorSceneRoleAnimFlowClipInfo[]>>();

        List<TallenorSceneRoleAnimFlowClipInfo[]> lClipInfos;

        lClipInfos = new List<TallenorSceneRoleAnimFlowClipInfo[]>();
        lClipInfos.Add(

            new TallenorSceneRoleAnimFlowClipInfo[]{
            
            new TallenorSceneRoleAnimFlowClipInfo(
                
                new TallenorSceneRoleAnimClipInfo[]{
                    
                    new TallenorSceneRoleAnimClipInfo(new string[]{"ttai_tuijin"},
                        new TallenorSceneRoleAnimFlowFollowInfoByPath("camera_focus_1", iTween.EaseType.linear),
                        0f)

                },

                new TallenorSceneRoleAnimFlowFollowInfoBase[]{
                
                    
                    new TallenorSceneRoleAnimFlowFollowInfoByPath("camera_motion_1", iTween.EaseType.linear)
                
                },1,1

                ),

            new TallenorSceneRoleAnimFlowClipInfo(


                new TallenorSceneRoleAnimClipInfo[]{


                    new TallenorSceneRoleAnimClipInfo(new string[]{"ttai_tingzhu_1"},
                        new TallenorSceneRoleAnimFlowFollowInfoByPath("camera_focus_2", iTween.EaseType.linear),
                        0f)

                },

                new TallenorSceneRoleAnimFlowFollowInfoBase[]{


                    new TallenorSceneRoleAnimFlowFollowInfoByPath("camera_motion_2", iTween.EaseType.linear)

                },1,1

                 ),

            new TallenorSceneRoleAnimFlowClipInfo(


                new TallenorSceneRoleAnimClipInfo[]{


                    new TallenorSceneRoleAnimClipInfo(new string[]{"ttai_genjin_zhengmian"},
                        new TallenorSceneRoleAnimFlowFollowInfoByPath("camera_focus_3", iTween.EaseType.linear),
                        0f)

                },

                new TallenorSceneRoleAnimFlowFollowInfoBase[]{


                    new TallenorSceneRoleAnimFlowFollowInfoByPath("camera_motion_3", iTween.EaseType.linear)


                },1,1

                ),

             new TallenorSceneRoleAnimFlowClipInfo(


                new TallenorSceneRoleAnimClipInfo[]{


                    new TallenorSceneRoleAnimClipInfo(new string[]{"ttai_genjin_cemian"},
                        new TallenorSceneRoleAnimFlowFollowInfoByPath("camera_focus_4", iTween.EaseType.linear),
                        0f)

                },

                new TallenorSceneRoleAnimFlowFollowInfoBase[]{


                    new TallenorSceneRoleAnimFlowFollowInfoByPath("camera_motion_4", iTween.EaseType.linear)


                },1,1

                ),

             new TallenorSceneRoleAnimFlowClipInfo(


                new TallenorSceneRoleAnimClipInfo[]{


                    new TallenorSceneRoleAnimClipInfo(new string[]{"ttai_tingzhu_2"},
                        new TallenorSceneRoleAnimFlowFollowInfoByPath("camera_focus_5", iTween.EaseType.linear),
                        0f)

                },

                new TallenorSceneRoleAnimFlowFollowInfoBase[]{


                    new TallenorSceneRoleAnimFlowFollowInfoByPath("camera_motion_5", iTween.EaseType.linear)


                },1,1

                )

            
            });

        mTtaiFlowInfos.Add(GameTtaiFlowClipType.Ttai_flow, lClipInfos);

        lClipInfos = new List<TallenorSceneRoleAnimFlowClipInfo[]>();
        lClipInfos.Add(


            new TallenorSceneRoleAnimFlowClipInfo[]{


            new TallenorSceneRoleAnimFlowClipInfo(


                new TallenorSceneRoleAnimClipInfo[]{


                    new TallenorSceneRoleAnimClipInfo(new string[]{"ttai_xuanzhuan"},
                        new TallenorSceneRoleAnimFlowFollowInfoByPath("camera_focus_6", iTween.EaseType.linear),
                        0f)

                },

                new TallenorSceneRoleAnimFlowFollowInfoBase[]{


                    new TallenorSceneRoleAnimFlowFollowInfoByPath("camera_motion_6", iTween.EaseType.linear)

                },1,1

                ),

            new TallenorSceneRoleAnimFlowClipInfo(


                new TallenorSceneRoleAnimClipInfo[]{


                    new TallenorSceneRoleAnimClipInfo(new string[]{"ttai_tingzhu_3"},
                        new TallenorSceneRoleAnimFlowFollowInfoByPath("camera_focus_7", iTween.EaseType.linear),
                        0f)

                },

                new TallenorSceneRoleAnimFlowFollowInfoBase[]{


                    new TallenorSceneRoleAnimFlowFollowInfoByPath("camera_motion_7", iTween.EaseType.linear)

                },1,1

                 ),

            new TallenorSceneRoleAnimFlowClipInfo(


                new TallenorSceneRoleAnimClipInfo[]{


                    new TallenorSceneRoleAnimClipInfo(new string[]{"ttai_tingzhu_4"},
                        new TallenorSceneRoleAnimFlowFollowInfoByPath("camera_focus_8", iTween.EaseType.linear),
                        0f)

                },

                new TallenorSceneRoleAnimFlowFollowInfoBase[]{


                    new TallenorSceneRoleAnimFlowFollowInfoByPath("camera_motion_8", iTween.EaseType.linear)


                },1,1

                )

            });

        mTtaiFlowInfos.Add(GameTtaiFlowClipType.Ttai_xuanzhuan, lClipInfos);

    }

    /// <summary>
    /// Returns the shared list, or null for a type with no entry. Each element of the list is one
    /// alternative flow.
    /// </summary>
    public List<TallenorSceneRoleAnimFlowClipInfo[]> AvailableRoleAnimFlowClipInfos(GameTtaiFlowClipType pClipType)
    {

        if (mTtaiFlowInfos.ContainsKey(pClipType))
        {

            return mTtaiFlowInfos[pClipType];

        }

        return null;

    }

    /// <summary>
    /// The Yingpeng lookup returns null and a shared list in the same way as the Ttai one; it
    /// differs only in its parameter type and its singular name.
    /// </summary>
    public List<TallenorSceneRoleAnimFlowClipInfo[]> AvailableRoleAnimFlowClipInfo(GameYingpengFlowClipType pClipType)
    {

        if (mYingpengFlowInfos.ContainsKey(pClipType))
        {

            return mYingpengFlowInfos[pClipType];

        }

        return null;

    }

    #endregion

    #region Yingpeng flow clips

    /// <summary>
    /// Same text as the YingpengFlow music entry, but kept as its own literal.
    /// </summary>
    public string YingpengFlowWalkAudioResourceName
    {

        get
        {

            return "yingpeng_animation_1";

        }

    }

    /// <summary>
    /// Builds one Yingpeng flow of four clips. Its path names camera_focus_1 to 4 and
    /// camera_motion_1 to 4 are the same names the first four Ttai clips use.
    /// </summary>
    private void InitYingpengFlowInfos()
    {

        mYingpengFlowInfos = new Dictionary<GameYingpengFlowClipType, List<TallenorSceneRoleAnimFlowClipInfo[]>>();

        List<TallenorSceneRoleAnimFlowClipInfo[]> lClipInfos;

        lClipInfos = new List<TallenorSceneRoleAnimFlowClipInfo[]>();
        lClipInfos.Add(


            new TallenorSceneRoleAnimFlowClipInfo[]{


            new TallenorSceneRoleAnimFlowClipInfo(


                new TallenorSceneRoleAnimClipInfo[]{


                    new TallenorSceneRoleAnimClipInfo(new string[]{"yingpeng_tuijin"},
                        new TallenorSceneRoleAnimFlowFollowInfoByPath("camera_focus_1", iTween.EaseType.linear),
                        0f)

                },

                new TallenorSceneRoleAnimFlowFollowInfoBase[]{


                    new TallenorSceneRoleAnimFlowFollowInfoByPath("camera_motion_1", iTween.EaseType.linear)

                },1,1

                ),

            new TallenorSceneRoleAnimFlowClipInfo(


                new TallenorSceneRoleAnimClipInfo[]{


                    new TallenorSceneRoleAnimClipInfo(new string[]{"yingpeng_tingzhu"},
                        new TallenorSceneRoleAnimFlowFollowInfoByPath("camera_focus_2", iTween.EaseType.linear),
                        0f)

                },

                new TallenorSceneRoleAnimFlowFollowInfoBase[]{


                    new TallenorSceneRoleAnimFlowFollowInfoByPath("camera_motion_2", iTween.EaseType.linear)

                },1,1

                 ),

            new TallenorSceneRoleAnimFlowClipInfo(


                new TallenorSceneRoleAnimClipInfo[]{


                    new TallenorSceneRoleAnimClipInfo(new string[]{"yingpeng_houtui"},
                        new TallenorSceneRoleAnimFlowFollowInfoByPath("camera_focus_3", iTween.EaseType.linear),
                        0f)

                },

                new TallenorSceneRoleAnimFlowFollowInfoBase[]{


                    new TallenorSceneRoleAnimFlowFollowInfoByPath("camera_motion_3", iTween.EaseType.linear)


                },1,1

                ),

            
             new TallenorSceneRoleAnimFlowClipInfo(


                new TallenorSceneRoleAnimClipInfo[]{


                    new TallenorSceneRoleAnimClipInfo(new string[]{"yingpeng_tingzhu1"},
                        new TallenorSceneRoleAnimFlowFollowInfoByPath("camera_focus_4", iTween.EaseType.linear),
                        0f)

                },

                new TallenorSceneRoleAnimFlowFollowInfoBase[]{


                    new TallenorSceneRoleAnimFlowFollowInfoByPath("camera_motion_4", iTween.EaseType.linear)


                },1,1

                )

            
            });

        mYingpengFlowInfos.Add(GameYingpengFlowClipType.Yingpeng, lClipInfos);

    }

    #endregion

}
