/*
 * Attached boolean "Close" property that closes a window when a binding sets it to true. The
 * change handler uses the target if it is a Window, or else the window that contains it. It closes
 * only when the new value is true. Because WPF raises the handler only on an actual change,
 * setting false does nothing.
 */
using System.Windows;
using System.Windows.Threading;

namespace ConverterSizePlus.ViewModels
{
    public class CloseWindowAttachedBehavior
    {
        public static readonly DependencyProperty CloseProperty =
            DependencyProperty.RegisterAttached("Close", typeof(bool), typeof(CloseWindowAttachedBehavior), new PropertyMetadata(false, OnCloseChanged));

        public static bool GetClose(DependencyObject obj)
        {
            return (bool)obj.GetValue(CloseProperty);
        }

        public static void SetClose(DependencyObject obj, bool value)
        {
            obj.SetValue(CloseProperty, value);
        }

        private static void OnCloseChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var win = d as Window;
            if (win == null)
                win = Window.GetWindow(d);

            if (GetClose(d))
                win.Close();
        }
    }
}
