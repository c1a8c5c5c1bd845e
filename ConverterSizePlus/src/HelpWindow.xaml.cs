/*
 * Shows a PDF, passed in as a stream, in a single-page viewer. While this window is open it stands
 * in as the application's main window, and closing it hands that role back to the window that held
 * it before.
 */
namespace ConverterSizePlus
{
    using System.Windows;

    /// <summary>
    /// ヘルプウインドウ
    /// </summary>
    public partial class HelpWindow : Window
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public HelpWindow(System.IO.Stream pdfstream)
        {
            ////表示オーナー退避
            _Owner = Application.Current.MainWindow;
            // The previous main window is saved just above so that Window_Closing can restore it.
            Application.Current.MainWindow = this;

            ////初始化组件
            InitializeComponent();
            // This must come after InitializeComponent, which creates PdfViewer.
            PdfViewer.LoadDocument(pdfstream, null);
            PdfViewer.ViewMode = C1.WPF.PdfViewer.ViewMode.SinglePage;
            PdfViewer.AutoContentRotation = true;
            
        }

        #region イベント関係
        /// <summary>
        /// Window_Closing時イベント
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            ////表示オーナー戻し
            Application.Current.MainWindow = _Owner;
        }
        #endregion

        #region 変数
        /// <summary>
        /// 表示オーナー
        /// </summary>
        private System.Windows.Window _Owner;
        #endregion
    }
}
