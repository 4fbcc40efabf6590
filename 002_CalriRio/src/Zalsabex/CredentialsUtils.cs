/*
 * Packs a login and password into a small versioned binary record and encrypts it with
 * EncryptedAccountHelper.Encrypt; unpacking decrypts and reads the fields back. Both methods must
 * agree on the layout: an integer version, then the login string, then the password string.
 */
using System.IO;
using Eldelin;


namespace Zalsabex {
    public static class CredentialsUtils {
        public static byte[] PackLoginPasswordCredentials(string login, string password)
        {
            using (MemoryStream stream = new MemoryStream()) {
                // Version tag 1. The unpack method throws on any other value, so a layout change
                // needs a new number and a matching reader.
                BinaryHelper.WriteInteger(1, stream);
                BinaryHelper.WriteString(login, stream);
                BinaryHelper.WriteString(password, stream);
                
                var p = stream.ToArray();
                return EncryptedAccountHelper.Encrypt(p);
            }
        }
        
        
        public static bool UnpackLoginPasswordCredentials(byte[] credentials, out string login, out string password)
        {
            // A null input yields false with both outputs null, and nothing is decrypted.
            if (credentials == null) {
                login = password = null;
                return false;
            }
            
            credentials = EncryptedAccountHelper.Decrypt(credentials);
            var offset = 0;
            
            var version = BinaryHelper.ReadInteger(credentials, ref offset);
            if (version != 1) {
                throw new System.Exception("unrecognized credentials version: " + version);
            }
            
            // The offset has already moved past the version, so the two reads follow the write
            // order exactly.
            login = BinaryHelper.ReadString(credentials, ref offset);
            password = BinaryHelper.ReadString(credentials, ref offset);
            return true;
        }
    }
}
