internal class GameDressUICategoryStepData{

	// ---------------------------------------------------------------------------
	// Section: About Init and Constructor
	// ---------------------------------------------------------------------------

	public GameDressUICategoryStepData(){
		LastStepDressedSlotInfo = new CocoDressSlotItemInfo();
		LastStepDressedSlotInfo.slotMaskCode = 0;
		// One layer mask byte per slot, so slot indices run 0 to 31, matching the bits of
		// slotMaskCode.
		LastStepDressedSlotInfo.slotLayerMaskCodes = new byte[32];

		AvailableIconItemDatas = new System.Collections.Generic.Dictionary<CocoUIDressCategoryData , System.Collections.Generic.List<CocoDressIconCategoryItemData> >();

	}// end constructor()

	// ---------------------------------------------------------------------------
	// Section: Properties
	// ---------------------------------------------------------------------------
	
	private CocoDressSlotItemInfo LastStepDressedSlotInfo { get; set; }

	// ---------------------------------------------------------------------------
	// Section: Core Methods for IconItemDatas
	// ---------------------------------------------------------------------------
	private System.Collections.Generic.Dictionary<CocoUIDressCategoryData , System.Collections.Generic.List<CocoDressIconCategoryItemData> > 
		AvailableIconItemDatas { get; set; }
	
	public void AddAvailableIconItemDatas(CocoUIDressCategoryData pUICategoryData , System.Collections.Generic.List<CocoDressIconCategoryItemData> pIconItemDatas ){
		if( pUICategoryData == null ){
			return;
		}

		// Empty lists are never stored, so every registered category offers at least one item and
		// HasAvailableIconItemData means at least one item is on offer.
		if( pIconItemDatas == null || pIconItemDatas.Count <= 0 ){
			return;
		}

		if( AvailableIconItemDatas.ContainsKey(pUICategoryData) ){
			// A second call for the same category replaces its item list rather than appending to
			// it.
			AvailableIconItemDatas[pUICategoryData] = pIconItemDatas;
		}else{
			AvailableIconItemDatas.Add( pUICategoryData , pIconItemDatas );
		}
	}
	
	public System.Collections.Generic.List<CocoDressIconCategoryItemData> GetAvailableIconItemDatas(CocoUIDressCategoryData pUICategoryData){			
		if( AvailableIconItemDatas.ContainsKey(pUICategoryData) == false ){
			return null;
		}
		
		return AvailableIconItemDatas[pUICategoryData];
	}


	public System.Collections.Generic.List<CocoUIDressCategoryData> AvailableUICategoryDatas{
		get{
			if( HasAvailableIconItemData == false ){
				// Returns null, not an empty list, when no category has items, so callers must
				// check for null.
				return null;
			}

			// Copies the keys so callers can change the list without touching the dictionary.
			return new System.Collections.Generic.List<CocoUIDressCategoryData>( AvailableIconItemDatas.Keys );
		}
	}

	public bool HasAvailableIconItemData{
		get{
			return ( AvailableIconItemDatas.Count > 0 );
		}
	}
	// ---------------------------------------------------------------------------
	// Section: Methods for Handling SlotInfo
	// ---------------------------------------------------------------------------

	public void AddDressedSlotInfo(CocoDressSlotItemInfo pOtherSlotInfo){
		// Merges into the stored info; later compatibility checks run against everything added so
		// far.
		LastStepDressedSlotInfo.AddSlotItemInfo(pOtherSlotInfo);
	}

	public bool IsCompatibleWithCategoryData(CocoDressCategoryItemPackData pCategoryData){
		return LastStepDressedSlotInfo.IsCompatible( pCategoryData.LinkedSlotItemInfo );
	}
	
	public bool IsCompatibleWithIconItemData(CocoDressIconCategoryItemData pItemData){
		return LastStepDressedSlotInfo.IsCompatible( pItemData.linkedSlotItemInfo );
	}

	public CocoDressSlotItemInfo DressedSlotInfo{
		get{
			// With no category registered, the slots stored through AddDressedSlotInfo are
			// returned as they are; otherwise they play no part in the result.
			if(AvailableIconItemDatas.Count <= 0){
				return LastStepDressedSlotInfo;
			}

			CocoDressSlotItemInfo totalInfo = null;
			CocoDressController pController = CocoDressController.SharedController;
			foreach(CocoUIDressCategoryData loopData in AvailableIconItemDatas.Keys){
				CocoDressSlotItemInfo loopUIInfo = pController.CollectDressedUICategorySlotInfo(loopData);
				if(totalInfo == null){
					// The first category's info becomes the accumulator, so later categories are
					// merged into that object itself rather than into a fresh copy.
					totalInfo = loopUIInfo;
				}else{
					totalInfo.AddSlotItemInfo(loopUIInfo);
				}
			}
			return totalInfo;
		}
	}

}// end class
