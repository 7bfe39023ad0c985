using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using Xamarin.Essentials;

namespace Peldevia.myleave.SharedLib.Functions
{
    public static class functions
    {
        /// <summary>
        /// AES key for stored credentials, made on first use and kept in SecureStorage.
        /// </summary>
        static byte[] Key()
        {
            var key = SecureStorage.GetAsync("CredentialKey").GetAwaiter().GetResult();
            if (key == null)
            {
                using (var aes = Aes.Create())
                    key = Convert.ToBase64String(aes.Key);
                SecureStorage.SetAsync("CredentialKey", key).GetAwaiter().GetResult();
            }
            return Convert.FromBase64String(key);
        }

        /// <summary>
        /// Base64 of a random IV followed by the AES-CBC cipher text.
        /// </summary>
        public static string Encrypt(string text)
        {
            using (var aes = Aes.Create())
            {
                aes.Key = Key();
                var data = Encoding.UTF8.GetBytes(text);
                return Convert.ToBase64String(aes.IV.Concat(aes.CreateEncryptor().TransformFinalBlock(data, 0, data.Length)).ToArray());
            }
        }

        public static string Decrypt(string text)
        {
            var data = Convert.FromBase64String(text);
            using (var aes = Aes.Create())
            {
                aes.Key = Key();
                aes.IV = data.Take(16).ToArray();
                return Encoding.UTF8.GetString(aes.CreateDecryptor().TransformFinalBlock(data, 16, data.Length - 16));
            }
        }

        public static bool IsValidEmail(string email)
        {
            return Regex.IsMatch(email ?? "", @"^\s*[^@\s]+@[^@\s]+\.[^@\s]+\s*$");
        }

        /// <summary>
        /// Line breaks become new lines, other tags are dropped and entities decoded.
        /// </summary>
        public static string ReplaceHTMLWithText(string html)
        {
            return WebUtility.HtmlDecode(Regex.Replace(Regex.Replace(html, @"<br\s*/?>", "\n", RegexOptions.IgnoreCase), "<[^>]*>", ""));
        }
    }

    /// <summary>
    /// Duration type ids of a leave request (Settings.DurationTypeMap).
    /// </summary>
    public static class Constant
    {
        public const int CONTINUOUS = 12545;
        public const int INTERMITTENT = 12546;
    }

    public static class ObjectExtensions
    {
        /// <summary>
        /// The selected properties of an object as name/value strings, e.g. for navigation parameters.
        /// </summary>
        public static Dictionary<string, string> AsDictionary(this object source, BindingFlags flags)
        {
            return source.GetType().GetProperties(flags).ToDictionary(p => p.Name, p => p.GetValue(source)?.ToString());
        }
    }
}
