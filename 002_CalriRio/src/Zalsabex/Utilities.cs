/*
 * Provides AES encryption with one shared key and IV from SKey, used three ways: raw byte arrays
 * (Encrypt/Decrypt), strings wrapped as Base64 or Base16 text, and small encrypted files written
 * by SaveRegistry and read by LoadRegistry. Save and Load build on the file pair, storing a
 * username and password as two newline-terminated lines. Each encrypting or decrypting method
 * creates its own Aes instance with 128-bit key and block sizes and the SKey values. Output from
 * any encrypt path therefore decrypts with any matching decrypt path as long as SKey is unchanged.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Base;
using Eldelin;


namespace Zalsabex {

    public static class EncryptedAccountHelper
    {
        public static void Save(string file, string username, string password)
        {
            // A null in either field passes null to SaveRegistry, which deletes the file instead
            // of writing it.
            if (username == null || password == null) {
                SaveRegistry(file, null);
            } else {
                // Example: user "ann" and password "pw" become "ann\npw\n". Load splits this into
                // "ann", "pw" and a trailing empty part.
                var data = username + "\n" + password + "\n";
                SaveRegistry(file, data);
            }
        }
        
        public static bool Load(string file, out string username, out string password)
        {
            string data = LoadRegistry(file);
            
            if (string.IsNullOrEmpty(data)) {
                username = password = null;
                return false;
            }
            
            var split = data.Split('\n');
            // Fewer than two parts means the text held no newline, so it is not a saved pair.
            if (split.Length < 2) {
                username = password = null;
                return false;
            }
            
            username = split[0];
            password = split[1];
            return true;
        }
        
        
        // ---------------------------
        // Encryption API
        // ---------------------------
        
        public static string EncryptString(string blob)
        {
            if (blob == null) return null;
            var enc = Encrypt(UTF8Encoding.UTF8.GetBytes(blob));
            return Convert.ToBase64String(enc);
        }
        
        public static string DecryptString(string blob)
        {
            if (blob == null) return null;
            var dec = Decrypt(Convert.FromBase64String(blob));
            return UTF8Encoding.UTF8.GetString(dec);
        }
        
        public static string EncryptString16(string blob)
        {
            // Same encryption as EncryptString, but the bytes go through Utils.ConvertToBase16
            // instead of Base64, so only DecryptString16 can read the result back.
            if (blob == null) return null;
            var enc = Encrypt(UTF8Encoding.UTF8.GetBytes(blob));
            return Utils.ConvertToBase16(enc);
        }
        
        public static string DecryptString16(string blob)
        {
            if (blob == null) return null;
            var dec = Decrypt(Utils.ConvertFromBase16(blob));
            return UTF8Encoding.UTF8.GetString(dec);
        }
        
        public static byte[] Encrypt(byte[] blob)
        {
            if (blob == null) return null;
            
            // These settings must match Decrypt, SaveRegistry and LoadRegistry exactly, or
            // decryption of the output fails.
            SymmetricAlgorithm aes = Aes.Create();
            aes.KeySize = 128;
            aes.BlockSize = 128;
            aes.IV = SKey.IV;
            aes.Key = SKey.Key;
            
            using (var sout = new MemoryStream()) {
                // Disposing the CryptoStream at the end of this block writes the final padded
                // block. Reading sout before that point would lose it.
                using (var encryptStream = new CryptoStream(sout, aes.CreateEncryptor(), CryptoStreamMode.Write)) {
                    encryptStream.Write(blob, 0, blob.Length);
                    encryptStream.Flush();
                }
                
                return sout.ToArray();
            }
        }
        
        public static byte[] Decrypt(byte[] blob)
        {
            if (blob == null) return null;
            
            SymmetricAlgorithm aes = Aes.Create();
            aes.KeySize = 128;
            aes.BlockSize = 128;
            aes.IV = SKey.IV;
            aes.Key = SKey.Key;
            
            using (var encryptStream = new MemoryStream(blob)) {
                using (var sin = new CryptoStream(encryptStream, aes.CreateDecryptor(), CryptoStreamMode.Read)) {
                    using (MemoryStream sout = new MemoryStream()) {
                        // Reading through the CryptoStream removes the padding. A wrong key or
                        // damaged input can throw here instead of returning bytes.
                        Utils.CopyStream(sin, sout);
                        return sout.ToArray();
                    }
                }
            }
        }
        
        
        public static void SaveRegistry(string filename, string value)
        {
            // A null or empty value means "remove the stored data". A failed delete is ignored.
            if (string.IsNullOrEmpty(value)) {
                try {
                    if (File.Exists(filename))
                        File.Delete(filename);
                } catch {}
            } else {
                SymmetricAlgorithm aes = Aes.Create();
                aes.KeySize = 128;
                aes.BlockSize = 128;
                aes.IV = SKey.IV;
                aes.Key = SKey.Key;
                
                using (var sout = new MemoryStream()) {
                    using (var encryptStream = new CryptoStream(sout, aes.CreateEncryptor(), CryptoStreamMode.Write)) {
                        var bytesToBeEncrypted = Encoding.UTF8.GetBytes(value);
                        encryptStream.Write(bytesToBeEncrypted, 0, bytesToBeEncrypted.Length);
                        encryptStream.Flush();
                    }
                    // Creates the parent folder first, so the write succeeds even when that folder
                    // does not exist yet.
                    Directory.CreateDirectory(Path.GetDirectoryName(filename));
                    File.WriteAllBytes(filename, sout.ToArray());
                }
            }
        }
        
        public static string LoadRegistry(string filename)
        {
            try {
                SymmetricAlgorithm aes = Aes.Create();
                aes.KeySize = 128;
                aes.BlockSize = 128;
                aes.IV = SKey.IV;
                aes.Key = SKey.Key;
                
                // A missing file raises FileNotFoundException and returns null below. Any other
                // failure here, including a decryption error, is handled as a corrupt file.
                using (var encryptStream = new MemoryStream(File.ReadAllBytes(filename))) {
                    using (var sin = new CryptoStream(encryptStream, aes.CreateDecryptor(), CryptoStreamMode.Read)) {
                        using (MemoryStream msout = new MemoryStream()) {
                            Utils.CopyStream(sin, msout);
                            try {
                                return UTF8Encoding.UTF8.GetString(msout.ToArray());
                            } catch {
                                return "";
                            }
                        }
                    }
                }
            } catch (FileNotFoundException) {
                // ok, not even an error
                return null;
            } catch (Exception) {
                // The unreadable file is deleted so later loads see no data instead of failing
                // again. Null is returned whether or not the delete succeeds.
                Log.WriteWarning("Registry file {0} is corrupt. Attempting to delete.", filename);
                try {
                    File.Delete(filename);
                } catch (Exception e) {
                    Log.WriteError("Could not delete corrupt registry file {0}: {1}", filename, e);
                }
                return null;
            }
        }
    
        /// <summary>
        /// Holds the key material read by every AES setup in this class. Both arrays are 16 bytes,
        /// matching the 128-bit key and block sizes set there.
        /// </summary>
        public static class SKey
        {
            // placeholder values; supply the real 16-byte IV and key
            public static readonly byte[] IV = new byte[16];
            public static readonly byte[] Key = new byte[16];
        }
    }
}
