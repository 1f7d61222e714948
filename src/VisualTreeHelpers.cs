/*
 * Finds the first element of a requested type in a WPF visual tree, checking each child before its
 * subtree and that subtree before later siblings.
 */
using System.Windows;
using System.Windows.Media;

namespace Meltazo
{
    public static class VisualTreeHelpers
    {
        /// <summary>
        /// First visual descendant of type T (depth first), or null.
        /// </summary>
        public static T FindChild<T>(DependencyObject parent) where T : DependencyObject
        {
            // Only descendants are tested, never parent itself, so a parent with no visual
            // children gives null.
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                T found = (child as T) ?? FindChild<T>(child);
                if (found != null)
                    return found;
            }
            return null;
        }
    }
}
