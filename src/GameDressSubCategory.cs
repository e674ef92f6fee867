/// <summary>
/// Dress subcategories numbered from zero in one running sequence across the three groups.
/// </summary>
public enum GameDressSubCategory
{
	// Dress
	Shangyi = 0,
	Lianyiqun,
	Taozhuang,
	Kuzi,
	Qunzi,
	Kuwa,

	// Makeup
	Faxing,
	Tongkong,
	Jiemao,
	Chuncai,
	Meimao,
	Yanying,
	Lianhui,
	Pifu,

	// Accessories
	Shoushi,
	maozi,
	Weijin,
	Yanjing,
	Bao,
	Xiezi,
}
