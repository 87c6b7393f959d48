using SimpleSQL;

/// <summary>
/// A row of the arindex table: one target and the arms it loads, keyed by cindexname.
/// </summary>
public class arindex
{
	public int cdex { get; set; }
	[PrimaryKey]
	public string cindexname { get; set; }
	public string chash { get; set; }
	public string cloadkind { get; set; }
	/// <summary>
	/// The arm indexes, comma-separated.
	/// </summary>
	public string carmindex { get; set; }
	public string cignor { get; set; }
	public string csearch { get; set; }
	public string cicopath { get; set; }

	/// <summary>
	/// Equal when every column is equal, so an unchanged record is not written again.
	/// </summary>
	public static bool operator ==(arindex a, arindex b)
	{
		if (ReferenceEquals(a, b)) return true;
		if (ReferenceEquals(a, null) || ReferenceEquals(b, null)) return false;
		return a.cdex == b.cdex && a.cindexname == b.cindexname && a.chash == b.chash && a.cloadkind == b.cloadkind &&
			a.carmindex == b.carmindex && a.cignor == b.cignor && a.csearch == b.csearch && a.cicopath == b.cicopath;
	}

	public static bool operator !=(arindex a, arindex b)
	{
		return !(a == b);
	}

	public override bool Equals(object obj)
	{
		return this == (obj as arindex);
	}

	public override int GetHashCode()
	{
		return (cindexname ?? string.Empty).GetHashCode();
	}
}
