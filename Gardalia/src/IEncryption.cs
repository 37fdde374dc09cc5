using System.IO;

/// <summary>
/// Contract for symmetric encryption of buffers and streams.
/// </summary>
public interface IEncryption
{
    /// <summary>
    /// Encrypts a full buffer in memory and provides access to the resulting data.
    /// </summary>
    /// <param name="data"></param>
    /// <param name="passphrase"></param>
    /// <param name="iv"></param>
    /// <returns></returns>
    byte[] Encrypt(byte[] data, string passphrase, byte[] iv);

    /// <summary>
    /// Decrypts a full buffer in memory and provides access to the resulting data.
    /// </summary>
    /// <param name="data"></param>
    /// <param name="passphrase"></param>
    /// <param name="iv"></param>
    /// <returns></returns>
    byte[] Decrypt(byte[] data, string passphrase, byte[] iv);

    /// <summary>
    /// Encrypts data using .NET's CryptoStream to encrypt as data is read from the stream. This allows us
    /// to perform encryption on files that may be large or in other cases whereby the software may not
    /// be able to perform commit to memory all the buffered data (mobile phones, tablets)
    /// </summary>
    /// <param name="stream"></param>
    /// <param name="passphrase"></param>
    /// <param name="iv"></param>
    /// <returns></returns>
    System.IO.Stream GetEncryptionStream(System.IO.Stream stream, string passphrase, byte[] iv);

    /// <summary>
    /// Reverses the logic of GetEncryptionStream so that the objects
    /// read from this steam decrypt the data.
    /// </summary>
    /// <param name="stream"></param>
    /// <param name="passphrase"></param>
    /// <param name="iv"></param>
    /// <returns></returns>
    System.IO.Stream GetDecryptionStream(System.IO.Stream stream, string passphrase, byte[] iv);
}
