/*
 * Table row for a location: an ID key, a name, and a list of adjacent locations.
 */
using System.Collections.Generic;

using SimpleSQL;

public class Location
{
	public Location ()
	{
		AdjacentLocations = new List<Location>();
	}
	
	[PrimaryKey]
	public int LocationID { get; set;}
	public string LocationName { get; set;}
	public List<Location> AdjacentLocations { get; set;}
}
