using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// AES under the shared prm_key, as Base64 on the wire: a random nonce, the cipher text and its
/// tag (AES-GCM, keyed with the SHA-256 of the prm_key). The server answers the same way.
/// </summary>
[Serializable]
public class SMAES
{
  // The built-in prm_key, until SMKey takes a new one from the server.
  private static string g_key = "SMAES built-in prm_key";

  public static string getKY() => g_key;

  public static void setKY(string key) => g_key = key;

  public virtual string Encrypt(string text)
  {
    byte[] plain = Encoding.UTF8.GetBytes(text);
    byte[] data = new byte[12 + plain.Length + 16];
    RandomNumberGenerator.Fill(data.AsSpan(0, 12));
    using (AesGcm aes = cipher()) aes.Encrypt(data.AsSpan(0, 12), plain, data.AsSpan(12, plain.Length), data.AsSpan(12 + plain.Length));
    return Convert.ToBase64String(data);
  }

  /// <summary>
  /// The plain text of a cipher text that Encrypt made under the current prm_key; any other text
  /// comes back unchanged.
  /// </summary>
  public virtual string DecryptIf(string text)
  {
    try
    {
      byte[] data = Convert.FromBase64String(text);
      byte[] plain = new byte[data.Length - 28];
      using (AesGcm aes = cipher()) aes.Decrypt(data.AsSpan(0, 12), data.AsSpan(12, plain.Length), data.AsSpan(12 + plain.Length), plain);
      return Encoding.UTF8.GetString(plain);
    }
    catch (Exception)
    {
      // Not Base64, too short, or not sealed under this key.
      return text;
    }
  }

  private static AesGcm cipher() => new AesGcm(SHA256.HashData(Encoding.UTF8.GetBytes(g_key)), 16);
}
