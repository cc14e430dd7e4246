using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using CalriNia.Logging;
using CalriNia.Settings;

namespace CalriNia.Tools
{
    /// <summary>
    /// Checks license.json, in the program's folder under the user's application-data folder,
    /// against the found device's serial.
    /// </summary>
    public class RegistrationClass
    {
        public delegate void DelegateValidateLicense(bool licensefound, bool registered, bool expired, bool abouttoexpire, string name, string serial, DateTime? enddate);
        public static event DelegateValidateLicense? OnValidateLicense;

        /// <summary>
        /// The public half of the key that signs licences (RSA, SubjectPublicKeyInfo).
        /// </summary>
        private const string PublicKey = "MIIBIjANBgkqhkiG9w0BAQEFAAOCAQ8AMIIBCgKCAQEArRCC1huwkLu0EQWTmIgjCdRcQEep/oxjUqXquK6IJdv9ANnYrlAkXPQFCIyGKWvAZP94TfSC4GAF86F2YemsElSfjUVlP6HHhnBK56+8t4iOFvDZQt1tdMs0Ts8HEqzFxVlS82q79WpHBODNgB1YQuFSd5B/0abJUjgVMszU6S6TfiDpOoE/dUDvSb96n0vIkamx6zJS2hP46i/XyVwYUS6m7UashalqVjedp1kdID3hz/P1aPfLAofmdTalturTKNqS8dejzjXhTHct0soRlE6dZWZRhqp53QYKp8KRk/lUDtQtOGC9NG05afJajAdcUqP6M4Iyp9H2KNJ/WJxNHwIDAQAB";

        private class License
        {
            public string Name { get; set; } = "";
            public string Serial { get; set; } = "";
            public DateTime EndDate { get; set; }
            public byte[] Signature { get; set; } = Array.Empty<byte>();
        }

        /// <summary>
        /// Raises OnValidateLicense once. The signature is RSA with SHA-256 (PKCS#1) over
        /// "Name|Serial|EndDate" with EndDate as yyyy-MM-dd. A file that can't be read counts as
        /// no licence.
        /// </summary>
        public static void Validate(string serial)
        {
            License? license = null;
            var registered = false;
            try
            {
                var path = Path.Combine(SettingsClass.Folder, "license.json");
                if (File.Exists(path))
                {
                    var read = JsonSerializer.Deserialize<License>(File.ReadAllText(path))!;
                    using var rsa = RSA.Create();
                    rsa.ImportSubjectPublicKeyInfo(Convert.FromBase64String(PublicKey), out _);
                    var data = Encoding.UTF8.GetBytes($"{read.Name}|{read.Serial}|{read.EndDate:yyyy-MM-dd}");
                    registered = read.Serial == serial && rsa.VerifyData(data, read.Signature, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
                    license = read;
                }
            }
            catch (Exception ex)
            {
                LoggingClass.LogError(ex, "Error in Validate()");
            }
            var expired = license != null && license.EndDate.Date < DateTime.Today;
            var abouttoexpire = license != null && !expired && license.EndDate.Date <= DateTime.Today.AddDays(30);
            OnValidateLicense?.Invoke(license != null, registered, expired, abouttoexpire, license?.Name ?? "", serial, license?.EndDate);
        }
    }
}
