using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// AES on strings, shared by the client and the server: AES-CBC with PKCS7 padding, the key is the
/// SHA-256 of the UTF-8 key string, and a random 16-byte IV goes in front of the ciphertext. The text
/// out is standard base64 on one line.
/// </summary>
public static class CryptUtil
{
	public static string AESEncryptString(string _Text, string _Key)
	{
		using(Aes _Aes = Aes.Create())
		{
			_Aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(_Key));

			byte[] _IV = RandomNumberGenerator.GetBytes(16);
			byte[] _Cipher = _Aes.EncryptCbc(Encoding.UTF8.GetBytes(_Text), _IV, PaddingMode.PKCS7);

			byte[] _Out = new byte[_IV.Length + _Cipher.Length];
			Buffer.BlockCopy(_IV, 0, _Out, 0, _IV.Length);
			Buffer.BlockCopy(_Cipher, 0, _Out, _IV.Length, _Cipher.Length);

			return Convert.ToBase64String(_Out);
		}
	}

	/// <summary>
	/// Reverses AESEncryptString. Text that is not base64 or not made with the same key throws.
	/// </summary>
	public static string AESDecryptString(string _Text, string _Key)
	{
		byte[] _In = Convert.FromBase64String(_Text);

		if(_In.Length < 16)
		{
			throw new CryptographicException("The text is too short to hold an IV.");
		}

		using(Aes _Aes = Aes.Create())
		{
			_Aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(_Key));

			byte[] _Plain = _Aes.DecryptCbc(new ReadOnlySpan<byte>(_In, 16, _In.Length - 16), new ReadOnlySpan<byte>(_In, 0, 16), PaddingMode.PKCS7);

			return Encoding.UTF8.GetString(_Plain);
		}
	}
}
