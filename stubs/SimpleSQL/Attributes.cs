// Stand-in for SimpleSQL's mapping attributes PrimaryKey and AutoIncrement.
using System;

namespace SimpleSQL
{
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
	public class PrimaryKeyAttribute : Attribute { }

	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
	public class AutoIncrementAttribute : Attribute { }
}
