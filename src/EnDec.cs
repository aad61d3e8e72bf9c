using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// AES with a key made from the salt; each text gets a fresh IV, stored in front of the cipher text,
/// and the whole is kept as Base64 so PlayerPrefs can hold it.
/// </summary>
public class EnDec
{
	public string Encrypt (string text, string salt)
	{
		using (Aes aes = Aes.Create ()) {
			aes.Key = SHA256.HashData (Encoding.UTF8.GetBytes (salt));
			byte[] iv = RandomNumberGenerator.GetBytes (16);
			return Convert.ToBase64String (iv.Concat (aes.EncryptCbc (Encoding.UTF8.GetBytes (text), iv)).ToArray ());
		}
	}

	public string Decrypt (string text, string salt)
	{
		byte[] data = Convert.FromBase64String (text);
		using (Aes aes = Aes.Create ()) {
			aes.Key = SHA256.HashData (Encoding.UTF8.GetBytes (salt));
			return Encoding.UTF8.GetString (aes.DecryptCbc (data.AsSpan (16), data.AsSpan (0, 16)));
		}
	}
}
