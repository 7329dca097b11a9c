// Stands in for the Anti-Cheat Toolkit's obscured types (CodeStage.AntiCheat.ObscuredTypes): value structs that
// convert to and from their plain types (the value is kept plain here, not encrypted in memory).
namespace CodeStage.AntiCheat.ObscuredTypes
{
	/// <summary>
	/// ObscuredInt is the only struct here with ++, which returns a new struct holding value plus
	/// one.
	/// </summary>
	public struct ObscuredInt
	{
		readonly int value;
		ObscuredInt(int v) { value = v; }
		public static implicit operator ObscuredInt(int v) { return new ObscuredInt(v); }
		public static implicit operator int(ObscuredInt v) { return v.value; }
		public static ObscuredInt operator ++(ObscuredInt v) { return new ObscuredInt(v.value + 1); }
		public override string ToString() { return value.ToString(); }
	}

	public struct ObscuredBool
	{
		readonly bool value;
		ObscuredBool(bool v) { value = v; }
		public static implicit operator ObscuredBool(bool v) { return new ObscuredBool(v); }
		public static implicit operator bool(ObscuredBool v) { return v.value; }
		public override string ToString() { return value.ToString(); }
	}

	public struct ObscuredFloat
	{
		readonly float value;
		ObscuredFloat(float v) { value = v; }
		public static implicit operator ObscuredFloat(float v) { return new ObscuredFloat(v); }
		public static implicit operator float(ObscuredFloat v) { return v.value; }
		public override string ToString() { return value.ToString(); }
	}

	public struct ObscuredLong
	{
		readonly long value;
		ObscuredLong(long v) { value = v; }
		public static implicit operator ObscuredLong(long v) { return new ObscuredLong(v); }
		public static implicit operator long(ObscuredLong v) { return v.value; }
		public override string ToString() { return value.ToString(); }
	}
}
