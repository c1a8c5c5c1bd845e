/*
 * Turns per-axis motion profiles (lists of time points and velocities) into millisecond-step loss
 * and power series, and then into converter and regeneration figures. ReadXML_Click handles
 * tag-delimited text holding several <axis> sections, and ReadSSD_Click handles one axis of
 * key-and-marker text. Both extract fields with GetBetweenStrings, rescale units through CheckUnit
 * and an ODBC unit table, and load mechanism constants with SetMechaData. Both then walk each
 * segment through GetBlockDiff and CalculateMecha, which fill that axis's axisN_* arrays, and
 * record an AxisInfo through AddTable. GetGraphData shifts axes by their offsets, pads them to one
 * length, packs them into a 25-row matrix and calls ConverterSelection_Click, which sums the axes
 * per step and simulates each storage capacity. The Get_* methods only read what that call left
 * behind, so the order is SetAppMode, one or more reads, GetGraphData, then the getters, all
 * sharing instance fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Data;
using System.Data.Odbc;
using System.Windows;
using System.Xml.Serialization;
using System.Text;

namespace ClassLibCalcData
{
    /// <summary>
    /// Almost every working value is an instance field rather than a local. The readers set the
    /// current axis's text and parameters, CalculateMecha reads and advances them step by step, and
    /// GetGraphData and ConverterSelection_Click consume the derived arrays and then null them.
    /// Calls must therefore not interleave, whether from two threads or from two calculations on
    /// the same instance.
    /// </summary>
    public class ClassLibCalcData
    {
        // メンバー変数近寄せ

        #region メンバー変数
        private CSDFileInfo ssdfileinfo = new CSDFileInfo(1);		//影響確認

        //Odbc接続文
        private const string strDataBaseJpn = "DSN=SigmaSizeDBv1sja;UID=;PWD=<password>";
        private const string strDataBaseChi = "DSN=SigmaSizeDBszh;UID=;PWD=<password>";
        /// <summary>
        /// Chosen in GetUnitConversion whenever strLang is neither of the other two language codes,
        /// including when SetAppMode has never been called and strLang is still null.
        /// </summary>
        private const string strDataBaseEng = "DSN=SigmaSizeDBsen;UID=;PWD=<password>";

        /// <summary>
        /// Compared by exact, case-sensitive string equality against strLang, so a value such as
        /// "ja-JP" does not match and falls through to the last connection string.
        /// </summary>
        private const string _langJpn = "ja";
        private const string _langChi = "zh";
        private const string _langEng = "en";
        /// <summary>
        /// Set only by SetAppMode; it decides which database GetUnitConversion opens.
        /// </summary>
        private string strLang;

        /// <summary>
        /// Rebuilt for each axis that is read. It holds one row per time point, and its columns are
        /// untyped strings filled with the 1-based point number, the converted time, the gap to the
        /// next point in milliseconds, and the converted velocity.
        /// </summary>
        private System.Data.DataTable table = new System.Data.DataTable();
        /// <summary>
        /// Parallel to vmap_v_array: entry i is a time point (in seconds after CheckUnit) and the
        /// velocity reached there. GetBlockDiff and the reader loops read entries i and i+1, so
        /// both arrays must have the same length. A shorter velocity list makes an index throw
        /// inside the reader's try.
        /// </summary>
        private string[] vmap_t_array;
        private string[] vmap_v_array;
        /// <summary>
        /// Filled by CountAxis with one text chunk per axis section and indexed by axis position in
        /// ReadXML_Click. CountAxis only appends, so the list must be empty before each file or the
        /// positions no longer line up with the file's sections.
        /// </summary>
        private List<string> temp_text_list = new List<string>();
        private string filepath;
        private string fn;
        private string MotorForm;
        private string SvpackForm;
        /// <summary>
        /// vmap_t and vmap_v keep the raw comma-separated text as read, before rounding or unit
        /// conversion. AddTable and MakeFileDataSSD store this raw text together with vmap_t_unit
        /// and vmap_v_unit, so saved data keeps the file's own units.
        /// </summary>
        private string vmap_t;
        private string vmap_v;
        /// <summary>
        /// Unit names that CheckUnit looks up in the unit table; the base names "s" and "m/s" skip
        /// the lookup entirely.
        /// </summary>
        private string vmap_t_unit; //２ 系 追 加
        private string vmap_v_unit; //２ 系 追 加
        /// <summary>
        /// Text of the axis currently being parsed. SetMechaData reads all its values from this
        /// field instead of from a parameter, so a reader must assign it before calling
        /// SetMechaData.
        /// </summary>
        private string temp_text;
        private string mecha;
        /// <summary>
        /// Kept as text; ReadXML_Click converts it to Int64 for its caller, while ReadSSD_Click
        /// only stores it.
        /// </summary>
        private string motorsp_id;
        private string ampsp_id;
        /// <summary>
        /// Cycle time as text in seconds: the csd tag's value, or for ssd input the last converted
        /// time point.
        /// </summary>
        private string cycletime;
        /// <summary>
        /// Set by SetMechaData from the file. Only one of this and converterflag is read per axis,
        /// chosen by whether strAppMode equals ConverterToolMode, and the other stays false.
        /// </summary>
        private bool multiaxisaizeflag;
        private bool converterflag;
        /// <summary>
        /// Display and enable settings of the current axis, copied into AxisInfo by AddTable;
        /// ReadSSD_Click always sets all of them to true.
        /// </summary>
        private bool graph_speed;
        private bool graph_torque;
        private bool graph_power;
        private bool valid;
        /// <summary>
        /// Offset text of the current axis, stored with its AxisInfo; GetGraphData takes its
        /// offsets from its own argument instead of this field.
        /// </summary>
        private string offset;
        /// <summary>
        /// Holds "csd" for ReadXML_Click and the extension without its dot for ReadSSD_Click, for
        /// example "ssd" for "a.ssd". AddTable runs its Contains/Insert step only when the value is
        /// not "csd".
        /// </summary>
        private string ext;

        /// <summary>
        /// Selects the marker set SetMechaData parses: SSD uses "Key," lines ending in CRLF plus
        /// "key=...&amp;" pairs, and CSD uses &lt;tag&gt;&lt;/tag&gt; pairs.
        /// </summary>
        private FileExtension fileExt;
        /// <summary>
        /// One slot per axis number 1 to 8. AddTable sets slot jikuCnt-1 to 1 when it writes that
        /// axis, InitializeTable resets all slots to 0, and SaveButton_Click removes axes whose
        /// slot is 0 before saving.
        /// </summary>
        private int[] flag = new int[8];
        /// <summary>
        /// Largest sample count, the cycle time in milliseconds, seen across the axes read; the
        /// readers only ever raise it.
        /// </summary>
        private int cycletime_Max;
        /// <summary>
        /// Integration step of one millisecond, in seconds. CalculateMecha advances time by it per
        /// sample, GetGraphData spaces its offset time arrays by it, and ConverterSelection_Click
        /// uses it to turn per-step powers into energies and back. The *1000 millisecond counts in
        /// the readers assume this value.
        /// </summary>
        private double tdi = 0.001;
        /// <summary>
        /// Used only by GetBlockDiff, together with the fixed 0.001 factor there, to scale a
        /// segment's slope into a per-step velocity increment.
        /// </summary>
        private double smptime = 0.001;
        /// <summary>
        /// 1-based running sample number for the current axis across all of its segments.
        /// CalculateMecha writes at cc-1 and then increments it, and each reader resets it to 1
        /// after an axis so the next axis starts at index 0. Example: segments of 200 and 300 ms
        /// leave cc at 501.
        /// </summary>
        private int cc = 1;
        /// <summary>
        /// Number of chunks CountAxis found in the last csd read, used as the loop bound over
        /// sections.
        /// </summary>
        private int axisCnt;
        /// <summary>
        /// Axis number 1 to 8 of the axis being calculated. InitializeJikuArray, CalculateMecha and
        /// AddTable all switch on it to pick the axisN_* arrays and the AxisInfo slot, and a value
        /// outside 1 to 8 matches none of their cases.
        /// </summary>
        private int jikuCnt;
        //mechaparam
        private Double kvn, ja, tfr, tc, tfw, tbw, cv, rm, eta, etaG, etax2G, kt, ec, mw, mt, ffr, km, mm, ma;
        //blockdiff
        private Double t1, t2, v1, v2, blockdiff;
        //axis
        private Double before_v, v, before_t, t, before_ωMi, ωMi, ωMdi, tai, s, g, tA, tB, tC, ti, tiP,
                       rs, rg, rtA, rtB, rtC, rResult,
                       ks, kg, ktA, ktB, ktC, kResult,
                       tei, pi, after_pi, ii, eki, ekiP, emi, emiP, before_eriS, eriS, ecI, eriK, eri7,
                       sokudoK, sokudoI, kukan2, sokudoKm, pi2;
        /// <summary>
        /// Case selector in CalculateMecha, 0 to 4, choosing the torque formula for the current
        /// step. It is a field, so in the linear branch a case that is not reassigned there keeps
        /// the value chosen just before.
        /// </summary>
        private int j = 4;

        // CSVファイル出力用
        private double[] axis1_t, axis2_t, axis3_t, axis4_t, axis5_t, axis6_t,
                         axis7_t, axis8_t;
        //軸メカグラフ用
        private double[] axis1_V, axis2_V, axis3_V, axis4_V, axis5_V, axis6_V,
                         axis7_V, axis8_V;
        /// <summary>
        /// Per-step value 3·(tei/kt)²·rm·tdi for axis N, indexed like axisN_t;
        /// ConverterSelection_Click adds it into each step's energy.
        /// </summary>
        private double[] axis1_Tei, axis2_Tei, axis3_Tei, axis4_Tei, axis5_Tei, axis6_Tei,
                         axis7_Tei, axis8_Tei;
        /// <summary>
        /// Per-step power pi for axis N, computed from tei and the mean of the previous and current
        /// velocity. ConverterSelection_Click sums it over axes per step, and GetGraphData shows it
        /// in the graph matrix.
        /// </summary>
        private double[] axis1_Pi1, axis2_Pi1, axis3_Pi1, axis4_Pi1, axis5_Pi1, axis6_Pi1,
                         axis7_Pi1, axis8_Pi1;
        /// <summary>
        /// Per-step power computed from ti instead of tei. Summed over axes and clamped at zero, it
        /// feeds Pi2_Max and the root-mean-square in ConverterSelection_Click, but it is never
        /// copied into the graph matrix.
        /// </summary>
        private double[] axis1_Pi2, axis2_Pi2, axis3_Pi2, axis4_Pi2, axis5_Pi2, axis6_Pi2,
                         axis7_Pi2, axis8_Pi2;

        //2014/4/23 換算比用
        private List<UnitInfo> Unit;
        /// <summary>
        /// Holds one of two fixed labels in CalculateMecha. The choice between rResult and kResult
        /// is made by comparing it with the first label again, so the two literals must stay
        /// identical.
        /// </summary>
        private string hantei = "";

        /// <summary>
        /// During ConverterSelection_Click it accumulates the squares of the clamped per-step Pi2
        /// totals and is then replaced by their root-mean-square; Get_ConverterOutput returns it.
        /// </summary>
        private double Pi2_Sqrt;
        /// <summary>
        /// Largest per-step Pi2 total after clamping at zero; it is reset to 0 at the start of
        /// every ConverterSelection_Click.
        /// </summary>
        private double Pi2_Max;
        /// <summary>
        /// Per-step sums over the valid axes. They are zeroed at the end of every step in
        /// ConverterSelection_Click, so they only hold a value within one step.
        /// </summary>
        private double Tei_Total;
        private double Pi1_Total;
        private double Pi2_Total;

        /// <summary>
        /// Sample count of the longest axis after offsets, which is the common length every axis is
        /// padded to. It stays -1 until GetGraphData sets it. ConverterSelection_Click sizes its
        /// arrays with it, and the Get_* methods divide by iMaxPlusOffset·tdi, the duration in
        /// seconds.
        /// </summary>
        private int iMaxPlusOffset = -1;
        /// <summary>
        /// Zero-based index of the axis that set iMaxPlusOffset; that axis's time array becomes row
        /// 0 of the graph matrix.
        /// </summary>
        private int iMaxPlusOffset_t = -1;

        // オフセット付き
        private double[] axis1_t_offset, axis1_V_offset, axis1_Tei_offset, axis1_Pi1_offset, axis1_Pi2_offset,
                         axis2_t_offset, axis2_V_offset, axis2_Tei_offset, axis2_Pi1_offset, axis2_Pi2_offset,
                         axis3_t_offset, axis3_V_offset, axis3_Tei_offset, axis3_Pi1_offset, axis3_Pi2_offset,
                         axis4_t_offset, axis4_V_offset, axis4_Tei_offset, axis4_Pi1_offset, axis4_Pi2_offset,
                         axis5_t_offset, axis5_V_offset, axis5_Tei_offset, axis5_Pi1_offset, axis5_Pi2_offset,
                         axis6_t_offset, axis6_V_offset, axis6_Tei_offset, axis6_Pi1_offset, axis6_Pi2_offset,
                         axis7_t_offset, axis7_V_offset, axis7_Tei_offset, axis7_Pi1_offset, axis7_Pi2_offset,
                         axis8_t_offset, axis8_V_offset, axis8_Tei_offset, axis8_Pi1_offset, axis8_Pi2_offset;

        // コンバータ模擬用
        private double[] axis1_t_Combined, axis1_V_Combined, axis1_Tei_Combined, axis1_Pi1_Combined, axis1_Pi2_Combined,
                         axis2_t_Combined, axis2_Tei_Combined, axis2_V_Combined, axis2_Pi1_Combined, axis2_Pi2_Combined,
                         axis3_t_Combined, axis3_Tei_Combined, axis3_V_Combined, axis3_Pi1_Combined, axis3_Pi2_Combined,
                         axis4_t_Combined, axis4_Tei_Combined, axis4_V_Combined, axis4_Pi1_Combined, axis4_Pi2_Combined,
                         axis5_t_Combined, axis5_Tei_Combined, axis5_V_Combined, axis5_Pi1_Combined, axis5_Pi2_Combined,
                         axis6_t_Combined, axis6_Tei_Combined, axis6_V_Combined, axis6_Pi1_Combined, axis6_Pi2_Combined,
                         axis7_t_Combined, axis7_Tei_Combined, axis7_V_Combined, axis7_Pi1_Combined, axis7_Pi2_Combined,
                         axis8_t_Combined, axis8_Tei_Combined, axis8_V_Combined, axis8_Pi1_Combined, axis8_Pi2_Combined;
        #endregion

        /// <summary>
        /// InitializeCSDFileInfo
        /// </summary>
        public void InitializeCSDFileInfo()
        {
            // Replaces the holder and with it every AxisInfo gathered by AddTable. flag is not
            // touched here; InitializeTable resets it separately.
            ssdfileinfo = new CSDFileInfo(1);			//影響確認
        }

        /// <summary>
        /// Only the equality strAppMode == ConverterToolMode is ever tested. Both strings start
        /// empty, so before SetAppMode is called they are equal and the converter branches are
        /// taken.
        /// </summary>
        private string strAppMode = "";
        private string ConverterToolMode = "";
        private string Two_AxisToolMode = "";
        /// <summary>
        /// Must run before GetUnitConversion (reached through CheckUnit) so the language-specific
        /// database is used, and before SetMechaData and the Get_* methods, which branch on the
        /// mode.
        /// </summary>
        public void SetAppMode(string appMode, string converterToolMode, string two_AxisToolMode, string lang)
        {
            this.strAppMode = appMode;
            this.ConverterToolMode = converterToolMode;
            this.Two_AxisToolMode = two_AxisToolMode;
            this.strLang = lang;
        }

        /// <summary>
        /// Refetched from the database on every CheckUnit call, so each axis read queries the unit
        /// table twice, once for time and once for velocity.
        /// </summary>
        private UnitConversion unitconversion;

        // 単位データデータベース取得
        public UnitConversion GetUnitConversion()
        {
            // Reads every (unit_name, conversion) pair into two parallel lists with matching
            // indexes. Any exception is swallowed. If the connection fails, both lists stay null;
            // if a row fails its cast, the lists keep the rows read before it. Callers can
            // therefore receive null or partial lists.
            UnitConversion _u = new UnitConversion();

            try
            {
                string connectionStr = "";

                // Maps strLang to a connection string; anything other than the Japanese or Chinese
                // code, including null, uses the English one.
                if (strLang == _langJpn)
                {
                    connectionStr = strDataBaseJpn;
                }
                else if (strLang == _langChi)
                {
                    connectionStr = strDataBaseChi;
                }
                else
                {
                    connectionStr = strDataBaseEng;
                }

                using (OdbcConnection conn2 = new OdbcConnection(connectionStr))
                {
                    conn2.Open();

                    // There is no WHERE clause: the whole table is loaded, and CheckUnit later
                    // looks up a unit by its list position.
                    string mySelectQuery = "SELECT unit.unit_name,unit.conversion FROM unit";
                    OdbcCommand cmd2 = new OdbcCommand(mySelectQuery, conn2);
                    OdbcDataReader data2 = cmd2.ExecuteReader();

                    _u.unit_name = new List<string>();
                    _u.conversion = new List<Double>();

                    while (data2.Read())
                    {
                        // The direct casts need a text unit_name and a floating-point conversion
                        // column. A different provider type throws and ends the read, keeping the
                        // rows gathered so far.
                        _u.unit_name.Add((string)data2["unit_name"]);
                        _u.conversion.Add((double)data2["conversion"]);
                    }

                    conn2.Close();
                }
            }
            catch (Exception)
            {
            }
            return _u;
        }

        // csdファイル単位修正
        public string[] CheckUnit(string[] array, string unitName, UnitSelect unitselect)
        {
            // Converts the string values in place and returns the same array, multiplying each
            // value by the factor stored for unitName. The base units "s" and "m/s", and any other
            // UnitSelect, return the array unchanged. The factor is divided by _cunit = 1, so the
            // stored factor is used directly as the multiplier to the base unit: a factor of 0.001
            // turns "1500" into "1.5".
            unitconversion = GetUnitConversion();

            //　時間
            if (unitselect == UnitSelect.Time)
            {
                //-------------------------
                // 2013/10/30 スペシャルファイルのロード時の処理の見直し
                //-------------------------
                if (unitName == "s")
                {
                    return array;
                }

                // An unknown unit name gives -1 here, and the indexer on the next line then throws
                // ArgumentOutOfRangeException, which the calling reader's catch turns into a false
                // result. A null list from GetUnitConversion throws at this line instead.
                int _index = unitconversion.unit_name.IndexOf(unitName);
                Double _conversion = unitconversion.conversion[_index];

                //基本単位(s)
                Double _cunit = 1;

                for (int i = 0; i < array.Length; i++)
                {
                    // Parsing and ToString both use the current culture, matching how the readers
                    // formatted the rounded values just before.
                    Double ret = Double.Parse(array[i]);

                    //単位に対応する係数を計算する
                    ret = ret * (_conversion / _cunit);
                    array[i] = ret.ToString();
                }
                return array;
            }

            //  速度
            else if (unitselect == UnitSelect.Velocity)
            {
                //-------------------------
                // 2013/10/30 スペシャルファイルのロード時の処理の見直し
                //-------------------------
                if (unitName == "m/s")
                {
                    return array;
                }

                // Same lookup and failure behaviour as the time branch, applied to the velocity
                // values.
                int _index = unitconversion.unit_name.IndexOf(unitName);
                Double _conversion = unitconversion.conversion[_index];

                //基本単位(m/s)
                Double _cunit = 1;

                for (int i = 0; i < array.Length; i++)
                {
                    Double ret = Double.Parse(array[i]);

                    //単位に対応する係数を計算する
                    ret = ret * (_conversion / _cunit);
                    array[i] = ret.ToString();
                }
                return array;
            }
            else
            {
                return array;
            }
        }

        /// <summary>
        /// Writes the loaded axes to an XML file. It works on a deep clone, so removing unused axes
        /// and copying in the UI settings never changes the live ssdfileinfo or flag. The setting
        /// arrays are indexed by loop position 0 to 7, so they must be long enough for every kept
        /// position. Returns false on any exception, including an I/O failure part way through
        /// writing.
        /// </summary>
        public bool SaveButton_Click(
            String strFileName,
            bool[] graphInfS,
            bool[] graphInfT,
            bool[] graphInfE,
            bool[] validInf,
            string[] offsetInf)
        {
            bool bRet = true;

            string strPath = "";
            string strFile = "";
            CSDFileInfo savessdfileinfo = ObjectExtension.DeepClone(this.ssdfileinfo);

            strFile = Path.GetFileName(strFileName);
            strPath = Path.GetDirectoryName(strFileName) + @"\" + strFile;

            try
            {
                int k = 0;
                // k indexes the clone, which shrinks on each RemoveAt, and advances only when an
                // entry is kept. After a removal it therefore already points at the next
                // unexamined entry, and the loop stops once k reaches the clone's count.
                for (int i = 0; i < 8; i++)
                {
                    if (savessdfileinfo.AxisInfo.Count <= k)
                    {
                        break;
                    }
                    if (flag[k] == 0)
                    {
                        // RemoveAt shifts the later entries down by one, which is why k is not
                        // advanced on this path.
                        savessdfileinfo.AxisInfo.RemoveAt(k);
                    }
                    else
                    {
                        // The UI settings for loop position i overwrite the ones stored in the
                        // kept entry.
                        savessdfileinfo.AxisInfo[i].graph_speed = graphInfS[i];
                        savessdfileinfo.AxisInfo[i].graph_torque = graphInfT[i];
                        savessdfileinfo.AxisInfo[i].graph_power = graphInfE[i];
                        savessdfileinfo.AxisInfo[i].valid = validInf[i];
                        savessdfileinfo.AxisInfo[i].offset = offsetInf[i];
                        k++;
                    }
                }
                // Copied into a plain List<AxisInfo> so the object matches the type the serializer
                // below is created for.
                List<AxisInfo> ax = new List<AxisInfo>();
                foreach (var item in savessdfileinfo.AxisInfo)
                {
                    ax.Add(item);
                }
                // The root element is renamed to CSDFileInfo; the items are written with
                // XmlSerializer's naming for AxisInfo.
                var serializer = new XmlSerializer(typeof(List<AxisInfo>), new XmlRootAttribute("CSDFileInfo"));
                // append is false, so an existing file is overwritten; the text is encoded as
                // UTF-8.
                using (var sw = new StreamWriter(strPath, false, System.Text.Encoding.UTF8))
                {
                    serializer.Serialize(sw, ax);
                }
            }
            catch (Exception)
            {
                bRet = false;
            }
            return bRet;
        }

        /// <summary>
        /// readXMLFile
        /// </summary>
        public bool ReadXML_Click(
            string strFileName,
            ref string[] OpenFileName,
            ref string[] OpenFileInfo,
            ref bool[] graphInf,
            ref string[] SelMotorType,
            ref string[] SelMechanism,
            ref Int64[] nMotorSpIdList,
            ref string[] strSvpackFormList,
            ref bool[] FlgSel,
            ref string[] SelOffset,
            Double[] dRm,
            Double[] dKtt,
            Double[] dEc,
            Double[] dmM,
            Double[] dktf
            )
        {
            // Reads every <axis> section of a csd file, computes each axis's series, and fills the
            // ref arrays at the axis's zero-based position. The ref arrays and the dRm, dKtt, dEc,
            // dmM and dktf inputs are indexed by axis, so they need one entry per section. Returns
            // true only if every section parses; an exception leaves bRet false and keeps whatever
            // axes were finished before it.
            bool bRet = false;

            // Setting "csd" here makes AddTable skip its Contains/Insert step for every axis this
            // method reads.
            ext = "csd";
            try
            {
                #region 読み込んだファイルのTable情報の取得

                // Only flag and the AxisInfo holder are reset, so the AxisInfo set starts empty.
                // The axisN_* arrays of axis numbers not present in this file keep their data from
                // earlier reads.
                InitializeTable();
                //**************************
                // 2013/10/30 スペシャルファイルのロード時の処理の見直し
                //**************************
                InitializeCSDFileInfo();

                //20130930 追加開始 保持クラスの初期化
                ssdfileinfo = new CSDFileInfo(1);
                //20130930 追加終了

                fn = strFileName;
                // fileExt steers SetMechaData to the tag-based markers.
                fileExt = FileExtension.CSD;
                temp_text = File.ReadAllText(fn);
                // Splits the whole text into one chunk per <axis> section and appends them to
                // temp_text_list; the return value is the number of chunks.
                axisCnt = CountAxis(temp_text, ref temp_text_list);

                for (int i = 0; i < axisCnt; i++)
                {
                    if (i > 8)
                    {
                        break;
                    }
                    // Each axis gets a fresh table; jikuCnt is the 1-based axis number that every
                    // later step switches on.
                    table = new System.Data.DataTable();
                    jikuCnt = i + 1;
                    // From here on temp_text is only this axis's chunk, so every tag lookup,
                    // including those inside SetMechaData, sees just this section.
                    temp_text = temp_text_list[i];
                    // filepath and fn come from the section's own tags; fn is reassigned from the
                    // opened file's name to the section's file name.
                    filepath = GetBetweenStrings("<filepath>", "</filepath>", temp_text);
                    fn = GetBetweenStrings("<file>", "</file>", temp_text);
                    MotorForm = GetBetweenStrings("<MotorForm>", "</MotorForm>", temp_text);
                    // A chunk without the SvpackForm start tag gets a fixed default. The tag is
                    // tested first because GetBetweenStrings gives no signal for a missing start
                    // tag.
                    if (temp_text.IndexOf("<SvpackForm>") < 0)//20140512#04
                    {
                        SvpackForm = "SGD7*";
                    }
                    else
                    {
                        SvpackForm = GetBetweenStrings("<SvpackForm>", "</SvpackForm>", temp_text);
                    }
                    vmap_t = GetBetweenStrings("<vmap_t>", "</vmap_t>", temp_text);
                    vmap_v = GetBetweenStrings("<vmap_v>", "</vmap_v>", temp_text);
                    vmap_t_unit = GetBetweenStrings("<vmap_t_unit>", "</vmap_t_unit>", temp_text); //２ 系 追 加
                    vmap_v_unit = GetBetweenStrings("<vmap_v_unit>", "</vmap_v_unit>", temp_text); //２ 系 追 加

                    // cycletime is the tag's text in seconds and sizes the arrays below; unlike
                    // ReadSSD_Click, it is not taken from the last time point.
                    cycletime = GetBetweenStrings("<cycletime>", "</cycletime>", temp_text);

                    motorsp_id = GetBetweenStrings("<motorsp_id>", "</motorsp_id>", temp_text);
                    ampsp_id = GetBetweenStrings("<ampsp_id>", "</ampsp_id>", temp_text);

                    // Both lists are comma-separated with one value per point; Double.Parse
                    // accepts spaces around each value.
                    vmap_t_array = vmap_t.Split(',');
                    vmap_v_array = vmap_v.Split(',');

                    // Rounds each time to three decimals (away from zero at the midpoint) before
                    // unit conversion, so the rounding happens in the file's own time unit:
                    // 1.23456 becomes "1.235". Velocities are not rounded.
                    for (int xx = 0; xx < vmap_t_array.Length; xx++)
                    {
                        vmap_t_array[xx] = Math.Round(Double.Parse(vmap_t_array[xx]), 3, MidpointRounding.AwayFromZero).ToString(); //１ 系 修 正
                    }

                    //2013/9/27 追加 単位の付いた時間軸,速度軸のcsdファイルはここで変換する-----Start-----
                    vmap_t_array = CheckUnit(vmap_t_array, vmap_t_unit, UnitSelect.Time);
                    // After these two calls, every later calculation assumes seconds and the base
                    // velocity unit.
                    vmap_v_array = CheckUnit(vmap_v_array, vmap_v_unit, UnitSelect.Velocity);
                    //2013/9/27 追加 単位の付いた時間軸,速度軸のcsdファイルはここで変換する-----End-----

                    table.Columns.Add("区間番号");
                    // The rows below fill these four columns in the order they are added here.
                    table.Columns.Add("時刻");
                    table.Columns.Add("区間時間");
                    table.Columns.Add("到回転速度");

                    // mecha must be set before SetMechaData, which reads the linear-axis extras
                    // only for "linear_single_h", and before CalculateMecha, whose formulas branch
                    // on it.
                    mecha = GetBetweenStrings("<mecha>", "</mecha>", temp_text);//20140528#08
                    SetMechaData(mecha, dRm[i], dKtt[i], dEc[i], dmM[i], dktf[i]);

                    // Cycle time in seconds times 1000 gives the sample count. The product is
                    // formatted and parsed back as an int, so "0.5" gives 500, while a value that
                    // is not a whole number of milliseconds, such as 0.1234 giving "123.4", throws
                    // and makes the whole read fail.
                    int jikuNo = int.Parse((double.Parse(cycletime) * 1000).ToString());
                    // Allocates this axis's five arrays with that many zeroed slots.
                    // CalculateMecha writes one slot per millisecond of every segment, which fills
                    // exactly jikuNo slots when the first time is 0 and the last equals cycletime:
                    // points 0, 0.2 and 0.5 give 200 + 300 = 500 writes for 500 slots. More writes
                    // than slots throw IndexOutOfRangeException.
                    InitializeJikuArray(jikuCnt, jikuNo);
                    if (cycletime_Max < jikuNo)
                    {
                        cycletime_Max = jikuNo;
                    }

                    // One row per point; every point except the last also drives CalculateMecha
                    // over the segment up to the next point.
                    for (int ii = 0; ii < vmap_t_array.Length; ii++)
                    {
                        System.Data.DataRow newrow = table.NewRow();

                        newrow[0] = ii + 1;
                        newrow[1] = vmap_t_array[ii];

                        // decimal parsing and multiplication are exact for these three-decimal
                        // strings, so the millisecond gap is an exact integer: 0.3 and 0.1 give
                        // 300 − 100 = 200.
                        decimal a = decimal.Parse(vmap_t_array[ii]);
                        if (ii + 1 == vmap_t_array.Length)
                        {
                            a = 0;
                            newrow[2] = 0;
                        }
                        else
                        {
                            Decimal b = Decimal.Parse(vmap_t_array[ii + 1]) * 1000;
                            a = a * 1000;

                            a = b - a;
                            // The truncating cast gives the number of 1 ms steps in this segment.
                            // A non-increasing time list gives zero or a negative count, and
                            // CalculateMecha's loop then runs no steps.
                            int stringToInt = (int)a;
                            // GetBlockDiff sets blockdiff from the same two points. CalculateMecha
                            // receives the next point's exact time and velocity so the segment's
                            // last step lands on them.
                            GetBlockDiff(ii);
                            CalculateMecha(stringToInt, blockdiff, double.Parse(vmap_t_array[ii + 1]), double.Parse(vmap_v_array[ii + 1]));
                        }

                        // Column 2 shows the gap to the next point, except that row 0, any
                        // negative gap and the last row (where a was zeroed) all show 0.
                        if (ii == 0 || a < 0)
                        {
                            newrow[2] = 0;
                        }
                        else
                        {
                            newrow[2] = a;
                        }

                        newrow[3] = vmap_v_array[ii];

                        table.Rows.Add(newrow);
                    }
                    // Resets the step state shared across segments so the next axis starts at
                    // index 0 from standstill. Without this reset, cc would keep counting and the
                    // next axis's writes would start where this axis ended.
                    cc = 1;
                    before_v = 0;
                    before_t = 0;
                    before_ωMi = 0;
                    before_eriS = 0;

                    // Each display flag is true only for the exact lower-case text "true"; "True"
                    // or a missing tag gives false.
                    graph_speed = false;
                    if (GetBetweenStrings("<graph_speed>", "</graph_speed>", temp_text) == "true")
                    {
                        graph_speed = true;
                    }
                    graph_torque = false;
                    if (GetBetweenStrings("<graph_torque>", "</graph_torque>", temp_text) == "true")
                    {
                        graph_torque = true;
                    }
                    graph_power = false;
                    if (GetBetweenStrings("<graph_power>", "</graph_power>", temp_text) == "true")
                    {
                        graph_power = true;
                    }
                    valid = false;
                    if (GetBetweenStrings("<valid>", "</valid>", temp_text) == "true")
                    {
                        valid = true;
                    }
                    // Kept as text; GetGraphData later parses an offset of this kind as seconds.
                    offset = GetBetweenStrings("<offset>", "</offset>", temp_text);

                    // Records this axis in ssdfileinfo at slot i and sets flag[i]; i + 1 equals
                    // jikuCnt here.
                    AddTable(i + 1, filepath);
                    #endregion 読み込んだファイルのTable情報の取得

                    OpenFileName[i] = filepath;
                    // Rebuilds this axis in the ssd text layout from the fields just parsed, which
                    // is the form ReadSSD_Click and SetMechaData accept.
                    OpenFileInfo[i] = MakeFileDataSSD(temp_text);
                    // graphInf has three fixed entries, not one per axis, so after the loop it
                    // holds the last axis's flags.
                    graphInf[0] = graph_speed;
                    graphInf[1] = graph_torque;
                    graphInf[2] = graph_power;
                    SelMotorType[i] = MotorForm;
                    SelMechanism[i] = mecha;
                    // Convert.ToInt64 throws on non-numeric text, which aborts the whole read with
                    // false.
                    nMotorSpIdList[i] = System.Convert.ToInt64(motorsp_id);
                    strSvpackFormList[i] = SvpackForm;
                    // FlgSel and SelOffset receive this axis's enable flag and its offset text.
                    FlgSel[i] = valid;
                    SelOffset[i] = offset;
                }

                //20141006 クラッシュを防ぐためにListクリアを追加
                for (int i = temp_text_list.Count - 1; i > -1; i--)
                {
                    // Empties the list from the end. Because CountAxis appends, chunks left here
                    // would make the next file's axis 0 read this file's first section.
                    temp_text_list.RemoveAt(i);
                }

                // Reached only after every section has parsed, so true means all axes were loaded.
                bRet = true;
            }
            catch (Exception)
            {
            }
            // false means some section failed; the ref outputs and axis arrays of the sections
            // before it remain filled.
            return bRet;
        }

        /// <summary>
        /// MakeFileDataSSD
        /// </summary>
        /// <param name="strAxis"></param>
        /// <returns></returns>

        public string MakeFileDataSSD(string strAxis)
        {
            // Formats the current field values in the ssd layout: "Key,value" lines ending in
            // Environment.NewLine and "key=value&" pairs, matching the markers that ReadSSD_Click
            // and SetMechaData search for. The mechanism numbers come from the last SetMechaData
            // call, so this must follow that call for the same axis. On Windows the line break is
            // CRLF, which the parser's "\r\n" markers require.
            string strAxisInfo = "";
            string multi = "False";
            string conv = "False";

            // The booleans are written as "True"/"False", the capitalised form that the SSD branch
            // of SetMechaData compares against.
            if (multiaxisaizeflag)
            {
                multi = "True";
            }
            if (converterflag)
            {
                conv = "True";
            }

            // Each line starts with exactly the key the parser searches for, so renaming a key
            // here means renaming it in ReadSSD_Click or SetMechaData as well.
            strAxisInfo = strAxisInfo + "MotorForm," + MotorForm + Environment.NewLine;
            strAxisInfo = strAxisInfo + "SvpackForm," + SvpackForm + Environment.NewLine;
            strAxisInfo = strAxisInfo + "Mecha," + mecha + Environment.NewLine;
            strAxisInfo = strAxisInfo + "vmap_t=" + vmap_t + "&" + Environment.NewLine;
            strAxisInfo = strAxisInfo + "vmap_v=" + vmap_v + "&" + Environment.NewLine;
            strAxisInfo = strAxisInfo + "vmap_t_unit="
                                                + vmap_t_unit + "&" + Environment.NewLine;//２ 系 追 加
            strAxisInfo = strAxisInfo + "vmap_v_unit="
                                                + vmap_v_unit + "&" + Environment.NewLine;//２ 系 追 加
            strAxisInfo = strAxisInfo + "motorsp_id," + motorsp_id + Environment.NewLine;
            strAxisInfo = strAxisInfo + "ampsp_id," + ampsp_id + Environment.NewLine;
            strAxisInfo = strAxisInfo + "MultiAxisSizeFlag," + multi + Environment.NewLine;
            strAxisInfo = strAxisInfo + "ConverterSizeFlag," + conv + Environment.NewLine;
            // Numbers use the current culture's ToString and the parser uses double.Parse under
            // the same culture, so the text round-trips on one machine setting.
            strAxisInfo = strAxisInfo + "Kvn," + kvn.ToString() + Environment.NewLine; ;
            strAxisInfo = strAxisInfo + "JA," + ja.ToString() + Environment.NewLine; ;
            // TC follows the ConverterSizeFlag line. SetMechaData searches for TC only in the text
            // after that flag, so this order is needed for the value to be found.
            strAxisInfo = strAxisInfo + "TC," + tc.ToString() + Environment.NewLine; ;
            strAxisInfo = strAxisInfo + "TFR," + tfr.ToString() + Environment.NewLine; ;
            strAxisInfo = strAxisInfo + "TFW," + tfw.ToString() + Environment.NewLine; ;
            strAxisInfo = strAxisInfo + "TBW," + tbw.ToString() + Environment.NewLine; ;
            // "mecha_eta=" is not found inside "mecha_etaG=" because the next character there is
            // "G", so the two keys can appear in either order.
            strAxisInfo = strAxisInfo + "mecha_eta=" + eta.ToString() + "&" + Environment.NewLine;
            strAxisInfo = strAxisInfo + "mecha_etaG=" + etaG.ToString() + "&" + Environment.NewLine;
            strAxisInfo = strAxisInfo + "mecha_W=" + mw.ToString() + "&" + Environment.NewLine;
            strAxisInfo = strAxisInfo + "mecha_WT=" + mt.ToString() + "&" + Environment.NewLine;
            strAxisInfo = strAxisInfo + "mecha_FF=" + ffr.ToString() + "&" + Environment.NewLine;
            strAxisInfo = strAxisInfo + "mecha_KM=" + km.ToString() + "&" + Environment.NewLine;

            return strAxisInfo;
        }

        /// <summary>
        /// ReadSSD_Click
        /// </summary>
        /// <param name="iAxisNo"></param>
        /// <param name="strFileName"></param>
        /// <param name="strAllRead"></param>
        /// <returns></returns>
        public bool ReadSSD_Click(
            Int32 iAxisNo,
            string strFileName,
            string strAllRead,
            double dOffset,
            Double dRm,
            Double dKtt,
            Double dEc,
            Double dmM,
            Double dKtf
            )
        {
            // Parses one axis from text the caller has already read, stores it in axis slot
            // iAxisNo (1 to 8), computes its series and records it with AddTable. Unlike
            // ReadXML_Click it does not reset flag or the holder, so axes read one by one
            // accumulate. Returns false on any exception.
            bool bRet = false;

            try
            {
                #region 読み込んだファイルのTable情報の取得

                fn = strFileName;
                // ext keeps the extension without its dot, for example "ssd" for "x.ssd"; any
                // value other than "csd" enables AddTable's Contains/Insert step.
                ext = System.IO.Path.GetExtension(fn);
                ext = ext.Replace(".", "");

                // fn is reduced to the bare file name; the full path is passed separately to
                // AddTable below.
                fn = System.IO.Path.GetFileName(fn);

                fileExt = FileExtension.SSD;
                temp_text = strAllRead;//ファイルの読み込み

                jikuCnt = iAxisNo;

                // Keys end at "\r\n", so the text needs CRLF line ends. With LF only,
                // GetBetweenStrings finds no end marker and returns the whole text, and the first
                // numeric parse that receives it throws.
                MotorForm = GetBetweenStrings("MotorForm,", "\r\n", temp_text);
                SvpackForm = GetBetweenStrings("SvpackForm,", "\r\n", temp_text);
                motorsp_id = GetBetweenStrings("motorsp_id,", "\r\n", temp_text);
                ampsp_id = GetBetweenStrings("ampsp_id,", "\r\n", temp_text);
                // The vmap lists are delimited by "=" and "&" rather than by line ends, so they
                // can be long single values.
                vmap_t = GetBetweenStrings("vmap_t=", "&", temp_text);
                vmap_v = GetBetweenStrings("vmap_v=", "&", temp_text);
                vmap_t_unit = GetBetweenStrings("vmap_t_unit=", "&", temp_text); //２ 系 追 加
                vmap_v_unit = GetBetweenStrings("vmap_v_unit=", "&", temp_text); //２ 系 追 加

                vmap_t_array = vmap_t.Split(',');
                vmap_v_array = vmap_v.Split(',');

                for (int ss = 0; ss < vmap_t_array.Length; ss++)
                {
                    // Same rounding as in ReadXML_Click, to three decimals in the file's own unit,
                    // done before unit conversion.
                    vmap_t_array[ss] = Math.Round(Double.Parse(vmap_t_array[ss]), 3, MidpointRounding.AwayFromZero).ToString(); //１ 系 修 正
                }

                //2013/9/27 追加 単位の付いた時間軸,速度軸のcsdファイルはここで変換する-----Start-----
                vmap_t_array = CheckUnit(vmap_t_array, vmap_t_unit, UnitSelect.Time);
                vmap_v_array = CheckUnit(vmap_v_array, vmap_v_unit, UnitSelect.Velocity);
                //2013/9/27 追加 単位の付いた時間軸,速度軸のcsdファイルはここで変換する-----End-----

                cycletime = vmap_t_array[vmap_t_array.Length - 1];

                table = new System.Data.DataTable();
                table.Columns.Add("区間番号");
                table.Columns.Add("時刻");
                table.Columns.Add("区間時間");
                table.Columns.Add("到回転速度");

                mecha = GetBetweenStrings("Mecha,", "\r\n", temp_text);
                SetMechaData(mecha, dRm, dKtt, dEc, dmM, dKtf);

                // cycletime here is the last converted time point, so the allocation matches the
                // sum of segment gaps whenever the first point is 0. A converted value that is not
                // a whole number of milliseconds, such as 0.0015 giving "1.5", makes int.Parse
                // throw.
                int jikuNo = int.Parse((double.Parse(cycletime) * 1000).ToString());
                InitializeJikuArray(jikuCnt, jikuNo);
                if (cycletime_Max < jikuNo)
                {
                    cycletime_Max = jikuNo;
                }

                for (int ii = 0; ii < vmap_t_array.Length; ii++)
                {
                    System.Data.DataRow newrow = table.NewRow();
                    newrow[0] = ii + 1;
                    newrow[1] = vmap_t_array[ii];

                    // Same segment logic as in ReadXML_Click: the exact millisecond gap becomes
                    // CalculateMecha's step count.
                    Decimal a = Decimal.Parse(vmap_t_array[ii]);

                    //				2013/11/19 SSD手動選択時の強制終了対策 理由:最後の行の秒数部分(vmap_t_array[vmap_t_array.Length - 1])
                    //				vmap_t_array.Length * (cycletime * 1000)の計算結果が例外を引き起こす計算処理を生むこともある[19]
                    //				ssdファイルの時間分割通りに ssdファイルの時間をmsにしてDataTableを作成する
                    if (ii + 1 == vmap_t_array.Length)
                    {
                        a = 0;
                        newrow[2] = 0;
                    }
                    else
                    {
                        Decimal b = Decimal.Parse(vmap_t_array[ii + 1]) * 1000;
                        a = a * 1000;

                        a = b - a;
                        //繰り返し回数
                        int stringToInt = (int)a;
                        //区間平均速度
                        GetBlockDiff(ii);
                        //刻み幅から計算式を変える

                        CalculateMecha(stringToInt, blockdiff, double.Parse(vmap_t_array[ii + 1]), double.Parse(vmap_v_array[ii + 1]));
                    }

                    if (ii == 0 || a < 0)
                    {
                        newrow[2] = 0;
                    }
                    else
                    {
                        newrow[2] = a;
                    }

                    newrow[3] = vmap_v_array[ii];

                    table.Rows.Add(newrow);

                }
                // Integration state is reset so a following ReadSSD_Click for another axis starts
                // at index 0 from standstill.
                cc = 1;
                before_v = 0;
                before_t = 0;
                before_ωMi = 0;
                before_eriS = 0;

                // The ssd format carries no display settings, so the axis is shown in all three
                // graphs, enabled, and given no offset.
                graph_speed = true;
                graph_torque = true;
                graph_power = true;
                valid = true;
                offset = "0";

                // Stores this axis under slot jikuCnt, with the full path as its file path.
                AddTable(jikuCnt, strFileName);

                #endregion 読み込んだファイルのTable情報の取得

                bRet = true;
            }
            catch (Exception)
            {
            }
            return bRet;
        }

        /// <summary>
        /// ConverterSelection
        /// 2014/4/23 コンバータ選定
        /// </summary>
        public void ConverterSelection_Click(int iAxisCnt, ref Double[] axis_Pi1_Total_List,
                                                bool[] valid, double[] energy)
        {
            //　単位換算比のListを用意
            Unit = new List<UnitInfo>();

            // Creates one UnitInfo per entry of energy, each with ec and eri arrays of
            // iMaxPlusOffset steps. GetGraphData must therefore have set iMaxPlusOffset to a
            // non-negative count first, because -1 would make the array allocation throw. In
            // converter mode the Get_* methods read Unit[0], Unit[1] and Unit[2], so energy is
            // expected in that order.
            foreach (double item in energy)
            {
                // Each unit has its own ec and eri arrays, so every capacity is simulated
                // independently over the same eoc series.
                Unit.Add(new UnitInfo(item, new double[iMaxPlusOffset], new double[iMaxPlusOffset], 0, 0));
            }

            // 20150602 内部計算精度修正
            Pi2_Sqrt = 0.0d;

            Pi2_Max = 0d;

            // A new array replaces the caller's; entry i will hold the summed Pi1 of step i.
            axis_Pi1_Total_List = new Double[iMaxPlusOffset];

            for (int i = 0; i < iMaxPlusOffset; i++)
            {
                // Axis n is added only when iAxisCnt ≥ n, its Combined arrays exist and reach step
                // i, and valid[n-1] is true. iAxisCnt is the highest valid loaded axis number from
                // GetGraphData, so with axes 1 and 3 valid it is 3 and axis 2 is still skipped by
                // its valid flag.
                if (iAxisCnt >= 1)
                {
                    if (axis1_Tei_Combined != null && axis1_Tei_Combined.Length > i && valid[0])
                    {
                        Tei_Total = Tei_Total + axis1_Tei_Combined[i];
                        Pi1_Total = Pi1_Total + axis1_Pi1_Combined[i];
                        Pi2_Total = Pi2_Total + axis1_Pi2_Combined[i];
                    }

                    if (iAxisCnt >= 2)
                    {
                        if (axis2_Tei_Combined != null && axis2_Tei_Combined.Length > i && valid[1])
                        {
                            Tei_Total = Tei_Total + axis2_Tei_Combined[i];
                            Pi1_Total = Pi1_Total + axis2_Pi1_Combined[i];
                            Pi2_Total = Pi2_Total + axis2_Pi2_Combined[i];
                        }

                        if (iAxisCnt >= 3)
                        {
                            if (axis3_Tei_Combined != null && axis3_Tei_Combined.Length > i && valid[2])
                            {
                                Tei_Total = Tei_Total + axis3_Tei_Combined[i];
                                Pi1_Total = Pi1_Total + axis3_Pi1_Combined[i];
                                Pi2_Total = Pi2_Total + axis3_Pi2_Combined[i];
                            }

                            if (iAxisCnt >= 4)
                            {
                                if (axis4_Tei_Combined != null && axis4_Tei_Combined.Length > i && valid[3])
                                {
                                    Tei_Total = Tei_Total + axis4_Tei_Combined[i];
                                    Pi1_Total = Pi1_Total + axis4_Pi1_Combined[i];
                                    Pi2_Total = Pi2_Total + axis4_Pi2_Combined[i];
                                }

                                if (iAxisCnt >= 5)
                                {
                                    if (axis5_Tei_Combined != null && axis5_Tei_Combined.Length > i && valid[4])
                                    {
                                        Tei_Total = Tei_Total + axis5_Tei_Combined[i];
                                        Pi1_Total = Pi1_Total + axis5_Pi1_Combined[i];
                                        Pi2_Total = Pi2_Total + axis5_Pi2_Combined[i];
                                    }

                                    if (iAxisCnt >= 6)
                                    {
                                        if (axis6_Tei_Combined != null && axis6_Tei_Combined.Length > i && valid[5])
                                        {
                                            Tei_Total = Tei_Total + axis6_Tei_Combined[i];
                                            Pi1_Total = Pi1_Total + axis6_Pi1_Combined[i];
                                            Pi2_Total = Pi2_Total + axis6_Pi2_Combined[i];
                                        }

                                        if (iAxisCnt >= 7)
                                        {
                                            if (axis7_Tei_Combined != null && axis7_Tei_Combined.Length > i && valid[6])
                                            {
                                                Tei_Total = Tei_Total + axis7_Tei_Combined[i];
                                                Pi1_Total = Pi1_Total + axis7_Pi1_Combined[i];
                                                Pi2_Total = Pi2_Total + axis7_Pi2_Combined[i];
                                            }

                                            if (iAxisCnt >= 8)
                                            {
                                                if (axis8_Tei_Combined != null && axis8_Tei_Combined.Length > i && valid[7])
                                                {
                                                    Tei_Total = Tei_Total + axis8_Tei_Combined[i];
                                                    Pi1_Total = Pi1_Total + axis8_Pi1_Combined[i];
                                                    Pi2_Total = Pi2_Total + axis8_Pi2_Combined[i];
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                axis_Pi1_Total_List[i] = Pi1_Total;
                // Step energy: Pi1 power times the 1 ms step, plus the Tei value, which already
                // contains tdi. Example: Pi1_Total = −2000 and Tei_Total = 0.5 give eoc = −2 + 0.5
                // = −1.5.
                Double eoc = Pi1_Total * tdi + Tei_Total;

                // Negative Pi2 totals count as zero, so Pi2_Max and the RMS reflect only positive
                // totals.
                if (Pi2_Total < 0)
                {
                    Pi2_Total = 0;
                }
                if (Pi2_Total > Pi2_Max)
                {
                    Pi2_Max = Pi2_Total;
                }

                // 20150602 内部計算精度修正
                Pi2_Sqrt = Pi2_Sqrt + (Math.Pow(Pi2_Total, 2));

                // Reset for the next step; the totals are fields, so skipping this would carry
                // each step's sum into the next one.
                Tei_Total = 0;
                Pi1_Total = 0;
                Pi2_Total = 0;

                // Simulates each capacity. ec is the stored-energy level, clipped to the range
                // −energy to 0: a running sum that would rise above 0 resets to 0, and one that
                // falls below −energy is held there, with the part that did not fit going to eri.
                // Example with energy 10: ec[i−1] = −8 and eoc = −5 give −13, so ec[i] = −10 and
                // eri[i] = −5 − 8 + 10 = −3.
                for (int iType = 0; iType < Unit.Count; iType++)
                {
                    if (i == 0)
                    {
                        if (eoc > 0)
                        {
                            // Step 0 has no previous level, so eoc alone is clipped.
                            Unit[iType].ec[0] = 0;
                        }
                        else if (eoc < -Unit[iType].energy)
                        {
                            Unit[iType].ec[0] = -Unit[iType].energy;
                        }
                        else
                        {
                            Unit[iType].ec[0] = eoc;
                        }
                    }

                    if (i >= 1)
                    {
                        // Later steps add eoc to the previous level before clipping.
                        if (Unit[iType].ec[i - 1] + eoc > 0)
                        {
                            Unit[iType].ec[i] = 0;
                        }
                        else if (Unit[iType].ec[i - 1] + eoc < -Unit[iType].energy)
                        {
                            Unit[iType].ec[i] = -Unit[iType].energy;
                        }
                        else
                        {
                            Unit[iType].ec[i] = Unit[iType].ec[i - 1] + eoc;
                        }
                    }

                    // At step 0, eri is written only when ec[0] hit the limit; otherwise it keeps
                    // the 0 of the new array.
                    if (i == 0 && Unit[iType].ec[0] == -Unit[iType].energy)
                    {
                        Unit[iType].eri[0] = eoc + Unit[iType].energy;
                    }

                    if (i >= 1)
                    {
                        if (Unit[iType].ec[i] == -(Unit[iType].energy))
                        {
                            Unit[iType].eri[i] = eoc + Unit[iType].ec[i - 1] + Unit[iType].energy;
                        }
                        else
                        {
                            Unit[iType].eri[i] = 0;
                        }
                    }

                    // eriSum totals the energy that did not fit (zero or negative). eriMax starts
                    // at 0 and keeps the most negative single step.
                    Unit[iType].eriSum = Unit[iType].eriSum + Unit[iType].eri[i];

                    if (Unit[iType].eriMax > Unit[iType].eri[i])
                    {
                        Unit[iType].eriMax = Unit[iType].eri[i];
                    }
                }
            }
            // 20150602 内部計算精度修正
            Pi2_Sqrt = Math.Sqrt((Pi2_Sqrt * tdi) / (iMaxPlusOffset * tdi));

            for (int i = 0; i < Unit.Count; i++)
            {
                // Turns the most negative per-step energy into a positive value per second: −0.003
                // becomes 3.
                Unit[i].eriMax = Math.Abs(Unit[i].eriMax) / tdi;
            }

            #region 各Combinedを初期化

            // Every Combined array is dropped after use. GetGraphData fills a Combined array from
            // the offset arrays only when it is null, so without this step axes that need no
            // padding would keep the Combined arrays from an earlier call.
            axis1_t_Combined = null;
            axis1_V_Combined = null;
            axis1_Tei_Combined = null;
            axis1_Pi1_Combined = null;
            axis1_Pi2_Combined = null;

            axis2_t_Combined = null;
            axis2_V_Combined = null;
            axis2_Tei_Combined = null;
            axis2_Pi1_Combined = null;
            axis2_Pi2_Combined = null;

            axis3_t_Combined = null;
            axis3_V_Combined = null;
            axis3_Tei_Combined = null;
            axis3_Pi1_Combined = null;
            axis3_Pi2_Combined = null;

            axis4_t_Combined = null;
            axis4_V_Combined = null;
            axis4_Tei_Combined = null;
            axis4_Pi1_Combined = null;
            axis4_Pi2_Combined = null;

            axis5_t_Combined = null;
            axis5_V_Combined = null;
            axis5_Tei_Combined = null;
            axis5_Pi1_Combined = null;
            axis5_Pi2_Combined = null;

            axis6_t_Combined = null;
            axis6_V_Combined = null;
            axis6_Tei_Combined = null;
            axis6_Pi1_Combined = null;
            axis6_Pi2_Combined = null;

            axis7_t_Combined = null;
            axis7_V_Combined = null;
            axis7_Tei_Combined = null;
            axis7_Pi1_Combined = null;
            axis7_Pi2_Combined = null;

            axis8_t_Combined = null;
            axis8_V_Combined = null;
            axis8_Tei_Combined = null;
            axis8_Pi1_Combined = null;
            axis8_Pi2_Combined = null;

            #endregion 各Combinedを初期化
            #region 各offsetデータを初期化

            // The offset arrays are dropped too. GetGraphData rebuilds or re-aliases them for each
            // valid axis, and its base-axis step falls back to the raw time array when one is
            // null.
            axis1_t_offset = null;
            axis1_V_offset = null;
            axis1_Tei_offset = null;
            axis1_Pi1_offset = null;
            axis1_Pi2_offset = null;

            axis2_t_offset = null;
            axis2_V_offset = null;
            axis2_Tei_offset = null;
            axis2_Pi1_offset = null;
            axis2_Pi2_offset = null;

            axis3_t_offset = null;
            axis3_V_offset = null;
            axis3_Tei_offset = null;
            axis3_Pi1_offset = null;
            axis3_Pi2_offset = null;

            axis4_t_offset = null;
            axis4_V_offset = null;
            axis4_Tei_offset = null;
            axis4_Pi1_offset = null;
            axis4_Pi2_offset = null;

            axis5_t_offset = null;
            axis5_V_offset = null;
            axis5_Tei_offset = null;
            axis5_Pi1_offset = null;
            axis5_Pi2_offset = null;

            axis6_t_offset = null;
            axis6_V_offset = null;
            axis6_Tei_offset = null;
            axis6_Pi1_offset = null;
            axis6_Pi2_offset = null;

            axis7_t_offset = null;
            axis7_V_offset = null;
            axis7_Tei_offset = null;
            axis7_Pi1_offset = null;
            axis7_Pi2_offset = null;

            axis8_t_offset = null;
            axis8_V_offset = null;
            axis8_Tei_offset = null;
            axis8_Pi1_offset = null;
            axis8_Pi2_offset = null;

            #endregion 各offsetデータを初期化
        }

        /// <summary>
        /// AddTable
        /// </summary>
        /// <param name="jikuCnt"></param>
        /// <param name="filepath"></param>
        public void AddTable(int jikuCnt, string filepath)
        {
            // Writes the current axis's parsed fields and mechanism values into slot jikuCnt−1 of
            // ssdfileinfo.AxisInfo and marks flag. A jikuCnt of 0 or of 9 and above already throws
            // at this flag lookup. The slot is assigned by index, so the list must already have at
            // least jikuCnt entries; otherwise the assignment throws and the calling reader
            // returns false.
            if (flag[jikuCnt - 1] == 0)
            {
                if (ext != "csd")
                {

                    // This runs only for non-csd input whose slot is not yet marked. It builds an
                    // AxisInfo from the current fields, with the last step time t cast to short as
                    // its first value. If the list already contains an entry equal to it under
                    // AxisInfo's Equals, another entry is inserted at the slot, which shifts the
                    // later ones. The switch below then overwrites that slot.
                    if (ssdfileinfo.AxisInfo.Contains(new AxisInfo(
                                           (short)t,
                                           filepath,
                                           MotorForm,
                                           SvpackForm,
                                           mecha,
                                           fn,
                                           vmap_t,
                                           vmap_v,
                                           vmap_t_unit, //２ 系 追 加
                                           vmap_v_unit, //２ 系 追 加
                                           cycletime,
                                           motorsp_id,
                                           ampsp_id,
                                           multiaxisaizeflag,
                                           converterflag,
                                           graph_speed,
                                           graph_torque,
                                           graph_power,
                                           valid,
                                           offset,
                                           kvn, ja, tfr, tc, tfw, tbw,
                                           eta, etaG, mw, mt, ffr, km
                                           )))
                    {
                        ssdfileinfo.AxisInfo.Insert(jikuCnt - 1, new AxisInfo(
                                           1,
                                           filepath,
                                           MotorForm,
                                           SvpackForm,
                                           mecha,
                                           fn,
                                           vmap_t,
                                           vmap_v,
                                           vmap_t_unit, //２ 系 追 加
                                           vmap_v_unit, //２ 系 追 加
                                           cycletime,
                                           motorsp_id,
                                           ampsp_id,
                                           multiaxisaizeflag,
                                           converterflag,
                                           graph_speed,
                                           graph_torque,
                                           graph_power,
                                           valid,
                                           offset,
                                           kvn, ja, tfr, tc, tfw, tbw,
                                           eta, etaG, mw, mt, ffr, km
                                           ));
                    }

                }
            }

            //20130930 項番選択処理修正　修正開始

            switch (jikuCnt)
            {
                // Each case stores a new AxisInfo whose first value is the axis number and marks
                // the slot as filled.
                case 1:

                    ssdfileinfo.AxisInfo[0] = new AxisInfo(
                                           1,
                                           filepath,
                                           MotorForm,
                                           SvpackForm,
                                           mecha,
                                           fn,
                                           vmap_t,
                                           vmap_v,
                                           vmap_t_unit, //２ 系 追 加
                                           vmap_v_unit, //２ 系 追 加
                                           cycletime,
                                           motorsp_id,
                                           ampsp_id,
                                           multiaxisaizeflag,
                                           converterflag,
                                           graph_speed,
                                           graph_torque,
                                           graph_power,
                                           valid,
                                           offset,
                                           kvn, ja, tfr, tc, tfw, tbw,
                                           eta, etaG, mw, mt, ffr, km
                                           );
                    // A flag value of 1 is what makes SaveButton_Click keep this slot when saving.
                    flag[0] = 1;
                    break;

                case 2:

                    ssdfileinfo.AxisInfo[1] = new AxisInfo(
                                           2,
                                           filepath,
                                           MotorForm,
                                           SvpackForm,
                                           mecha,
                                           fn,
                                           vmap_t,
                                           vmap_v,
                                           vmap_t_unit, //２ 系 追 加
                                           vmap_v_unit, //２ 系 追 加
                                           cycletime,
                                           motorsp_id,
                                           ampsp_id,
                                           multiaxisaizeflag,
                                           converterflag,
                                           graph_speed,
                                           graph_torque,
                                           graph_power,
                                           valid,
                                           offset,
                                           kvn, ja, tfr, tc, tfw, tbw,
                                           eta, etaG, mw, mt, ffr, km);
                    flag[1] = 1;

                    break;

                case 3:

                    ssdfileinfo.AxisInfo[2] = new AxisInfo(
                                           3,
                                           filepath,
                                           MotorForm,
                                           SvpackForm,
                                           mecha,
                                           fn,
                                           vmap_t,
                                           vmap_v,
                                           vmap_t_unit, //２ 系 追 加
                                           vmap_v_unit, //２ 系 追 加
                                           cycletime,
                                           motorsp_id,
                                           ampsp_id,
                                           multiaxisaizeflag,
                                           converterflag,
                                           graph_speed,
                                           graph_torque,
                                           graph_power,
                                           valid,
                                           offset,
                                           kvn, ja, tfr, tc, tfw, tbw,
                                           eta, etaG, mw, mt, ffr, km
                                           );
                    flag[2] = 1;

                    break;

                case 4:

                    ssdfileinfo.AxisInfo[3] = new AxisInfo(
                                           4,
                                           filepath,
                                           MotorForm,
                                           SvpackForm,
                                           mecha,
                                           fn,
                                           vmap_t,
                                           vmap_v,
                                           vmap_t_unit, //２ 系 追 加
                                           vmap_v_unit, //２ 系 追 加
                                           cycletime,
                                           motorsp_id,
                                           ampsp_id,
                                           multiaxisaizeflag,
                                           converterflag,
                                           graph_speed,
                                           graph_torque,
                                           graph_power,
                                           valid,
                                           offset,
                                           kvn, ja, tfr, tc, tfw, tbw,
                                           eta, etaG, mw, mt, ffr, km
                                           );
                    flag[3] = 1;

                    break;

                case 5:

                    ssdfileinfo.AxisInfo[4] = new AxisInfo(
                                           5,
                                           filepath,
                                           MotorForm,
                                           SvpackForm,
                                           mecha,
                                           fn,
                                           vmap_t,
                                           vmap_v,
                                           vmap_t_unit, //２ 系 追 加
                                           vmap_v_unit, //２ 系 追 加
                                           cycletime,
                                           motorsp_id,
                                           ampsp_id,
                                           multiaxisaizeflag,
                                           converterflag,
                                           graph_speed,
                                           graph_torque,
                                           graph_power,
                                           valid,
                                           offset,
                                           kvn, ja, tfr, tc, tfw, tbw,
                                           eta, etaG, mw, mt, ffr, km
                                           );
                    flag[4] = 1;

                    break;

                case 6:

                    ssdfileinfo.AxisInfo[5] = new AxisInfo(
                                           6,
                                           filepath,
                                           MotorForm,
                                           SvpackForm,
                                           mecha,
                                           fn,
                                           vmap_t,
                                           vmap_v,
                                           vmap_t_unit, //２ 系 追 加
                                           vmap_v_unit, //２ 系 追 加
                                           cycletime,
                                           motorsp_id,
                                           ampsp_id,
                                           multiaxisaizeflag,
                                           converterflag,
                                           graph_speed,
                                           graph_torque,
                                           graph_power,
                                           valid,
                                           offset,
                                           kvn, ja, tfr, tc, tfw, tbw,
                                           eta, etaG, mw, mt, ffr, km);
                    flag[5] = 1;

                    break;

                case 7:

                    ssdfileinfo.AxisInfo[6] = new AxisInfo(
                                           7,
                                           filepath,
                                           MotorForm,
                                           SvpackForm,
                                           mecha,
                                           fn,
                                           vmap_t,
                                           vmap_v,
                                           vmap_t_unit, //２ 系 追 加
                                           vmap_v_unit, //２ 系 追 加
                                           cycletime,
                                           motorsp_id,
                                           ampsp_id,
                                           multiaxisaizeflag,
                                           converterflag,
                                           graph_speed,
                                           graph_torque,
                                           graph_power,
                                           valid,
                                           offset,
                                           kvn, ja, tfr, tc, tfw, tbw,
                                           eta, etaG, mw, mt, ffr, km
                                           );
                    flag[6] = 1;

                    break;

                case 8:

                    ssdfileinfo.AxisInfo[7] = new AxisInfo(
                                           8,
                                           filepath,
                                           MotorForm,
                                           SvpackForm,
                                           mecha,
                                           fn,
                                           vmap_t,
                                           vmap_v,
                                           vmap_t_unit, //２ 系 追 加
                                           vmap_v_unit, //２ 系 追 加
                                           cycletime,
                                           motorsp_id,
                                           ampsp_id,
                                           multiaxisaizeflag,
                                           converterflag,
                                           graph_speed,
                                           graph_torque,
                                           graph_power,
                                           valid,
                                           offset,
                                           kvn, ja, tfr, tc, tfw, tbw,
                                           eta, etaG, mw, mt, ffr, km);
                    flag[7] = 1;

                    break;
            }
        }

        /// <summary>
        /// GetSpId
        /// </summary>
        /// <param name="str1"></param>
        /// <param name="orgStr"></param>
        /// <returns></returns>

        public string GetSpId(string str1, string orgStr)
        {
            // Returns the four characters right after the first occurrence of str1, so ("id=",
            // "id=ABCD;x") gives "ABCD". If the text after str1 is too short for that cut, Remove
            // throws and the whole orgStr is returned. If str1 is absent, IndexOf gives −1, the
            // first removal drops only str1.Length − 1 leading characters, and four characters
            // from there are returned.
            int tmpStrLen = str1.Length;
            int temp1;
            string tempString = "";

            //1.指定文字列の頭出し
            temp1 = orgStr.IndexOf(str1);

            try
            {
                //3.BBBB
                tempString = orgStr.Remove(0, temp1 + tmpStrLen);//文字列の縮小
                tempString = tempString.Remove(4); //文字列の縮小
            }
            catch (Exception)
            {
                return orgStr;
            }
            return tempString;
        }

        /// <summary>
        /// GetBetweenStrings
        /// </summary>
        /// <param name="str1"></param>
        /// <param name="str2"></param>
        /// <param name="orgStr"></param>
        /// <returns></returns>

        public string GetBetweenStrings(string str1, string str2, string orgStr)
        {
            // Returns the text between the first occurrence of str1 and the first occurrence of
            // str2 after it: ("<cycletime>", "</cycletime>", "<a><cycletime>0.5</cycletime>")
            // gives "0.5". If str2 does not follow, Remove(−1) throws and the whole orgStr is
            // returned. If str1 is absent nothing throws: IndexOf's −1 makes the first removal
            // drop str1.Length − 1 characters, and the text from there up to the next str2 is
            // returned.
            int tmpStrLen = str1.Length;
            int temp1, temp2;
            string tempString = "";

            //1.指定文字列の頭出し
            temp1 = orgStr.IndexOf(str1);

            try
            {
                //3.BBBB
                tempString = orgStr.Remove(0, temp1 + tmpStrLen);//文字列の縮小

                //4.str2の位置を参照
                temp2 = tempString.IndexOf(str2);

                //5.CCCC
                tempString = tempString.Remove(temp2); //文字列の縮小
            }
            catch (Exception)
            {
                return orgStr;
            }
            return tempString;
        }

        /// <summary>
        /// InitializeTable
        /// </summary>
        public void InitializeTable()
        {
            // Only clears the per-axis filled marks; AxisInfo entries and axis arrays are left
            // untouched.
            flag = new int[8];
        }

        /// <summary>
        /// CountAxis
        /// </summary>
        /// <param name="orgStr"></param>
        /// <param name="temp_text_list"></param>
        /// <returns></returns>
        public int CountAxis(string orgStr, ref List<string> temp_text_list)
        {
            // Splits the text after the first "<axis>" at every later "<axis>", so each chunk runs
            // from one section's content to the next section's start tag and still contains its
            // own closing tag. Example: "<r><axis>A</axis><axis>B</axis></r>" gives "A</axis>" and
            // "B</axis></r>", a count of 2. Text without "<axis>" loses its first five characters
            // and becomes one chunk. Chunks are appended to the list that is passed in.
            int iCnt = 0;
            int strIDLen = "<axis>".Length;
            int strPosID1 = 0;

            strPosID1 = orgStr.IndexOf("<axis>");
            var arr = System.Text.RegularExpressions.Regex.Split(orgStr.Remove(0, strPosID1 + strIDLen), "<axis>");
            for (iCnt = 0; iCnt < arr.Length; iCnt++)
            {
                try
                {
                    temp_text_list.Add(arr[iCnt]);
                }
                catch (Exception)
                {
                    MessageBox.Show("csdファイルの分割に失敗しました", "エラー");
                }
            }
            // The count equals the number of chunks just added, which ReadXML_Click uses as its
            // axis count.
            return iCnt;
        }

        /// <summary>
        /// Init
        /// </summary>
        public void Init()
        {
            // Zeroes every mechanism value before an axis is parsed, so a value the file does not
            // supply does not carry over from the previous axis. This covers mw, mt, ffr and km
            // for non-linear mechanisms, and etaG for ssd text without it.
            kvn = 0;
            ja = 0;
            tfr = 0;
            tc = 0;
            tfw = 0;
            tbw = 0;
            cv = 0;
            rm = 0;
            eta = 0;
            etaG = 0;
            etax2G = 0;
            kt = 0;
            ec = 0;
            mw = 0;
            mt = 0;
            ffr = 0;
            km = 0;
            mm = 0;
            ma = 0;
        }

        /// <summary>
        /// SetMechaData
        /// </summary>
        /// <param name="mecha"></param>
        /// <param name="dRm"></param>
        /// <param name="dKtt"></param>
        /// <param name="dEc"></param>
        /// <param name="dmM"></param>
        /// <param name="dktf"></param>

        public void SetMechaData(string mecha,
                                Double dRm,
                                Double dKtt,
                                Double dEc,
                                Double dmM,
                                Double dktf)
        {
            // Parses the current axis's mechanism constants from temp_text using the marker set
            // chosen by fileExt. The mecha argument only decides whether the linear extras are
            // read. Motor values come from the arguments: rm from dRm, ec from dEc, and kt from
            // dKtt, or from dktf (with mm from dmM) for "linear_single_h". Any parse failure
            // throws to the calling reader.
            int tmpStrLenflag, temp_ConverterSizeFlag;
            string temp_text_part;

            tmpStrLenflag = ("ConverterSizeFlag,").Length;

            temp_ConverterSizeFlag = temp_text.IndexOf("ConverterSizeFlag,");

            // "ConverterSizeFlag," is 18 characters, and TC is searched for only in the text after
            // it. When the marker is absent, IndexOf's −1 makes Remove drop just the first 17
            // characters, leaving nearly the whole text to search.
            temp_text_part = temp_text.Remove(0, temp_ConverterSizeFlag + tmpStrLenflag);

            converterflag = false;
            multiaxisaizeflag = false;
            Init();

            if (fileExt == FileExtension.SSD)
            {
                #region ssdの場合

                // Only one flag is read, depending on the mode; the other keeps the false set
                // above.
                if (strAppMode == ConverterToolMode)
                {
                    if (GetBetweenStrings("ConverterSizeFlag,", "\r\n", temp_text) == "True")
                    {
                        converterflag = true;
                    }
                }
                else
                {
                    if (GetBetweenStrings("MultiAxisSizeFlag,", "\r\n", temp_text) == "True")
                    {
                        multiaxisaizeflag = true;
                    }
                }

                // For each key, the first occurrence in the axis text is the one used.
                kvn = double.Parse(GetBetweenStrings("Kvn,", "\r\n", temp_text));
                ja = double.Parse(GetBetweenStrings("JA,", "\r\n", temp_text));
                tfr = double.Parse(GetBetweenStrings("TFR,", "\r\n", temp_text));
                tc = double.Parse(GetBetweenStrings("TC,", "\r\n", temp_text_part));
                tfw = double.Parse(GetBetweenStrings("TFW,", "\r\n", temp_text));
                tbw = double.Parse(GetBetweenStrings("TBW,", "\r\n", temp_text));

                // cv = 2π / kvn, so kvn = 20 gives about 0.314. CalculateMecha multiplies power by
                // cv and divides velocity by kvn, so kvn must be non-zero for finite results.
                cv = System.Math.PI * 2 / kvn;
                rm = dRm;

                // etaG is optional in ssd text; when the key is absent it stays 0 from Init, and
                // etax2G below becomes 0 as well.
                if (temp_text.IndexOf("mecha_etaG=") > 0)
                {
                    etaG = double.Parse(GetBetweenStrings("mecha_etaG=", "&", temp_text));
                }

                eta = double.Parse(GetBetweenStrings("mecha_eta=", "&", temp_text));
                // Product of both efficiencies, for example 0.9 × 0.95 = 0.855. CalculateMecha
                // divides by it for ti and multiplies by it for the standstill kResult cases.
                etax2G = etaG * eta;

                kt = dKtt;
                ec = dEc;

                // For this mechanism ma = mw + mt + mm feeds tai = km·ma·Δv/tdi in
                // CalculateMecha's linear branch, and kt is taken from dktf instead of dKtt.
                if (mecha == "linear_single_h") //2014/4/14 追加
                {
                    mw = double.Parse(GetBetweenStrings("mecha_W=", "&", temp_text));
                    mt = double.Parse(GetBetweenStrings("mecha_WT=", "&", temp_text));
                    ffr = double.Parse(GetBetweenStrings("mecha_FF=", "&", temp_text));
                    km = double.Parse(GetBetweenStrings("mecha_KM=", "&", temp_text));
                    mm = dmM;
                    ma = mw + mt + mm;

                    kt = dktf;
                }

                #endregion
            }
            else if (fileExt == FileExtension.CSD)
            {
                #region csdの場合

                // Same values read from tag pairs. Here the flags must read exactly "true" in
                // lower case, while the ssd branch expects "True".
                if (strAppMode == ConverterToolMode)
                {
                    if (GetBetweenStrings("<converterflag>", "</converterflag>", temp_text) == "true")
                    {
                        converterflag = true;
                    }
                }
                else 
                {
                    if (GetBetweenStrings("<multiaxisaizeflag>", "</multiaxisaizeflag>", temp_text) == "true")
                    {
                        multiaxisaizeflag = true;
                    }
                }

                kvn = double.Parse(GetBetweenStrings("<kvn>", "</kvn>", temp_text));
                ja = double.Parse(GetBetweenStrings("<ja>", "</ja>", temp_text));
                tfr = double.Parse(GetBetweenStrings("<tfr>", "</tfr>", temp_text));
                tc = double.Parse(GetBetweenStrings("<tc>", "</tc>", temp_text_part));
                tfw = double.Parse(GetBetweenStrings("<tfw>", "</tfw>", temp_text));
                tbw = double.Parse(GetBetweenStrings("<tbw>", "</tbw>", temp_text));

                cv = System.Math.PI * 2 / kvn;
                rm = dRm;

                // Read unconditionally here, unlike the optional ssd key.
                etaG = double.Parse(GetBetweenStrings("<etaG>", "</etaG>", temp_text));

                eta = double.Parse(GetBetweenStrings("<eta>", "</eta>", temp_text));
                etax2G = etaG * eta;

                kt = dKtt;
                ec = dEc;

                if (mecha == "linear_single_h") //2014/4/14 追加
                {
                    mw = double.Parse(GetBetweenStrings("<mw>", "</mw>", temp_text));
                    mt = double.Parse(GetBetweenStrings("<mt>", "</mt>", temp_text));
                    ffr = double.Parse(GetBetweenStrings("<ffr>", "</ffr>", temp_text));
                    km = double.Parse(GetBetweenStrings("<km>", "</km>", temp_text));
                    mm = dmM;
                    ma = mw + mt + mm;

                    kt = dktf;
                }

                #endregion
            }
        }

        /// <summary>
        /// GetBlock
        /// </summary>
        /// <param name="i"></param>
        public void GetBlockDiff(int i)
        {
            // Velocity increment per 1 ms step for segment i: the ×1000 on both velocities and the
            // smptime·0.001 factor combine to slope × 0.001. Example: 0 to 100 over 0.5 s is 200
            // per second, giving 0.2 per step, and 500 steps reach 100. Equal times divide by
            // zero, but the caller then runs zero steps, so the value is never used.
            t1 = double.Parse(vmap_t_array[i]);
            t2 = double.Parse(vmap_t_array[i + 1]);
            v1 = double.Parse(vmap_v_array[i]) * 1000;
            v2 = double.Parse(vmap_v_array[i + 1]) * 1000;
            blockdiff = (v2 - v1) / (t2 - t1) * smptime * 0.001;
        }


        /// <summary>
        /// InitializeJikuArray
        /// </summary>
        /// <param name="jikuCnt"></param>
        /// <param name="jikuNo"></param>
        public void InitializeJikuArray(int jikuCnt, int jikuNo)
        {
            // Replaces the five arrays of the chosen axis with new zeroed arrays of jikuNo slots,
            // discarding that axis's earlier results while other axes keep theirs. A jikuCnt
            // outside 1 to 8 allocates nothing.
            switch (jikuCnt)
            {
                case 1:
                    axis1_t = new Double[jikuNo];
                    axis1_V = new Double[jikuNo];
                    axis1_Tei = new Double[jikuNo];
                    axis1_Pi1 = new Double[jikuNo];
                    axis1_Pi2 = new Double[jikuNo];
                    break;

                case 2:
                    axis2_t = new Double[jikuNo];
                    axis2_V = new Double[jikuNo];
                    axis2_Tei = new Double[jikuNo];
                    axis2_Pi1 = new Double[jikuNo];
                    axis2_Pi2 = new Double[jikuNo];
                    break;

                case 3:
                    axis3_t = new Double[jikuNo];
                    axis3_V = new Double[jikuNo];
                    axis3_Tei = new Double[jikuNo];
                    axis3_Pi1 = new Double[jikuNo];
                    axis3_Pi2 = new Double[jikuNo];
                    break;

                case 4:
                    axis4_t = new Double[jikuNo];
                    axis4_V = new Double[jikuNo];
                    axis4_Tei = new Double[jikuNo];
                    axis4_Pi1 = new Double[jikuNo];
                    axis4_Pi2 = new Double[jikuNo];
                    break;

                case 5:
                    axis5_t = new Double[jikuNo];
                    axis5_V = new Double[jikuNo];
                    axis5_Tei = new Double[jikuNo];
                    axis5_Pi1 = new Double[jikuNo];
                    axis5_Pi2 = new Double[jikuNo];
                    break;

                case 6:
                    axis6_t = new Double[jikuNo];
                    axis6_V = new Double[jikuNo];
                    axis6_Tei = new Double[jikuNo];
                    axis6_Pi1 = new Double[jikuNo];
                    axis6_Pi2 = new Double[jikuNo];
                    break;

                case 7:
                    axis7_t = new Double[jikuNo];
                    axis7_V = new Double[jikuNo];
                    axis7_Tei = new Double[jikuNo];
                    axis7_Pi1 = new Double[jikuNo];
                    axis7_Pi2 = new Double[jikuNo];
                    break;

                case 8:
                    axis8_t = new Double[jikuNo];
                    axis8_V = new Double[jikuNo];
                    axis8_Tei = new Double[jikuNo];
                    axis8_Pi1 = new Double[jikuNo];
                    axis8_Pi2 = new Double[jikuNo];
                    break;
            }
        }

        /// <summary>
        /// CalculateMecha
        /// </summary>
        /// <param name="stringToInt"></param>
        /// <param name="blockdiff"></param>
        public void CalculateMecha(int stringToInt, double blockdiff, double exactTime, double exactVelocity)
        {
            // Runs stringToInt steps of 1 ms for one segment, continuing from the state the
            // previous segment left in before_v, before_t, before_ωMi, before_eriS and cc. Each
            // step derives speed, acceleration torque, a case-dependent ti and tei, and stores
            // time, velocity, the tei-based loss and the two powers at cc−1 in the current axis's
            // arrays. It then shifts the current values into the before_ fields.
            for (int i = 0; i < stringToInt; i++)
            {
                // Velocity grows by blockdiff on each step, rounded to nine decimals so repeated
                // addition does not pile up binary noise.
                v = Math.Round(before_v + blockdiff, 9, MidpointRounding.AwayFromZero);//20140528#09
                // Time comes from the counter rather than from adding tdi repeatedly: cc = 250
                // gives 0.25.
                t = cc * tdi;
                ωMi = v / kvn;

                // The segment's last step snaps t and v to the next point's exact values, so drift
                // does not carry into the next segment. ωMi has already been computed from the
                // unsnapped v.
                if (i == stringToInt - 1)
                {
                    t = exactTime;
                    v = exactVelocity;
                }

                // ωMdi is the step change in speed; for a mechanism in neither list it keeps its
                // value from the previous step.
                if (mecha == "ballscrew_h"
                    || mecha == "ballscrew_v"
                    || mecha == "timingbelt_h"
                    || mecha == "timingbelt_v"
                    || mecha == "rack_pinion_h"
                    || mecha == "rack_pinion_v"
                    || mecha == "rollfeeder") //2014/4/14 追加
                {
                    ωMdi = ωMi - before_ωMi;
                }
                else if (mecha == "rotor" || mecha == "rotary_table")
                {
                    ωMdi = (v - before_v) / kvn;
                }


                // The case follows direction: 0 when both speeds are ≥ 0 and not both 0, 1 when
                // both are ≤ 0 and not both 0, 2 or 3 at standstill when tfr is below |tc| (by the
                // sign of tc), and 4 otherwise. A step that crosses zero, such as −1 to 2, has
                // mixed signs and falls to cases 2 to 4.
                if (before_ωMi >= 0 && ωMi >= 0 && ((before_ωMi + ωMi) != 0))
                {
                    j = 0;
                }

                else if (before_ωMi <= 0 && ωMi <= 0 && ((before_ωMi + ωMi)) != 0)
                {
                    j = 1;
                }
                else if (tfr < Math.Abs(tc) && tc > 0)
                {
                    j = 2;
                }
                else if (tfr < Math.Abs(tc) && tc < 0)
                {
                    j = 3;
                }
                else
                {
                    j = 4;
                }
                // Acceleration torque from ja and the change in speed per second: ja = 0.001 and
                // ωMdi = 0.01 give 0.001 × 2π × 10 ≈ 0.0628.
                tai = ja * (2.0 * Math.PI * ωMdi / tdi);
                // Each case has three variants. ti divides by etax2G, the r* values divide by etaG
                // only, and the k* values multiply by etaG (by etax2G in the standstill cases).
                // tfw and tbw are subtracted only in the moving cases.
                s = (tai - tc + tfr) / (etax2G) - tfw;
                g = (tai - tc - tfr) / (etax2G) - tbw;
                tA = (-tc + tfr) / etax2G;
                tB = (-tc - tfr) / etax2G;
                tC = 0;
                rs = (tai - tc + tfr) / (etaG) - tfw;
                rg = (tai - tc - tfr) / (etaG) - tbw;
                rtA = (-tc + tfr) / etaG;
                rtB = (-tc - tfr) / etaG;
                rtC = 0;

                ks = (tai - tc + tfr) * etaG - tfw;
                kg = (tai - tc - tfr) * etaG - tbw;
                ktA = (-tc + tfr) * etax2G;
                ktB = (-tc - tfr) * etax2G;
                ktC = 0;

                if (j == 0)
                {
                    ti = s;
                    rResult = rs;
                    kResult = ks;
                }
                else if (j == 1)
                {
                    ti = g;
                    rResult = rg;
                    kResult = kg;
                }
                else if (j == 2)
                {
                    ti = tA;
                    rResult = rtA;
                    kResult = ktA;
                }
                else if (j == 3)
                {
                    ti = tB;
                    rResult = rtB;
                    kResult = ktB;
                }
                else
                {
                    ti = tC;
                    rResult = rtC;
                    kResult = ktC;
                }

                tiP = Math.Pow(ti, 2) * tdi;

                // When ti and the speed sum have the same sign, or either is 0, the first label is
                // chosen and tei takes rResult; otherwise the second label is chosen and tei takes
                // kResult.
                if (ti * (before_ωMi + ωMi) >= 0)
                {
                    hantei = "力行";
                }
                else
                {
                    hantei = "回生";
                }

                if (tdi != 0)
                {
                    if (hantei == "力行")
                    {
                        tei = rResult;
                    }
                    else
                    {
                        tei = kResult;
                    }
                }
                else
                {
                    tei = 0;
                }

                // Linear axes replace the rotary results. The case is re-chosen from before_v, v
                // and ωMi, and cases 0 and 1 give tei = tai ± ffr and ti = (tai ± tfr)/eta − ffr,
                // with every other case giving 0. Only the three tests here set j; if none
                // matches, j keeps the value from the rotary selection above.
                if (mecha == "linear_single_h") //2014/4/14 追加
                {

                    if (tdi != 0)
                    {
                        // Example: km = 1, ma = 10 and a step change of 0.001 give 1 × 10 × 0.001
                        // / 0.001 = 10.
                        tai = km * ma * (v - before_v) / tdi;
                    }
                    else
                    {
                        tai = 0;
                    }

                    if (before_v >= 0 && v >= 0 && ((before_v + v) != 0))
                    {
                        j = 0;
                    }

                    else if (before_v <= 0 && ωMi <= 0 && ((before_v + v)) != 0)
                    {
                        j = 1;
                    }
                    else if (tfr < Math.Abs(tc) && tc > 0)
                    {
                        j = 4;
                    }

                    rs = tai + ffr;
                    rg = tai - ffr;

                    ks = (tai + tfr) / (eta) - ffr;
                    kg = (tai - tfr) / (eta) - ffr;

                    if (j == 0)
                    {
                        kResult = rs;
                        tei = rs;
                        ti = ks;
                    }
                    else if (j == 1)
                    {
                        kResult = rg;
                        tei = rg;
                        ti = kg;
                    }
                    else
                    {
                        kResult = 0;
                        tei = 0;
                        ti = 0;
                    }
                }

                // The stored loss term is 3·(tei/kt)²·rm·tdi: tei = 2, kt = 0.5 and rm = 1 give 3
                // × 16 × 0.001 = 0.048.
                switch (jikuCnt)
                {
                    case 1:
                        axis1_Tei[cc - 1] = 3 * (Math.Pow(tei / kt, 2) * rm) * tdi;
                        break;

                    case 2:
                        axis2_Tei[cc - 1] = 3 * (Math.Pow(tei / kt, 2) * rm) * tdi;
                        break;

                    case 3:
                        axis3_Tei[cc - 1] = 3 * (Math.Pow(tei / kt, 2) * rm) * tdi;
                        break;

                    case 4:
                        axis4_Tei[cc - 1] = 3 * (Math.Pow(tei / kt, 2) * rm) * tdi;
                        break;

                    case 5:
                        axis5_Tei[cc - 1] = 3 * (Math.Pow(tei / kt, 2) * rm) * tdi;
                        break;

                    case 6:
                        axis6_Tei[cc - 1] = 3 * (Math.Pow(tei / kt, 2) * rm) * tdi;
                        break;

                    case 7:
                        axis7_Tei[cc - 1] = 3 * (Math.Pow(tei / kt, 2) * rm) * tdi;
                        break;

                    case 8:
                        axis8_Tei[cc - 1] = 3 * (Math.Pow(tei / kt, 2) * rm) * tdi;
                        break;
                }

                // Power from tei and the mean of the previous and current velocity, scaled by cv
                // for the rotary-type lists and unscaled for "linear_single_h". Example: cv =
                // 0.314, tei = 1 and velocities 0 and 100 give 15.7. Any other mecha value leaves
                // pi at its previous value.
                if (mecha == "ballscrew_h"
                    || mecha == "ballscrew_v"
                    || mecha == "timingbelt_h"
                    || mecha == "timingbelt_v"
                    || mecha == "rack_pinion_h"
                    || mecha == "rack_pinion_v"
                    || mecha == "rollfeeder") //2014/4/14 追加
                {
                    pi = (cv * tei * (before_v + v) / 2);
                }
                else if (mecha == "rotor" || mecha == "rotary_table")
                {
                    pi = (cv * tei * (before_v + v) / 2);
                }
                else if (mecha == "linear_single_h") //2014/4/14 追加
                {
                    pi = (tei * (before_v + v) / 2);
                }

                // Index cc−1 must lie within the arrays sized by InitializeJikuArray; an overrun
                // throws to the calling reader.
                switch (jikuCnt)
                {
                    case 1:
                        axis1_t[cc - 1] = t;
                        axis1_V[cc - 1] = v;
                        axis1_Pi1[cc - 1] = pi;
                        break;

                    case 2:
                        axis2_t[cc - 1] = t;
                        axis2_V[cc - 1] = v;
                        axis2_Pi1[cc - 1] = pi;
                        break;

                    case 3:
                        axis3_t[cc - 1] = t;
                        axis3_V[cc - 1] = v;
                        axis3_Pi1[cc - 1] = pi;
                        break;

                    case 4:
                        axis4_t[cc - 1] = t;
                        axis4_V[cc - 1] = v;
                        axis4_Pi1[cc - 1] = pi;
                        break;

                    case 5:
                        axis5_t[cc - 1] = t;
                        axis5_V[cc - 1] = v;
                        axis5_Pi1[cc - 1] = pi;
                        break;

                    case 6:
                        axis6_t[cc - 1] = t;
                        axis6_V[cc - 1] = v;
                        axis6_Pi1[cc - 1] = pi;
                        break;

                    case 7:
                        axis7_t[cc - 1] = t;
                        axis7_V[cc - 1] = v;
                        axis7_Pi1[cc - 1] = pi;
                        break;

                    case 8:
                        axis8_t[cc - 1] = t;
                        axis8_V[cc - 1] = v;
                        axis8_Pi1[cc - 1] = pi;
                        break;
                }

                // ii = tei/kt, eki = pi·tdi and emi = 3·ii²·rm·tdi for this step; the P variants
                // hold the same values only while pi is negative.
                ii = tei / kt;
                eki = pi * tdi;
                if (pi < 0)
                {
                    ekiP = eki;
                }
                else
                {
                    ekiP = 0;
                }

                emi = 3 * Math.Pow(ii, 2) * rm * tdi;
                if (pi < 0)
                {
                    emiP = 3 * Math.Pow(ii, 2) * rm * tdi;
                }
                else
                {
                    emiP = 0;
                }

                double tmp_eki = 0;
                if (pi < 0)
                {
                    if (pi < 0)
                    {
                        tmp_eki = eki;
                    }
                    else
                    {
                        tmp_eki = 0;
                    }


                    // A running sum capped at 0 from above while pi stays negative. before_eriS =
                    // −2, emi = 0.5 and eki = −1 give −2.5, and a sum that reaches 0 or more
                    // restarts at 0.
                    if ((emi + tmp_eki + before_eriS) >= 0)
                    {
                        eriS = 0;
                    }
                    else
                    {
                        eriS = emi + tmp_eki + before_eriS;
                    }
                }
                else
                {
                    eriS = 0;
                }

                if (eriS != 0)
                {
                    if (pi < 0 && after_pi >= 0)
                    {
                        ecI = ec;
                    }
                    else
                    {
                        ecI = 0;
                    }
                }
                else
                {
                    ecI = 0;
                }
                ecI = 0;

                if (ecI != 0)
                {
                    if (eriS + ecI < 0)
                    {
                        eriK = eriS + ecI;
                    }
                    else
                    {
                        eriK = 0;
                    }
                }
                else
                {
                    eriK = 0;
                }

                if (pi >= 0)
                {
                    eri7 = eki;
                }
                else
                {
                    eri7 = ekiP + emi;
                }

                // Slope K of speed between the previous and current sample: screw, belt, rack and
                // feeder types use ωMi, rotors and rotary tables divide the ωMi difference by 60,
                // and linear axes use v. A t of 0 gives K = 0.
                if (mecha == "ballscrew_h"
                    || mecha == "ballscrew_v"
                    || mecha == "timingbelt_h"
                    || mecha == "timingbelt_v"
                    || mecha == "rack_pinion_h"
                    || mecha == "rack_pinion_v"
                    || mecha == "rollfeeder") //2014/4/14 追加
                {
                    if (t == 0)
                    {
                        sokudoK = 0;
                    }
                    else
                    {
                        sokudoK = (before_ωMi - ωMi) / (before_t - t);
                    }
                }
                else if (mecha == "rotor" || mecha == "rotary_table")
                {
                    if (t == 0)
                    {
                        sokudoK = 0;
                    }
                    else
                    {
                        sokudoK = ((before_ωMi - ωMi) / 60) / (before_t - t);
                    }
                }
                else if (mecha == "linear_single_h") //2014/4/14 追加
                {
                    if (t == 0)
                    {
                        sokudoK = 0;
                    }
                    else
                    {
                        sokudoK = (before_v - v) / (before_t - t);
                    }
                }


                if (mecha == "ballscrew_h"
                    || mecha == "ballscrew_v"
                    || mecha == "timingbelt_h"
                    || mecha == "timingbelt_v"
                    || mecha == "rack_pinion_h"
                    || mecha == "rack_pinion_v"
                    || mecha == "rollfeeder") //2014/4/14 追加
                {
                    if (t == 0)
                    {
                        sokudoI = 0;
                    }
                    else
                    {
                        sokudoI = (before_ωMi) - ((before_ωMi - ωMi) / (before_t - t) * before_t);
                    }
                }
                else if (mecha == "rotor" || mecha == "rotary_table")
                {
                    if (t == 0)
                    {
                        sokudoI = 0;
                    }
                    else
                    {
                        sokudoI = ((before_ωMi) / 60) - (((before_ωMi - ωMi) / 60) / (before_t - t) * before_t);
                    }
                }
                else if (mecha == "linear_single_h") //2014/4/14 追加
                {
                    if (t == 0)
                    {
                        sokudoI = 0;
                    }
                    else
                    {
                        sokudoI = (before_v) - ((before_v - v) / (before_t - t) * before_t);
                    }
                }

                // Exact integral of (K·t + I)² from before_t to t: K²(t³ − t0³)/3 + I·K(t² − t0²)
                // + I²(t − t0). With K = 20 and I = 0 over 0.1 to 0.2 this is 400 × 0.007 / 3 ≈
                // 0.933.
                kukan2 = (Math.Pow(sokudoK, 2) * (Math.Pow(t, 3) - Math.Pow(before_t, 3)) / 3)
                        + (sokudoI * sokudoK * (Math.Pow(t, 2) - Math.Pow(before_t, 2)))
                        + (Math.Pow(sokudoI, 2) * (t - before_t));

                // Slope of the absolute velocity over the step. Rotary types divide the time
                // difference by 60 here, whereas sokudoK divides the speed difference by 60.
                if (mecha == "ballscrew_h"
                    || mecha == "ballscrew_v"
                    || mecha == "timingbelt_h"
                    || mecha == "timingbelt_v"
                    || mecha == "rack_pinion_h"
                    || mecha == "rack_pinion_v"
                    || mecha == "rollfeeder") //2014/4/14 追加
                {
                    if (t == 0)
                    {
                        sokudoKm = 0;
                    }
                    else
                    {
                        sokudoKm = ((Math.Abs(before_v) - Math.Abs(v)) / (before_t - t));
                    }
                }
                else if (mecha == "rotor" || mecha == "rotary_table")
                {
                    if (t == 0)
                    {
                        sokudoKm = 0;
                    }
                    else
                    {
                        sokudoKm = ((Math.Abs(before_v) - Math.Abs(v)) / ((before_t - t) / 60));
                    }
                }
                else if (mecha == "linear_single_h") //2014/4/14 追加
                {
                    if (t == 0)
                    {
                        sokudoKm = 0;
                    }
                    else
                    {
                        sokudoKm = ((Math.Abs(before_v) - Math.Abs(v)) / (before_t - t));
                    }
                }

                // コンバータ計算用
                if (mecha == "ballscrew_h"
                    || mecha == "ballscrew_v"
                    || mecha == "timingbelt_h"
                    || mecha == "timingbelt_v"
                    || mecha == "rack_pinion_h"
                    || mecha == "rack_pinion_v"
                    || mecha == "rollfeeder") //2014/4/14 追加
                {
                    // Same shape as pi but built from ti, the value before the label-based choice;
                    // it is stored as Pi2 for the converter RMS and peak.
                    pi2 = (cv * ti * (before_v + v) / 2);
                }
                else if (mecha == "rotor" || mecha == "rotary_table")
                {
                    pi2 = (cv * ti * (before_v + v) / 2);
                }
                else if (mecha == "linear_single_h") //2014/4/14 追加
                {
                    pi2 = ti * (before_v + v) / 2;
                }

                switch (jikuCnt)
                {
                    case 1:
                        axis1_Pi2[cc - 1] = pi2;
                        break;

                    case 2:
                        axis2_Pi2[cc - 1] = pi2;
                        break;

                    case 3:
                        axis3_Pi2[cc - 1] = pi2;
                        break;

                    case 4:
                        axis4_Pi2[cc - 1] = pi2;
                        break;

                    case 5:
                        axis5_Pi2[cc - 1] = pi2;
                        break;

                    case 6:
                        axis6_Pi2[cc - 1] = pi2;
                        break;

                    case 7:
                        axis7_Pi2[cc - 1] = pi2;
                        break;

                    case 8:
                        axis8_Pi2[cc - 1] = pi2;
                        break;
                }

                // Moves to the next slot and carries this step's values forward as the previous
                // ones; the readers reset them only between axes, not between segments.
                cc++;
                before_v = v;
                before_t = t;
                before_ωMi = ωMi;
                before_eriS = eriS;
            }
        }

        /// <summary>
        /// GetGraphData
        /// </summary>
        /// <param name="AxisData"></param>
        /// <returns></returns>
        public int GetGraphData(ref Double[,] AxisData, ref Double[] axis_Pi1_Total_List,
                                bool[] valid, String[] offset, string[] strEnergy)
        {
            // Aligns the valid axes in time, packs them for display and then runs the converter
            // calculation. Offsets delay an axis with leading zero samples, and every valid axis
            // is padded with trailing zeros to the longest length. AxisData becomes a 25-row
            // matrix: row 0 is time, then axes 1 to 8 each get velocity, Tei and Pi1 in rows 3n−2
            // to 3n. The return value is the common sample count; valid and offset need eight
            // entries.
            int maxCnt = 0;
            int axisMaxCnt;
            int tmp_MaxCntNO = -1;
            // Ends as the highest valid loaded axis number, or 0 when there is none.
            int addFlg = 0;
            int iPaddingCnt = 0;
            // Parsed offset of the axis being examined; the variable is shared across loop
            // iterations.
            Double doffset = 0;

            // Reset before the passes below raise them to the longest offset or raw length.
            iMaxPlusOffset = 0;
            iMaxPlusOffset_t = 0;

            Double[] dtbl = null;
            Double[] dtblAdd = null;
            Double[] dcombineValue;
            Double[] combinedEnergy = new Double[strEnergy.Length];
            long lOffset = 0;

            for (int i = 0; i < strEnergy.Length; i++)
            {
                combinedEnergy[i] = Convert.ToDouble(strEnergy[i]);
            }

            // offsetデータがあるかどうかをチェック
            for (int j = 1; j <= 8; j++)
            {
                // addFlg ends as the highest axis number that is loaded and valid, for example 6
                // when axes 2 and 6 qualify. ConverterSelection_Click uses it as the number of
                // axes to scan.
                switch (j)
                {
                    case 1:
                        if (axis1_t != null && valid[j - 1])
                        {
                            addFlg = 1;
                        }
                        break;
                    case 2:
                        if (axis2_t != null && valid[j - 1])
                        {
                            addFlg = 2;
                        }
                        break;
                    case 3:
                        if (axis3_t != null && valid[j - 1])
                        {
                            addFlg = 3;
                        }
                        break;
                    case 4:
                        if (axis4_t != null && valid[j - 1])
                        {
                            addFlg = 4;
                        }
                        break;
                    case 5:
                        if (axis5_t != null && valid[j - 1])
                        {
                            addFlg = 5;
                        }
                        break;
                    case 6:
                        if (axis6_t != null && valid[j - 1])
                        {
                            addFlg = 6;
                        }
                        break;
                    case 7:
                        if (axis7_t != null && valid[j - 1])
                        {
                            addFlg = 7;
                        }
                        break;
                    case 8:
                        if (axis8_t != null && valid[j - 1])
                        {
                            addFlg = 8;
                        }
                        break;
                }
            }

            for (int cntValue = 0; cntValue < 8; cntValue++)
            {
                // When this entry is null, doffset keeps the previous axis's value, but the test
                // below also requires a non-null entry, so a null offset is never treated as a
                // shift.
                if (offset[cntValue] != null)
                {
                    doffset = Double.Parse(offset[cntValue]);
                }

                // Only a positive offset on a valid axis builds shifted arrays here; zero or null
                // offsets are aliased to the raw arrays in the padding pass further down.
                if (doffset != 0 && offset[cntValue] != null && Double.Parse(offset[cntValue]) >= 0 && valid[cntValue])
                {
                    //まず、オフセットデータを作る
                    lOffset = (long)(Double.Parse(offset[cntValue]) * 1000);

                    switch (cntValue)
                    {
                        case 0:
                            if (axis1_t != null)
                            {
                                // The shifted arrays are lOffset samples longer. New arrays are
                                // zero-filled, so the data copied at position lOffset is preceded
                                // by lOffset zero samples, and the time array simply counts from 0
                                // in 1 ms steps. Example: an offset of 0.25 s on 500 samples gives
                                // 750 samples, with data from index 250 and times 0 to 0.749.
                                axis1_t_offset = new Double[lOffset + axis1_t.Length];
                                axis1_V_offset = new Double[lOffset + axis1_t.Length];
                                axis1_Tei_offset = new Double[lOffset + axis1_t.Length];
                                axis1_Pi1_offset = new Double[lOffset + axis1_t.Length];
                                axis1_Pi2_offset = new Double[lOffset + axis1_t.Length];
                                dtblAdd = new double[lOffset];

                                for (int i = 0; i < (lOffset + axis1_t.Length); i++)
                                {
                                    axis1_t_offset[i] = i * tdi;
                                }

                                axis1_V.CopyTo(axis1_V_offset, (int)lOffset);
                                axis1_Tei.CopyTo(axis1_Tei_offset, (int)lOffset);
                                axis1_Pi1.CopyTo(axis1_Pi1_offset, (int)lOffset);
                                axis1_Pi2.CopyTo(axis1_Pi2_offset, (int)lOffset);

                                // Remembers the longest shifted axis and its index.
                                if (iMaxPlusOffset < axis1_t_offset.Length)
                                {
                                    iMaxPlusOffset = axis1_t_offset.Length;
                                    iMaxPlusOffset_t = cntValue;
                                }
                            }
                            break;

                        case 1:
                            if (axis2_t != null)
                            {
                                axis2_t_offset = new Double[lOffset + axis2_t.Length];
                                axis2_V_offset = new Double[lOffset + axis2_t.Length];
                                axis2_Tei_offset = new Double[lOffset + axis2_t.Length];
                                axis2_Pi1_offset = new Double[lOffset + axis2_t.Length];
                                axis2_Pi2_offset = new Double[lOffset + axis2_t.Length];
                                dtblAdd = new double[lOffset];

                                for (int i = 0; i < (lOffset + axis2_t.Length); i++)
                                {
                                    axis2_t_offset[i] = i * tdi;
                                }
                                dtblAdd.CopyTo(axis2_V_offset, 0);
                                axis2_V.CopyTo(axis2_V_offset, dtblAdd.Length);
                                dtblAdd.CopyTo(axis2_Tei_offset, 0);
                                axis2_Tei.CopyTo(axis2_Tei_offset, dtblAdd.Length);
                                dtblAdd.CopyTo(axis2_Pi1_offset, 0);
                                axis2_Pi1.CopyTo(axis2_Pi1_offset, dtblAdd.Length);
                                dtblAdd.CopyTo(axis2_Pi2_offset, 0);
                                axis2_Pi2.CopyTo(axis2_Pi2_offset, dtblAdd.Length);

                                if (iMaxPlusOffset < axis2_t_offset.Length)
                                {
                                    iMaxPlusOffset = axis2_t_offset.Length;
                                    iMaxPlusOffset_t = cntValue;
                                }
                            }
                            break;

                        case 2:
                            if (axis3_t != null)
                            {
                                axis3_t_offset = new Double[lOffset + axis3_t.Length];
                                axis3_V_offset = new Double[lOffset + axis3_t.Length];
                                axis3_Tei_offset = new Double[lOffset + axis3_t.Length];
                                axis3_Pi1_offset = new Double[lOffset + axis3_t.Length];
                                axis3_Pi2_offset = new Double[lOffset + axis3_t.Length];
                                dtblAdd = new double[lOffset];

                                for (int i = 0; i < (lOffset + axis3_t.Length); i++)
                                {
                                    axis3_t_offset[i] = i * tdi;
                                }
                                dtblAdd.CopyTo(axis3_V_offset, 0);
                                axis3_V.CopyTo(axis3_V_offset, dtblAdd.Length);
                                dtblAdd.CopyTo(axis3_Tei_offset, 0);
                                axis3_Tei.CopyTo(axis3_Tei_offset, dtblAdd.Length);
                                dtblAdd.CopyTo(axis3_Pi1_offset, 0);
                                axis3_Pi1.CopyTo(axis3_Pi1_offset, dtblAdd.Length);
                                dtblAdd.CopyTo(axis3_Pi2_offset, 0);
                                axis3_Pi2.CopyTo(axis3_Pi2_offset, dtblAdd.Length);

                                if (iMaxPlusOffset < axis3_t_offset.Length)
                                {
                                    iMaxPlusOffset = axis3_t_offset.Length;
                                    iMaxPlusOffset_t = cntValue;
                                }
                            }
                            break;

                        case 3:
                            if (axis4_t != null)
                            {
                                axis4_t_offset = new Double[lOffset + axis4_t.Length];
                                axis4_V_offset = new Double[lOffset + axis4_t.Length];
                                axis4_Tei_offset = new Double[lOffset + axis4_t.Length];
                                axis4_Pi1_offset = new Double[lOffset + axis4_t.Length];
                                axis4_Pi2_offset = new Double[lOffset + axis4_t.Length];
                                dtblAdd = new double[lOffset];

                                for (int i = 0; i < (lOffset + axis4_t.Length); i++)
                                {
                                    axis4_t_offset[i] = i * tdi;
                                }
                                dtblAdd.CopyTo(axis4_V_offset, 0);
                                axis4_V.CopyTo(axis4_V_offset, dtblAdd.Length);
                                dtblAdd.CopyTo(axis4_Tei_offset, 0);
                                axis4_Tei.CopyTo(axis4_Tei_offset, dtblAdd.Length);
                                dtblAdd.CopyTo(axis4_Pi1_offset, 0);
                                axis4_Pi1.CopyTo(axis4_Pi1_offset, dtblAdd.Length);
                                dtblAdd.CopyTo(axis4_Pi2_offset, 0);
                                axis4_Pi2.CopyTo(axis4_Pi2_offset, dtblAdd.Length);

                                if (iMaxPlusOffset < axis4_t_offset.Length)
                                {
                                    iMaxPlusOffset = axis4_t_offset.Length;
                                    iMaxPlusOffset_t = cntValue;
                                }
                            }
                            break;

                        case 4:
                            if (axis5_t != null)
                            {
                                axis5_t_offset = new Double[lOffset + axis5_t.Length];
                                axis5_V_offset = new Double[lOffset + axis5_t.Length];
                                axis5_Tei_offset = new Double[lOffset + axis5_t.Length];
                                axis5_Pi1_offset = new Double[lOffset + axis5_t.Length];
                                axis5_Pi2_offset = new Double[lOffset + axis5_t.Length];
                                dtblAdd = new double[lOffset];

                                for (int i = 0; i < (lOffset + axis5_t.Length); i++)
                                {
                                    axis5_t_offset[i] = i * tdi;
                                }
                                dtblAdd.CopyTo(axis5_V_offset, 0);
                                axis5_V.CopyTo(axis5_V_offset, dtblAdd.Length);
                                dtblAdd.CopyTo(axis5_Tei_offset, 0);
                                axis5_Tei.CopyTo(axis5_Tei_offset, dtblAdd.Length);
                                dtblAdd.CopyTo(axis5_Pi1_offset, 0);
                                axis5_Pi1.CopyTo(axis5_Pi1_offset, dtblAdd.Length);
                                dtblAdd.CopyTo(axis5_Pi2_offset, 0);
                                axis5_Pi2.CopyTo(axis5_Pi2_offset, dtblAdd.Length);

                                if (iMaxPlusOffset < axis5_t_offset.Length)
                                {
                                    iMaxPlusOffset = axis5_t_offset.Length;
                                    iMaxPlusOffset_t = cntValue;
                                }
                            }
                            break;

                        case 5:
                            if (axis6_t != null)
                            {
                                axis6_t_offset = new Double[lOffset + axis6_t.Length];
                                axis6_V_offset = new Double[lOffset + axis6_t.Length];
                                axis6_Tei_offset = new Double[lOffset + axis6_t.Length];
                                axis6_Pi1_offset = new Double[lOffset + axis6_t.Length];
                                axis6_Pi2_offset = new Double[lOffset + axis6_t.Length];
                                dtblAdd = new double[lOffset];

                                for (int i = 0; i < (lOffset + axis6_t.Length); i++)
                                {
                                    axis6_t_offset[i] = i * tdi;
                                }
                                dtblAdd.CopyTo(axis6_V_offset, 0);
                                axis6_V.CopyTo(axis6_V_offset, dtblAdd.Length);
                                dtblAdd.CopyTo(axis6_Tei_offset, 0);
                                axis6_Tei.CopyTo(axis6_Tei_offset, dtblAdd.Length);
                                dtblAdd.CopyTo(axis6_Pi1_offset, 0);
                                axis6_Pi1.CopyTo(axis6_Pi1_offset, dtblAdd.Length);
                                dtblAdd.CopyTo(axis6_Pi2_offset, 0);
                                axis6_Pi2.CopyTo(axis6_Pi2_offset, dtblAdd.Length);

                                if (iMaxPlusOffset < axis6_t_offset.Length)
                                {
                                    iMaxPlusOffset = axis6_t_offset.Length;
                                    iMaxPlusOffset_t = cntValue;
                                }
                            }
                            break;

                        case 6:
                            if (axis7_t != null)
                            {
                                axis7_t_offset = new Double[lOffset + axis7_t.Length];
                                axis7_V_offset = new Double[lOffset + axis7_t.Length];
                                axis7_Tei_offset = new Double[lOffset + axis7_t.Length];
                                axis7_Pi1_offset = new Double[lOffset + axis7_t.Length];
                                axis7_Pi2_offset = new Double[lOffset + axis7_t.Length];
                                dtblAdd = new double[lOffset];

                                for (int i = 0; i < (lOffset + axis7_t.Length); i++)
                                {
                                    axis7_t_offset[i] = i * tdi;
                                }
                                dtblAdd.CopyTo(axis7_V_offset, 0);
                                axis7_V.CopyTo(axis7_V_offset, dtblAdd.Length);
                                dtblAdd.CopyTo(axis7_Tei_offset, 0);
                                axis7_Tei.CopyTo(axis7_Tei_offset, dtblAdd.Length);
                                dtblAdd.CopyTo(axis7_Pi1_offset, 0);
                                axis7_Pi1.CopyTo(axis7_Pi1_offset, dtblAdd.Length);
                                dtblAdd.CopyTo(axis7_Pi2_offset, 0);
                                axis7_Pi2.CopyTo(axis7_Pi2_offset, dtblAdd.Length);

                                if (iMaxPlusOffset < axis7_t_offset.Length)
                                {
                                    iMaxPlusOffset = axis7_t_offset.Length;
                                    iMaxPlusOffset_t = cntValue;
                                }
                            }
                            break;

                        case 7:
                            if (axis8_t != null)
                            {
                                axis8_t_offset = new Double[lOffset + axis8_t.Length];
                                axis8_V_offset = new Double[lOffset + axis8_t.Length];
                                axis8_Tei_offset = new Double[lOffset + axis8_t.Length];
                                axis8_Pi1_offset = new Double[lOffset + axis8_t.Length];
                                axis8_Pi2_offset = new Double[lOffset + axis8_t.Length];
                                dtblAdd = new double[lOffset];

                                for (int i = 0; i < (lOffset + axis8_t.Length); i++)
                                {
                                    axis8_t_offset[i] = i * tdi;
                                }
                                dtblAdd.CopyTo(axis8_V_offset, 0);
                                axis8_V.CopyTo(axis8_V_offset, dtblAdd.Length);
                                dtblAdd.CopyTo(axis8_Tei_offset, 0);
                                axis8_Tei.CopyTo(axis8_Tei_offset, dtblAdd.Length);
                                dtblAdd.CopyTo(axis8_Pi1_offset, 0);
                                axis8_Pi1.CopyTo(axis8_Pi1_offset, dtblAdd.Length);
                                dtblAdd.CopyTo(axis8_Pi2_offset, 0);
                                axis8_Pi2.CopyTo(axis8_Pi2_offset, dtblAdd.Length);

                                if (iMaxPlusOffset < axis8_t_offset.Length)
                                {
                                    iMaxPlusOffset = axis8_t_offset.Length;
                                    iMaxPlusOffset_t = cntValue;
                                }
                            }
                            break;
                    }
                }
            }

            // 一番データ数が多い軸を探す
            for (int cntValue = 0; cntValue < 8; cntValue++)
            {
                // Finds the longest raw, unshifted valid axis. On a tie the lower axis number
                // wins, because only a strictly greater length replaces it.
                switch (cntValue)
                {
                    case 0:
                        if (axis1_t != null && valid[cntValue])
                        {
                            axisMaxCnt = axis1_t.Length;
                            if (maxCnt < axisMaxCnt)
                            {
                                maxCnt = axisMaxCnt;
                                tmp_MaxCntNO = cntValue;
                            }
                        }
                        break;
                    case 1:
                        if (axis2_t != null && valid[cntValue])
                        {
                            axisMaxCnt = axis2_t.Length;
                            if (maxCnt < axisMaxCnt)
                            {
                                maxCnt = axisMaxCnt;
                                tmp_MaxCntNO = cntValue;
                            }
                        }
                        break;
                    case 2:
                        if (axis3_t != null && valid[cntValue])
                        {
                            axisMaxCnt = axis3_t.Length;
                            if (maxCnt < axisMaxCnt)
                            {
                                maxCnt = axisMaxCnt;
                                tmp_MaxCntNO = cntValue;
                            }
                        }
                        break;

                    case 3:
                        if (axis4_t != null && valid[cntValue])
                        {
                            axisMaxCnt = axis4_t.Length;
                            if (maxCnt < axisMaxCnt)
                            {
                                maxCnt = axisMaxCnt;
                                tmp_MaxCntNO = cntValue;
                            }
                        }
                        break;

                    case 4:
                        if (axis5_t != null && valid[cntValue])
                        {
                            axisMaxCnt = axis5_t.Length;
                            if (maxCnt < axisMaxCnt)
                            {
                                maxCnt = axisMaxCnt;
                                tmp_MaxCntNO = cntValue;
                            }
                        }
                        break;

                    case 5:
                        if (axis6_t != null && valid[cntValue])
                        {
                            axisMaxCnt = axis6_t.Length;
                            if (maxCnt < axisMaxCnt)
                            {
                                maxCnt = axisMaxCnt;
                                tmp_MaxCntNO = cntValue;
                            }
                        }
                        break;

                    case 6:
                        if (axis7_t != null && valid[cntValue])
                        {
                            axisMaxCnt = axis7_t.Length;
                            if (maxCnt < axisMaxCnt)
                            {
                                maxCnt = axisMaxCnt;
                                tmp_MaxCntNO = cntValue;
                            }
                        }
                        break;

                    case 7:
                        if (axis8_t != null && valid[cntValue])
                        {
                            axisMaxCnt = axis8_t.Length;
                            if (maxCnt < axisMaxCnt)
                            {
                                maxCnt = axisMaxCnt;
                                tmp_MaxCntNO = cntValue;
                            }
                        }
                        break;
                }
            }

            // 一番データ数が多かった軸を基準にデータ数を合わせていく

            #region// 一番データ数が多かった軸を基準にデータ数を合わせていく
            if (tmp_MaxCntNO == -1)
            {
                //*********************************************
                // 2015,10,29 コンバータモードで選択軸なしで容量が出てしまう 20141104	
                //*********************************************

                // コンバータ軸数選定を使う
                ConverterSelection_Click(addFlg, ref axis_Pi1_Total_List, valid, combinedEnergy);

                // With no valid loaded axis, the converter calculation still runs over
                // iMaxPlusOffset steps, so its results are recomputed instead of being left over
                // from an earlier call. AxisData is returned unchanged.
                return iMaxPlusOffset;
            }

            // A first matrix sized to the longest raw axis; it is replaced below once the length
            // including offsets is known.
            AxisData = new Double[25, maxCnt];

            dtbl = new Double[maxCnt];

            switch (tmp_MaxCntNO)
            {
                case 0:
                    // The longest raw axis's time values go into row 0 of this first matrix.
                    axis1_t.CopyTo(dtbl, 0);
                    break;
                case 1:
                    axis2_t.CopyTo(dtbl, 0);
                    break;
                case 2:
                    axis3_t.CopyTo(dtbl, 0);
                    break;

                case 3:
                    axis4_t.CopyTo(dtbl, 0);
                    break;

                case 4:
                    axis5_t.CopyTo(dtbl, 0);
                    break;

                case 5:
                    axis6_t.CopyTo(dtbl, 0);
                    break;

                case 6:
                    axis7_t.CopyTo(dtbl, 0);
                    break;

                case 7:
                    axis8_t.CopyTo(dtbl, 0);
                    break;
            }

            // Column 0 of row 0 is left at 0; the copy starts at index 1.
            for (int i = 1; i < maxCnt; i++)
            {
                AxisData[0, i] = dtbl[i];
            }

            // データ数を埋めて他の軸にも適用

            //20140708取りあえず最大軸データをiMaxPlusOffset,iMaxPlusOffset_tで保持する仕組みにした		
            if (maxCnt > iMaxPlusOffset)
            {
                // The common length is the larger of the longest shifted axis and the longest raw
                // axis: raw 800 and shifted 750 give 800, taken from the raw axis.
                iMaxPlusOffset = maxCnt;
                iMaxPlusOffset_t = tmp_MaxCntNO;
            }

            // オフセットデータが無い時 要データを補う
            for (int cntValue2 = 0; cntValue2 < 8; cntValue2++)
            {
                if (offset[cntValue2] != null)
                {
                    doffset = Double.Parse(offset[cntValue2]);
                }

                // Valid axes with no offset (null or 0) use their raw arrays as their offset
                // arrays by reference, so later writes through either name affect both. Their
                // first time sample is forced to 0.
                if (valid[cntValue2] && (offset[cntValue2] == null || doffset == 0))
                {
                    switch (cntValue2)
                    {
                        case 0:
                            if (axis1_t != null && valid[cntValue2])
                            {
                                axis1_t[0] = 0;
                                axis1_t_offset = axis1_t;
                                axis1_V_offset = axis1_V;
                                axis1_Tei_offset = axis1_Tei;
                                axis1_Pi1_offset = axis1_Pi1;
                                axis1_Pi2_offset = axis1_Pi2;
                            }
                            break;

                        case 1:
                            if (axis2_t != null && valid[cntValue2])
                            {
                                axis2_t[0] = 0;
                                axis2_t_offset = axis2_t;
                                axis2_V_offset = axis2_V;
                                axis2_Tei_offset = axis2_Tei;
                                axis2_Pi1_offset = axis2_Pi1;
                                axis2_Pi2_offset = axis2_Pi2;
                            }
                            break;

                        case 2:
                            if (axis3_t != null && valid[cntValue2])
                            {
                                axis3_t[0] = 0;
                                axis3_t_offset = axis3_t;
                                axis3_V_offset = axis3_V;
                                axis3_Tei_offset = axis3_Tei;
                                axis3_Pi1_offset = axis3_Pi1;
                                axis3_Pi2_offset = axis3_Pi2;
                            }
                            break;

                        case 3:
                            if (axis4_t != null && valid[cntValue2])
                            {
                                axis4_t[0] = 0;
                                axis4_t_offset = axis4_t;
                                axis4_V_offset = axis4_V;
                                axis4_Tei_offset = axis4_Tei;
                                axis4_Pi1_offset = axis4_Pi1;
                                axis4_Pi2_offset = axis4_Pi2;
                            }
                            break;

                        case 4:
                            if (axis5_t != null && valid[cntValue2])
                            {
                                axis5_t[0] = 0;
                                axis5_t_offset = axis5_t;
                                axis5_V_offset = axis5_V;
                                axis5_Tei_offset = axis5_Tei;
                                axis5_Pi1_offset = axis5_Pi1;
                                axis5_Pi2_offset = axis5_Pi2;
                            }
                            break;

                        case 5:
                            if (axis6_t != null && valid[cntValue2])
                            {
                                axis6_t[0] = 0;
                                axis6_t_offset = axis6_t;
                                axis6_V_offset = axis6_V;
                                axis6_Tei_offset = axis6_Tei;
                                axis6_Pi1_offset = axis6_Pi1;
                                axis6_Pi2_offset = axis6_Pi2;
                            }
                            break;

                        case 6:
                            if (axis7_t != null && valid[cntValue2])
                            {
                                axis7_t[0] = 0;
                                axis7_t_offset = axis7_t;
                                axis7_V_offset = axis7_V;
                                axis7_Tei_offset = axis7_Tei;
                                axis7_Pi1_offset = axis7_Pi1;
                                axis7_Pi2_offset = axis7_Pi2;
                            }
                            break;

                        case 7:
                            if (axis8_t != null && valid[cntValue2])
                            {
                                axis8_t[0] = 0;
                                axis8_t_offset = axis8_t;
                                axis8_V_offset = axis8_V;
                                axis8_Tei_offset = axis8_Tei;
                                axis8_Pi1_offset = axis8_Pi1;
                                axis8_Pi2_offset = axis8_Pi2;
                            }
                            break;
                    }
                }

                switch (cntValue2)
                {
                    case 0:
                        // An axis shorter than the common length gets full-length Combined arrays
                        // holding its samples first and trailing zeros after them. Example: a
                        // common length of 800 and an axis of 500 samples gives 300 zeros
                        // appended.
                        if (valid[cntValue2] && axis1_t != null && axis1_t_offset.Length < iMaxPlusOffset)
                        {
                            iPaddingCnt = iMaxPlusOffset - axis1_t_offset.Length;
                            dcombineValue = new Double[iPaddingCnt];
                            axis1_t_Combined = new Double[axis1_t_offset.Length + iPaddingCnt];
                            axis1_V_Combined = new Double[axis1_t_offset.Length + iPaddingCnt];
                            axis1_Tei_Combined = new Double[axis1_t_offset.Length + iPaddingCnt];
                            axis1_Pi1_Combined = new Double[axis1_t_offset.Length + iPaddingCnt];
                            axis1_Pi2_Combined = new Double[axis1_t_offset.Length + iPaddingCnt];

                            for (int i = 0; i < iMaxPlusOffset; i++)
                            {
                                axis1_t_Combined[i] = i / 1000; // 30000で表示できる時間が30秒だったから数値の選定見直し
                            }

                            axis1_V_offset.CopyTo(axis1_V_Combined, 0);
                            dcombineValue.CopyTo(axis1_V_Combined, axis1_V_offset.Length);
                            axis1_Tei_offset.CopyTo(axis1_Tei_Combined, 0);
                            dcombineValue.CopyTo(axis1_Tei_Combined, axis1_Tei_offset.Length);
                            axis1_Pi1_offset.CopyTo(axis1_Pi1_Combined, 0);
                            dcombineValue.CopyTo(axis1_Pi1_Combined, axis1_Pi1_offset.Length);
                            axis1_Pi2_offset.CopyTo(axis1_Pi2_Combined, 0);
                            dcombineValue.CopyTo(axis1_Pi2_Combined, axis1_Pi1_offset.Length);
                        }

                        // Axes that needed no padding, or that are not valid, take their offset
                        // arrays, possibly null, as their Combined arrays. This happens only while
                        // Combined is null, which ConverterSelection_Click ensures by clearing the
                        // arrays after each run.
                        if (axis1_t_Combined == null)
                        {
                            axis1_t_Combined = axis1_t_offset;
                            axis1_V_Combined = axis1_V_offset;
                            axis1_Tei_Combined = axis1_Tei_offset;
                            axis1_Pi1_Combined = axis1_Pi1_offset;
                            axis1_Pi2_Combined = axis1_Pi2_offset;
                        }
                        break;

                    case 1:
                        if (valid[cntValue2] && axis2_t != null && axis2_t_offset.Length < iMaxPlusOffset)
                        {
                            iPaddingCnt = iMaxPlusOffset - axis2_t_offset.Length;
                            dcombineValue = new Double[iPaddingCnt];
                            axis2_t_Combined = new Double[axis2_t_offset.Length + iPaddingCnt];
                            axis2_V_Combined = new Double[axis2_t_offset.Length + iPaddingCnt];
                            axis2_Tei_Combined = new Double[axis2_t_offset.Length + iPaddingCnt];
                            axis2_Pi1_Combined = new Double[axis2_t_offset.Length + iPaddingCnt];
                            axis2_Pi2_Combined = new Double[axis2_t_offset.Length + iPaddingCnt];

                            for (int i = 0; i < iMaxPlusOffset; i++)
                            {
                                axis2_t_Combined[i] = i / 1000;
                            }

                            axis2_V_offset.CopyTo(axis2_V_Combined, 0);
                            dcombineValue.CopyTo(axis2_V_Combined, axis2_V_offset.Length);
                            axis2_Tei_offset.CopyTo(axis2_Tei_Combined, 0);
                            dcombineValue.CopyTo(axis2_Tei_Combined, axis2_Tei_offset.Length);
                            axis2_Pi1_offset.CopyTo(axis2_Pi1_Combined, 0);
                            dcombineValue.CopyTo(axis2_Pi1_Combined, axis2_Pi1_offset.Length);
                            axis2_Pi2_offset.CopyTo(axis2_Pi2_Combined, 0);
                            dcombineValue.CopyTo(axis2_Pi2_Combined, axis2_Pi2_offset.Length);
                        }

                        if (axis2_t_Combined == null)
                        {
                            axis2_t_Combined = axis2_t_offset;
                            axis2_V_Combined = axis2_V_offset;
                            axis2_Tei_Combined = axis2_Tei_offset;
                            axis2_Pi1_Combined = axis2_Pi1_offset;
                            axis2_Pi2_Combined = axis2_Pi2_offset;
                        }
                        break;

                    case 2:

                        if (valid[cntValue2] && axis3_t != null && axis3_t_offset.Length < iMaxPlusOffset)
                        {
                            iPaddingCnt = iMaxPlusOffset - axis3_t_offset.Length;
                            dcombineValue = new Double[iPaddingCnt];
                            axis3_t_Combined = new Double[axis3_t_offset.Length + iPaddingCnt];
                            axis3_V_Combined = new Double[axis3_t_offset.Length + iPaddingCnt];
                            axis3_Tei_Combined = new Double[axis3_t_offset.Length + iPaddingCnt];
                            axis3_Pi1_Combined = new Double[axis3_t_offset.Length + iPaddingCnt];
                            axis3_Pi2_Combined = new Double[axis3_t_offset.Length + iPaddingCnt];

                            for (int i = 0; i < iMaxPlusOffset; i++)
                            {
                                axis3_t_Combined[i] = i / 1000;
                            }

                            axis3_V_offset.CopyTo(axis3_V_Combined, 0);
                            dcombineValue.CopyTo(axis3_V_Combined, axis3_V_offset.Length);
                            axis3_Tei_offset.CopyTo(axis3_Tei_Combined, 0);
                            dcombineValue.CopyTo(axis3_Tei_Combined, axis3_Tei_offset.Length);
                            axis3_Pi1_offset.CopyTo(axis3_Pi1_Combined, 0);
                            dcombineValue.CopyTo(axis3_Pi1_Combined, axis3_Pi1_offset.Length);
                            axis3_Pi2_offset.CopyTo(axis3_Pi2_Combined, 0);
                            dcombineValue.CopyTo(axis3_Pi2_Combined, axis3_Pi2_offset.Length);
                        }

                        if (axis3_t_Combined == null)
                        {
                            axis3_t_Combined = axis3_t_offset;
                            axis3_V_Combined = axis3_V_offset;
                            axis3_Tei_Combined = axis3_Tei_offset;
                            axis3_Pi1_Combined = axis3_Pi1_offset;
                            axis3_Pi2_Combined = axis3_Pi2_offset;
                        }
                        break;

                    case 3:

                        if (valid[cntValue2] && axis4_t != null && axis4_t_offset.Length < iMaxPlusOffset)
                        {
                            iPaddingCnt = iMaxPlusOffset - axis4_t_offset.Length;
                            dcombineValue = new Double[iPaddingCnt];
                            axis4_t_Combined = new Double[axis4_t_offset.Length + iPaddingCnt];
                            axis4_V_Combined = new Double[axis4_t_offset.Length + iPaddingCnt];
                            axis4_Tei_Combined = new Double[axis4_t_offset.Length + iPaddingCnt];
                            axis4_Pi1_Combined = new Double[axis4_t_offset.Length + iPaddingCnt];
                            axis4_Pi2_Combined = new Double[axis4_t_offset.Length + iPaddingCnt];

                            for (int i = 0; i < iMaxPlusOffset; i++)
                            {
                                axis4_t_Combined[i] = i / 1000;
                            }

                            axis4_V_offset.CopyTo(axis4_V_Combined, 0);
                            dcombineValue.CopyTo(axis4_V_Combined, axis4_V_offset.Length);
                            axis4_Tei_offset.CopyTo(axis4_Tei_Combined, 0);
                            dcombineValue.CopyTo(axis4_Tei_Combined, axis4_Tei_offset.Length);
                            axis4_Pi1_offset.CopyTo(axis4_Pi1_Combined, 0);
                            dcombineValue.CopyTo(axis4_Pi1_Combined, axis4_Pi1_offset.Length);
                            axis4_Pi2_offset.CopyTo(axis4_Pi2_Combined, 0);
                            dcombineValue.CopyTo(axis4_Pi2_Combined, axis4_Pi2_offset.Length);
                        }

                        if (axis4_t_Combined == null)
                        {
                            axis4_t_Combined = axis4_t_offset;
                            axis4_V_Combined = axis4_V_offset;
                            axis4_Tei_Combined = axis4_Tei_offset;
                            axis4_Pi1_Combined = axis4_Pi1_offset;
                            axis4_Pi2_Combined = axis4_Pi2_offset;
                        }
                        break;

                    case 4:

                        if (valid[cntValue2] && axis5_t != null && axis5_t_offset.Length < iMaxPlusOffset)
                        {
                            iPaddingCnt = iMaxPlusOffset - axis5_t_offset.Length;
                            dcombineValue = new Double[iPaddingCnt];
                            axis5_t_Combined = new Double[axis5_t_offset.Length + iPaddingCnt];
                            axis5_V_Combined = new Double[axis5_t_offset.Length + iPaddingCnt];
                            axis5_Tei_Combined = new Double[axis5_t_offset.Length + iPaddingCnt];
                            axis5_Pi1_Combined = new Double[axis5_t_offset.Length + iPaddingCnt];
                            axis5_Pi2_Combined = new Double[axis5_t_offset.Length + iPaddingCnt];

                            for (int i = 0; i < iMaxPlusOffset; i++)
                            {
                                axis5_t_Combined[i] = i / 1000;
                            }

                            axis5_V_offset.CopyTo(axis5_V_Combined, 0);
                            dcombineValue.CopyTo(axis5_V_Combined, axis5_V_offset.Length);
                            axis5_Tei_offset.CopyTo(axis5_Tei_Combined, 0);
                            dcombineValue.CopyTo(axis5_Tei_Combined, axis5_Tei_offset.Length);
                            axis5_Pi1_offset.CopyTo(axis5_Pi1_Combined, 0);
                            dcombineValue.CopyTo(axis5_Pi1_Combined, axis5_Pi1_offset.Length);
                            axis5_Pi2_offset.CopyTo(axis5_Pi2_Combined, 0);
                            dcombineValue.CopyTo(axis5_Pi2_Combined, axis5_Pi2_offset.Length);
                        }

                        if (axis5_t_Combined == null)
                        {
                            axis5_t_Combined = axis5_t_offset;
                            axis5_V_Combined = axis5_V_offset;
                            axis5_Tei_Combined = axis5_Tei_offset;
                            axis5_Pi1_Combined = axis5_Pi1_offset;
                            axis5_Pi2_Combined = axis5_Pi2_offset;
                        }
                        break;

                    case 5:

                        if (valid[cntValue2] && axis6_t != null && axis6_t_offset.Length < iMaxPlusOffset)
                        {
                            iPaddingCnt = iMaxPlusOffset - axis6_t_offset.Length;
                            dcombineValue = new Double[iPaddingCnt];
                            axis6_t_Combined = new Double[axis6_t_offset.Length + iPaddingCnt];
                            axis6_V_Combined = new Double[axis6_t_offset.Length + iPaddingCnt];
                            axis6_Tei_Combined = new Double[axis6_t_offset.Length + iPaddingCnt];
                            axis6_Pi1_Combined = new Double[axis6_t_offset.Length + iPaddingCnt];
                            axis6_Pi2_Combined = new Double[axis6_t_offset.Length + iPaddingCnt];

                            for (int i = 0; i < iMaxPlusOffset; i++)
                            {
                                axis6_t_Combined[i] = i / 1000;
                            }

                            axis6_V_offset.CopyTo(axis6_V_Combined, 0);
                            dcombineValue.CopyTo(axis6_V_Combined, axis6_V_offset.Length);
                            axis6_Tei_offset.CopyTo(axis6_Tei_Combined, 0);
                            dcombineValue.CopyTo(axis6_Tei_Combined, axis6_Tei_offset.Length);
                            axis6_Pi1_offset.CopyTo(axis6_Pi1_Combined, 0);
                            dcombineValue.CopyTo(axis6_Pi1_Combined, axis6_Pi1_offset.Length);
                            axis6_Pi2_offset.CopyTo(axis6_Pi2_Combined, 0);
                            dcombineValue.CopyTo(axis6_Pi2_Combined, axis6_Pi2_offset.Length);
                        }

                        if (axis6_t_Combined == null)
                        {
                            axis6_t_Combined = axis6_t_offset;
                            axis6_V_Combined = axis6_V_offset;
                            axis6_Tei_Combined = axis6_Tei_offset;
                            axis6_Pi1_Combined = axis6_Pi1_offset;
                            axis6_Pi2_Combined = axis6_Pi2_offset;
                        }
                        break;

                    case 6:

                        if (valid[cntValue2] && axis7_t != null && axis7_t_offset.Length < iMaxPlusOffset)
                        {
                            iPaddingCnt = iMaxPlusOffset - axis7_t_offset.Length;
                            dcombineValue = new Double[iPaddingCnt];
                            axis7_t_Combined = new Double[axis7_t_offset.Length + iPaddingCnt];
                            axis7_V_Combined = new Double[axis7_t_offset.Length + iPaddingCnt];
                            axis7_Tei_Combined = new Double[axis7_t_offset.Length + iPaddingCnt];
                            axis7_Pi1_Combined = new Double[axis7_t_offset.Length + iPaddingCnt];
                            axis7_Pi2_Combined = new Double[axis7_t_offset.Length + iPaddingCnt];

                            for (int i = 0; i < iMaxPlusOffset; i++)
                            {
                                axis7_t_Combined[i] = i / 1000;
                            }

                            axis7_V_offset.CopyTo(axis7_V_Combined, 0);
                            dcombineValue.CopyTo(axis7_V_Combined, axis7_V_offset.Length);
                            axis7_Tei_offset.CopyTo(axis7_Tei_Combined, 0);
                            dcombineValue.CopyTo(axis7_Tei_Combined, axis7_Tei_offset.Length);
                            axis7_Pi1_offset.CopyTo(axis7_Pi1_Combined, 0);
                            dcombineValue.CopyTo(axis7_Pi1_Combined, axis7_Pi1_offset.Length);
                            axis7_Pi2_offset.CopyTo(axis7_Pi2_Combined, 0);
                            dcombineValue.CopyTo(axis7_Pi2_Combined, axis7_Pi2_offset.Length);
                        }

                        if (axis7_t_Combined == null)
                        {
                            axis7_t_Combined = axis7_t_offset;
                            axis7_V_Combined = axis7_V_offset;
                            axis7_Tei_Combined = axis7_Tei_offset;
                            axis7_Pi1_Combined = axis7_Pi1_offset;
                            axis7_Pi2_Combined = axis7_Pi2_offset;
                        }
                        break;

                    case 7:

                        if (valid[cntValue2] && axis8_t != null && axis8_t_offset.Length < iMaxPlusOffset)
                        {
                            iPaddingCnt = iMaxPlusOffset - axis8_t_offset.Length;
                            dcombineValue = new Double[iPaddingCnt];
                            axis8_t_Combined = new Double[axis8_t_offset.Length + iPaddingCnt];
                            axis8_V_Combined = new Double[axis8_t_offset.Length + iPaddingCnt];
                            axis8_Tei_Combined = new Double[axis8_t_offset.Length + iPaddingCnt];
                            axis8_Pi1_Combined = new Double[axis8_t_offset.Length + iPaddingCnt];
                            axis8_Pi2_Combined = new Double[axis8_t_offset.Length + iPaddingCnt];

                            for (int i = 0; i < iMaxPlusOffset; i++)
                            {
                                axis8_t_Combined[i] = i / 1000;
                            }

                            axis8_V_offset.CopyTo(axis8_V_Combined, 0);
                            dcombineValue.CopyTo(axis8_V_Combined, axis8_V_offset.Length);
                            axis8_Tei_offset.CopyTo(axis8_Tei_Combined, 0);
                            dcombineValue.CopyTo(axis8_Tei_Combined, axis8_Tei_offset.Length);
                            axis8_Pi1_offset.CopyTo(axis8_Pi1_Combined, 0);
                            dcombineValue.CopyTo(axis8_Pi1_Combined, axis8_Pi1_offset.Length);
                            axis8_Pi2_offset.CopyTo(axis8_Pi2_Combined, 0);
                            dcombineValue.CopyTo(axis8_Pi2_Combined, axis8_Pi2_offset.Length);
                        }

                        if (axis8_t_Combined == null)
                        {
                            axis8_t_Combined = axis8_t_offset;
                            axis8_V_Combined = axis8_V_offset;
                            axis8_Tei_Combined = axis8_Tei_offset;
                            axis8_Pi1_Combined = axis8_Pi1_offset;
                            axis8_Pi2_Combined = axis8_Pi2_offset;
                        }
                        break;
                }
            }

            if (iMaxPlusOffset == -1)
            {
                iMaxPlusOffset = maxCnt;
            }
            if (iMaxPlusOffset_t == -1)
            {
                iMaxPlusOffset_t = tmp_MaxCntNO;
            }

            // Final matrix with one column per sample of the common length; rows of invalid or
            // unloaded axes stay 0.
            AxisData = new Double[25, iMaxPlusOffset];

            dtbl = new Double[iMaxPlusOffset];

            // base
            switch (iMaxPlusOffset_t)
            {
                case 0:
                    // The base axis's time row comes from its offset array, or from its raw array
                    // when it has none.
                    if (axis1_t_offset == null)
                        axis1_t_offset = axis1_t;
                    axis1_t_offset.CopyTo(dtbl, 0);
                    break;

                case 1:
                    if (axis2_t_offset == null)
                        axis2_t_offset = axis2_t;
                    axis2_t_offset.CopyTo(dtbl, 0);
                    break;

                case 2:
                    if (axis3_t_offset == null)
                        axis3_t_offset = axis3_t;
                    axis3_t_offset.CopyTo(dtbl, 0);
                    break;

                case 3:
                    if (axis4_t_offset == null)
                        axis4_t_offset = axis4_t;
                    axis4_t_offset.CopyTo(dtbl, 0);
                    break;

                case 4:
                    if (axis5_t_offset == null)
                        axis5_t_offset = axis5_t;
                    axis5_t_offset.CopyTo(dtbl, 0);
                    break;

                case 5:
                    if (axis6_t_offset == null)
                        axis6_t_offset = axis6_t;
                    axis6_t_offset.CopyTo(dtbl, 0);
                    break;

                case 6:
                    if (axis7_t_offset == null)
                        axis7_t_offset = axis7_t;
                    axis7_t_offset.CopyTo(dtbl, 0);
                    break;

                case 7:
                    if (axis8_t_offset == null)
                        axis8_t_offset = axis8_t;
                    axis8_t_offset.CopyTo(dtbl, 0);
                    break;
            }

            // As before, column 0 keeps 0 and the copy starts at index 1.
            for (int i = 1; i < iMaxPlusOffset; i++)
            {
                AxisData[0, i] = dtbl[i];
            }

            //431以降の追加
            for (int i = 1; i < 25; i++)
            {
                // Rows 1 to 24 hold three rows per axis (velocity, Tei, Pi1), so axis n fills rows
                // 3n−2, 3n−1 and 3n: axis 2 goes to rows 4, 5 and 6. Pi2 is not copied.
                switch (i)
                {
                    case 1:
                        if (valid[0] && axis1_t != null && axis1_t_Combined != null)
                        {
                            // The Combined arrays of valid axes have exactly the common length at
                            // this point, so each row is filled from end to end.
                            for (int j = 0; j < axis1_V_Combined.Length; j++)
                            {
                                AxisData[i, j] = axis1_V_Combined[j];
                            }
                        }
                        break;

                    case 2:
                        if (valid[0] && axis1_t != null && axis1_t_Combined != null)
                        {
                            for (int j = 0; j < axis1_Tei_Combined.Length; j++)
                            {
                                AxisData[i, j] = axis1_Tei_Combined[j];
                            }
                        }
                        break;

                    case 3:
                        if (valid[0] && axis1_t != null && axis1_t_Combined != null)
                        {
                            for (int j = 0; j < axis1_Pi1_Combined.Length; j++)
                            {
                                AxisData[i, j] = axis1_Pi1_Combined[j];
                            }
                        }
                        break;

                    case 4:
                        if (valid[1] && axis2_t != null && axis2_t_Combined != null)
                        {
                            for (int j = 0; j < axis2_V_Combined.Length; j++)
                            {
                                AxisData[i, j] = axis2_V_Combined[j];
                            }
                        }
                        break;

                    case 5:
                        if (valid[1] && axis2_t != null && axis2_t_Combined != null)
                        {
                            for (int j = 0; j < axis2_Tei_Combined.Length; j++)
                            {
                                AxisData[i, j] = axis2_Tei_Combined[j];
                            }
                        }
                        break;

                    case 6:
                        if (valid[1] && axis2_t != null && axis2_t_Combined != null)
                        {
                            for (int j = 0; j < axis2_Pi1_Combined.Length; j++)
                            {
                                AxisData[i, j] = axis2_Pi1_Combined[j];
                            }
                        }
                        break;

                    case 7:
                        if (valid[2] && axis3_t != null && axis3_t_Combined != null)
                        {
                            for (int j = 0; j < axis3_V_Combined.Length; j++)
                            {
                                AxisData[i, j] = axis3_V_Combined[j];
                            }
                        }
                        break;

                    case 8:
                        if (valid[2] && axis3_t != null && axis3_t_Combined != null)
                        {
                            for (int j = 0; j < axis3_Tei_Combined.Length; j++)
                            {
                                AxisData[i, j] = axis3_Tei_Combined[j];
                            }
                        }
                        break;

                    case 9:
                        if (valid[2] && axis3_t != null && axis3_t_Combined != null)
                        {
                            for (int j = 0; j < axis3_Pi1_Combined.Length; j++)
                            {
                                AxisData[i, j] = axis3_Pi1_Combined[j];
                            }
                        }
                        break;

                    case 10:
                        if (valid[3] && axis4_t != null && axis4_t_Combined != null)
                        {
                            for (int j = 0; j < axis4_V_Combined.Length; j++)
                            {
                                AxisData[i, j] = axis4_V_Combined[j];
                            }
                        }
                        break;

                    case 11:
                        if (valid[3] && axis4_t != null && axis4_t_Combined != null)
                        {
                            for (int j = 0; j < axis4_Tei_Combined.Length; j++)
                            {
                                AxisData[i, j] = axis4_Tei_Combined[j];
                            }
                        }
                        break;

                    case 12:
                        if (valid[3] && axis4_t != null && axis4_t_Combined != null)
                        {
                            for (int j = 0; j < axis4_Pi1_Combined.Length; j++)
                            {
                                AxisData[i, j] = axis4_Pi1_Combined[j];
                            }
                        }
                        break;

                    case 13:
                        if (valid[4] && axis5_t != null && axis5_t_Combined != null)
                        {
                            for (int j = 0; j < axis5_V_Combined.Length; j++)
                            {
                                AxisData[i, j] = axis5_V_Combined[j];
                            }
                        }
                        break;

                    case 14:
                        if (valid[4] && axis5_t != null && axis5_t_Combined != null)
                        {
                            for (int j = 0; j < axis5_Tei_Combined.Length; j++)
                            {
                                AxisData[i, j] = axis5_Tei_Combined[j];
                            }
                        }
                        break;

                    case 15:
                        if (valid[4] && axis5_t != null && axis5_t_Combined != null)
                        {
                            for (int j = 0; j < axis5_Pi1_Combined.Length; j++)
                            {
                                AxisData[i, j] = axis5_Pi1_Combined[j];
                            }
                        }
                        break;

                    case 16:
                        if (valid[5] && axis6_t != null && axis6_t_Combined != null)
                        {
                            for (int j = 0; j < axis6_V_Combined.Length; j++)
                            {
                                AxisData[i, j] = axis6_V_Combined[j];
                            }
                        }
                        break;

                    case 17:
                        if (valid[5] && axis6_t != null && axis6_t_Combined != null)
                        {
                            for (int j = 0; j < axis6_Tei_Combined.Length; j++)
                            {
                                AxisData[i, j] = axis6_Tei_Combined[j];
                            }
                        }
                        break;

                    case 18:
                        if (valid[5] && axis6_t != null && axis6_t_Combined != null)
                        {
                            for (int j = 0; j < axis6_Pi1_Combined.Length; j++)
                            {
                                AxisData[i, j] = axis6_Pi1_Combined[j];
                            }
                        }
                        break;

                    case 19:
                        if (valid[6] && axis7_t != null && axis7_t_Combined != null)
                        {
                            for (int j = 0; j < axis7_V_Combined.Length; j++)
                            {
                                AxisData[i, j] = axis7_V_Combined[j];
                            }
                        }
                        break;

                    case 20:
                        if (valid[6] && axis7_t != null && axis7_t_Combined != null)
                        {
                            for (int j = 0; j < axis7_Tei_Combined.Length; j++)
                            {
                                AxisData[i, j] = axis7_Tei_Combined[j];
                            }
                        }
                        break;

                    case 21:
                        if (valid[6] && axis7_t != null && axis7_t_Combined != null)
                        {
                            for (int j = 0; j < axis7_Pi1_Combined.Length; j++)
                            {
                                AxisData[i, j] = axis7_Pi1_Combined[j];
                            }
                        }
                        break;

                    case 22:
                        if (valid[7] && axis8_t != null && axis8_t_Combined != null)
                        {
                            for (int j = 0; j < axis8_V_Combined.Length; j++)
                            {
                                AxisData[i, j] = axis8_V_Combined[j];
                            }
                        }
                        break;

                    case 23:
                        if (valid[7] && axis8_t != null && axis8_t_Combined != null)
                        {
                            for (int j = 0; j < axis8_Tei_Combined.Length; j++)
                            {
                                AxisData[i, j] = axis8_Tei_Combined[j];
                            }
                        }
                        break;

                    case 24:
                        if (valid[7] && axis8_t != null && axis8_t_Combined != null)
                        {
                            for (int j = 0; j < axis8_Pi1_Combined.Length; j++)
                            {
                                AxisData[i, j] = axis8_Pi1_Combined[j];
                            }
                        }
                        break;
                }
            }

            //20140730ここではとにかく最大軸に与えられた配列を入力順序に沿HP入れる
            ConverterSelection_Click(addFlg, ref axis_Pi1_Total_List, valid, combinedEnergy);

            // Returned after ConverterSelection_Click has cleared the Combined and offset arrays;
            // AxisData already holds its own copies of the values.
            return iMaxPlusOffset;
            #endregion

        }

        public Double Get_ConverterOutput(string model)
        {
            // Each of the three recognised model strings returns the same RMS of the summed Pi2,
            // and any other string returns 0. NaN or infinity, for example from zero steps, is
            // reported as 0.
            Double output = 0;

            switch (model)
            {
                case "1.5":
                    output = Pi2_Sqrt;
                    break;
                case "3":
                    output = Pi2_Sqrt;
                    break;
                case "6":
                    output = Pi2_Sqrt;
                    break;
            }

            if (Double.IsInfinity(output) || Double.IsNaN(output))
            {
                output = 0;
            }

            return output;
        }

        public Double Get_ConverterOutputMax()
        {
            // Largest clamped per-step Pi2 total from the last ConverterSelection_Click, with NaN
            // or infinity reported as 0.
            Double output = Pi2_Max;

            if (Double.IsInfinity(output) || Double.IsNaN(output))
            {
                output = 0;
            }

            return output;
        }

        public Double Get_ConverterPower(string model)
        {
            // Maps "1.5", "3" and "6" to Unit[0], Unit[1] and Unit[2], so the energy list given to
            // GetGraphData must have at least three entries in that order. The result is −eriSum
            // divided by 0.2 times the duration iMaxPlusOffset·tdi: eriSum = −6 over 1000 steps
            // gives 6 / 0.2 = 30.
            Double output = 0;

            switch (model)
            {
                case "1.5":
                    output = -Unit[0].eriSum / (0.2 * (iMaxPlusOffset * tdi));
                    break;
                case "3":
                    output = -Unit[1].eriSum / (0.2 * (iMaxPlusOffset * tdi));
                    break;
                case "6":
                    output = -Unit[2].eriSum / (0.2 * (iMaxPlusOffset * tdi));
                    break;
            }

            if (Double.IsInfinity(output) || Double.IsNaN(output))
            {
                output = 0;
            }

            return output;
        }

        public Double Get_ConverterPowerMax(string model)
        {
            // In converter mode the same model-string mapping applies. Otherwise model is parsed
            // as an integer index into Unit, so "1" reads Unit[1], and a non-integer string such
            // as "1.5" throws FormatException.
            Double output = 0;

            if (strAppMode == ConverterToolMode)
            {
                switch (model)
                {
                    case "1.5":
                        output = Unit[0].eriMax;
                        break;
                    case "3":
                        output = Unit[1].eriMax;
                        break;
                    case "6":
                        output = Unit[2].eriMax;
                        break;
                }
            }
            else
            {
                output = Unit[Convert.ToInt32(model)].eriMax;
            }

            if (Double.IsInfinity(output) || Double.IsNaN(output))
            {
                output = 0;
            }

            return output;
        }

        public Double Get_ResistanceCapacity(string model)
        {
            // Same formula as Get_ConverterPower; outside converter mode, model is an integer
            // index into Unit instead of a model string.
            Double output = 0;

            //2013/9/5
            // コンバータ軸数選定ソフトSigmaConverterTechTool.exeは
            // 入力部の違いだけでコンバータ軸化選定部の処理に違いはない
            // スペシャルファイルであるか入力ファイルであるかの判断は入力部
            // もしくは出力計算結果部に配置した方が良いと感じたのでここに入れた

            if (strAppMode == ConverterToolMode)
            {
                switch (model)
                {
                    case "1.5":
                        output = -Unit[0].eriSum / (0.2 * (iMaxPlusOffset * tdi));
                        break;
                    case "3":
                        output = -Unit[1].eriSum / (0.2 * (iMaxPlusOffset * tdi));
                        break;
                    case "6":
                        output = -Unit[2].eriSum / (0.2 * (iMaxPlusOffset * tdi));
                        break;
                }
            }
            else
            {
                // 20140701 ここでの要求は軸毎のものであって最大軸を見たものではない
                output = -Unit[Convert.ToInt32(model)].eriSum / (0.2 * (iMaxPlusOffset * tdi));
            }


            if (Double.IsInfinity(output) || Double.IsNaN(output))
            {
                output = 0.0;
            }

            return output;
        }

        public Double Get_ResistanceValue(string model, Double val)
        {
            // Returns 395² divided by the peak per-second non-fitting energy, that is 156025 /
            // eriMax, so eriMax = 1560.25 gives 100. A zero eriMax gives infinity, which is
            // reported as 0. Outside converter mode the same 395 is used, and model is an integer
            // index into Unit.
            Double output = 0;

            //2013/9/5
            // コンバータ軸数選定ソフトSigmaConverterTechTool.exeは
            // 入力部の違いだけでコンバータ軸化選定部の処理に違いはない
            // スペシャルファイルであるか入力ファイルであるかの判断は入力部
            // もしくは出力計算結果部に配置した方が良いと感じたのでここに入れた

            if (strAppMode == ConverterToolMode)
            {
                switch (model)
                {
                    case "1.5":
                        output = Math.Pow(395, 2) / Unit[0].eriMax;
                        break;

                    case "3":
                        output = Math.Pow(395, 2) / Unit[1].eriMax;
                        break;

                    case "6":
                        output = Math.Pow(395, 2) / Unit[2].eriMax;
                        break;
                }
            }
            else
            {
                val = 395;
                output = Math.Pow(val, 2) / Unit[Convert.ToInt32(model)].eriMax;
            }

            if (Double.IsInfinity(output) || Double.IsNaN(output))
            {
                output = 0;
            }

            return output;
        }

        // 単位データ格納クラス
        public class UnitConversion
        {
            /// <summary>
            /// unit_name[i] and conversion[i] describe the same unit: CheckUnit finds a name's
            /// index and reads the factor at that index. Both lists stay null until
            /// GetUnitConversion's query has run.
            /// </summary>
            public List<string> unit_name { get; set; }
            public List<double> conversion { get; set; }
        }

        /// <summary>
        /// 2014/4/23	コンバータ選定内容
        /// </summary>

        public class UnitInfo
        {
            /// <summary>
            /// Capacity of one simulated unit, in the same energy units as eoc;
            /// ConverterSelection_Click clips ec at −energy.
            /// </summary>
            private Double _energy;

            public Double energy
            {
                get { return _energy; }
                set { _energy = value; }
            }

            /// <summary>
            /// Stored-energy level per step, kept between −energy and 0.
            /// </summary>
            private Double[] _ec;

            public Double[] ec
            {
                get { return _ec; }
                set { _ec = value; }
            }

            /// <summary>
            /// Energy per step that did not fit into the capacity; zero or negative.
            /// </summary>
            private Double[] _eri;

            public Double[] eri
            {
                get { return _eri; }
                set { _eri = value; }
            }

            /// <summary>
            /// Sum of eri over all steps; the Get_* methods divide its negation by 0.2 times the
            /// duration.
            /// </summary>
            private Double _eriSum;

            public Double eriSum
            {
                get { return _eriSum; }
                set { _eriSum = value; }
            }

            /// <summary>
            /// Most negative eri during the run, later replaced by its magnitude divided by tdi.
            /// </summary>
            private Double _eriMax;

            public Double eriMax
            {
                get { return _eriMax; }
                set { _eriMax = value; }
            }

            public UnitInfo(
                            Double energy,
                            Double[] ec,
                            Double[] eri,
                            Double eriSum,
                            Double eriMax)
            {
                // The arrays are stored by reference, so ConverterSelection_Click writes straight
                // into the arrays it passed in.
                _energy = energy;
                _ec = ec;
                _eri = eri;
                _eriSum = eriSum;
                _eriMax = eriMax;
            }

            /// <summary>
            /// Leaves both arrays null and the numbers at 0; ConverterSelection_Click uses only the
            /// other constructor.
            /// </summary>
            public UnitInfo()
            {
            }
        }
    }
}
