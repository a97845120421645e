using System.IO;

namespace LorbeRio
{
	/// <summary>
	/// Interface for Data trasmission Encryptors
	/// </summary>
	public interface IEncryptor
	{
		/// <summary>
		/// Name of this Encryptor
		/// </summary>
		string Name{get;}
		/// <summary>
		/// Password to be used by the Encryption algorithm
		/// </summary>
		string Password{get;set;}
		/// <summary>
		/// Encrypts Memorystream s
		/// </summary>
		MemoryStream Encrypt(MemoryStream s);
		/// <summary>
		/// Decrypts Memorystream s
		/// </summary>
		MemoryStream Decrypt(MemoryStream s);
	}
}
