using SimpleSQL;

/// <summary>
/// A row of the arlink table: ties a target name to one of its arms; the pair is the key.
/// </summary>
public class arlink
{
	[PrimaryKey]
	public string cname { get; set; }
	[PrimaryKey]
	public string clinkarm { get; set; }

	/// <summary>
	/// Equal when both columns are equal.
	/// </summary>
	public static bool operator ==(arlink a, arlink b)
	{
		if (ReferenceEquals(a, b)) return true;
		if (ReferenceEquals(a, null) || ReferenceEquals(b, null)) return false;
		return a.cname == b.cname && a.clinkarm == b.clinkarm;
	}

	public static bool operator !=(arlink a, arlink b)
	{
		return !(a == b);
	}

	public override bool Equals(object obj)
	{
		return this == (obj as arlink);
	}

	public override int GetHashCode()
	{
		return (cname ?? string.Empty).GetHashCode();
	}
}
