/*
 * Row type for player stats whose integer ID key is auto-incremented.
 */
using SimpleSQL;

public class PlayerStats
{
	public PlayerStats ()
	{
	}
	
	[PrimaryKey, AutoIncrement]
	public int PlayerID { get; set; }
	public string PlayerName { get; set; }
    public int TotalKills { get; set; }
    public int Points { get; set; }
}
