/*
 * Converts between DateTime and whole seconds since the Unix epoch, and wraps RC4 so callers
 * exchange text. Plaintext goes through UTF-8 bytes, the key and RC4, and the ciphertext travels
 * as Base64. Each decrypt method mirrors its encrypt counterpart step for step, so text only
 * round-trips with the same key.
 */
using UnityEngine;
using System;
using System.Text;
using System.Security.Cryptography;

namespace Common {
/// <summary>
/// ユーティリティ.
/// </summary>
public static class Utility
{

	private static readonly DateTime s_m_UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, 0);

	/// <summary>
	/// DateTime型をUnixTimeに変換.
	/// </summary>
	public static int DateTimeToUnixTime( DateTime dateTime )
	{
		DateTime utcTime = dateTime.ToUniversalTime();
		// The input is moved to UTC before the epoch is subtracted, and the cast drops fractional
		// seconds, so 1.9 s past the epoch gives 1.
		return (int)(utcTime - s_m_UnixEpoch).TotalSeconds;
	}

	/// <summary>
	/// UnixTimeをDatetime型に変換.
	/// </summary>
	public static DateTime UnixTimeToDateTime( int iUnixTime )
	{
		// Adds the seconds to the epoch and returns local time, so a round trip through
		// DateTimeToUnixTime gives the same instant in the local zone, minus any fraction.
		return s_m_UnixEpoch.AddSeconds(iUnixTime).ToLocalTime();
	}

	/// <summary>
	/// RC4暗号化.
	/// </summary>
	public static string EncryptRc4( string str, byte[] aKey )
	{
		return Convert.ToBase64String( RC4.Encrypt( Encoding.UTF8.GetBytes( str ), aKey ) );
	}

	/// <summary>
	/// RC4暗号解除.
	/// </summary>
	public static string DecryptRc4( string str, byte[] aKey )
	{
		return Encoding.UTF8.GetString( RC4.Decrypt( Convert.FromBase64String( str ), aKey ) );
	}

	/// <summary>
	/// RC4暗号化.
	/// </summary>
	public static string EncryptRc4FromBytes( byte[] aByte, byte[] aKey )
	{
		// Gives the same output as EncryptRc4 but takes raw bytes and skips the UTF-8 step;
		// DecryptRc4ToBytes is its counterpart.
		return Convert.ToBase64String( RC4.Encrypt( aByte, aKey ) );
	}

	/// <summary>
	/// RC4暗号解除.
	/// </summary>
	public static byte[] DecryptRc4ToBytes( string str, byte[] aKey )
	{
		return RC4.Decrypt( Convert.FromBase64String( str ), aKey );
	}

}

}
