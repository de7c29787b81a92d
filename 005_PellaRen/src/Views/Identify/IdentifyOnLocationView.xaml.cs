/*
 * Connects the tracked-object name list and the list of common names to the view model through
 * drag-and-drop, double-click, in-place text editing and keyboard navigation. Each change uses the
 * same steps: set ExchangeTarget or RenameText on the target row's view model, run the matching
 * command, clear the field, then refresh the common names. The drag-over handlers follow the same
 * steps but only call CanExecute, and the result decides whether a drop is allowed. A drag starts
 * only after a mouse press has been recorded in _observedPress.
 */
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

using MahApps.Metro.Controls;

using PellaRen.Common.ViewModels.IdentifyView;


namespace PellaRen.Views.Identify
{
    public partial class IdentifyOnLocationView : UserControl
    {
        /// <summary>
        /// Returns null when DataContext is not an IdentifyOnLocationViewModel; most handlers below
        /// call ViewModel without a null check, so they assume it is set.
        /// </summary>
        public IdentifyOnLocationViewModel ViewModel
        {
            get => DataContext as IdentifyOnLocationViewModel;
            set => DataContext = value;
        }

        public IdentifyOnLocationView()
        {
            InitializeComponent();
        }


        private void TrackedObjectNameDragSource_MouseMove(object sender, MouseEventArgs e)
        {
            var source = (FrameworkElement)sender;
            var trackedObject = (TrackedObjectViewModel)source.DataContext;
            // A drag needs both a held left button and a press recorded by a MouseDown handler, so
            // holding the button while moving in from elsewhere starts nothing once
            // TrackedObjectNameDragSource_MouseEnter has cleared the flag.
            if (e.LeftButton == MouseButtonState.Pressed && _observedPress)
            {
                // DoDragDrop blocks until the drop ends; the payload is the row's view model,
                // which the drop handlers read back by type.
                DragDrop.DoDragDrop(source, trackedObject, DragDropEffects.Move);
            }
        }
        private void CommonTrackedObjectNameTextBox_MouseMove(object sender, MouseEventArgs e)
        {
            var source = (FrameworkElement)sender;
            var commonTrackedObject = (CommonTrackedObjectNamesViewModel)source.DataContext;
            if (e.LeftButton == MouseButtonState.Pressed && _observedPress)
            {
                DragDrop.DoDragDrop(source, commonTrackedObject, DragDropEffects.Move);
            }
        }

        private void TrackedObjectNameGrid_PreviewDrop(object sender, DragEventArgs e)
        {
            var source = (FrameworkElement)sender;
            var trackedObject = (TrackedObjectViewModel)source.DataContext;
            // PreviewDragOver sets Move only when the command reports it can run, so this check
            // turns away drops it rejected.
            if (e.Effects == DragDropEffects.Move && e.Data.GetDataPresent(typeof(TrackedObjectViewModel)))
            {
                try
                {
                    var dragged = (TrackedObjectViewModel)e.Data.GetData(typeof(TrackedObjectViewModel));
                    // ExchangeTarget only serves as the command's argument; the finally clears it
                    // even if Execute throws, so a later CanExecute does not see an old target.
                    trackedObject.ExchangeTarget = dragged;
                    trackedObject.ExchangeCommand.Execute(null);
                }
                finally
                {
                    trackedObject.ExchangeTarget = null;
                    ViewModel.RefreshCommonTrackedObjectNames();
                }
                e.Handled = true;
            }
            else if (e.Effects == DragDropEffects.Move && e.Data.GetDataPresent(typeof(CommonTrackedObjectNamesViewModel)))
            {
                var dragged = (CommonTrackedObjectNamesViewModel)e.Data.GetData(typeof(CommonTrackedObjectNamesViewModel));
                try
                {
                    // RenameText works the same way for RenameCommand, and it is cleared in the
                    // finally.
                    trackedObject.RenameText = dragged.Name;
                    trackedObject.RenameCommand.Execute(null);
                }
                finally
                {
                    trackedObject.RenameText = null;
                    ViewModel.RefreshCommonTrackedObjectNames();
                }
                e.Handled = true;
            }
        }
        /// <summary>
        /// Mirrors PreviewDrop but only calls CanExecute, so the drag cursor shows whether a drop
        /// would succeed.
        /// </summary>
        private void TrackedObjectNameGrid_PreviewDragOver(object sender, DragEventArgs e)
        {
            var source = (FrameworkElement)sender;
            var trackedObject = (TrackedObjectViewModel)source.DataContext;
            if (e.Data.GetDataPresent(typeof(TrackedObjectViewModel)))
            {
                var dragged = (TrackedObjectViewModel)e.Data.GetData(typeof(TrackedObjectViewModel));
                bool executionResult = false;
                try
                {
                    trackedObject.ExchangeTarget = dragged;
                    executionResult = trackedObject.ExchangeCommand.CanExecute(null);
                }
                finally
                {
                    trackedObject.ExchangeTarget = null;
                    ViewModel.RefreshCommonTrackedObjectNames();
                }
                // Dragging a row over itself always shows Move, whatever CanExecute returned.
                if (ReferenceEquals(dragged, trackedObject))
                {
                    e.Effects = DragDropEffects.Move;
                }
                else
                {
                    e.Effects = executionResult ? DragDropEffects.Move : DragDropEffects.None;
                }
                e.Handled = true;
            }
            // This is a separate check, not an else, so a payload holding both types gets the
            // effect of this branch.
            if (e.Data.GetDataPresent(typeof(CommonTrackedObjectNamesViewModel)))
            {
                var dragged = (CommonTrackedObjectNamesViewModel)e.Data.GetData(typeof(CommonTrackedObjectNamesViewModel));
                bool executionResult = false;
                try
                {
                    trackedObject.RenameText = dragged.Name;
                    executionResult = trackedObject.RenameCommand.CanExecute(null);
                }
                finally
                {
                    trackedObject.RenameText = null;
                    ViewModel.RefreshCommonTrackedObjectNames();
                }
                e.Effects = executionResult ? DragDropEffects.Move : DragDropEffects.None;
                e.Handled = true;
            }
        }


        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var value = e.NewValue;
            // NewValue is a boxed bool; the lists are refreshed only when the control becomes
            // visible, not when it is hidden.
            if (value is bool && ((bool)value))
            {
                ViewModel?.RefreshTrackedObjects();
                ViewModel?.RefreshCommonTrackedObjectNames();
            }
        }
        private void UserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Only the tracked objects are reloaded here; the common names wait for the next
            // visibility change or edit.
            ViewModel?.RefreshTrackedObjects();
        }

        private void TrackedObjectNameTextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            var source = (TextBox)sender;
            var trackedObj = (TrackedObjectViewModel)source.DataContext;
            // Focusing a name box selects its row, which Enter, Up and Down navigation and
            // double-click renaming depend on.
            TrackedObjectsListBox.SelectedItem = trackedObj;
        }
        private void TrackedObjectNameTextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            var source = (TextBox)sender;
            var trackedObject = (TrackedObjectViewModel)source.DataContext;
            // Clearing the selection and trimming with SetCurrentValue keeps the binding, so "
            // Foo " is compared as "Foo".
            source.Select(0, 0);
            source.SetCurrentValue(TextBox.TextProperty, source.Text?.Trim());

            var enteredText = source.Text;
            try
            {
                // An unchanged name does nothing, but the finally still refreshes the common
                // names.
                if (enteredText.Equals(trackedObject.Name))
                {
                    return;
                }
                if (string.IsNullOrEmpty(enteredText))
                {
                    // An empty entry resets the object, and UpdateTarget reloads the box from the
                    // binding so it shows the name after the reset.
                    trackedObject.ResetCommand.Execute(null);
                    // Force reload
                    source.GetBindingExpression(TextBox.TextProperty)?.UpdateTarget();
                    return;
                }

                var trackedObjectNames = Common.Models.TrackedObjectName.Enumerate();
                // A name that already exists causes an exchange with the row holding it, or with a
                // new view model if no row does; any other name is a plain rename.
                if (trackedObjectNames.Contains(enteredText))
                {
                    var otherVM = ViewModel.TrackedObjects.FirstOrDefault(to => to.Name == enteredText) ?? new TrackedObjectViewModel(enteredText);
                    trackedObject.ExchangeTarget = otherVM;
                    trackedObject.ExchangeCommand.Execute(null);
                    trackedObject.ExchangeTarget = null;
                }
                else
                {
                    trackedObject.RenameText = enteredText;
                    trackedObject.RenameCommand.Execute(null);
                    trackedObject.RenameText = null;
                }
            }
            finally
            {
                ViewModel.RefreshCommonTrackedObjectNames();
            }
        }
        private void TrackedObjectNameTextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Enter moves to the same-named box in the next row (Shift+Enter to the previous row)
            // and selects its text; Up and Down do the same but keep the caret column.
            var source = (TextBox)sender;

            switch (e.Key)
            {
                case Key.Return:
                    var dir = FocusNavigationDirection.Down;
                    // Reverse on Shift held
                    if (e.KeyboardDevice.Modifiers.HasFlag(ModifierKeys.Shift))
                    {
                        dir = FocusNavigationDirection.Up;
                    }
                    if (source.PredictFocus(dir) is UIElement element)
                    {
                        var tb = element as TextBox;
                        // PredictFocus can return the row's container instead of the box, so the
                        // box is searched for by the source's Name.
                        if (tb == null || tb.Name != source.Name)
                        {
                            // Search for focus target inside UIElement
                            tb = element.FindChild<TextBox>(source.Name);
                        }
                        if (tb != null)
                        {
                            tb.SelectAll();
                            element = tb;
                        }
                        element.Focus();
                        e.Handled = true;
                    }
                    else
                    {
                        // If nothing is predicted, focus moves to the next element and the key is
                        // not marked handled.
                        source.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                    }
                    break;
                case Key.Up:
                case Key.Down:
                    var vdir = e.Key == Key.Up ? FocusNavigationDirection.Up : FocusNavigationDirection.Down;
                    if (source.PredictFocus(vdir) is UIElement velement)
                    {
                        var tb = velement as TextBox;
                        if (tb == null || tb.Name != source.Name)
                        {
                            // Search for focus target inside UIElement
                            tb = velement.FindChild<TextBox>(source.Name);
                        }
                        if (tb != null)
                        {
                            // Copying CaretIndex keeps the caret in the same column in the new
                            // row.
                            tb.CaretIndex = source.CaretIndex;
                            velement = tb;
                        }
                        velement.Focus();
                        e.Handled = true;
                    }
                    break;
            }
        }

        /// <summary>
        /// Set by the MouseDown handlers and cleared when the pointer enters a drag source; the
        /// MouseMove handlers read it.
        /// </summary>
        private bool _observedPress;
        private void CommonTrackedObjectName_MouseDown(object sender, MouseButtonEventArgs e)
        {
            _observedPress = true;
            // A double-click renames the currently selected tracked object to this common name;
            // nothing happens if no object is selected.
            if (e.ClickCount == 2)
            {
                var source = (FrameworkElement)sender;
                var commonTrackedObject = (CommonTrackedObjectNamesViewModel)source.DataContext;
                var trackedObject = ViewModel.SelectedTrackedObject;
                if (trackedObject == null || commonTrackedObject == null) return;
                trackedObject.RenameText = commonTrackedObject.Name;
                trackedObject.RenameCommand.Execute(null);
                trackedObject.RenameText = null;
                ViewModel.RefreshCommonTrackedObjectNames();
            }
        }
        private void TrackedObjectNameDragSource_MouseEnter(object sender, MouseEventArgs e)
        {
            _observedPress = false;
        }
        private void CommonTrackedObjectsGrid_DragOver(object sender, DragEventArgs e)
        {
            var source = (CommonTrackedObjectNamesViewModel)e.Data.GetData(typeof(CommonTrackedObjectNamesViewModel));
            var grid = (Grid)sender;
            var target = (CommonTrackedObjectNamesViewModel)grid.DataContext;
            // A common-name entry only accepts itself, so a drag that starts there shows None over
            // every other entry; a payload without this type gives null and also shows None.
            if (ReferenceEquals(source, target))
            {
                e.Effects = DragDropEffects.Move;
            }
            else
            {
                e.Effects = DragDropEffects.None;
            }
            e.Handled = true;
        }
        private void TrackedObjectNameDragSource_MouseDown(object sender, MouseButtonEventArgs e)
        {
            _observedPress = true;
        }
    }
}
