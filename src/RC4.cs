/*
 * Implements RC4: the key permutes a 256-byte state, and the resulting keystream is XORed into a
 * new array, so Encrypt and Decrypt are the same operation.
 */
using UnityEngine;

public class RC4
{
	//暗号化
	public static byte[] Encrypt(byte[] bytes, byte[] key)
	{
		return rc4(bytes, key);
	}

	//複合
	public static byte[] Decrypt(byte[] bytes, byte[] key)
	{
		return rc4(bytes, key);
	}

    private static byte[] rc4(byte[] bytes, byte[] key)
    {
		byte[] s = new byte[256];
		byte[] k = new byte[256];
		byte tmp;
		byte[] encrypted = new byte[bytes.GetLength(0)];
		int i, j;
		
		//S-box初期化
		for (i=0; i<256; i++) {
			s[i] = (byte)i;
			// The key repeats to fill 256 bytes; an empty key makes the modulo by zero throw.
			k[i] = key[i % key.GetLength(0)];
		}
		
		j = 0;
		for (i=0; i<256; i++) {
			j = (j + s[i] + k[i]) % 256;
			tmp = s[i];
			s[i] = s[j];
			s[j] = tmp;
		}
		
		i = j = 0;
		for (int m=0; m<bytes.GetLength(0); m++) {
			i = (i+1) % 256;
			j = (j+s[i]) % 256;
			tmp = s[i];
			s[i] = s[j];
			s[j] = tmp;
			var x = (s[i] + s[j]) % 256;
			encrypted[m] = (byte)(bytes[m] ^ s[x]);
		}
		
		return encrypted;
	}
}
