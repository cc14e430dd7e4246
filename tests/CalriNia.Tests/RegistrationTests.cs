/*
 * Calls RegistrationClass.Validate with a licence file in a fresh application-data folder and
 * checks every argument OnValidateLicense reports. The cases are a missing file, an end date in
 * the past and an end date 30 days ahead; the test licence's signature fails verification.
 */
using System;
using System.IO;
using System.Text.Json;
using CalriNia.Tools;
using Xunit;

namespace CalriNia.Tests
{
    public class RegistrationTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets an empty folder.
        /// </summary>
        private readonly string folder = TestFolders.NewAppData();

        private static string Validate(string serial)
        {
            var result = "";
            // Formats every argument into one string ending in ';', so two raises would show up as
            // two entries.
            RegistrationClass.DelegateValidateLicense handler = (licensefound, registered, expired, abouttoexpire, name, found, enddate) =>
                result += $"found={licensefound} registered={registered} expired={expired} abouttoexpire={abouttoexpire} name={name} serial={found} enddate={enddate:yyyy-MM-dd};";
            RegistrationClass.OnValidateLicense += handler;
            try
            {
                RegistrationClass.Validate(serial);
            }
            finally
            {
                // Removed in finally, so the static event keeps no handler from this test for
                // later tests.
                RegistrationClass.OnValidateLicense -= handler;
            }
            return result;
        }

        private void WriteLicense(DateTime enddate)
        {
            Directory.CreateDirectory(folder);
            // The property names match the private License class, so Validate can deserialize this
            // object.
            var license = new { Name = "Tester", Serial = "SN-42", EndDate = enddate, Signature = new byte[256] };
            File.WriteAllText(Path.Combine(folder, "license.json"), JsonSerializer.Serialize(license));
        }

        [Fact]
        public void NoLicenseFileIsNotFound()
        {
            // A null end date formats as empty text.
            Assert.Equal("found=False registered=False expired=False abouttoexpire=False name= serial=SN-42 enddate=;", Validate("SN-42"));
        }

        [Fact]
        public void WrongSignatureIsNotRegisteredAndPastEndDateIsExpired()
        {
            // Yesterday is before today, so the licence is expired, and abouttoexpire stays false
            // because it requires not expired.
            var enddate = DateTime.Today.AddDays(-1);
            WriteLicense(enddate);

            Assert.Equal($"found=True registered=False expired=True abouttoexpire=False name=Tester serial=SN-42 enddate={enddate:yyyy-MM-dd};", Validate("SN-42"));
        }

        [Fact]
        public void EndDateWithinThirtyDaysIsAboutToExpire()
        {
            // Today plus 30 days is the last end date that still passes the <= check for about to
            // expire.
            var enddate = DateTime.Today.AddDays(30);
            WriteLicense(enddate);

            Assert.Equal($"found=True registered=False expired=False abouttoexpire=True name=Tester serial=SN-42 enddate={enddate:yyyy-MM-dd};", Validate("SN-42"));
        }
    }
}
