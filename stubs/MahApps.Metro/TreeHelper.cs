// Stands in for MahApps.Metro TreeHelper: finds a parent or a named child by walking the WPF element trees.
using System.Windows;
using System.Windows.Media;

namespace MahApps.Metro.Controls
{
    public static class TreeHelper
    {
        // The nearest parent of type T, or null.
        public static T TryFindParent<T>(this DependencyObject child) where T : DependencyObject
        {
            DependencyObject parent = GetParentObject(child);
            while (parent != null && !(parent is T))
                parent = GetParentObject(parent);
            return (T)parent;
        }

        // The first child of type T below parent in the visual tree with the given name (any name when it is empty), or null.
        public static T FindChild<T>(this DependencyObject parent, string childName) where T : DependencyObject
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                if (child is T found && (string.IsNullOrEmpty(childName) || (child as FrameworkElement)?.Name == childName))
                    return found;
                T below = FindChild<T>(child, childName);
                if (below != null)
                    return below;
            }
            return null;
        }

        // The visual parent, or the logical parent of an element outside the visual tree.
        private static DependencyObject GetParentObject(DependencyObject child)
        {
            if (child is ContentElement contentElement)
                return ContentOperations.GetParent(contentElement) ?? (contentElement as FrameworkContentElement)?.Parent;
            return (child is Visual ? VisualTreeHelper.GetParent(child) : null) ?? (child as FrameworkElement)?.Parent;
        }
    }
}
