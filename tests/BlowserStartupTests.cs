/*
 * Checks a program's start-up logging through the log file it leaves behind. Each case copies the
 * executable, its logging libraries and a generated config holding the LogLevel into a fresh
 * temporary folder, then runs it. After the run, the case reads App.log from a log folder under
 * the same drive root. A null result from Run means the run wrote no log file.
 */
using System;
using System.IO;
using System.Text;
using Xunit;

namespace SigmaSizeTests
{
    /// <summary>
    /// LogWriter is a process-wide singleton, so each case runs BlowserStartup in its own mono
    /// process, from a copy named after the case, with its own App.config and SigmaSize.ini.
    /// The copy's name is also the log's folder name.
    /// </summary>
    public class BlowserStartupTests
    {
        /// <summary>
        /// Both the working folder and the log folder are deleted before the run, so output left by
        /// an earlier run cannot satisfy an assertion; for example, LevelOff can return null only
        /// because this run wrote nothing.
        /// </summary>
        private static string Run(string name, string logLevel, string iniLanguage, string logFolder, params string[] args)
        {
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            string dir = Path.Combine(Path.GetTempPath(), "blowser", name);
            if (Directory.Exists(dir))
            {
                Directory.Delete(dir, true);
            }
            Directory.CreateDirectory(dir);
            File.Copy(Path.Combine(bin, "BlowserStartup.exe"), Path.Combine(dir, name + ".exe"));
            File.Copy(Path.Combine(bin, "AppLog.dll"), Path.Combine(dir, "AppLog.dll"));
            File.Copy(Path.Combine(bin, "NLog.dll"), Path.Combine(dir, "NLog.dll"));
            File.WriteAllText(Path.Combine(dir, name + ".exe.config"),
                "<configuration><appSettings><add key=\"LogLevel\" value=\"" + logLevel + "\"/></appSettings></configuration>");
            if (iniLanguage != null)
            {
                // The language file is written in Shift_JIS with an ampersand after the value.
                // When iniLanguage is null, no language file is written at all.
                File.WriteAllText(Path.Combine(dir, "SigmaSize.ini"), "[SigmaSize]\r\nLanguage_ini=" + iniLanguage + "&\r\n", Encoding.GetEncoding("Shift_JIS"));
            }

            // The log path is the working folder's drive root, a fixed folder, the given log
            // folder and the copy's name, so the SigmaSizeEn case looks somewhere other than the
            // SigmaSize cases.
            string logDir = Path.Combine(Path.GetPathRoot(dir), "BraraVel", logFolder, name);
            if (Directory.Exists(logDir))
            {
                Directory.Delete(logDir, true);
            }

            // Every case expects exit code 0, even for missing or extra arguments, so errors are
            // checked only through the log text.
            Assert.Equal(0, MonoProcess.Run(Path.Combine(dir, name + ".exe"), string.Join(" ", args), out _, out _));

            string log = Path.Combine(logDir, "logs", "App.log");
            return File.Exists(log) ? File.ReadAllText(log) : null;
        }

        [Fact]
        public void NoArgumentLogsStartAndErrorInTheLineFormat()
        {
            string log = Run("NoArgument", "Info", null, "SigmaSize");

            string[] lines = log.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            Assert.Matches(@"^\d{4}-\d\d-\d\d \d\d:\d\d:\d\d\.\d{4} \[INFO \] - \[Program::Main\] start process $", lines[0]);
            Assert.Matches(@"^\d{4}-\d\d-\d\d \d\d:\d\d:\d\d\.\d{4} \[ERROR\] - \[Program::Main\] end process result non arguments\.$", lines[1]);
        }

        [Fact]
        public void TwoArgumentsAtErrorLevelLogOnlyTheError()
        {
            string log = Run("TwoArguments", "Error", "Japanese", "SigmaSize", "a.html", "b.html");

            Assert.Contains("[ERROR] - [Program::Main] Two or more arguments are set. arguments => a.html , b.html", log);
            Assert.DoesNotContain("[INFO ]", log);
        }

        [Fact]
        public void MissingPageInEnglishWithUnknownLevelLogsTheErrorOnly()
        {
            string log = Run("MissingPage", "Verbose", "English", "SigmaSizeEn", "missing.html");

            Assert.Contains("[ERROR] - [Program::Main] end process result htmlFile is not exists => Help/missing.html", log);
            Assert.DoesNotContain("[INFO ]", log);
        }

        [Fact]
        public void LevelOffWritesNoLog()
        {
            Assert.Null(Run("LevelOff", "Off", "Japanese", "SigmaSize"));
        }
    }
}
