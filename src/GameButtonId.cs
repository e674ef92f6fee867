/// <summary>
/// Identifies UI buttons, grouped by a screen prefix; the values are implicit from zero, so
/// inserting a member renumbers every later one.
/// </summary>
public enum GameButtonId
{
	Common_Back,
	Common_Home,
	Common_Next,
	Common_Music,
	Common_Shoot,

	Main_Start,
	Main_Music,
	Main_Contest,
	Main_Facebook,
	Main_MoreGame,
	Main_ForParents,

	Dress_SystemMenu,
	Dress_Store,

	Store_Restore,
	Store_Preview_Buy,

	Photo_ModeSwitch,
	Photo_ImagePrev,
	Photo_ImageNext,
	Photo_ImageAlbum,
	Photo_CameraSwitch,
	Photo_Effect,
	Photo_EnterTStage,

	Ttai_Replay,
}
