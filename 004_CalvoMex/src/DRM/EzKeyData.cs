using System;
using System.Collections.Generic;

namespace CalvoMex.DRM
{
    /// <summary>
    /// The licence fields of a key (what a .v2c licence or a .c2v request carries).
    /// </summary>
    public class V2CData
    {
        public KeyType KeyType { get; set; }
        public ulong DeviceId { get; set; }
        public string OrgName { get; set; }
        public string UserName { get; set; }
        public string Email { get; set; }
        public int CustomerId { get; set; }
        public LicenseType LicType { get; set; }
        public DateTime ExpirationDate { get; set; }
        public int AppUsages { get; set; }
        public int InstancesNumber { get; set; }
        public int DevicesNumber { get; set; }
        public string FactorySettingsDeviceCode { get; set; }
        public List<string> Licenses { get; set; }

        public V2CData(KeyType keyType, ulong deviceId, string orgName, string userName, string email, int customerId, LicenseType licType,
            DateTime expirationDate, int appUsages, int instancesNumber, int devicesNumber, string factorySettingsDeviceCode, List<string> licenses)
        {
            KeyType = keyType;
            DeviceId = deviceId;
            OrgName = orgName;
            UserName = userName;
            Email = email;
            CustomerId = customerId;
            LicType = licType;
            ExpirationDate = expirationDate;
            AppUsages = appUsages;
            InstancesNumber = instancesNumber;
            DevicesNumber = devicesNumber;
            FactorySettingsDeviceCode = factorySettingsDeviceCode;
            Licenses = licenses;
        }
    }

    /// <summary>
    /// What this device has counted for a licence: the starts so far and the latest time seen.
    /// </summary>
    public class TracingInformation
    {
        public int CurrentAppUsages { get; set; }
        public DateTime LastKnownTime { get; set; }

        public TracingInformation(int currentAppUsages, DateTime lastKnownTime)
        {
            CurrentAppUsages = currentAppUsages;
            LastKnownTime = lastKnownTime;
        }
    }

    public class EzKeyData
    {
        public V2CData LicenseData { get; set; }
        public TracingInformation TracingData { get; set; }

        /// <summary>
        /// The vendor's encrypted text this key was read from; only the vendor's decoding sets it,
        /// and only such a key can be stored.
        /// </summary>
        internal string EncryptedText { get; set; }

        public EzKeyData(V2CData licenseData, TracingInformation tracingData)
        {
            LicenseData = licenseData;
            TracingData = tracingData;
        }
    }
}
