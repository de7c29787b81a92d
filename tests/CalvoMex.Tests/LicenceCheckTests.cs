/*
 * Tests the licence checker for one product in three situations: with no stored licence, with a
 * stored licence file, and with a key built on this machine. It also checks that an exported
 * request carries the device id and the edited fields. The stored-licence test deletes its file in
 * finally, so the other tests start with no licence file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CalvoMex.Data;
using CalvoMex.DRM;
using Xunit;

namespace CalvoMex.Tests
{
    public class LicenceCheckTests
    {
        /// <summary>
        /// The stored-licence and import tests both check this path. The paths are relative to the
        /// temp folder that the module initializer enters.
        /// </summary>
        private static string LicenseFile => Path.Combine(Settings.CalvoMexC2VPath, Settings.SoftwareLicenseFilename);

        [Fact]
        public void NoStoredLicenceIsEmptyKeyOnAKeptDeviceId()
        {
            var checker = new ProductChecker(Product.PellaRen);

            Assert.Equal(EzKey.EzKeyStatus.EmptyKey, checker.CheckProductLicense());
            Assert.Equal(KeyType.R, checker.KeyType);
            Assert.Empty(checker.EnabledFeatures);
            Assert.Equal(0, checker.Key_CustomerId);
            // A second checker reports the same device id, so the id stays the same across
            // instances.
            Assert.Equal(checker.DeviceId, new ProductChecker(Product.PellaRen).DeviceId);
        }

        [Fact]
        public void StoredLicenceIsReadOnlyThroughTheVendorAndRefused()
        {
            File.WriteAllText(LicenseFile, "stored licence text");
            try
            {
                // When a licence file is present, the status moves from EmptyKey to
                // InvalidLicense.
                Assert.Equal(EzKey.EzKeyStatus.InvalidLicense, new ProductChecker(Product.PellaRen).CheckProductLicense());
            }
            finally
            {
                File.Delete(LicenseFile);
            }
        }

        [Fact]
        public void ImportIsRefusedAndNothingStored()
        {
            var checker = new ProductChecker(Product.PellaRen);
            // This key is made locally for this very device id, is permanent and lists the
            // product, yet it is still refused.
            var madeHere = new EzKeyData(new V2CData(KeyType.V, checker.DeviceId, "Org", "User", "u@example.com", 7, LicenseType.Permanent,
                DateTime.MaxValue, 0, 9, 1, "", new List<string> { "PellaRen" }), new TracingInformation(0, DateTime.Now));

            Assert.Equal(EzKey.UpdateStatus.NotFromVendor, checker.ImportKeyData(madeHere));
            Assert.False(File.Exists(LicenseFile));
            // The refused import wrote nothing, so the start-up check still finds no key.
            Assert.Equal(EzKey.EzKeyStatus.EmptyKey, checker.CheckKeyAtStart());
        }

        [Fact]
        public void RequestHoldsDeviceIdAndEditedFields()
        {
            var checker = new ProductChecker(Product.PellaRen);
            // The request is built from the checker's key fields, which are blank with no licence,
            // and then three of them are edited.
            var request = new EzKeyData(new V2CData(checker.KeyType, checker.DeviceId, checker.Key_OrgName, checker.Key_UserName, checker.Key_Email,
                checker.Key_CustomerId, checker.Key_LicType, checker.Key_ExpirationDate, checker.Key_AppUsages, checker.Key_InstancesNumber,
                checker.Key_DevicesNumber, checker.Key_FactorySettingsDeviceCode, checker.Key_Licenses),
                new TracingInformation(checker.Key_CurrentAppUsages, checker.Key_LastKnownTime));
            request.LicenseData.OrgName = "Acme";
            request.LicenseData.UserName = "Ada";
            request.LicenseData.Email = "ada@acme.test";

            // The export gives one "Name:value" entry per line, so splitting on '\n' lets Contains
            // match whole entries.
            var lines = EzKey.ExportKeyData(request).Split('\n');

            Assert.Contains("DeviceId:" + checker.DeviceId_string, lines);
            Assert.Contains("KeyType:R", lines);
            Assert.Contains("OrgName:Acme", lines);
            Assert.Contains("UserName:Ada", lines);
            Assert.Contains("Email:ada@acme.test", lines);
        }
    }
}
