using System;
using System.Security.Cryptography;
using System.Text;

namespace Licensing
{
     /// <summary>
     /// Decrypts an encrypted licence: Base64 text holding a 16-byte IV followed by the AES cipher
     /// text, with the SHA-256 hash of the key as the AES key.
     /// </summary>
     internal class MTFs
     {
          /// <summary>
          /// Returns the plain licence text, or null when it does not decrypt with this key.
          /// </summary>
          public string D2(string Lic, string Key)
          {
               try
               {
                    byte[] data = Convert.FromBase64String(Lic);
                    using (Aes aes = Aes.Create())
                    using (SHA256 sha = SHA256.Create())
                    {
                         aes.Key = sha.ComputeHash(Encoding.UTF8.GetBytes(Key));
                         byte[] iv = new byte[16];
                         Array.Copy(data, iv, 16);
                         aes.IV = iv;
                         using (ICryptoTransform dec = aes.CreateDecryptor())
                         {
                              byte[] plain = dec.TransformFinalBlock(data, 16, data.Length - 16);
                              return Encoding.UTF8.GetString(plain);
                         }
                    }
               }
               catch
               {
                    // Not Base64, too short, wrong key or bad padding.
                    return null;
               }
          }
     }
}
