using System.Collections.Generic;

/// <summary>
/// Equality comparer for LocalDataMgr's LOCAL_DATA-keyed table: compares the enum values
/// directly, without the boxing of the default enum comparer.
/// </summary>
public class DataTypeCompare : IEqualityComparer<LOCAL_DATA>
{
	public bool Equals(LOCAL_DATA _x, LOCAL_DATA _y)
	{
		return _x == _y;
	}

	public int GetHashCode(LOCAL_DATA _obj)
	{
		return (int)_obj;
	}
}
