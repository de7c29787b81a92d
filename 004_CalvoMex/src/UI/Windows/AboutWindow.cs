using DevExpress.Xpf.Core;
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;

namespace CalvoMex.UI.Windows
{
    /// <summary>
    /// Interaction logic for AboutWindow.xaml
    /// </summary>
    public partial class AboutWindow : DXWindow
    {
        private string AssemblyDescription
        {
            get
            {
                object[] attributes = Assembly.GetEntryAssembly().GetCustomAttributes(typeof(AssemblyDescriptionAttribute), false);
                // An assembly built without this attribute gives an empty string, so the text
                // block stays blank instead of failing.
                if (attributes.Length == 0)
                {
                    return "";
                }
                return ((AssemblyDescriptionAttribute)attributes[0]).Description;
            }
        }
        private string AssemblyCopyright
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
        private string AssemblyCompany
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
        private string AssemblyVersion
        {
            get
            {
                return Assembly.GetEntryAssembly().GetName().Version.ToString();
            }
        }

        private string AssemblyName
        {
            get
            {
                return Assembly.GetEntryAssembly().GetName().Name;
            }
        }

        public AboutWindow(string engineVersion = null)
        {
            InitializeComponent();

            this.Title = "About " + AssemblyName;
            copyrightText.Text = AssemblyCopyright;
            companyText.Text = AssemblyCompany;
            uiVersionText.Text = "Version: " + AssemblyVersion;
            // A null engine version blanks the whole line, including its label, instead of showing
            // the prefix with nothing after it.
            engineVersionText.Text = engineVersion == null ? "" : "Engine Version: " + engineVersion;
            descriptionText.Text = AssemblyDescription;

        }
    }
}
