/*
 * Small static helpers for listing enum values, producing MD5 hex digests, joining strings and
 * logging dictionaries.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

public static class Utils
{
    public static IEnumerable<T> GetEnumValues<T>()
    {
        // Enum.GetValues returns the values as an array, which is cast to T[]; T must be an enum,
        // or GetValues throws.
        return (T[])Enum.GetValues(typeof(T));
    }

    /// <summary>
    /// Returns the MD5 digest of the text's ASCII bytes as 32 uppercase hex characters, two per
    /// byte (byte 10 gives "0A"); non-ASCII characters become '?' before hashing.
    /// </summary>
    public static string Encrypt(string plainText)
    {
        MD5.Create();
        MD5 hash = MD5.Create();
        byte[] plainTextAsBytes = Encoding.ASCII.GetBytes(plainText);
        byte[] hashedBytes = hash.ComputeHash(plainTextAsBytes);
        var hashedText = new StringBuilder();
        for (int index = 0; index < hashedBytes.Length; index++)
        {
            hashedText.Append(hashedBytes[index].ToString("X2"));
        }
        return hashedText.ToString();
    }

    public static string ConvertListToDelimitedString(List<string> list, char delimiter)
    {
        StringBuilder sb = new StringBuilder();

        foreach (string i in list)
        {
            sb.Append(i + delimiter);
        }
        // Every item is followed by the delimiter, so dropping the last character removes the
        // trailing one: ["a","b"] with ',' gives "a,b", and an empty list gives "".
        if (sb.Length > 0)
            sb.Length--;

        return sb.ToString();
    }

    /// <summary>
    /// Writes each key and value to the log, one line each.
    /// </summary>
    public static void logObject(Dictionary<string, object> dict)
    {
        foreach (KeyValuePair<string, object> pair in dict)
        {
            UnityEngine.Debug.Log(pair.Key + ": " + pair.Value);
        }
    }
}
