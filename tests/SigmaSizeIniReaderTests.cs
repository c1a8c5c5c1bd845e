/*
 * Checks the reader that takes the language setting from a Shift_JIS ini file, along with its
 * cached result. A read without the true flag returns the language from the earlier read, even
 * when the file given now says something else.
 */
using System.IO;
using System.Text;
using BlowserStartup.ConfigManage;
using Xunit;

namespace SigmaSizeTests
{
    public class SigmaSizeIniReaderTests
    {
        private static string Ini(string name, string text)
        {
            string path = Path.Combine(Path.GetTempPath(), name);
            File.WriteAllText(path, text, Encoding.GetEncoding("Shift_JIS"));
            return path;
        }

        [Fact]
        public void ReadsTheLanguageOrReportsFaultAndMissingFile()
        {
            string language;

            // A section header before the key does not matter, and the value ends at the
            // ampersand, so "English&" gives "English".
            Assert.Equal(ResultFunction.Success, SigmaSizeIniReader.ReadInitFile4Language(Ini("english.ini", "[設定]\r\nLanguage_ini=English&\r\n"), out language, true));
            Assert.Equal("English", language);

            // An unknown language gives Fault and a missing file gives NotFile; both set the
            // output to an empty string.
            Assert.Equal(ResultFunction.Fault, SigmaSizeIniReader.ReadInitFile4Language(Ini("french.ini", "Language_ini=French&\r\n"), out language, true));
            Assert.Equal("", language);

            Assert.Equal(ResultFunction.NotFile, SigmaSizeIniReader.ReadInitFile4Language(Path.Combine(Path.GetTempPath(), "none.ini"), out language, true));
            Assert.Equal("", language);
        }

        [Fact]
        public void KeepsTheFirstResultUntilReRead()
        {
            string language;
            SigmaSizeIniReader.ReadInitFile4Language(Ini("japanese.ini", "Language_ini=Japanese&"), out language, true);

            string english = Ini("english2.ini", "Language_ini=English&");
            // Without the third argument, the cached Japanese from the previous read is returned
            // even though this file says English. Passing true makes the reader read the new file.
            Assert.Equal(ResultFunction.Success, SigmaSizeIniReader.ReadInitFile4Language(english, out language));
            Assert.Equal("Japanese", language);

            SigmaSizeIniReader.ReadInitFile4Language(english, out language, true);
            Assert.Equal("English", language);
        }
    }
}
