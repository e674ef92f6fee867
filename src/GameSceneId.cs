public enum GameSceneId
{
	Non = 0,
	Main,
	Dress,
	Store,
	Ttai,
	Yingpeng,
	Photo_ImageCamera,

	// The dress steps end on these; no scene is registered under them.
	Share = Ttai,
	Info = Photo_ImageCamera,
}
