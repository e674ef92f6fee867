// The first five follow the order of the store product identifiers in GamePluginManager.
public enum GameStoreProductId
{
	Unlock_All = 0,
	Dresses,
	Invitations,
	Jewelry_Hair,
	Veils_Gloves_Shoes,

	Hidden_Cinderella,
	Hidden_PrincessBell,
}
