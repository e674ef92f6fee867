/// <summary>
/// Store item content that lifts the invitation times limit. Ownership is read from the shared game
/// data and granted through it, and the new-purchase flag is ignored.
/// </summary>
public class GameStoreProductItemContentInvitationLimitationData : TallenorStoreProductItemContentBaseData
{
    public GameStoreProductItemContentInvitationLimitationData()
    {
    }

    public override bool IsObtained()
    {
        return GameData.SharedData.InvitationTimesLimitationIsReleased;
    }

    public override void Obtain(bool pIsPurchasedNew)
    {
        GameData.SharedData.InvitationReleaseRemainingTimesLimitation();
    }
}
