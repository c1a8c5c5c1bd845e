/*
 * Reads the UI language from the Shift_JIS encoded ini file by finding a Language_ini=Japanese& or
 * Language_ini=English& entry anywhere in its text. The language and the result code are cached in
 * static fields, and later calls reuse them unless reRead is true.
 */
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace BlowserStartup.ConfigManage
{
    /// <summary>
    /// 
    /// 処理概要     : SigmaSize.iniを読み込みす
    /// 関数名       : SigmaSizeIniReader
    /// 
    /// </summary>
    public class SigmaSizeIniReader
    {
        /// <summary>SigmaSize.iniの文字コード</summary>
        private static readonly Encoding _initFileEncode = Encoding.GetEncoding("Shift_JIS");

        /// <summary>ini ファイル名</summary>
        public static readonly string _initFileName = "SigmaSize.ini";

        /// <summary>
        /// 使用言語を読み込むマッチング文字列パターン
        /// </summary>
        private static readonly string languageMatchPattern = "Language_ini=(Japanese|English)&";

        /// <summary>
        /// 使用言語をキャッシング
        /// </summary>
        private static string _language = null;

        private static ResultFunction _result;

        public static ResultFunction ReadInitFile4Language(string initFileName, out string language, bool reRead = false)
        {
            // The cache counts as filled once _language is non-null. A read sets it to an empty
            // string even when it fails, so later calls also return NotFile and Fault results from
            // the cache.
            if(! reRead && _language != null)
            {
                language = _language;
                return _result;
            }

            language = string.Empty;
            _language = string.Empty;
            _result = ResultFunction.Fault;

            if (!File.Exists(initFileName))
            {
                _result = ResultFunction.NotFile;  // ini ファイルが存在しない
                return _result;
            }


            using (StreamReader iniFile = new StreamReader(initFileName, _initFileEncode))
            {
                Match match = Regex.Match( iniFile.ReadToEnd() , languageMatchPattern);
                if(match.Success)
                {
                    string targetString = match.Value;
                    // Strips the 13-character Language_ini= prefix and the trailing ampersand, so
                    // for Language_ini=English& (length 21), Substring(13, 7) gives English.
                    language = targetString.Substring(13, targetString.Length - 13 - 1);
                    _language = language;
                    _result = ResultFunction.Success;
                }
            }

            return _result;
        }
    }

    public enum ResultFunction
    {
        Success,  // 処理成功
        NotFile,  // ini ファイルが存在しない
        Fault
    }

}
