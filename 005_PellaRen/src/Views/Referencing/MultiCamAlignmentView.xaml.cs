/*
 * Code-behind for a user control that only loads its XAML layout.
 */
using System.Windows.Controls;

namespace PellaRen.Views.Referencing
{
    public partial class MultiCamAlignmentView : UserControl
    {
        public MultiCamAlignmentView()
        {
            this.InitializeComponent();
        }
    }
}
