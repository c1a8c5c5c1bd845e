using System.Globalization;
using System.Windows;

namespace ConverterSizePlus
{
    /// <summary>
    /// App.xaml の相互作用ロジック
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// 表示言語（ja, zh, en）。起動引数 /l= で指定し、無ければ UI カルチャの2文字名
        /// </summary>
        public static string Language { get; private set; } = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;

        /// <summary>
        /// 動作モード（C: コンバータツール, T: 2軸ツール）。起動引数 /m= で指定し、無ければ "C"
        /// </summary>
        public static string Mode { get; private set; } = "C";

        protected override void OnStartup(StartupEventArgs e)
        {
            foreach (string arg in e.Args)
            {
                if (arg.StartsWith("/l="))
                {
                    Language = arg.Substring(3);
                }
                else if (arg.StartsWith("/m="))
                {
                    Mode = arg.Substring(3);
                }
            }
            base.OnStartup(e);
        }
    }
}
