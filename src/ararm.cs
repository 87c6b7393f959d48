using SimpleSQL;

/// <summary>
/// A row of the ararm table: one bundle on the server, keyed by cindex.
/// </summary>
public class ararm
{
	[PrimaryKey]
	public int cindex { get; set; }
	public string cname { get; set; }
	public string cversion { get; set; }
	public string cnoticeid { get; set; }
	public string cpath { get; set; }
	public string cmovpath { get; set; }
	public string ciflocation { get; set; }
	/// <summary>
	/// The location JSON text {"t":[x,y,z],"r":[x,y,z],"s":[x,y,z]}.
	/// </summary>
	public string clocation { get; set; }

	/// <summary>
	/// Equal when every column is equal, so an unchanged record is not written again.
	/// </summary>
	public static bool operator ==(ararm a, ararm b)
	{
		if (ReferenceEquals(a, b)) return true;
		if (ReferenceEquals(a, null) || ReferenceEquals(b, null)) return false;
		return a.cindex == b.cindex && a.cname == b.cname && a.cversion == b.cversion && a.cnoticeid == b.cnoticeid &&
			a.cpath == b.cpath && a.cmovpath == b.cmovpath && a.ciflocation == b.ciflocation && a.clocation == b.clocation;
	}

	public static bool operator !=(ararm a, ararm b)
	{
		return !(a == b);
	}

	public override bool Equals(object obj)
	{
		return this == (obj as ararm);
	}

	public override int GetHashCode()
	{
		return cindex;
	}
}
