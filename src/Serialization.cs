using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// XML reading and writing for data assets, save files, web replies and match payloads, all through
/// XmlSerializer. Text is UTF-8 without a byte order mark. Encrypted files are AES-CBC with a random IV
/// written in front of the cipher text.
/// </summary>
public static class Serialization
{
    #region Cipher

    private const string sKeyPhrase = "Calletor.Serialization.SaveFileKey.v1";
    private const int sIvLength = 16;

    private static readonly UTF8Encoding sUtf8 = new UTF8Encoding(false);

    private static byte[] GetKey()
    {
        return SHA256.HashData(sUtf8.GetBytes(sKeyPhrase));
    }

    private static byte[] Encrypt(byte[] plain)
    {
        using (Aes aes = Aes.Create())
        {
            aes.Key = GetKey();
            byte[] iv = RandomNumberGenerator.GetBytes(sIvLength);
            byte[] cipher = aes.EncryptCbc(plain, iv, PaddingMode.PKCS7);

            byte[] result = new byte[iv.Length + cipher.Length];
            Buffer.BlockCopy(iv, 0, result, 0, iv.Length);
            Buffer.BlockCopy(cipher, 0, result, iv.Length, cipher.Length);
            return result;
        }
    }

    /// <summary>
    /// Throws CryptographicException when the data was not written by Encrypt.
    /// </summary>
    private static byte[] Decrypt(byte[] data)
    {
        if (data.Length < sIvLength)
        {
            throw new CryptographicException("Serialization.Decrypt - data too short");
        }

        using (Aes aes = Aes.Create())
        {
            aes.Key = GetKey();
            byte[] iv = new byte[sIvLength];
            Buffer.BlockCopy(data, 0, iv, 0, sIvLength);
            return aes.DecryptCbc(new ReadOnlySpan<byte>(data, sIvLength, data.Length - sIvLength), iv, PaddingMode.PKCS7);
        }
    }

    #endregion

    #region XML

    private static byte[] ToXmlBytes<T>(T obj)
    {
        XmlSerializer serializer = new XmlSerializer(typeof(T));
        XmlWriterSettings settings = new XmlWriterSettings();
        settings.Encoding = sUtf8;
        settings.Indent = true;

        using (MemoryStream stream = new MemoryStream())
        {
            using (XmlWriter writer = XmlWriter.Create(stream, settings))
            {
                serializer.Serialize(writer, obj);
            }
            return stream.ToArray();
        }
    }

    private static string BytesToText(byte[] bytes)
    {
        string text = sUtf8.GetString(bytes);
        // A file saved by another tool may start with a byte order mark.
        if (text.Length > 0 && text[0] == '\uFEFF')
        {
            text = text.Substring(1);
        }
        return text;
    }

    #endregion

    #region Public

    public static T DeserialiseFromTextAsset<T>(TextAsset textAsset)
    {
        return FromString<T>(textAsset.text);
    }

    public static T FromString<T>(string xml)
    {
        XmlSerializer serializer = new XmlSerializer(typeof(T));
        using (StringReader reader = new StringReader(xml))
        {
            return (T)serializer.Deserialize(reader);
        }
    }

    /// <summary>
    /// XML with a utf-8 declaration.
    /// </summary>
    public static string ObjectToString<T>(T obj)
    {
        return BytesToText(ToXmlBytes(obj));
    }

    /// <summary>
    /// The UTF-8 bytes of ObjectToString; FromByteArray reads them back.
    /// </summary>
    public static byte[] ToByteArray<T>(T obj)
    {
        return ToXmlBytes(obj);
    }

    public static T FromByteArray<T>(byte[] array)
    {
        return FromString<T>(BytesToText(array));
    }

    /// <summary>
    /// Replaces the file. With encrypt the file holds no readable XML; only ReadFile(path, true) reads
    /// it back.
    /// </summary>
    public static void ToFile<T>(T obj, string path, bool encrypt = false)
    {
        byte[] bytes = ToXmlBytes(obj);
        if (encrypt)
        {
            bytes = Encrypt(bytes);
        }
        File.WriteAllBytes(path, bytes);
    }

    /// <summary>
    /// The XML text of a file written by ToFile with the same encrypt value.
    /// </summary>
    public static string ReadFile(string path, bool encrypt)
    {
        byte[] bytes = File.ReadAllBytes(path);
        if (encrypt)
        {
            bytes = Decrypt(bytes);
        }
        return BytesToText(bytes);
    }

    public static T FromFile<T>(string path)
    {
        return FromString<T>(ReadFile(path, false));
    }

    #endregion
}
