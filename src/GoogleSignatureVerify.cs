using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Checks the signature Google Play puts on a purchase's receipt data: RSA with SHA-1 and PKCS#1
/// v1.5 padding, against the app's public key, which is the base64 X.509 SubjectPublicKeyInfo the
/// Play Console gives. A key or signature that does not decode verifies nothing.
/// </summary>
public class GoogleSignatureVerify
{
	private RSA _RSA;

	public GoogleSignatureVerify(string _PublicKey)
	{
		RSA _Key = RSA.Create();

		try
		{
			_Key.ImportSubjectPublicKeyInfo(Convert.FromBase64String(_PublicKey), out _);
			_RSA = _Key;
		}
		catch (Exception _Exception) when (_Exception is ArgumentNullException || _Exception is FormatException || _Exception is CryptographicException)
		{
			_Key.Dispose();
			_RSA = null;
		}
	}

	public bool Verify(string _Data, string _Signature)
	{
		if (_RSA == null || _Data == null || _Signature == null)
		{
			return false;
		}

		try
		{
			return _RSA.VerifyData(Encoding.UTF8.GetBytes(_Data), Convert.FromBase64String(_Signature), HashAlgorithmName.SHA1, RSASignaturePadding.Pkcs1);
		}
		catch (Exception _Exception) when (_Exception is FormatException || _Exception is CryptographicException)
		{
			return false;
		}
	}
}
