/*
 * Opens the help file named by the single command-line argument from the Help folder beside the
 * executable, logging each step. No argument, extra arguments, a missing file or an exception end
 * the run after an error entry, and no exception leaves Main.
 */
using System;
using System.IO;
using System.Reflection;
using AppLog;
using BlowserStartup.ConfigManage;
using System.Diagnostics;

namespace BlowserStartup
{
    public class Program
    {
        #region メンバー変数

        /// <summary>
        /// ヘルプファイルを格納するフォルダ
        /// </summary>
        private static readonly string _helpFolderPath = "Help";

        #endregion

        #region メソッド

        public static void Main(string[] args)
        {
            LogWriter oWriteLog = null;
            try
            {
                //Visual Studio実行時にカレントデータが起動exeのフォルダになる為、明示的にカレントフォルダを指定
                Environment.CurrentDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

                // This comes after the current folder is set, so the relative ini file name and
                // the Help path both resolve next to the executable.
                oWriteLog = FactoryAppLog.create();
                oWriteLog?.Info($"start process", 1);

                if (args is null || args.Length == 0)
                {
                    oWriteLog?.Error($"end process result non arguments.", 1);
                    return;
                }

                if (args.Length != 1)
                {
                    oWriteLog?.Error($"Two or more arguments are set. arguments => " + string.Join(" , ", args), 1);
                    return;
                }

                string htmlFile = Path.Combine(_helpFolderPath, args[0]);

                if(!File.Exists(htmlFile))
                {
                    oWriteLog?.Error($"end process result htmlFile is not exists => " + htmlFile, 1);
                    return;
                }

                Process.Start(htmlFile);

                oWriteLog?.Info($"end process Success.", 1);
            }
            catch (Exception exception)
            {
                // oWriteLog is still null if the failure came before or during its creation, so
                // such failures go unlogged.
                oWriteLog?.Error(exception, $"end process result expression", 1);
            }
        }

        #endregion
    }
}
