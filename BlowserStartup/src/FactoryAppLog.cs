/*
 * Builds the LogWriter named after the executing assembly's file name without its extension, using
 * the configured log level and the ini file's language.
 */
using System.IO;
using System.Reflection;
using BlowserStartup.ConfigManage;
using AppLog;

namespace BlowserStartup
{
    /// <summary>
    /// ログクラスを生成(工場)するクラス
    /// </summary>
    public class FactoryAppLog
    {
        /// <summary>
        /// ログクラスを生成する
        /// </summary>
        /// <returns></returns>
        public static LogWriter create()
        {
            string logLevel = AppConfigManage.GetInstance().LogLevel;
            string language = "";
            // Comparing with 0 tests for ResultFunction.Success, and any other result passes an
            // empty language.
            language = SigmaSizeIniReader.ReadInitFile4Language(SigmaSizeIniReader._initFileName, out language) == 0 ? language : string.Empty;
            LogWriter oWriteLog = LogWriter.GetInstance(Path.GetFileNameWithoutExtension(Assembly.GetExecutingAssembly().Location), logLevel, language);
            return oWriteLog;
        }
    }
}
