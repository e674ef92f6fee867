public enum GameTtaiContentType
{
	Role_Groom = 0,
	Role_Bridesmaid,
	Role_Pet,
}
