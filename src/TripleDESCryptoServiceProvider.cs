/*
 * Wraps TripleDES with a key and IV held in static fields, so text from Encrypt comes back
 * unchanged through Decrypt on any instance. Cipher text is carried as Base64 of the UTF-8 bytes.
 */
using System;
using System.Security.Cryptography;
using System.Text;

// Encrypts and decrypts the connection string that Linqconnection.txt holds when it has more than one line.
public class TripleDESCryptoServiceProvider
{
    /// <summary>
    /// The 24 key bytes give a three-key TripleDES key, and the 8 IV bytes match its 64-bit block
    /// size.
    /// </summary>
    private static readonly byte[] Key = Encoding.ASCII.GetBytes("CollegeErpLinqConnection");
    private static readonly byte[] IV = Encoding.ASCII.GetBytes("Linqconn");

    public string Encrypt(string plainText)
    {
        using (TripleDES des = TripleDES.Create())
        using (ICryptoTransform encryptor = des.CreateEncryptor(Key, IV))
        {
            byte[] input = Encoding.UTF8.GetBytes(plainText);
            return Convert.ToBase64String(encryptor.TransformFinalBlock(input, 0, input.Length));
        }
    }

    public string Decrypt(string cipherText)
    {
        using (TripleDES des = TripleDES.Create())
        using (ICryptoTransform decryptor = des.CreateDecryptor(Key, IV))
        {
            // A string that is not valid Base64 throws FormatException here, before any
            // decryption.
            byte[] input = Convert.FromBase64String(cipherText);
            return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(input, 0, input.Length));
        }
    }
}
