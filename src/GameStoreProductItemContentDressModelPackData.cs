/// <summary>
/// Store item content that grants dress model packs. IsObtained is true only when none of the
/// listed packs is locked in the shared dress asset manager. Obtain unlocks the whole list in one
/// call and passes on whether this is a new purchase.
/// </summary>
public class GameStoreProductItemContentDressModelPackData : TallenorStoreProductItemContentBaseData
{
    private string[] mModelPacks;

    public GameStoreProductItemContentDressModelPackData(params string[] pModelPacks)
    {
        this.mModelPacks = pModelPacks;
    }

    public override bool IsObtained()
    {
        // A null or empty list has nothing to check, so the item reports as already obtained.
        if (this.mModelPacks != null)
        {
            TallenorDressAssetManager dm = TallenorDressAssetManager.SharedManager;
            foreach (string modelPack in this.mModelPacks)
            {
                if (dm.DressModelPackIsLocked(modelPack))
                {
                    return false;
                }
            }
        }

        return true;
    }

    public override void Obtain(bool pIsPurchasedNew)
    {
        TallenorDressAssetManager.SharedManager.UnlockDressModelPack(this.mModelPacks, pIsPurchasedNew);
    }
}
