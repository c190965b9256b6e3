/*
 * Encrypts and decrypts text under a password and returns Base64 of salt (16 bytes), IV (16), AES
 * ciphertext and a 32-byte HMAC-SHA256 over everything before it. Both directions call DeriveKeys
 * with the stored salt, so the same password and salt always give the same AES and MAC keys.
 * Decrypt checks the MAC before any AES work.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace oP
{
	/// <summary>
	/// Encrypts a node's text with a key derived from its password: AES with a random salt and IV,
	/// and an HMAC so that a wrong password always throws. The result is Base64 text.
	/// </summary>
	public class MyEnc
	{
		const int salt_size = 16;
		const int iv_size = 16;
		const int mac_size = 32;

		public static string Encrypt(string text, string password)
		{
			byte[] salt = new byte[salt_size];
			byte[] iv = new byte[iv_size];
			RandomNumberGenerator rng = RandomNumberGenerator.Create();
			rng.GetBytes(salt);
			rng.GetBytes(iv);
			byte[] aes_key, mac_key;
			DeriveKeys(password, salt, out aes_key, out mac_key);

			MemoryStream stream = new MemoryStream();
			stream.Write(salt, 0, salt_size);
			stream.Write(iv, 0, iv_size);
			using (Aes aes = Aes.Create())
			using (ICryptoTransform encryptor = aes.CreateEncryptor(aes_key, iv))
			{
				byte[] plain = Encoding.UTF8.GetBytes(text);
				byte[] cipher = encryptor.TransformFinalBlock(plain, 0, plain.Length);
				stream.Write(cipher, 0, cipher.Length);
			}
			// data is salt, IV and ciphertext together, so the MAC covers the salt and IV as well.
			// A change to any of them fails the check in Decrypt.
			byte[] data = stream.ToArray();
			byte[] mac = new HMACSHA256(mac_key).ComputeHash(data);
			stream.Write(mac, 0, mac_size);
			return Convert.ToBase64String(stream.ToArray());
		}

		/// <summary>
		/// Throws CryptographicException for a wrong password or damaged text.
		/// </summary>
		public static string Decrypt(string text, string password)
		{
			byte[] data = Convert.FromBase64String(text);
			// 64 bytes is the smallest input whose salt, IV and MAC slices all lie inside the
			// array. Shorter input would otherwise fail in Array.Copy with an unrelated exception.
			if (data.Length < salt_size + iv_size + mac_size)
				throw new CryptographicException("The encrypted text is too short");
			byte[] salt = new byte[salt_size];
			byte[] iv = new byte[iv_size];
			Array.Copy(data, 0, salt, 0, salt_size);
			Array.Copy(data, salt_size, iv, 0, iv_size);
			byte[] aes_key, mac_key;
			DeriveKeys(password, salt, out aes_key, out mac_key);

			// Worked example: empty text encrypts to one 16-byte padded AES block, so the data is
			// 16+16+16+32 = 80 bytes. body_length is then 48, and the ciphertext is 16 bytes at
			// offset 32.
			int body_length = data.Length - mac_size;
			byte[] mac = new HMACSHA256(mac_key).ComputeHash(data, 0, body_length);
			// The loop checks every stored MAC byte. The first mismatch throws, so a wrong
			// password is reported here and never reaches the AES decryptor as a padding error.
			for (int i = 0; i < mac_size; i++)
			{
				if (mac[i] != data[body_length + i])
					throw new CryptographicException("Wrong password");
			}
			using (Aes aes = Aes.Create())
			using (ICryptoTransform decryptor = aes.CreateDecryptor(aes_key, iv))
			{
				int offset = salt_size + iv_size;
				byte[] plain = decryptor.TransformFinalBlock(data, offset, body_length - offset);
				return Encoding.UTF8.GetString(plain);
			}
		}

		static void DeriveKeys(string password, byte[] salt, out byte[] aes_key, out byte[] mac_key)
		{
			Rfc2898DeriveBytes derive = new Rfc2898DeriveBytes(password, salt, 10000);
			// Successive GetBytes calls continue one PBKDF2 output, so the AES key is bytes 0–31
			// and the MAC key bytes 32–63. The call order must stay the same for Encrypt and
			// Decrypt to agree.
			aes_key = derive.GetBytes(32);
			mac_key = derive.GetBytes(32);
		}
	}
}
