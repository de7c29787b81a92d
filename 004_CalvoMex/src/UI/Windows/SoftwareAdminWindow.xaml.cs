/*
 * Shows an About and license-status window for the running product, built around a ProductChecker
 * passed in by the caller. The constructor fills in the title and version text, snapshots the
 * checker's key into an EzKeyData, copies organization, user and email into the view model, and
 * then calls UpdateUI. UpdateUI picks one of three layouts: editable request fields for an
 * unregistered install, read-only license details with a colored status icon for key types other
 * than R, or an ID-not-found layout for key type R. Importing a .v2c file feeds the checker,
 * rebuilds the snapshot and repeats the view-model copy and UpdateUI call. Exporting hands the
 * snapshot, with the view-model identity fields written into it, to ChangeLicenseWindow. Focus and
 * text handlers keep placeholder text in the three request boxes and re-run CheckInputFields,
 * which decides whether the request button is enabled.
 */
using CalvoMex.Data;
using CalvoMex.DRM;
using CalvoMex.Manager;
using CalvoMex.Properties;
using CalvoMex.UI.Controls;
using System;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;

namespace CalvoMex.UI.Windows
{
    /// <summary>
    /// Interaction logic for SoftwareAdminWindow.xaml
    /// </summary>
    public partial class SoftwareAdminWindow : DevExpress.Xpf.Core.ThemedWindow
    {
        /// <summary>
        /// Callback supplied by the owner of the window. It is invoked only from
        /// updateButton_ItemClick, after this window has closed.
        /// </summary>
        Action UpdateButtonAction;

        /// <summary>
        /// Snapshot of the checker's key fields. It is rebuilt by CreateLocalKeyData in the
        /// constructor and after each successful import, and ExportRequestButton_Clicked writes
        /// identity fields into it before passing it on.
        /// </summary>
        private EzKeyData _localKeyData;
        /// <summary>
        /// Source of every license value shown here. UpdateUI and the button handlers read this
        /// field, so it must be assigned before UpdateUI first runs.
        /// </summary>
        private ProductChecker appProductChecker;

        /// <summary>
        /// Taken from the XAML resource keyed theViewModel. Its OrgName, UserName and Email are
        /// what UpdateUI displays and what the export copies into the key snapshot.
        /// </summary>
        private SoftwareAdminViewModel viewModel;
        private IntPtr HWND;

        [DllImport("user32.dll")]
        static extern bool SetForegroundWindow(IntPtr hWnd);

        public EzKeyData LocalKeyData
        {
            get { return _localKeyData; }
            set { _localKeyData = value; }
        }

        /// <summary>
        /// Placeholder shown in the empty organization box. CheckInputFields treats a box still
        /// holding this text the same as an empty one.
        /// </summary>
        string orgName_default { get { return strings.A_CompanyNameEmpty_255; } }

        string AssemblyCopyright
        {
            get
            {
                object[] attributes = Assembly.GetEntryAssembly().GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false);
                if (attributes.Length == 0)
                {
                    return "";
                }
                return ((AssemblyCopyrightAttribute)attributes[0]).Copyright;
            }
        }

        string AssemblyCompany
        {
            get
            {
                object[] attributes = Assembly.GetEntryAssembly().GetCustomAttributes(typeof(AssemblyCompanyAttribute), false);
                if (attributes.Length == 0)
                {
                    return "";
                }
                return ((AssemblyCompanyAttribute)attributes[0]).Company;
            }
        }


        string AssemblyVersion
        {
            get { return Assembly.GetEntryAssembly().GetName().Version.ToString(); }
        }

        string AssemblyName
        {
            get { return Assembly.GetEntryAssembly().GetName().Name; }
        }

        /// <summary>
        /// Placeholder texts for the user and email boxes. TextBox_LostFocus restores them when a
        /// box is left blank, and CheckInputFields compares against them.
        /// </summary>
        string userName_default = strings.A_UserNameEmpty_255;
        string email_default = strings.A_EmailEmpty_255;

        /// <summary>
        /// InitializeComponent has to run first, because the resource lookup and every named
        /// control below depend on it. The identity fields are copied into the view model before
        /// UpdateUI because UpdateUI reads them back from the view model.
        /// </summary>
        public SoftwareAdminWindow(Action _updateButtonAction, ProductChecker _productChecker, string engineVersion = null)
        {
            InitializeComponent();

            // The as-cast yields null if the resource is missing or of another type, and the
            // viewModel assignments further down would then throw.
            viewModel = Resources["theViewModel"] as SoftwareAdminViewModel;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;

            // For the product named EZAnything, the title uses the entry assembly's name instead
            // of the enum value's name.
            if (_productChecker.MyProduct != Product.EZAnything)
            {
                Title = strings.A_About_255 + " " + _productChecker.MyProduct.ToString();
            }
            else
            {
                Title = strings.A_About_255 + " " + AssemblyName;
            }

            copyrightText.Text = "Copyright © 2025 ";
            companyText.Text = "CalvoMex. All Rights Reserved.";
            int l1 = AssemblyVersion.IndexOf(".") + 1;
            int l2 = AssemblyVersion.IndexOf(".", l1 + 1) + 1;
            int l3 = AssemblyVersion.IndexOf(".", l2 + 1) + 1;
            string major = AssemblyVersion.Substring(0, l1 - 1);
            string minor = AssemblyVersion.Substring(l1, l2 - l1 - 1);
            string build = AssemblyVersion.Substring(l2, l3 - l2 - 1);
            string revision = AssemblyVersion.Substring(l3, AssemblyVersion.Length - l3);
            uiVersionText.Text = "Version: " + major + "." + minor + "." + build + "." + revision + "";

            // Without an engine version the text is set to Hidden rather than Collapsed, so it
            // keeps its space in the layout.
            if(engineVersion != null)
            {
                engineVersionText.Text = "Engine Version: " + engineVersion;
            }
            else
            {
                engineVersionText.Visibility = Visibility.Hidden;
            }

            UpdateButtonAction = _updateButtonAction;
            updateButton.ButtonEnabled = true;
            updateButton.Visibility = Visibility.Visible;

            // Assigned here because UpdateUI, called at the end of the constructor, reads this
            // field rather than the parameter.
            appProductChecker = _productChecker;
            deviceIdValue.Text = appProductChecker.DeviceId_string;

            LocalKeyData = CreateLocalKeyData(appProductChecker);
            // Ridefining viewModel view bindings

            viewModel.OrgName = appProductChecker.Key_OrgName;
            viewModel.UserName = appProductChecker.Key_UserName;
            viewModel.Email = appProductChecker.Key_Email;

            UpdateUI();
        }

        /// <summary>
        /// Packs the checker's current key into the form used for export. License terms go into
        /// V2CData, and the usage counter and last known time go into TracingInformation.
        /// </summary>
        private EzKeyData CreateLocalKeyData(ProductChecker _productChecker)
        {
            V2CData lData = new V2CData(_productChecker.KeyType, _productChecker.DeviceId, _productChecker.Key_OrgName, _productChecker.Key_UserName, _productChecker.Key_Email, _productChecker.Key_CustomerId, _productChecker.Key_LicType, _productChecker.Key_ExpirationDate, _productChecker.Key_AppUsages,
                _productChecker.Key_InstancesNumber, _productChecker.Key_DevicesNumber, _productChecker.Key_FactorySettingsDeviceCode, _productChecker.Key_Licenses);
            TracingInformation tData = new TracingInformation(_productChecker.Key_CurrentAppUsages, _productChecker.Key_LastKnownTime);
            return new EzKeyData(lData, tData);
        }


        /// <summary>
        /// Chooses among three layouts. With no enabled features and customer id 0, it shows the
        /// editable request form. Otherwise, for any key type except R, it shows read-only details
        /// plus a status from CheckProductLicense, and for key type R it hides the details and
        /// shows the ID-not-found text. It is called from the constructor and after each import.
        /// </summary>
        private void UpdateUI()
        {
            // Resets the colors and opacity of the value fields that the error cases below turn
            // red. Without this reset, a red highlight from an earlier call would stay after a
            // successful reimport.
            expirationValue.Foreground = InstancesNumberValue.Foreground = deviceIdValue.Foreground = licenseInfoValue.Foreground = Brushes.White;
            expirationValue.Opacity = InstancesNumberValue.Opacity = deviceIdValue.Opacity = licenseInfoValue.Opacity = 0.75;

            // Both conditions must hold. A key with a customer id but no features, or features but
            // no customer id, goes to the registered branch instead.
            if (appProductChecker.EnabledFeatures.Count == 0 && appProductChecker.Key_CustomerId == 0)
            {
                licenceStateValue.Content = strings.A_UnregisterdLicense_255;
                licenceStateGrayIcon.Visibility = Visibility.Visible;
                licenceStateYellowIcon.Visibility = licenceStateGreenIcon.Visibility = licenceStateRedIcon.Visibility = Visibility.Hidden;

                deviceIdValue.Text = appProductChecker.DeviceId_string;

                customerIdLabel.Visibility = customerIdValue.Visibility = Visibility.Hidden;

                InstancesNumberLabel.Visibility = InstancesNumberValue.Visibility = Visibility.Hidden;

                expirationTypeLabel.Visibility = expirationTypeValue.Visibility = expirationLabel.Visibility = expirationValue.Visibility = Visibility.Hidden;

                // IN LICENSE SECTION
                // For ORG NAME, USERNAME, EMAIL when a new license has been asked for "R" product
                orgNameBox.Text = orgName_default;
                // The focus handlers swap the placeholder text for an empty box while the user
                // types, and bring it back when the box is left blank.
                orgNameBox.GotFocus += TextBox_GotFocus;
                orgNameBox.LostFocus += TextBox_LostFocus;
                orgNameBox.IsReadOnly = false;
                orgNameValue.Visibility = Visibility.Hidden;
                orgNameBox.Visibility = Visibility.Visible;
                orgNameBox.IsReadOnly = false;

                userNameBox.Text = userName_default;
                userNameBox.GotFocus += TextBox_GotFocus;
                userNameBox.LostFocus += TextBox_LostFocus;
                userNameBox.IsReadOnly = false;
                userNameValue.Visibility = Visibility.Hidden;
                userNameBox.Visibility = Visibility.Visible;
                userNameBox.IsReadOnly = false;

                emailBox.Text = email_default;
                emailBox.GotFocus += TextBox_GotFocus;
                emailBox.LostFocus += TextBox_LostFocus;
                emailBox.IsReadOnly = false;
                emailValue.Visibility = Visibility.Hidden;
                emailBox.Visibility = Visibility.Visible;
                emailBox.IsReadOnly = false;

                licenseInfoValue.Text = strings.A_LicenseInvOrExpText_255;

                orgNameIcon.Visibility = userNameIcon.Visibility = emailIcon.Visibility = Visibility.Visible;
                requestButton.ButtonEnabled = true;
                // Runs once now, so that the request button and red borders start out matching the
                // placeholder-filled boxes.
                CheckInputFields();
            }
            else
            {
                // Key type R is handled by the final else, which hides all license details.
                if (appProductChecker.KeyType != KeyType.R)
                {
                    licenceStateGrayIcon.Visibility = licenceStateRedIcon.Visibility = licenceStateYellowIcon.Visibility = Visibility.Hidden;
                    licenceStateGreenIcon.Visibility = Visibility.Visible;
                    licenceStateValue.Content = strings.A_ValidLicense_255;

                    deviceIdValue.Text = appProductChecker.DeviceId_string;

                    customerIdValue.Text = appProductChecker.Key_CustomerId.ToString();
                    // The instance count is written both to the view model and directly to the
                    // text control.
                    viewModel.InstancesNumberValue = appProductChecker.Key_InstancesNumber.ToString();
                    InstancesNumberValue.Text = appProductChecker.Key_InstancesNumber.ToString();
                    customerIdLabel.Visibility = customerIdValue.Visibility = Visibility.Visible;
                    InstancesNumberLabel.Visibility = InstancesNumberValue.Visibility = Visibility.Visible;

                    // IN LICENSE SECTION
                    orgNameValue.Visibility = Visibility.Visible;
                    orgNameBox.Visibility = Visibility.Hidden;
                    orgNameBox.IsReadOnly = true;
                    if (viewModel.OrgName != null || viewModel.OrgName != "")
                    {
                        orgNameValue.Text = viewModel.OrgName;
                        orgNameIcon.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        orgNameIcon.Visibility = Visibility.Visible;
                    }

                    userNameValue.Visibility = Visibility.Visible;
                    userNameBox.Visibility = Visibility.Hidden;
                    userNameBox.IsReadOnly = true;
                    if (viewModel.UserName != null || viewModel.UserName != "")
                    {
                        userNameValue.Text = viewModel.UserName;
                        userNameIcon.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        userNameIcon.Visibility = Visibility.Visible;
                    }

                    emailValue.Visibility = Visibility.Visible;
                    emailBox.IsReadOnly = true;
                    emailBox.Visibility = Visibility.Hidden;
                    if (viewModel.Email != null || viewModel.Email != "")
                    {
                        emailValue.Text = viewModel.Email;
                        emailIcon.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        emailIcon.Visibility = Visibility.Visible;
                    }

                    // The expiration row below depends on the license type. Use shows the
                    // remaining uses, Time shows the expiration date, and Permanent hides the row.
                    expirationTypeValue.Text = appProductChecker.Key_LicType_string;
                    expirationTypeLabel.Visibility = expirationTypeValue.Visibility = Visibility.Visible;

                    // IN EXPIRATION SECTION
                    if (appProductChecker.Key_LicType == LicenseType.Use)
                    {
                        expirationLabel.Visibility = expirationValue.Visibility = Visibility.Visible;
                        expirationLabel.Content = strings.A_UsesLeft_255;
                        expirationValue.Text = appProductChecker.Key_RemainingUsages_string;
                    }
                    else if (appProductChecker.Key_LicType == LicenseType.Time)
                    {
                        expirationLabel.Visibility = expirationValue.Visibility = Visibility.Visible;
                        expirationLabel.Content = strings.A_ExpirationDate_255;
                        expirationValue.Text = appProductChecker.Key_ExpirationDate_string;
                    }
                    else if (appProductChecker.Key_LicType == LicenseType.Permanent)
                    {
                        expirationLabel.Visibility = expirationValue.Visibility = Visibility.Hidden;
                    }

                    licenseInfoValue.Text = appProductChecker.Key_Licenses_string; ;


                    // IN STATE SECTION
                    EzKey.EzKeyStatus keyCheckRes = appProductChecker.CheckProductLicense();

                    // Branch order matters. An Ok result is first tested with an Undefined
                    // instance status and shown as yellow checking, and only then falls through to
                    // green. TooManyInstances is green only when the instance status is Checked,
                    // and otherwise ends up in the red branch.
                    if (keyCheckRes == EzKey.EzKeyStatus.Ok && appProductChecker.InstancesNumberStatus == EzKey.InstancesNumberVerificationStatus.Undefined) // Indicates changes state, version should be bumped by 1 on export
                    {
                        licenceStateGrayIcon.Visibility = licenceStateRedIcon.Visibility = Visibility.Hidden;
                        licenceStateYellowIcon.Visibility = Visibility.Visible;
                        licenceStateGreenIcon.Visibility = Visibility.Hidden;
                        licenceStateValue.Content = strings.A_LicenseChecking_255;
                        requestButton.ButtonText = strings.A_RequestChanges_255;
                    }
                    else if (keyCheckRes == EzKey.EzKeyStatus.Ok || (keyCheckRes == EzKey.EzKeyStatus.TooManyInstances && appProductChecker.InstancesNumberStatus == EzKey.InstancesNumberVerificationStatus.Checked))
                    {
                        licenceStateGrayIcon.Visibility = licenceStateRedIcon.Visibility = licenceStateYellowIcon.Visibility = Visibility.Hidden;
                        licenceStateGreenIcon.Visibility = Visibility.Visible;
                        licenceStateValue.Content = strings.A_ValidLicense_255;
                        requestButton.ButtonText = strings.A_RequestChanges_255;
                    }
                    else if (keyCheckRes == EzKey.EzKeyStatus.TimeNearExpire || keyCheckRes == EzKey.EzKeyStatus.UseNearExpired)
                    {
                        // Near-expiry states keep the license usable but show a yellow warning,
                        // and they change the request button to a renewal request.
                        licenceStateGrayIcon.Visibility = licenceStateRedIcon.Visibility = Visibility.Hidden;
                        licenceStateYellowIcon.Visibility = Visibility.Visible;
                        licenceStateGreenIcon.Visibility = Visibility.Hidden;
                        licenceStateValue.Content = strings.A_ExpireWarning_255;
                        licenceStateValue.Foreground = Brushes.Yellow;
                        requestButton.ButtonText = strings.A_RenewRequest_255;
                    }
                    else
                    {
                        // Starts from a generic invalid-license message. The checks below replace
                        // the message or tint the related field for the statuses they recognize,
                        // and any other status keeps the generic text.
                        licenceStateGrayIcon.Visibility = Visibility.Hidden;
                        licenceStateRedIcon.Visibility = Visibility.Visible;
                        licenceStateYellowIcon.Visibility = licenceStateGreenIcon.Visibility = Visibility.Hidden;
                        licenceStateValue.Content = strings.A_InvalidLicense_255;
                        licenceStateValue.Foreground = Brushes.Red;
                        requestButton.ButtonText = strings.A_RenewRequest_255;

                        // Reached only when the instance status is not Checked, because the
                        // Checked case was already shown as valid above.
                        if (keyCheckRes == EzKey.EzKeyStatus.TooManyInstances && appProductChecker.InstancesNumberStatus != EzKey.InstancesNumberVerificationStatus.Checked)
                        {
                            licenceStateGrayIcon.Visibility = Visibility.Hidden;
                            licenceStateRedIcon.Visibility = Visibility.Visible;
                            licenceStateYellowIcon.Visibility = licenceStateGreenIcon.Visibility = Visibility.Hidden;
                            licenceStateValue.Content = strings.A_InstanceLimitReached_255;
                            licenceStateValue.Foreground = Brushes.Red;
                        }

                        // Both time-based and use-based expiry tint the expiration value red,
                        // whichever it currently shows.
                        if (keyCheckRes == EzKey.EzKeyStatus.TimeExpired || keyCheckRes == EzKey.EzKeyStatus.UseExpired)
                        {
                            licenceStateGrayIcon.Visibility = Visibility.Hidden;
                            licenceStateRedIcon.Visibility = Visibility.Visible;
                            licenceStateYellowIcon.Visibility = licenceStateGreenIcon.Visibility = Visibility.Hidden;
                            expirationValue.Foreground = Brushes.Red;
                            licenceStateValue.Content = strings.A_ExpiredLicense_255;
                            licenceStateValue.Foreground = Brushes.Red;
                        }

                        // A locked key tints the device id red.
                        if (keyCheckRes == EzKey.EzKeyStatus.Locked)
                        {
                            licenceStateGrayIcon.Visibility = Visibility.Hidden;
                            licenceStateRedIcon.Visibility = Visibility.Visible;
                            licenceStateYellowIcon.Visibility = licenceStateGreenIcon.Visibility = Visibility.Hidden;
                            deviceIdValue.Foreground = Brushes.Red;
                            licenceStateValue.Content = strings.A_LockedLicense_255;
                            licenceStateValue.Foreground = Brushes.Red;
                        }

                        // An invalid license keeps the generic message and tints only the license
                        // info red.
                        if (keyCheckRes == EzKey.EzKeyStatus.InvalidLicense)
                        {
                            licenceStateGrayIcon.Visibility = Visibility.Hidden;
                            licenceStateRedIcon.Visibility = Visibility.Visible;
                            licenceStateYellowIcon.Visibility = licenceStateGreenIcon.Visibility = Visibility.Hidden;
                            licenseInfoValue.Foreground = Brushes.Red;
                        }

                        if (keyCheckRes == EzKey.EzKeyStatus.EmptyKey)
                        {
                            licenceStateRedIcon.Visibility = Visibility.Visible;
                            licenceStateGrayIcon.Visibility = licenceStateYellowIcon.Visibility = licenceStateGreenIcon.Visibility = Visibility.Hidden;
                            licenceStateValue.Content = strings.A_Unregisted_255;
                            licenceStateValue.Foreground = Brushes.Red;
                            licenseInfoValue.Foreground = Brushes.Red;
                        }
                    }

                    // In this layout the identity values are read-only, so the missing-field icons
                    // are hidden and the request button stays enabled.
                    orgNameIcon.Visibility = userNameIcon.Visibility = emailIcon.Visibility = Visibility.Hidden;
                    requestButton.ButtonEnabled = true;
                }
                else
                {
                    // Every detail label and value is hidden, so only the device id and the
                    // ID-not-found text remain.
                    deviceIdValue.Text = appProductChecker.DeviceId_string;
                    customerIdLabel.Visibility = customerIdValue.Visibility = InstancesNumberLabel.Visibility = InstancesNumberValue.Visibility = orgNameLabel.Visibility = orgNameIcon.Visibility = orgNameBox.Visibility = orgNameValue.Visibility = userNameLabel.Visibility = userNameIcon.Visibility = userNameBox.Visibility = userNameValue.Visibility = emailLabel.Visibility = emailIcon.Visibility = emailBox.Visibility = emailValue.Visibility = expirationTypeLabel.Visibility = expirationTypeValue.Visibility = expirationLabel.Visibility = expirationIcon.Visibility = expirationValue.Visibility = Visibility.Hidden;
                    licenseInfoValue.Text = strings.A_IDNotFound_255;
                    licenceStateGrayIcon.Visibility = Visibility.Visible;
                    licenceStateRedIcon.Visibility = licenceStateYellowIcon.Visibility = licenceStateGreenIcon.Visibility = Visibility.Hidden;
                    licenseInfoValue.Foreground = Brushes.Red;
                }
            }
        }

        #region Button Events

        /// <summary>
        /// Opens a .v2c file, decrypts it into key data and passes it to the checker. On success it
        /// re-runs the key check, rebuilds the snapshot, refreshes the view and asks for a restart.
        /// </summary>
        private void ImportLicense_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
            dlg.InitialDirectory = Settings.CalvoMexC2VPath;
            dlg.DefaultExt = ".v2c";
            dlg.Filter = "License Update Files (.v2c)|*.v2c";

            // ShowDialog blocks, so the blur stays on this window only while the file dialog is
            // open.
            Effect = new BlurEffect();
            var result = dlg.ShowDialog();
            Effect = null;

            // ShowDialog returns a nullable bool, so a cancel (false) and a null result both end
            // here.
            if (result != true)
                return;

            // Open document 
            try
            {
                // Read, decrypt and import failures that throw are caught below, and the exception
                // message is shown with an empty title.
                string input = System.IO.File.ReadAllText(dlg.FileName);
                EzKeyData inputKeyData = EzKeyConverter.EncryptedString2KeyData(input);

                // A non-Ok update status stops the import before any state here changes, and its
                // enum name is shown as the error code.
                var keyStatus = appProductChecker.ImportKeyData(inputKeyData);
                if (keyStatus != EzKey.UpdateStatus.Ok)
                {
                    EZMDialogView.Show(strings.A_ImportError_255 + " " + strings.A_ErrorCode_255 + ": " + keyStatus.ToString(), strings.A_LicError_255, MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                // Re-checks the newly imported key so that the Key_ properties read next reflect
                // it rather than the previous key.
                appProductChecker.CheckKeyAtStart();
                LocalKeyData = CreateLocalKeyData(appProductChecker);

                // VIEWMODEL
                viewModel.OrgName = appProductChecker.Key_OrgName;
                viewModel.UserName = appProductChecker.Key_UserName;
                viewModel.Email = appProductChecker.Key_Email;
                UpdateUI();

                EZMDialogView.Show(strings.A_RestartRequest_255, strings.A_ImportHeader_255, MessageBoxButton.OK, MessageBoxImage.Information);
            }
            catch (Exception except) { EZMDialogView.Show(except.Message, "", MessageBoxButton.OK, MessageBoxImage.None); }
        }

        /// <summary>
        /// Copies the view model's organization, user and email into the key snapshot, then opens
        /// ChangeLicenseWindow modally with the checker and that snapshot.
        /// </summary>
        private void ExportRequestButton_Clicked(object sender, RoutedEventArgs e)
        {
            Console.WriteLine(appProductChecker.KeyType);

            /// NEW V2C SAVES, REQUIRE NON NULL FIELDS ///
            LocalKeyData.LicenseData.OrgName = viewModel.OrgName;
            // These writes change the shared LocalKeyData object itself, so the values stay in it
            // after the export window closes.
            LocalKeyData.LicenseData.UserName = viewModel.UserName;
            LocalKeyData.LicenseData.Email = viewModel.Email;

            // The blur wraps the modal call the same way as in ImportLicense_Click.
            var exportWindow = new ChangeLicenseWindow(appProductChecker, LocalKeyData);
            Effect = new BlurEffect();
            exportWindow.ShowDialog();
            Effect = null;
        }

        #endregion

        #region Toolbar Update

        /// <summary>
        /// The window closes before the callback runs, so the callback cannot depend on this window
        /// still being open.
        /// </summary>
        private void updateButton_ItemClick(object sender, RoutedEventArgs e)
        {
            this.Close();
            UpdateButtonAction?.Invoke();
        }

        private void noUpdateButton_ItemClick(object sender, RoutedEventArgs e)
        {
            // A null or empty location means the download center is not installed. In that case
            // the install window opens, owned by this window.
            var dlcLocation = DownloadCenterManagement.IsDLCInstalled();
            if(!string.IsNullOrEmpty(dlcLocation))
            {
                //DLC is already installed, check for running
                //IF RUNNING - BRING TO FRONT
                //OTHERWISE - START IT UP   
                if (DownloadCenterManagement.DownloadCenterIsRunning())
                {
                    DownloadCenterManagement.BringDLCForward();
                }
                else
                {
                    // Launches the download center with the current process passed along. A false
                    // result only shows a warning and does not retry.
                    bool result = DownloadCenterManagement.LaunchDownloadCenter(dlcLocation, Process.GetCurrentProcess());
                    if (!result)
                    {
                        EZMDialogView.Show(strings.A_DLCWarning_255, strings.A_DLCWarningHeader_255, MessageBoxButton.OK, MessageBoxImage.Warning);
                    }
                }
                
            }
            else
            {
                //If DLC is not installed, open the install window
                DownloadCenterDownloadWindow dlcInstallWindow = new DownloadCenterDownloadWindow();
                dlcInstallWindow.Owner = this;
                dlcInstallWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                dlcInstallWindow.ShowDialog();
            }
        }

        private void close_Click(object sender, RoutedEventArgs routedEventArgs)
        {
            this.Close();
        }

        /// <summary>
        /// Clears the placeholder on the first focus and then unsubscribes, so a later focus does
        /// not erase what the user typed.
        /// </summary>
        private void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            DevExpress.Xpf.Editors.TextEdit textBox = (DevExpress.Xpf.Editors.TextEdit)sender;

            textBox.Text = "";
            textBox.GotFocus -= TextBox_GotFocus;
        }

        /// <summary>
        /// If the box is left empty or holding only whitespace, the placeholder is put back and the
        /// focus handler is re-attached, so the next focus clears it again. Validation runs in
        /// either case.
        /// </summary>
        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            DevExpress.Xpf.Editors.TextEdit textBox = (DevExpress.Xpf.Editors.TextEdit)sender;

            if (textBox.Text.Trim().Equals(""))
            {
                // Matches on the control's XAML name. Renaming a box in XAML without updating
                // these cases would leave it blank instead of restoring its placeholder.
                switch (textBox.Name)
                {
                    case "orgNameBox":
                        textBox.Text = orgName_default;
                        break;
                    case "userNameBox":
                        textBox.Text = userName_default;
                        break;
                    case "emailBox":
                        textBox.Text = email_default;
                        break;
                    default:
                        break;
                }

                textBox.GotFocus += TextBox_GotFocus;
            }

            // Check if fields are empty
            CheckInputFields();
        }

        /// <summary>
        /// The request button is enabled only when none of the three boxes is empty or still
        /// holding its placeholder, and the email also matches IsValidEmail. Each box that fails
        /// its own test also gets a red border and a visible warning icon.
        /// </summary>
        private void CheckInputFields()
        {
            if (orgNameBox.Text.Equals("") || orgNameBox.Text.Equals(orgName_default)
                || userNameBox.Text.Equals("") || userNameBox.Text.Equals(userName_default)
                || emailBox.Text.Equals("") || emailBox.Text.Equals(email_default) || !IsValidEmail(emailBox.Text))
            {
                requestButton.ButtonEnabled = false;
            }
            else
            {
                requestButton.ButtonEnabled = true;
            }

            // Focus for organization name, person name, and email
            if (orgNameBox.Text.Equals("") || orgNameBox.Text.Equals(orgName_default))
            {
                // Each box is judged separately here, so several boxes can show red borders at the
                // same time.
                orgNameIcon.Visibility = Visibility.Visible;
                orgNameBox.BorderBrush = new SolidColorBrush(Colors.Red);
            }
            else
            {
                orgNameIcon.Visibility = Visibility.Hidden;
                orgNameBox.BorderBrush = new SolidColorBrush(Colors.DarkGray);
            }

            if (userNameBox.Text.Equals("") || userNameBox.Text.Equals(userName_default))
            {
                userNameIcon.Visibility = Visibility.Visible;
                userNameBox.BorderBrush = new SolidColorBrush(Colors.Red);
            }
            else
            {
                userNameIcon.Visibility = Visibility.Hidden;
                userNameBox.BorderBrush = new SolidColorBrush(Colors.DarkGray);
            }

            // The email box is flagged for a malformed address as well as for being empty or
            // showing its placeholder.
            if (emailBox.Text.Equals("") || emailBox.Text.Equals(email_default) || !IsValidEmail(emailBox.Text))
            {
                emailIcon.Visibility = Visibility.Visible;
                emailBox.BorderBrush = new SolidColorBrush(Colors.Red);
            }
            else
            {
                emailIcon.Visibility = Visibility.Hidden;
                emailBox.BorderBrush = new SolidColorBrush(Colors.DarkGray);
            }
        }
        public static bool IsValidEmail(string strIn)
        {
            return Regex.IsMatch(strIn, @"^(?(\"")(\""[^\""]+?\""@)|(([0-9a-zA-Z]((\.(?!\.))|[-!#\$%&'\*\+/=\?\^`\{\}\|~\w])*)(?<=[0-9a-zA-Z])@))(?(\[)(\[(\d{1,3}\.){3}\d{1,3}\])|(([0-9a-zA-Z][-\w]*[0-9a-zA-Z]\.)+[a-zA-Z]{2,6}))$");
        }

        #endregion
        /// <summary>
        /// Validation runs on each text change, not only when focus is lost, so the button state
        /// follows typing.
        /// </summary>
        private void TextBox_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            CheckInputFields();
        }

        /// <summary>
        /// Opens the key content window modally, passing the checker's application start time.
        /// </summary>
        private void MetrologyLogo_Clicked(object sender, MouseButtonEventArgs e)
        {
            var keyContentWindow = new KeyContentWindow(appProductChecker.AppStartTime);
            keyContentWindow.ShowDialog();
        }

        /// <summary>
        /// Two overloads take different event-argument types. Each re-runs the same validation,
        /// whichever edit-value event is wired to it.
        /// </summary>
        private void orgNameBox_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            CheckInputFields();
        }

        private void orgNameBox_EditValueChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            CheckInputFields();
        }
    }
}
