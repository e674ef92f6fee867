/// <summary>
/// The body slots an item covers: a bit per slot in slotMaskCode and, for each slot, the layer it is
/// worn at. An item can be worn over another when it sits higher on every slot they share.
/// </summary>
public class TallenorDressSlotItemInfo
{
	public int slotMaskCode;
	public byte[] slotLayerMaskCodes = new byte[32];

	/// <summary>
	/// Merges the other slots in; a slot covered by both keeps the higher layer.
	/// </summary>
	public void AddSlotItemInfo(TallenorDressSlotItemInfo pOther)
	{
		slotMaskCode |= pOther.slotMaskCode;
		for (int i = 0; i < 32; i++)
		{
			if ((pOther.slotMaskCode & (1 << i)) == 0)
			{
				continue;
			}

			if (pOther.slotLayerMaskCodes[i] > slotLayerMaskCodes[i])
			{
				slotLayerMaskCodes[i] = pOther.slotLayerMaskCodes[i];
			}
		}
	}

	/// <summary>
	/// True when the other item can be worn over these slots: on every slot both cover, the other
	/// sits at a higher layer.
	/// </summary>
	public bool IsCompatible(TallenorDressSlotItemInfo pOther)
	{
		int lSharedCode = slotMaskCode & pOther.slotMaskCode;
		for (int i = 0; i < 32; i++)
		{
			if ((lSharedCode & (1 << i)) == 0)
			{
				continue;
			}

			if (pOther.slotLayerMaskCodes[i] <= slotLayerMaskCodes[i])
			{
				return false;
			}
		}

		return true;
	}
}
