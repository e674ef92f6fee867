/// <summary>
/// Keeps one step of a dress-up flow: the icon item lists offered for each UI category, plus the
/// slot info dressed in earlier steps. Callers fill the category lists with
/// AddAvailableIconItemDatas and add earlier slot info with AddDressedSlotInfo, then test candidate
/// items against that earlier slot info. DressedSlotInfo reports the earlier slot info while no
/// category is stored, and otherwise the slot info that the shared dress controller collects for
/// the stored categories.
/// </summary>
internal class GameDressUICategoryStepData{

	// ---------------------------------------------------------------------------
	// Section: About Init and Constructor
	// ---------------------------------------------------------------------------

	public GameDressUICategoryStepData(){
		// The earlier slot info starts empty: mask code 0 and a 32-entry layer mask array of
		// zeros.
		LastStepDressedSlotInfo = new TallenorDressSlotItemInfo();
		LastStepDressedSlotInfo.slotMaskCode = 0;
		LastStepDressedSlotInfo.slotLayerMaskCodes = new byte[32];

		AvailableIconItemDatas = new System.Collections.Generic.Dictionary<TallenorUIDressCategoryData , System.Collections.Generic.List<TallenorDressIconCategoryItemData> >();

	}// end constructor()

	// ---------------------------------------------------------------------------
	// Section: Properties
	// ---------------------------------------------------------------------------
	
	private TallenorDressSlotItemInfo LastStepDressedSlotInfo { get; set; }

	// ---------------------------------------------------------------------------
	// Section: Core Methods for IconItemDatas
	// ---------------------------------------------------------------------------
	private System.Collections.Generic.Dictionary<TallenorUIDressCategoryData , System.Collections.Generic.List<TallenorDressIconCategoryItemData> > 
		AvailableIconItemDatas { get; set; }
	
	/// <summary>
	/// A null category, or a null or empty list, is ignored, so a stored category always has at
	/// least one item.
	/// </summary>
	public void AddAvailableIconItemDatas(TallenorUIDressCategoryData pUICategoryData , System.Collections.Generic.List<TallenorDressIconCategoryItemData> pIconItemDatas ){
		if( pUICategoryData == null ){
			return;
		}

		if( pIconItemDatas == null || pIconItemDatas.Count <= 0 ){
			return;
		}

		// A category that is added again has its old list replaced, not merged.
		if( AvailableIconItemDatas.ContainsKey(pUICategoryData) ){
			AvailableIconItemDatas[pUICategoryData] = pIconItemDatas;
		}else{
			AvailableIconItemDatas.Add( pUICategoryData , pIconItemDatas );
		}
	}
	
	public System.Collections.Generic.List<TallenorDressIconCategoryItemData> GetAvailableIconItemDatas(TallenorUIDressCategoryData pUICategoryData){			
		// Returns null when nothing is stored for the category.
		if( AvailableIconItemDatas.ContainsKey(pUICategoryData) == false ){
			return null;
		}
		
		return AvailableIconItemDatas[pUICategoryData];
	}


	public System.Collections.Generic.List<TallenorUIDressCategoryData> AvailableUICategoryDatas{
		get{
			if( HasAvailableIconItemData == false ){
				return null;
			}

			// The keys are copied into a new list, so changing it does not change the stored
			// categories.
			return new System.Collections.Generic.List<TallenorUIDressCategoryData>( AvailableIconItemDatas.Keys );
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

	public void AddDressedSlotInfo(TallenorDressSlotItemInfo pOtherSlotInfo){
		// Earlier steps build up here, one AddSlotItemInfo call per step.
		LastStepDressedSlotInfo.AddSlotItemInfo(pOtherSlotInfo);
	}

	public bool IsCompatibleWithCategoryData(TallenorDressCategoryItemPackData pItemPackData){
		// Compares only against the slot info from earlier steps, not against what the current
		// categories hold.
		return LastStepDressedSlotInfo.IsCompatible( pItemPackData.LinkedSlotItemInfo );
	}
	
	public bool IsCompatibleWithIconItemData(TallenorDressIconCategoryItemData pItemData){
		return LastStepDressedSlotInfo.IsCompatible( pItemData.linkedSlotItemInfo );
	}

	public TallenorDressSlotItemInfo DressedSlotInfo{
		get{
			if(AvailableIconItemDatas.Count <= 0){
				// Returns the stored earlier slot info object itself when no category is stored.
				return LastStepDressedSlotInfo;
			}

			TallenorDressSlotItemInfo totalInfo = null;
			TallenorDressController dressController = TallenorDressController.SharedController;
			// With categories A then B, the result is A's collected info with B's added to it.
			foreach(TallenorUIDressCategoryData loopData in AvailableIconItemDatas.Keys){
				TallenorDressSlotItemInfo loopUIInfo = dressController.CollectDressedUICategorySlotInfo(loopData);
				if(totalInfo == null){
					totalInfo = loopUIInfo;
				}else{
					totalInfo.AddSlotItemInfo(loopUIInfo);
				}
			}
			return totalInfo;
		}
	}

}// end class
