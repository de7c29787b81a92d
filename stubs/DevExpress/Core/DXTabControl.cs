// Stands in for DevExpress DXTabControl and DXTabItem: a WPF TabControl whose SelectionChanged tells the old and new tab.
using System.Windows.Controls;

namespace DevExpress.Xpf.Core
{
    public delegate void TabControlSelectionChangedEventHandler(object sender, TabControlSelectionChangedEventArgs e);

    /// <summary>
    /// Unlike DevExpress's arguments, these carry no OldSelectedIndex, only the new index and the
    /// old and new items.
    /// </summary>
    public class TabControlSelectionChangedEventArgs : System.EventArgs
    {
        public TabControlSelectionChangedEventArgs(int newSelectedIndex, object oldSelectedItem, object newSelectedItem)
        {
            NewSelectedIndex = newSelectedIndex;
            OldSelectedItem = oldSelectedItem;
            NewSelectedItem = newSelectedItem;
        }

        public int NewSelectedIndex { get; }

        public object OldSelectedItem { get; }

        public object NewSelectedItem { get; }
    }

    public class DXTabControl : TabControl
    {
        public new event TabControlSelectionChangedEventHandler SelectionChanged;

        // The tab item shown; setting it selects that tab.
        public DXTabItem SelectedContainer
        {
            get => ItemContainerGenerator.ContainerFromItem(SelectedItem) as DXTabItem;
            set => SelectedItem = ItemContainerGenerator.ItemFromContainer(value);
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            object oldItem = e.RemovedItems.Count > 0 ? e.RemovedItems[0] : null;
            SelectionChanged?.Invoke(this, new TabControlSelectionChangedEventArgs(SelectedIndex, oldItem, SelectedItem));
        }
    }

    public class DXTabItem : TabItem
    {
    }
}
