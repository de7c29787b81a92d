/*
 * Decides whether the stored licence lets this program run on this device and counts its starts.
 * The constructor reads or creates the device id file and then runs CheckKeyAtStart. That method
 * resets the key to an unlicensed request, decodes the stored licence, adds one to the stored
 * start count and calls CheckProductLicense. Unless the key is locked, the count and the latest
 * time seen are then written back. The Key_ properties read whichever key is loaded, so after a
 * failed load they show the defaults.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using CalvoMex.Data;
using CalvoMex.Debugging;

namespace CalvoMex.DRM
{
    /// <summary>
    /// The licence check of one program. The device id, the stored licence (the vendor's encrypted
    /// text, read only through EzKeyConverter) and the usage tracing are files in the licensing folder.
    /// </summary>
    public class ProductChecker
    {
        /// <summary>
        /// The device id, the licence text and the tracing files all live in this folder.
        /// </summary>
        private readonly string _folder = Settings.CalvoMexC2VPath;
        private EzKeyData _key;
        /// <summary>
        /// CheckKeyAtStart sets this. Any value other than Ok makes CheckProductLicense return it
        /// unchanged, so a failed load can never pass later checks.
        /// </summary>
        private EzKey.EzKeyStatus _startStatus;

        public Product MyProduct { get; }
        public ulong DeviceId { get; }
        public string DeviceId_string => DeviceId.ToString("X16");
        /// <summary>
        /// Fixed when the object is built. It is the default last-known time and is compared with
        /// the stored one when tracing is saved.
        /// </summary>
        public DateTime AppStartTime { get; } = DateTime.Now;
        public List<string> EnabledFeatures { get; private set; }
        public EzKey.InstancesNumberVerificationStatus InstancesNumberStatus { get; private set; }

        public KeyType KeyType => _key.LicenseData.KeyType;
        public string Key_OrgName => _key.LicenseData.OrgName;
        public string Key_UserName => _key.LicenseData.UserName;
        public string Key_Email => _key.LicenseData.Email;
        public int Key_CustomerId => _key.LicenseData.CustomerId;
        public LicenseType Key_LicType => _key.LicenseData.LicType;
        public string Key_LicType_string => Key_LicType.ToString();
        public DateTime Key_ExpirationDate => _key.LicenseData.ExpirationDate;
        public string Key_ExpirationDate_string => Key_ExpirationDate.ToString(Settings.DateTimeFormat, CultureInfo.InvariantCulture);
        public int Key_AppUsages => _key.LicenseData.AppUsages;
        /// <summary>
        /// Goes negative once the starts pass the allowance; for example, 10 allowed and 12 counted
        /// gives -2.
        /// </summary>
        public string Key_RemainingUsages_string => (Key_AppUsages - Key_CurrentAppUsages).ToString();
        public int Key_InstancesNumber => _key.LicenseData.InstancesNumber;
        public int Key_DevicesNumber => _key.LicenseData.DevicesNumber;
        public string Key_FactorySettingsDeviceCode => _key.LicenseData.FactorySettingsDeviceCode;
        public List<string> Key_Licenses => _key.LicenseData.Licenses;
        public string Key_Licenses_string => string.Join(", ", Key_Licenses);
        public int Key_CurrentAppUsages => _key.TracingData.CurrentAppUsages;
        public DateTime Key_LastKnownTime => _key.TracingData.LastKnownTime;

        private string LicenseFile => Path.Combine(_folder, Settings.SoftwareLicenseFilename);
        private string TracingFile => Path.Combine(_folder, Settings.TracingInfoFilename);

        /// <summary>
        /// Reads this device's id (made once, at the first start) and checks the stored licence.
        /// </summary>
        public ProductChecker(Product product)
        {
            MyProduct = product;
            var idFile = Path.Combine(_folder, Settings.DeviceIdFilename);
            if (!File.Exists(idFile))
                File.WriteAllText(idFile, BitConverter.ToUInt64(Guid.NewGuid().ToByteArray(), 0).ToString("X16"));
            DeviceId = ulong.Parse(File.ReadAllText(idFile).Trim(), NumberStyles.HexNumber);
            CheckKeyAtStart();
        }

        /// <summary>
        /// Loads the stored licence and counts this start. No licence gives EmptyKey; one that can't
        /// be read, or has lost its tracing, gives InvalidLicense.
        /// </summary>
        public EzKey.EzKeyStatus CheckKeyAtStart()
        {
            // The key is reset before any check, so every reload starts from a type R key with no
            // licences. If loading fails below, this default stays loaded.
            _key = new EzKeyData(new V2CData(KeyType.R, DeviceId, Settings.DefaultOrgName, Settings.DefaultUserName, Settings.DefaultEmail, 0,
                LicenseType.Permanent, DateTime.MinValue, 0, 0, 0, "", new List<string>()), new TracingInformation(0, AppStartTime));
            EnabledFeatures = new List<string>();
            InstancesNumberStatus = EzKey.InstancesNumberVerificationStatus.Undefined;
            // Set to Ok first, so the CheckProductLicense call below runs its checks instead of
            // returning an earlier failure.
            _startStatus = EzKey.EzKeyStatus.Ok;

            if (!File.Exists(LicenseFile))
                return _startStatus = EzKey.EzKeyStatus.EmptyKey;
            try
            {
                var key = EzKeyConverter.EncryptedString2KeyData(File.ReadAllText(LicenseFile));
                // The tracing text is the count, the separator, then the time. Splitting into at
                // most two parts keeps the time whole. A missing tracing file, a missing separator
                // (tracing[1] out of range) or a bad number all land in the catch.
                var tracing = File.ReadAllText(TracingFile).Split(Settings.StringSeparator, 2, StringSplitOptions.None);
                // The +1 counts this start: a stored 4 becomes 5, and 5 is both checked against
                // the use limit and saved.
                key.TracingData = new TracingInformation(int.Parse(tracing[0]) + 1,
                    DateTime.ParseExact(tracing[1].Trim(), Settings.DateTimeFormatLong, CultureInfo.InvariantCulture));
                _key = key;
            }
            catch (Exception ex)
            {
                Logger.Log("Stored license could not be read", LogType.Error, ex);
                return _startStatus = EzKey.EzKeyStatus.InvalidLicense;
            }

            var status = CheckProductLicense();
            // A locked key keeps its old tracing. Otherwise the later of this start and the stored
            // time is saved, so the saved time does not move backwards.
            if (status != EzKey.EzKeyStatus.Locked)
                SaveTracing(Key_CurrentAppUsages, AppStartTime > Key_LastKnownTime ? AppStartTime : Key_LastKnownTime);
            if (status == EzKey.EzKeyStatus.Ok || status == EzKey.EzKeyStatus.TimeNearExpire || status == EzKey.EzKeyStatus.UseNearExpired)
                EnabledFeatures = new List<string>(Key_Licenses);
            return status;
        }

        /// <summary>
        /// The state of the loaded licence: another device or a clock set back locks it, a licence
        /// list without this product is invalid, then the instance, date and use limits apply.
        /// </summary>
        public EzKey.EzKeyStatus CheckProductLicense()
        {
            // After a failed load, a later call still gives that EmptyKey or InvalidLicense.
            if (_startStatus != EzKey.EzKeyStatus.Ok)
                return _startStatus;

            var now = DateTime.Now;
            // A clock earlier than the last saved time counts as set back.
            if (_key.LicenseData.DeviceId != DeviceId || now < Key_LastKnownTime)
                return EzKey.EzKeyStatus.Locked;
            // A request key never passes. EZAnything skips the licence list; any other product
            // must appear in it by its enum name, for example "PellaRen".
            if (KeyType == KeyType.R || (MyProduct != Product.EZAnything && !Key_Licenses.Contains(MyProduct.ToString())))
                return EzKey.EzKeyStatus.InvalidLicense;

            // Counts every process with this program's name, this one included. With a limit of 2,
            // a third running copy gives TooManyInstances.
            var instances = Process.GetProcessesByName(Process.GetCurrentProcess().ProcessName).Length;
            InstancesNumberStatus = instances > Key_InstancesNumber ? EzKey.InstancesNumberVerificationStatus.Exceeded : EzKey.InstancesNumberVerificationStatus.Checked;
            if (InstancesNumberStatus == EzKey.InstancesNumberVerificationStatus.Exceeded)
                return EzKey.EzKeyStatus.TooManyInstances;

            if (Key_LicType == LicenseType.Time)
            {
                if (now > Key_ExpirationDate)
                    return EzKey.EzKeyStatus.TimeExpired;
                // If WarningPeriod were 14, a licence ending 10 days from now would give
                // TimeNearExpire. A Permanent licence skips both limit blocks and gives Ok.
                if ((Key_ExpirationDate - now).TotalDays <= Settings.WarningPeriod)
                    return EzKey.EzKeyStatus.TimeNearExpire;
            }
            else if (Key_LicType == LicenseType.Use)
            {
                // The count already includes this start. With 10 allowed, the 10th start passes as
                // near expiry and the 11th gives UseExpired.
                if (Key_CurrentAppUsages > Key_AppUsages)
                    return EzKey.EzKeyStatus.UseExpired;
                if (Key_AppUsages - Key_CurrentAppUsages <= Settings.WarningUses)
                    return EzKey.EzKeyStatus.UseNearExpired;
            }
            return EzKey.EzKeyStatus.Ok;
        }

        /// <summary>
        /// Stores a licence the vendor's decoding gave, for this device; the next check loads it.
        /// Keys built any other way are refused.
        /// </summary>
        public EzKey.UpdateStatus ImportKeyData(EzKeyData keyData)
        {
            // A null keyData, or a key that has no encrypted text, gives NotFromVendor.
            if (keyData?.EncryptedText == null)
                return EzKey.UpdateStatus.NotFromVendor;
            if (keyData.LicenseData.DeviceId != DeviceId)
                return EzKey.UpdateStatus.WrongDevice;
            if (keyData.LicenseData.KeyType == KeyType.R)
                return EzKey.UpdateStatus.NotALicense;

            // The encrypted text is stored rather than the decoded fields, so CheckKeyAtStart
            // decodes it again.
            File.WriteAllText(LicenseFile, keyData.EncryptedText);
            // A first licence starts tracing at 0 starts. An existing tracing file is kept, so a
            // new licence inherits the start count.
            if (!File.Exists(TracingFile))
                SaveTracing(0, DateTime.Now);
            return EzKey.UpdateStatus.Ok;
        }

        /// <summary>
        /// Writes the count, the first separator and the long-format invariant time, the exact form
        /// CheckKeyAtStart parses back.
        /// </summary>
        private void SaveTracing(int usages, DateTime lastKnownTime)
            => File.WriteAllText(TracingFile, usages + Settings.StringSeparator[0] + lastKnownTime.ToString(Settings.DateTimeFormatLong, CultureInfo.InvariantCulture));
    }
}
