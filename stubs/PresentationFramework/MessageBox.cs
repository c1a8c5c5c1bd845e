// Stand-in for WPF's PresentationFramework assembly, used only to run ClassLibCalcData under Mono,
// which has no WPF. It is not WPF: it holds just the one member that ClassLibCalcData calls, and it
// writes the message to standard error instead of showing a window.

namespace System.Windows
{
    public enum MessageBoxResult
    {
        None = 0,
        OK = 1
    }

    public static class MessageBox
    {
        public static MessageBoxResult Show(string messageBoxText, string caption)
        {
            Console.Error.WriteLine(caption + ": " + messageBoxText);
            return MessageBoxResult.OK;
        }
    }
}
