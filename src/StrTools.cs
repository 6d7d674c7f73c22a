public class StrTools {
	/// <summary>
	/// Left-pads value with zeros to length digits: IntToString(3, 2) is "03". Longer numbers are
	/// kept whole.
	/// </summary>
	public static string IntToString(int value, int length){
		return value.ToString().PadLeft(length, '0');
	}
}
