/*
 * Static helpers that convert between strings and UTF-8 bytes, and between big-endian byte arrays
 * and int, short or ushort values.
 */
using UnityEngine;

public class Converter {

	public Converter () {
		
	}

	public static byte[] getByteArray (string st_Data) {
		return System.Text.Encoding.UTF8.GetBytes (st_Data);
	}

	public static string getString (byte[] bt_ByteArray) {
		return System.Text.Encoding.UTF8.GetString (bt_ByteArray);
	}

	/// <summary>
	/// Expects exactly four bytes in big-endian order. On little-endian hosts the caller's array is
	/// reversed in place, so {0,0,1,0} becomes {0,1,0,0} and reads as 256.
	/// </summary>
	public static int ByteArrayToInt(byte[] bt_ByteArray){
		if (System.BitConverter.IsLittleEndian)
			System.Array.Reverse (bt_ByteArray);
		
		return System.BitConverter.ToInt32(bt_ByteArray, 0);
	}

	/// <summary>
	/// Inverse of ByteArrayToInt: 256 gives {0,0,1,0}.
	/// </summary>
	public static byte[] IntToByteArray(int it_Integer){
		byte[] bt_ByteArray = System.BitConverter.GetBytes (it_Integer);
		if (System.BitConverter.IsLittleEndian)
			System.Array.Reverse (bt_ByteArray);
		return bt_ByteArray;
	}

	/// <summary>
	/// Works like ByteArrayToInt on two bytes: {1,0} gives 256, and {255,255} gives -1 here but
	/// 65535 in ByteArrayToUShort.
	/// </summary>
	public static short ByteArrayToShort(byte[] bt_ByteArray){
		if (System.BitConverter.IsLittleEndian)
			System.Array.Reverse (bt_ByteArray);
		
		return System.BitConverter.ToInt16(bt_ByteArray, 0);
	}

	public static ushort ByteArrayToUShort(byte[] bt_ByteArray){
		if (System.BitConverter.IsLittleEndian)
			System.Array.Reverse (bt_ByteArray);

		return System.BitConverter.ToUInt16 (bt_ByteArray, 0);
	}
}
