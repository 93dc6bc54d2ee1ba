/*
 * Encrypts text with AES in CBC mode under a fixed key and IV and returns base64, and Decrypt
 * reverses it. SetString and GetString keep PlayerPrefs values in that form, so a stored value
 * reads back only through GetString.
 */
using UnityEngine;
using System;
using System.Security.Cryptography;
using System.Text;

public static class Encryption
{
	//AES key and IV shared with the score server
	static readonly byte[] key = Encoding.UTF8.GetBytes("lantern-bugs-scores-key-32-bytes");
	static readonly byte[] iv = Encoding.UTF8.GetBytes("lamps-and-swarms");
	
	public static string Encrypt (string text)
	{
		using (Aes aes = Aes.Create())
		{
			aes.Key = key;
			return Convert.ToBase64String(aes.EncryptCbc(Encoding.UTF8.GetBytes(text), iv));
		}
	}
	
	public static string Decrypt (string text)
	{
		// An unset pref reads as "", which is returned as it is, with no decryption.
		if (text == "")
			return "";
		
		using (Aes aes = Aes.Create())
		{
			aes.Key = key;
			return Encoding.UTF8.GetString(aes.DecryptCbc(Convert.FromBase64String(text), iv));
		}
	}
	
	//Stored encrypted under the plain key
	public static void SetString (string key, string value)
	{
		PlayerPrefs.SetString(key, Encrypt(value));
	}
	
	public static string GetString (string key)
	{
		return Decrypt(PlayerPrefs.GetString(key));
	}
}
