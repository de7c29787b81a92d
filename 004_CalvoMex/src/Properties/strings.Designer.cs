using System.Globalization;
using System.Resources;

namespace CalvoMex.Properties
{
    /// <summary>
    /// The texts of the CalvoMex windows, read from strings.resx.
    /// </summary>
    internal static class strings
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
            => resourceMan ??= new ResourceManager("CalvoMex.Properties.strings", typeof(strings).Assembly);

        internal static CultureInfo Culture { get; set; }

        internal static string A_About_255 => ResourceManager.GetString("A_About_255", Culture);
        internal static string A_CompanyNameEmpty_255 => ResourceManager.GetString("A_CompanyNameEmpty_255", Culture);
        internal static string A_DLCWarningHeader_255 => ResourceManager.GetString("A_DLCWarningHeader_255", Culture);
        internal static string A_DLCWarning_255 => ResourceManager.GetString("A_DLCWarning_255", Culture);
        internal static string A_EmailEmpty_255 => ResourceManager.GetString("A_EmailEmpty_255", Culture);
        internal static string A_ErrorCode_255 => ResourceManager.GetString("A_ErrorCode_255", Culture);
        internal static string A_ExpirationDate_255 => ResourceManager.GetString("A_ExpirationDate_255", Culture);
        internal static string A_ExpireWarning_255 => ResourceManager.GetString("A_ExpireWarning_255", Culture);
        internal static string A_ExpiredLicense_255 => ResourceManager.GetString("A_ExpiredLicense_255", Culture);
        internal static string A_IDNotFound_255 => ResourceManager.GetString("A_IDNotFound_255", Culture);
        internal static string A_ImportError_255 => ResourceManager.GetString("A_ImportError_255", Culture);
        internal static string A_ImportHeader_255 => ResourceManager.GetString("A_ImportHeader_255", Culture);
        internal static string A_InstanceLimitReached_255 => ResourceManager.GetString("A_InstanceLimitReached_255", Culture);
        internal static string A_InvalidLicense_255 => ResourceManager.GetString("A_InvalidLicense_255", Culture);
        internal static string A_LicError_255 => ResourceManager.GetString("A_LicError_255", Culture);
        internal static string A_LicenseChecking_255 => ResourceManager.GetString("A_LicenseChecking_255", Culture);
        internal static string A_LicenseInvOrExpText_255 => ResourceManager.GetString("A_LicenseInvOrExpText_255", Culture);
        internal static string A_LockedLicense_255 => ResourceManager.GetString("A_LockedLicense_255", Culture);
        internal static string A_RenewRequest_255 => ResourceManager.GetString("A_RenewRequest_255", Culture);
        internal static string A_RequestChanges_255 => ResourceManager.GetString("A_RequestChanges_255", Culture);
        internal static string A_RestartRequest_255 => ResourceManager.GetString("A_RestartRequest_255", Culture);
        internal static string A_SaveBadHeader_255 => ResourceManager.GetString("A_SaveBadHeader_255", Culture);
        internal static string A_SaveBad_255 => ResourceManager.GetString("A_SaveBad_255", Culture);
        internal static string A_SaveGoodHeader_255 => ResourceManager.GetString("A_SaveGoodHeader_255", Culture);
        internal static string A_SaveGood_255 => ResourceManager.GetString("A_SaveGood_255", Culture);
        internal static string A_Unregisted_255 => ResourceManager.GetString("A_Unregisted_255", Culture);
        internal static string A_UnregisterdLicense_255 => ResourceManager.GetString("A_UnregisterdLicense_255", Culture);
        internal static string A_UserNameEmpty_255 => ResourceManager.GetString("A_UserNameEmpty_255", Culture);
        internal static string A_UsesLeft_255 => ResourceManager.GetString("A_UsesLeft_255", Culture);
        internal static string A_ValidLicense_255 => ResourceManager.GetString("A_ValidLicense_255", Culture);
    }
}
