/*
 * Holds the status sets the licence check reports and turns a key into request text. ExportKeyData
 * writes one field per line as name, the first settings separator, then the value. Dates are
 * formatted in the invariant culture, the device id as 16 hex digits, and the licence names are
 * joined by commas. The text ends with a newline.
 */
using System.Globalization;
using CalvoMex.Data;

namespace CalvoMex.DRM
{
    public static class EzKey
    {
        /// <summary>
        /// ProductChecker's start and licence checks return these. Features are enabled only for
        /// Ok, TimeNearExpire and UseNearExpired.
        /// </summary>
        public enum EzKeyStatus
        {
            Ok,
            EmptyKey,
            InvalidLicense,
            Locked,
            TimeNearExpire,
            TimeExpired,
            UseNearExpired,
            UseExpired,
            TooManyInstances
        }

        /// <summary>
        /// Undefined until the running instances are counted; Exceeded when more run than the licence allows.
        /// </summary>
        public enum InstancesNumberVerificationStatus
        {
            Undefined,
            Checked,
            Exceeded
        }

        /// <summary>
        /// ImportKeyData returns these, and only Ok writes the licence file.
        /// </summary>
        public enum UpdateStatus
        {
            Ok,
            NotFromVendor,
            WrongDevice,
            NotALicense
        }

        /// <summary>
        /// The request (.c2v) text: one Name:Value line per field.
        /// </summary>
        public static string ExportKeyData(EzKeyData keyData)
        {
            // The culture is fixed so the text does not depend on the machine's locale. For
            // example, a DeviceId of 255 is written as 00000000000000FF.
            var l = keyData.LicenseData;
            var t = keyData.TracingData;
            var s = Settings.StringSeparator[0];
            var c = CultureInfo.InvariantCulture;
            return string.Join("\n",
                "KeyType" + s + l.KeyType,
                "DeviceId" + s + l.DeviceId.ToString("X16"),
                "OrgName" + s + l.OrgName,
                "UserName" + s + l.UserName,
                "Email" + s + l.Email,
                "CustomerId" + s + l.CustomerId,
                "LicType" + s + l.LicType,
                "ExpirationDate" + s + l.ExpirationDate.ToString(Settings.DateTimeFormat, c),
                "AppUsages" + s + l.AppUsages,
                "InstancesNumber" + s + l.InstancesNumber,
                "DevicesNumber" + s + l.DevicesNumber,
                "FactorySettingsDeviceCode" + s + l.FactorySettingsDeviceCode,
                "Licenses" + s + string.Join(",", l.Licenses),
                "CurrentAppUsages" + s + t.CurrentAppUsages,
                "LastKnownTime" + s + t.LastKnownTime.ToString(Settings.DateTimeFormatLong, c)) + "\n";
        }
    }
}
