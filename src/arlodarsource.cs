using System.Collections.Generic;

/// <summary>
/// An index row with the arm rows it names, as read back from the database.
/// </summary>
public class arlodarsource
{
	public arindex sourcearindex;
	public List<ararm> ararmlist = new List<ararm>();
}
