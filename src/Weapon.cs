/*
 * Row type for a weapon with an ID key, stats, a type ID and the joined type description.
 */
using SimpleSQL;

public class Weapon
{
	public Weapon ()
	{
	}	
	
	[PrimaryKey]
	public int WeaponID { get; set;}
	public string WeaponName { get; set;}
	public float Damage { get; set;}
	public float Cost { get; set;}
	public float Weight { get; set;}
	public int WeaponTypeID { get; set;}
	public string WeaponTypeDescription { get; set;}
}
