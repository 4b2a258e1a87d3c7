using System.Security.Cryptography;
using System.Text;
using ZalraNix.App.Library;

namespace ZalraNix.App.Interop
{
    /// <summary>
    /// Stored SQL Server passwords are encrypted with AES under a key made from the app's AppGuid,
    /// with a new IV each time in front of the cipher text, all in Base64. Null and empty pass
    /// through.
    /// </summary>
    public static class DatabasePassword
    {
        public static string EncryptDatabasePassword(this string password)
        {
            if (string.IsNullOrEmpty(password))
            {
                return password;
            }
            using var aes = CreateAes();
            var cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(password), aes.IV);
            return Convert.ToBase64String(aes.IV.Concat(cipher).ToArray());
        }

        public static string DecryptDatabasePassword(this string encryptedPassword)
        {
            if (string.IsNullOrEmpty(encryptedPassword))
            {
                return encryptedPassword;
            }
            var data = Convert.FromBase64String(encryptedPassword);
            using var aes = CreateAes();
            var ivLength = aes.BlockSize / 8;
            var plain = aes.DecryptCbc(data.AsSpan(ivLength), data.AsSpan(0, ivLength));
            return Encoding.UTF8.GetString(plain);
        }

        private static Aes CreateAes()
        {
            var aes = Aes.Create();
            aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(ZalraNixAppGlobals.AppGuid ?? string.Empty));
            return aes;
        }
    }
}
