public enum GameSceneId
{
	Non = 0,
	Main,
	Dress,
	Store,
	Ttai,
	Yingpeng,
	Photo_ImageCamera,

	// The dress steps end on these: Share is the runway's scene and Info the photo booth's.
	Share = Ttai,
	Info = Photo_ImageCamera,
}
