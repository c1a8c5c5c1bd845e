/*
 * Sets NLog up once per process to write a UTF-8 log file, and exposes methods that prefix each
 * message with the calling class and method. The folder is built from the drive root, a path
 * chosen by language, and the executable name. Callers get the single instance through
 * GetInstance, whose first call fixes the level and folder. The private constructor builds the
 * file target, adds one catch-all rule and installs it as the global configuration; Info and Error
 * then read a stack frame to find the caller and pass the prefixed text to one shared logger.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using NLog;
using NLog.Layouts;
using NLog.Config;
using NLog.Targets;

namespace AppLog {
    public class LogWriter {
        // 外部からのインスタンス化を禁止
        private LogWriter(string exeName, string inputLogLevel, string inputLanguage) {
            // Log Levelの設定
            this.logLevel = this.supportLogLevels.TryGetValue(inputLogLevel, out this.logLevel) ? this.logLevel : this.defaultLevel;
            
            // ログフォルダパスの設定
            string usingLanguage = this.relativePaths.ContainsKey(inputLanguage) ? inputLanguage : this.defaultLanguage;
            string relativePath = this.relativePaths.TryGetValue(usingLanguage, out relativePath) ? relativePath : this.defaultRelativePath;
            // Yields "<root>" + relativePath + exeName + "/logs/", so exeName must not end in a
            // slash; e.g. "C:\" + "BraraVel/SigmaSize/" + "Tool" + "/logs/".
            LogWriter._logFolder = Path.GetPathRoot(System.Environment.CurrentDirectory) + relativePath + exeName + "/" + this.logFolderName;

            // 設定ファイルの誤りによる例外発生時に通知されるように。
            LogManager.ThrowConfigExceptions = true;

            LoggingConfiguration config = new LoggingConfiguration();

            // Writes to App.log and rolls it daily to App_yyyyMMdd.log, keeping at most ten
            // archives.
            var fileTarget = new FileTarget ("file") {
                Encoding = Encoding.GetEncoding("utf-8"),
                WriteBom = true,

                // ログファイルに出力するレイアウト
                Layout = "${longdate} [${uppercase:${level:padding=-5}}] - ${message} ${exception:format=ToString}",

                // ログファイルのパス
                FileName = LogWriter._logFolder + "App.log",

                // ログファイルのアーカイブ設定
                ArchiveNumbering = ArchiveNumberingMode.Date,
                ArchiveFileName = LogWriter._logFolder + "App_{#}.log",
                ArchiveDateFormat = "yyyyMMdd",
                ArchiveEvery = FileArchivePeriod.Day,
                MaxArchiveFiles = 10,
            };

            config.AddTarget(fileTarget);
            // Every logger name matches "*", so all messages at or above the chosen level reach
            // the file; with "Off", nothing is written.
            config.LoggingRules.Add(new LoggingRule("*", this.logLevel, fileTarget));
            // Assigning replaces whatever configuration NLog held before.
            LogManager.Configuration = config;
        }

        ~LogWriter() {
            // Flushes and closes NLog's targets when the instance is finalized.
            LogManager.Shutdown();
        }

        // Loggerの作成(ここから呼び出す)
        public static LogWriter GetInstance(string exeName, string logLevel, string language) {
            // Only the first call builds the instance; later calls get the same instance back, and
            // their arguments are ignored.
            if (LogWriter._instance == null) {
                LogWriter._instance = new LogWriter(exeName, logLevel, language);
            }
            return _instance;
        }

        public void Info(string message, int skipFrames = 1) {
            // A skipFrames of 1 is the method that called Info, and a wrapper that adds one more
            // call in between passes 2. For example, a call from Foo.Bar logs "[Foo::Bar]
            // message".
            StackFrame sf = new StackFrame(skipFrames);
            string className = sf.GetMethod().ReflectedType.Name;
            string methodName = sf.GetMethod().Name;
            this.logger.Info(string.Format("[{0}::{1}]", className, methodName) + " " + message);
        }

        public void Error(System.Exception e, string message, int skipFrames = 1) {
            StackFrame sf = new StackFrame(skipFrames);
            string className = sf.GetMethod().ReflectedType.Name;
            string methodName = sf.GetMethod().Name;
            // The layout appends the exception's ToString after the message and its added line
            // break.
            this.logger.Error(e, string.Format("[{0}::{1}]", className, methodName) + " " + message + System.Environment.NewLine);
        }

        public void Error(string message, int skipFrames = 1) {
            StackFrame sf = new StackFrame(skipFrames);
            string className = sf.GetMethod().ReflectedType.Name;
            string methodName = sf.GetMethod().Name;
            this.logger.Error(string.Format("[{0}::{1}]", className, methodName) + " " + message + System.Environment.NewLine);
        }

        /// <summary>
        /// Passing string arguments after the message selects this overload, which always uses
        /// frame 1 and fills placeholders with string.Format. For example, ("Missing {0}", "a.txt")
        /// logs "[Foo::Bar] Missing a.txt".
        /// </summary>
        public void Error (string message, params string[] args) {
            StackFrame sf = new StackFrame(1);
            string className = sf.GetMethod().ReflectedType.Name;
            string methodName = sf.GetMethod().Name;
            this.logger.Error("[" + className + "::" + methodName + "] " + string.Format(message, args));
        }

        /// <summary>
        /// Static and set by the constructor, so it holds the folder of the single instance.
        /// </summary>
        private static string _logFolder = "";
        private Logger logger = LogManager.GetCurrentClassLogger();
        private LogLevel logLevel;
        private readonly string logFolderName = "logs/";
        private readonly Dictionary<string, LogLevel> supportLogLevels = new Dictionary<string, LogLevel>{ {"Error", LogLevel.Error}, { "Info", LogLevel.Info}, { "Off", LogLevel.Off} };
        private readonly LogLevel defaultLevel = LogLevel.Error;
        private readonly Dictionary<string, string> relativePaths = new Dictionary<string, string>{ {"Japanese", "BraraVel/SigmaSize/"}, { "English", "BraraVel/SigmaSizeEn/"} };
        private readonly string defaultRelativePath = "BraraVel/SigmaSize/";
        private readonly string defaultLanguage = "Japanese";
        // フィールド
        private static LogWriter _instance = null;
    }
}
