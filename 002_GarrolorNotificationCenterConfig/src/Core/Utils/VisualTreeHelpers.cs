/*
 * Walks up the visual tree from an element to the nearest ancestor whose DataContext is a T, and
 * returns that context. The element's own DataContext is skipped. Reaching the root, or a parent
 * that is not a FrameworkElement, returns null.
 */
using System.Windows;
using System.Windows.Media;

namespace Garrolor.NotificationCenter.Config.Core.Utils
{
    public class VisualTreeHelpers
    {
        public static T FindParentViewModel<T>( DependencyObject i_Sender)
            where T : class
        {
            if (i_Sender == null)
            {
                return default(T);
            }

            var parent = VisualTreeHelper.GetParent(i_Sender) as FrameworkElement;
            if (parent != null && parent.DataContext is T)
            {
                return parent.DataContext as T;
            }
            else
            {
                return FindParentViewModel<T>(parent);
            }
        }
    }
}
