using System.Configuration;

namespace BlowserStartup.ConfigManage
{
    /// <summary>
    /// Appの設定を管理するクラス
    /// </summary>
    public class AppConfigManage
    {
        /// <summary>
        /// Appの設定を管理する為のインスタンス
        /// </summary>
        private static AppConfigManage _appConfigManager = new AppConfigManage();

        /// <summary>
        /// コンストラクタ
        /// </summary>
        private AppConfigManage() { }

        /// <summary>
        /// Appの設定を管理する為のインスタンスを取得。
        /// </summary>
        public static AppConfigManage GetInstance()
        {
            // A single instance is created when the type loads. Every call returns that same
            // object.
            return _appConfigManager;
        }

        /// <summary>
        /// ログのレベルを取得、設定する。
        /// </summary>
        public string LogLevel
        {
            get
            {
                // A missing LogLevel key yields an empty string, so callers never receive null.
                return ConfigurationManager.AppSettings["LogLevel"] ?? "";
            }

            set
            {
                // AppSettings is read-only, so the value is written to the exe's config file and
                // the section is reloaded.
                Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                config.AppSettings.Settings.Remove("LogLevel");
                config.AppSettings.Settings.Add("LogLevel", value);
                config.Save(ConfigurationSaveMode.Modified);
                ConfigurationManager.RefreshSection("appSettings");
            }
        }
    }
}
