/*
 * Collects an organisation name, a user name and an email for a license key, checks them as they
 * change, and saves the key data as a .c2v request file. The constructor loads the three editors
 * from the given key data. Every edit, focus loss or property change reruns CheckInputFields,
 * which enables export only when each field is non-empty, differs from its placeholder, and the
 * email matches the pattern. On export, the entered values are written into the key data's
 * LicenseData before it is serialized, and the window closes only after the file is written.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;
using Microsoft.Win32;
using CalvoMex.Data;
using CalvoMex.DRM;
using System.ComponentModel;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using System.Windows.Media;
using CalvoMex.UI.Controls;

namespace CalvoMex.UI.Windows
{
    /// <summary>
    /// Interaction logic for ChangeLicenseWindow.xaml
    /// </summary>
    public partial class ChangeLicenseWindow : ThemedWindow
    {
        /// <summary>
        /// Supplies the device id that goes into the suggested request file name.
        /// </summary>
        ProductChecker AppProductChecker;

        public void OnUpdate() { }
        private EzKeyData _localKeyData;
        public EzKeyData LocalKeyData
        {
            get { return _localKeyData; }
            set { _localKeyData = value; }
        }

        /// <summary>
        /// Placeholder texts: a field holding its placeholder counts as empty, and LostFocus puts
        /// the placeholder back into a blanked field.
        /// </summary>
        private string orgName_default { get => Properties.strings.A_CompanyNameEmpty_255; }
        public string CopanyName = "";
        string userName_default = Properties.strings.A_UserNameEmpty_255;
        string email_default = Properties.strings.A_EmailEmpty_255;
        public ChangeLicenseWindow(ProductChecker _appProductChecker, EzKeyData _keyData)
        {
            InitializeComponent();
            this.AppProductChecker = _appProductChecker;
            this.LocalKeyData = _keyData;
            this.orgNameBox.Text = this.LocalKeyData.LicenseData.OrgName;
            this.userNameBox.Text = this.LocalKeyData.LicenseData.UserName;
            this.emailBox.Text = this.LocalKeyData.LicenseData.Email;
            this.UpdateUI();
        }

        private void UpdateUI()
        {
            // The button starts disabled, and the check that follows enables it only if all three
            // fields pass.
            requestButton.IsEnabled = false;
            this.CheckInputFields();
        }


        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            this.CheckInputFields();

        }

        private void ExportRequestButton(object sender, RoutedEventArgs e)
        {
            // The window stays blurred while the modal save dialog is open and is unblurred when
            // the dialog returns, whether or not a file was chosen.
            this.Effect = new BlurEffect();
            // Builds a UTC stamp shaped yyyyMMdd_HHmm with two-digit padding, so month 3 becomes
            // 03 and minute 7 becomes 07.
            String timestamp = DateTime.UtcNow.Year.ToString() + DateTime.UtcNow.Month.ToString("00") + DateTime.UtcNow.Day.ToString("00") 
                + "_" + DateTime.UtcNow.Hour.ToString("00") + DateTime.UtcNow.Minute.ToString("00");
            SaveFileDialog dialog = new SaveFileDialog()
            {
                FileName = "EZLID_" +  AppProductChecker.DeviceId_string + "_" + timestamp + "_Request",
                DefaultExt = "c2v",
                InitialDirectory = Settings.CalvoMexC2VPath,
                Filter = "License Information File (.c2v)|*.c2v",
            };

            var res = dialog.ShowDialog();
            this.Effect = null;
            if (res != true)
                return;

            // The edited text replaces the license data only after a file is chosen; cancelling
            // the dialog leaves the data as it was.
            this.LocalKeyData.LicenseData.OrgName = this.orgNameBox.Text;
            this.LocalKeyData.LicenseData.UserName = this.userNameBox.Text;
            this.LocalKeyData.LicenseData.Email = this.emailBox.Text;
            string c2vData = EzKey.ExportKeyData(this.LocalKeyData);
            // If the write throws, the failure dialog appears and the window stays open for
            // another try. On success, the window closes before the confirmation appears.
            try
            {
                File.WriteAllText(dialog.FileName, c2vData);
                this.Close();
                EZMDialogView.Show(Properties.strings.A_SaveGood_255, Properties.strings.A_SaveGoodHeader_255, MessageBoxButton.OK, MessageBoxImage.Information);
            }
            catch
            {
                EZMDialogView.Show(Properties.strings.A_SaveBad_255, Properties.strings.A_SaveBadHeader_255, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            TextEdit text_box = (TextEdit)sender;
            // Text containing the word Enter is treated as a placeholder and cleared, and any
            // other text is selected. The handler then detaches itself so later focus keeps typed
            // text; LostFocus reattaches it when the field is left blank.
            if (text_box.Text.Contains("Enter"))
            {
                text_box.Text = "";
            }
            text_box.SelectAll();
            text_box.GotFocus -= TextBox_GotFocus;
        }

        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            TextEdit text_box = (TextEdit)sender;
            // Whitespace-only text counts as blank. The placeholder is chosen by the control's
            // XAML name, and a control with any other name keeps its text.
            if (text_box.Text.Trim().Equals(""))
            {
                switch (text_box.Name)
                {
                    case "orgNameBox":
                        text_box.Text = this.orgName_default;
                        break;
                    case "userNameBox":
                        text_box.Text = this.userName_default;
                        break;
                    case "emailBox":
                        text_box.Text = this.email_default;
                        break;
                }
                text_box.GotFocus += TextBox_GotFocus;
            }

            this.CheckInputFields();
        }

        private void OnC2VDataChanged(object sender, PropertyChangedEventArgs _eventArgs)
        {
            this.CheckInputFields();
        }

        private void CheckInputFields()
        {
            // Example: a valid organisation and user name with the email a@b still disable export,
            // because IsValidEmail needs a dotted domain.
            if (this.orgNameBox.Text.Equals("") || this.orgNameBox.Text.Equals(this.orgName_default) ||
       this.userNameBox.Text.Equals("") || this.userNameBox.Text.Equals(this.userName_default) ||
       this.emailBox.Text.Equals("") || this.emailBox.Text.Equals(this.email_default) || !IsValidEmail(emailBox.Text))
            {
                this.requestButton.IsEnabled = false;
                this.OnUpdate();
            }
            else
            {
                this.requestButton.IsEnabled = true;
            }

            // Each field also gets its own marker: a visible icon and a red border when it fails,
            // or a hidden icon and a dark gray border otherwise.
            if (this.orgNameBox.Text.Equals("") || this.orgNameBox.Text.Equals(this.orgName_default))
            {
                this.orgNameIcon.Visibility = System.Windows.Visibility.Visible;
                this.orgNameBox.BorderBrush = new SolidColorBrush(Colors.Red);
            }
            else
            {
                this.orgNameIcon.Visibility = System.Windows.Visibility.Hidden;
                this.orgNameBox.BorderBrush = new SolidColorBrush(Colors.DarkGray);
            }
            if (this.userNameBox.Text.Equals("") || this.userNameBox.Text.Equals(this.userName_default))
            {
                this.userNameIcon.Visibility = System.Windows.Visibility.Visible;
                this.userNameBox.BorderBrush = new SolidColorBrush(Colors.Red);
            }
            else
            {
                this.userNameIcon.Visibility = System.Windows.Visibility.Hidden;
                this.userNameBox.BorderBrush = new SolidColorBrush(Colors.DarkGray);
            }
            if (this.emailBox.Text.Equals("") || this.emailBox.Text.Equals(this.email_default) || !IsValidEmail(emailBox.Text))
            {
                this.emailIcon.Visibility = System.Windows.Visibility.Visible;
                this.emailBox.BorderBrush = new SolidColorBrush(Colors.Red);
            }
            else
            {
                this.emailIcon.Visibility = System.Windows.Visibility.Hidden;
                this.emailBox.BorderBrush = new SolidColorBrush(Colors.DarkGray);
            }
        }

        public static bool IsValidEmail(string strIn)
        {
            return Regex.IsMatch(strIn, @"^(?("")(""[^""]+?""@)|(([0-9a-zA-Z]((\.(?!\.))|[-!#\$%&'\*\+/=\?\^`\{\}\|~\w])*)(?<=[0-9a-zA-Z])@))(?(\[)(\[(\d{1,3}\.){3}\d{1,3}\])|(([0-9a-zA-Z][-\w]*[0-9a-zA-Z]\.)+[a-zA-Z]{2,6}))$");
        }

        private void TextEdit_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            CheckInputFields();
        }

        private void EZMDefaultButtonV2_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }

    class ChangeLicenseEventArgs
    {

    }
}
