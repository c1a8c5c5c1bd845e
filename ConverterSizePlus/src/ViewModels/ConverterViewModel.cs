/*
 * Backs the main window of a sizing tool that runs in converter mode ("C") or two-axis mode ("T"),
 * chosen by App.Mode. It reads single-axis ssd files or whole csd files, checks their format and
 * mode flags, looks up motor constants through MtInf and hands each axis to the calculation object
 * objCalcData. MakeSelectListData rebuilds the axis grid from per-axis arrays whose slot is the
 * axis number minus one, and MainView.flgSelect carries each row's draw flag to the other methods.
 * MakeAnalysisListData builds the ratings grid for the mode, refreshes the shared sample arrays
 * through GetGraphData, then rates each row and fills the value boxes and status label.
 * MakeGrapfCalc plots total power and records its peak and trough times, which MakeGrapfAxis
 * reuses as marker lines on every axis chart. btnClickSave passes the toggles, draw flags and
 * offsets to the library together with the chosen csd path.
 */
using C1.WPF.C1Chart;
using C1.WPF.FlexGrid;
using Microsoft.Practices.Prism.Mvvm;
using Microsoft.Win32;
using SigmaSizeDA;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace ConverterSizePlus.ViewModels
{
    class ConverterViewModel: BindableBase
    {
        /// <summary>
        /// Window whose grids, value text boxes, curve toggles, status label and flgSelect array
        /// this view model reads and writes directly. It is set once in the constructor.
        /// </summary>
        MainWindow MainView;

        /// <summary>
        /// Converter specs from the window's data accessor. In converter mode each spec becomes one
        /// analysis row, in list order, and also supplies that row's energy and resistance.
        /// </summary>
        private List<ConverterSpec> mListConverterSpec;
        private List<MotorSpec> mListMotorSpec;
        private List<CableSpec> mListCableSpec;

        /// <summary>
        /// Source of every user-visible string used here: dialog titles and filters, chart labels
        /// and the IDS_ status messages. Each key read from its AppSettings is expected to exist.
        /// </summary>
        private System.Configuration.Configuration ConfigLang;

        /// <summary>
        /// Motor database access built from the accessor's motor info list. Its CheckDB,
        /// GetMotorData and GetMotorList_ calls return 0 on success, and this class treats any
        /// other value as an error code.
        /// </summary>
        private MotorInfo MtInf;

        /// <summary>
        /// Filled by objCalcData.GetGraphData and read only by the two chart builders. Its second
        /// index runs over dAxisDataLen samples.
        /// </summary>
        private double[,] dAxisData;
        /// <summary>
        /// Sample count returned by the last GetGraphData call that got past its offset check. It
        /// sizes every XData and curve array.
        /// </summary>
        private int dAxisDataLen;
        /// <summary>
        /// Total power per sample, parallel to the time row of dAxisData. MakeGrapfCalc plots it
        /// and scans it for the peak and trough.
        /// </summary>
        private double[] axis_Pi1_Total_List;
        /// <summary>
        /// Oldest ssd File-Spec version accepted by both format checks.
        /// </summary>
        const double SUPPORT_SSDVERSION = 1.40000;

        /// <summary>
        /// Bound collection for the axis grid. MakeSelectListData assigns the same gridListSelect
        /// instance each time, so after the first call SetProperty raises no change notice and the
        /// grid receives the list through ItemsSource instead.
        /// </summary>
        public ObservableCollection<SelectGridItemRowData> SelectListData
        {
            get
            {
                return _SelectListData;
            }
            set
            {
                SetProperty(ref _SelectListData, value);
            }
        }

        /// <summary>
        /// Ratings rows shown in the analysis grid. A fresh collection replaces it on each
        /// completed MakeAnalysisListData, and CheckResult and CheckResultList index it by grid
        /// row.
        /// </summary>
        public ObservableCollection<AnalysisGridItemRowData> AnalysisListData
        {
            get
            {
                return _AnalysisListData;
            }
            set
            {
                SetProperty(ref _AnalysisListData, value);
            }
        }

        /// <summary>
        /// Bindable path text, initialised to empty in the constructor.
        /// </summary>
        public string OpenFilePath
        {
            get
            {
                return _openFilePath;
            }
            set
            {
                SetProperty(ref _openFilePath, value);
            }
        }

        /// <summary>
        /// Holds the name chosen in btnClickSave, or empty after a cancelled save dialog.
        /// </summary>
        public string SaveFilePath
        {
            get
            {
                return _saveFilePath;
            }
            set
            {
                SetProperty(ref _saveFilePath, value);
            }
        }

        /// <summary>
        /// Line kinds recognised in an ssd file. ReadFileSSD maps five line prefixes to kinds, and
        /// SetData stores the value after the first comma according to the kind. Kind_Unknown falls
        /// to SetData's default branch and returns false.
        /// </summary>
        private enum DataKind
        {
            Kind_Unknown,
            Kind_Vmapdata,
            Kind_ERj,
            Kind_Motor,
            Kind_Mecha,
            Kind_SvCapa,
            Kind_PMax,
            Kind_MotorSpId,
            Kind_SvpackForm,
        };

        /// <summary>
        /// Numeric ids next to the IDS_MECHA01 to IDS_MECHA10 setting keys. ConvertMecha looks
        /// those keys up by their string names, not through these values.
        /// </summary>
        const long IDS_MECHA01 = 101;
        const long IDS_MECHA02 = 102;
        const long IDS_MECHA03 = 103;
        const long IDS_MECHA04 = 104;
        const long IDS_MECHA05 = 105;
        const long IDS_MECHA06 = 106;
        const long IDS_MECHA07 = 107;
        const long IDS_MECHA08 = 108;
        const long IDS_MECHA09 = 109;
        const long IDS_MECHA10 = 110;

        /// <summary>
        /// Total power chart. MakeGrapfCalc replaces it on each build, and MakeGraphCalcDataLabel
        /// adds its layer to whichever instance is current, so the label is made after the
        /// replacement.
        /// </summary>
        private C1Chart ChartCalc = new C1Chart();

        private double[] m_pERj;
        private double m_dblPMax;
        /// <summary>
        /// Set by SetData while ReadFileSSD parses a file. Right after the read, btnClickOpen
        /// copies this value and m_strSvpackForm into the opened axis's slot. Both hold only the
        /// last file read.
        /// </summary>
        private long m_nMotorSpId;
        private string m_strSvpackForm;
        /// <summary>
        /// Speed unit from the vmap_v_unit entry of the last ssd. btnClickOpen stores it per axis
        /// for the speed curve label.
        /// </summary>
        private String m_strUnitV;

        /// <summary>
        /// Time of the total power peak from the latest MakeGrapfCalc. Together with dCalcMinYX it
        /// sets the X position of both marker lines on every chart.
        /// </summary>
        private double dCalcMaxYX;
        /// <summary>
        /// Sentinels that the first sample replaces when the peak and trough of total power are
        /// searched.
        /// </summary>
        private double dCalcMaxY = -10000000;
        private double dCalcMinYX;
        private double dCalcMinY = 10000000;

        /// <summary>
        /// Per-axis slots, indexed by axis number minus one. Eight is the grid's maximum.
        /// </summary>
        private string[] OpenFileName = new string[8];
        /// <summary>
        /// Full text of each axis's ssd file, kept beside OpenFileName so that a row delete can
        /// replay every remaining axis into a new calculation object.
        /// </summary>
        private string[] OpenFileInfo = new string[8];

        /// <summary>
        /// Shown in place of values when the resistor capacity is zero.
        /// </summary>
        private string INVALID_STRING = "---";

        /// <summary>
        /// Motor form of the last ssd read, or "New" once MakeSelectListData("New") runs. The Open
        /// branch of MakeSelectListData uses it as the motor text of the opened row.
        /// </summary>
        private string m_strMotor = "";
        /// <summary>
        /// Display mechanism name of the last ssd, already converted by ConvertMecha.
        /// </summary>
        private string m_strMecha = "";

        /// <summary>
        /// Motor items for the checked axes in two-axis mode, refilled by
        /// makeAnalysisListTwoAxisTool. A row index of the analysis grid is also an index into this
        /// list.
        /// </summary>
        private List<MotorItem> MtInfList = new List<MotorItem>();

        /// <summary>
        /// Calculation library instance holding every loaded axis. It is replaced on a row delete
        /// and on a csd load, each time followed by SetAppMode and a reload of the axes.
        /// </summary>
        private ClassLibCalcData.ClassLibCalcData objCalcData = new ClassLibCalcData.ClassLibCalcData();
        /// <summary>
        /// Per-axis values filled by ReadXML_Click from a csd. MakeSelectListData("New") builds
        /// grid rows from SelMotorType, SelMechanism, FlgSel and SelOffset.
        /// </summary>
        private string[] SelMotorType = new string[8];
        private string[] SelMechanism = new string[8];
        /// <summary>
        /// Motor id and servo pack form per axis slot. MakeAnalysisListData packs the checked ones
        /// to the front for the motor list lookup.
        /// </summary>
        private long[] m_nMotorSpIdList = new long[8];
        private string[] m_strSvpackFormList = new string[8];
        /// <summary>
        /// Motor constants per axis from the database. A row delete passes them to ReadSSD_Click
        /// again when the remaining axes are replayed.
        /// </summary>
        private double[] TorqueConstant = new double[8];
        private double[] CoilResistance = new double[8];
        private double[] CoilMass = new double[8];
        private double[] ForceConstant = new double[8];
        /// <summary>
        /// Speed unit per axis for chart labels. v_Map_v_Unit_tmp collects units while a csd is
        /// checked, and they are copied here only once the whole load has succeeded.
        /// </summary>
        private string[] v_Map_v_Unit = new string[8];
        private string[] v_Map_v_Unit_tmp = new string[8];
        /// <summary>
        /// Draw flags and offsets per axis read from a csd. They are used only when
        /// MakeSelectListData("New") builds rows.
        /// </summary>
        private bool[] FlgSel = new bool[8];
        private string[] SelOffset = new string[8];

        // ListData
        public ObservableCollection<SelectGridItemRowData> gridListSelect = new ObservableCollection<SelectGridItemRowData>();
        private ObservableCollection<AnalysisGridItemRowData> gridListAnalysist = new ObservableCollection<AnalysisGridItemRowData>();
        private ObservableCollection<SelectGridItemRowData> _SelectListData;
        private ObservableCollection<AnalysisGridItemRowData> _AnalysisListData;
        private string _openFilePath;
        private string _saveFilePath;

        /// <summary>
        /// Takes the spec lists and motor info from the window's DataAccessor. It then passes the
        /// app mode, the two mode codes "C" and "T" and the language to the calculation library.
        /// </summary>
        public ConverterViewModel(MainWindow parameter, System.Configuration.Configuration config)
        {
            MainView = parameter;
            mListConverterSpec = MainView.DataAccessor.ListConverterSpec;
            mListMotorSpec = MainView.DataAccessor.ListMotorSpec;
            mListCableSpec = MainView.DataAccessor.ListCableSpec;

            MtInf = new MotorInfo(MainView.DataAccessor.ListMotorInfo);

            ConfigLang = config;

            // Path
            OpenFilePath = "";
            SaveFilePath = "";

            // lang
            objCalcData.SetAppMode(App.Mode, "C", "T", App.Language);
        }

        /// <summary>
        /// 軸セレクトリストビュー用データ作成
        /// </summary>
        /// <param name="type"></param>
        public void MakeSelectListData(string type)
        {
            // Rebuilds gridListSelect for type "New" (after a csd load), "Open" (an ssd read into
            // the selected row) or "Delete" (removes the selected row and replays the remaining
            // axes). Any other value rebuilds the rows from the grid as it stands. The grid*
            // arrays stage each slot's axis number, motor, mechanism, offset and draw flag before
            // the list is cleared and refilled.
            SelectGridItemRowData gridData;

            // Starts as the selected row, or 0 if none. It later marks the last axis row and
            // anchors both the trailing blank row and the final selection.
            Int32 sel_row = 0;
            Int32 i = 0;

            // オープン時に現在存在している軸分のレコード作成
            // すでに存在している軸のデータを退避
            int orgGridRows = gridListSelect.Count;
            // Staging arrays with one slot per possible axis, written before gridListSelect is
            // cleared so that the old rows can still be read.
            string[] gridMotor = new string[8]; 
            string[] gridMecha = new string[8];
            string[] gridOffset = new string[8];
            string[] gridAxisNo = new string[8];
            bool[] gridFlgSel = new bool[8];

            // With several rows selected, the last one wins.
            if (MainView.dataGridSelect.Rows.Count > 0)
            {
                foreach (Row row in MainView.dataGridSelect.Rows.Selected)
                {
                    sel_row = row.Index;
                }
            }

            // オープン時
            if (type == "New")
            {
                // Marks that axes exist, so the build branch below runs. orgGridRows is reset
                // because the row count is rebuilt from the loaded axes.
                m_strMotor = "New";
                orgGridRows = 0;
            }

            // m_strMotor stays empty until a file has been read or a csd loaded. Before that only
            // a single blank row is created.
            if (m_strMotor != "")
            {
                if (type == "Delete")
                {
                    // A row without a motor type, such as the trailing blank row, is never
                    // deleted.
                    if (gridListSelect[sel_row].SelMotorType != "")
                    {
                        gridListSelect.RemoveAt(sel_row);
                        // The count is re-read after the removal, so the rebuild loop below covers
                        // only the rows that are left.
                        orgGridRows = gridListSelect.Count;

                        // Per-axis arrays shift down one slot to follow the removed row, and slot
                        // 7 is cleared.
                        for (i = sel_row; i < 7; i++)
                        {
                            OpenFileName[i] = OpenFileName[i + 1];
                            OpenFileInfo[i] = OpenFileInfo[i + 1];
                            MainView.flgSelect[i] = MainView.flgSelect[i + 1];
                            m_nMotorSpIdList[i] = m_nMotorSpIdList[i + 1];
                            m_strSvpackFormList[i] = m_strSvpackFormList[i + 1];
                            TorqueConstant[i] = TorqueConstant[i + 1];
                            CoilResistance[i] = CoilResistance[i + 1];
                            CoilMass[i] = CoilMass[i + 1];
                            v_Map_v_Unit[i] = v_Map_v_Unit[i + 1];
                        }
                        OpenFileName[7] = "";
                        OpenFileInfo[7] = "";
                        MainView.flgSelect[7] = false;
                        m_nMotorSpIdList[7] = 0;
                        m_strSvpackFormList[7] = "";
                        TorqueConstant[7] = 0;
                        CoilResistance[7] = 0;
                        CoilMass[7] = 0;
                        v_Map_v_Unit[7] = "";

                        // レイアウト情報を新しく設定
                        // ここ以下を軸数分ループさせれば、他軸分も作れる

                        objCalcData = new ClassLibCalcData.ClassLibCalcData();
                        // The mode is set on the fresh object before any axis is read into it, as
                        // in the constructor.
                        objCalcData.SetAppMode(App.Mode, "C", "T", App.Language);

                        // Replays from slot 0 up to the first slot without a file name. Axis
                        // numbers are 1-based, so slot i is read as axis i+1.
                        for (i = 0; i < 8; i++)
                        {
                            if (OpenFileName[i] == "" || OpenFileName[i] == null)
                            {
                                break;
                            }

                            // Each replay passes the row's saved offset. The offset must parse as
                            // a double or Parse throws.
                            objCalcData.ReadSSD_Click(i + 1, OpenFileName[i], OpenFileInfo[i],
                                double.Parse(gridListSelect[i].SelOffset), CoilResistance[i], TorqueConstant[i],
                                0.0, CoilMass[i], ForceConstant[i]);
                        }

                        // 行削除した場合の軸数を同期
                        sel_row = i - 1;
                    }
                }

                // 軸数分レコード作成
                for (i = 0; i < 8; i++)
                {
                    // Each slot takes its source in turn: the csd arrays for "New", the last-read
                    // ssd fields for the opened row, blanks past the old row count, and otherwise
                    // the existing grid row with its draw flag from MainView.flgSelect.
                    if (type == "New")
                    {
                        if (SelMotorType[i] != null && SelMotorType[i] != "")
                        {
                            gridAxisNo[i] = (i + 1).ToString();
                            gridMotor[i] = SelMotorType[i];
                            gridMecha[i] = SelMechanism[i];
                            gridOffset[i] = SelOffset[i];
                            gridFlgSel[i] = FlgSel[i];
                            // sel_row ends on the last loaded axis and orgGridRows counts them.
                            // Loaded axes are assumed contiguous from slot 0.
                            sel_row = orgGridRows;
                            orgGridRows++;
                        }
                        else
                        {
                            gridAxisNo[i] = "";
                            gridMotor[i] = "";
                            gridMecha[i] = "";
                            gridOffset[i] = "";
                            gridFlgSel[i] = false;
                        }
                    }
                    else if (i == sel_row && type == "Open")
                    {
                        // The opened row is checked and its offset shown as "0.000", matching the
                        // zero offset the file was read with in btnClickOpen.
                        gridAxisNo[i] = (i + 1).ToString();
                        gridMotor[i] = m_strMotor;
                        gridMecha[i] = m_strMecha;
                        gridOffset[i] = "0.000";
                        gridFlgSel[i] = true;
                    }
                    else if (i >= orgGridRows)
                    {
                        gridAxisNo[i] = "";
                        gridMotor[i] = "";
                        gridMecha[i] = "";
                        gridOffset[i] = "";
                        gridFlgSel[i] = false;
                    }
                    else
                    {
                        gridAxisNo[i] = (i + 1).ToString();
                        gridMotor[i] = gridListSelect[i].SelMotorType;
                        gridMecha[i] = gridListSelect[i].SelMechanism;
                        gridOffset[i] = gridListSelect[i].SelOffset;
                        gridFlgSel[i] = MainView.flgSelect[i];
                    }
                }

                // 行追加を行った場合は、コンバータツールは常に表示する列は1軸のみ
                gridListSelect.Clear();
                // In two-axis mode an open keeps the opened row plus at most one other checked
                // row. Any further checked rows are unchecked, so no more than two axes are drawn.
                if (App.Mode == "T" && type == "Open")
                {
                    // Starts at 1 to count the opened row itself. For example, with rows 0, 1 and
                    // 2 checked and row 2 opened, row 0 keeps its check (cnt becomes 2) and row 1
                    // is unchecked.
                    Int32 cnt = 1;
                    for (i = 0; i < orgGridRows; i++)
                    {
                        if (i != sel_row && gridFlgSel[i] == true)
                        {
                            if (cnt == 2)
                            {
                                gridFlgSel[i] = false;
                            }
                            else
                            {
                                cnt++;
                            }
                        }
                    }
                }

                for (i = 0; i < orgGridRows; i++)
                {
                    // The grid never holds more than 8 axis rows.
                    if (i >= 8)
                        break;
                    // Draw flags are not part of the row data. The checkbox loop below puts them
                    // into column 3.
                    gridData = new SelectGridItemRowData(
                         (i + 1).ToString(),
                         gridMotor[i], gridMecha[i],
                         gridOffset[i]);

                    gridListSelect.Add(gridData);
                }

                // A blank row for the next axis is appended only while slots remain and the next
                // slot is unused.
                if (sel_row < 7 && gridAxisNo[sel_row + 1] == "" && (type == "Open" || type == "Delete" || type == "New"))
                {
                    // 新規追加用の行を作成
                    gridData = new SelectGridItemRowData((sel_row + 2).ToString(), "", "", "");
                    gridListSelect.Add(gridData);
                }
            }
            else
            {
                // Without loaded axes, only an empty grid gets its single blank row. A grid that
                // already has rows is left as it is.
                if (orgGridRows == 0)
                {
                    for (i = 0; i < 8; i++)
                    {
                        gridAxisNo[i] = "";
                        gridMotor[i] = "";
                        gridMecha[i] = "";
                        gridOffset[i] = "";
                        gridFlgSel[i] = false;
                    }

                    gridData = new SelectGridItemRowData((sel_row + 1).ToString(), "", "", "");
                    gridListSelect.Add(gridData);
                }
            }

            SelectListData = gridListSelect;
            MainView.dataGridSelect.ItemsSource = SelectListData;
            // Column 3 holds the drawing checkbox for each axis.
            MainView.dataGridSelect.Columns[3].DataType = System.Type.GetType("Boolean");

            // After an open, selection moves to the new blank row so the next file goes there.
            if (sel_row < 7 && gridMotor[sel_row + 1] == "" && type == "Open")
            {
                // Columns 0 to 4 span the whole row, so the full row is highlighted.
                MainView.dataGridSelect.Select(sel_row + 1, 0, sel_row + 1, 4);
            }
            else
            {
                MainView.dataGridSelect.Select(sel_row, 0, sel_row, 4);
            }


            for (i = 0; i < MainView.dataGridSelect.Rows.Count; i++)
            {
                // Checkboxes are created only for rows with a motor. The first empty motor ends
                // the loop.
                if (gridMotor[i] == "")
                    break;

                CheckBox chk1st = new CheckBox();
                chk1st.VerticalAlignment = VerticalAlignment.Center;
                chk1st.HorizontalAlignment = HorizontalAlignment.Center;
                chk1st.Background = new System.Windows.Media.SolidColorBrush(Colors.White);
                chk1st.IsChecked = gridFlgSel[i];
                chk1st.Click += chk1st_Click;
                // The tag carries the grid so the click handler can write the checked state back
                // into the cell.
                chk1st.Tag = MainView.dataGridSelect;

                MainView.dataGridSelect[i, 3] = chk1st;
                // MainView.flgSelect mirrors the staged flags. MakeAnalysisListData, GetGraphData,
                // MakeGrapfAxis and MakeGrapfCalc read the draw selection from it.
                MainView.flgSelect[i] = gridFlgSel[i];
            }

            MainView.dataGridSelect.AutoSizeColumns(0, 3, 5, false, true);
            MainView.dataGridSelect.UpdateLayout();
        }

        /// <summary>
        /// セル編集完了時のイベント
        /// </summary>
        /// <param name="e"></param>
        public void gridSel_CellEditEnded(CellEditEventArgs e)
        {
            // Column 4 is the offset column. Edits in other columns are ignored here.
            if (e.Column == 4)
            {
                TextBox txt = (e.Editor as Border).Child as TextBox;
                if (txt != null)
                {
                    // The offset is accepted only as digits with an optional fraction of one to
                    // three digits. Anything else leaves the cell unchanged.
                    Regex regnum = new Regex("^[0-9]+(.[0-9]{1,3})?$");
                    if (!regnum.IsMatch(txt.Text))
                        return;

                    // Parsed only after the pattern test, so the text is a plain decimal number at
                    // this point.
                    double dOffset = Convert.ToDouble(txt.Text);

                    if (gridListSelect.Count > 0)
                    {
                        // Normalised to three decimals. For example, "1.5" is stored as "1.500".
                        MainView.dataGridSelect[e.Row, e.Column] = dOffset.ToString("F3");
                    }
                }
            }
        }


        /// <summary>
        /// セレクトリスト内のグラフ出力チェックボックスのイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void chk1st_Click(object sender, EventArgs e)
        {
            // Sender is one of the checkboxes created in MakeSelectListData, whose Tag holds the
            // select grid.
            CheckBox b = (CheckBox)sender;
            C1FlexGrid selGrid = (C1FlexGrid)b.Tag;
            Border tmp = (Border)b.Parent;
            // The checkbox's row and column come from the Border cell that hosts it.
            Int32 row = (int)tmp.GetValue(Grid.RowProperty);
            Int32 col = (int)tmp.GetValue(Grid.ColumnProperty);
            // Stores the nullable checked state in the cell at that row and column.
            selGrid[row, col] = b.IsChecked;
        }

        /// <summary>
        /// 軸アニメーションリスト用データ作成
        /// </summary>
        private void makeAnalysisListDataConvertTool(ObservableCollection<AnalysisGridItemRowData> pGridList)
        {
            if (mListConverterSpec.Count() == 0)
            {
                // With no converter specs, the data accessor's error text is shown and the grid is
                // left empty.
                MainView.lblStatus.Content = MainView.DataAccessor.ErrorString;
                MainView.lblStatus.Background = new System.Windows.Media.SolidColorBrush(Colors.Red);
                return;
            }
            AnalysisGridItemRowData gridData;
            // One row per converter spec in list order, so analysis row n is spec n.
            // makeConvAnaInfoConverterTool relies on the same index.
            foreach (var it in mListConverterSpec)
            {
                string aName = it.name;
                string motorSpOut = it.outRated.ToString();
                string motorSpOutMax = it.outMax.ToString();
                string miniRegen = it.regenarateRated.ToString();
                string maxRegen = it.regenerateMax.ToString();

                gridData = new AnalysisGridItemRowData(aName, motorSpOut, motorSpOutMax, miniRegen, maxRegen);
                pGridList.Add(gridData);
            }
        }


        /// <summary>
        /// 軸アニメーションリスト用データ作成
        /// </summary>
        private Int32 makeAnalysisListTwoAxisTool(ObservableCollection<AnalysisGridItemRowData> pGridList, Int64[] pMotorSpId, string[] pstrSvpack, Int32 pPos)
        {
            // ret keeps the lookup result. It stays 0 when neither series branch runs. For
            // example, with no checked axis pPos is 0, every svPack entry is empty, and the method
            // clears the lists and returns 0.
            Int32 ret = 0;
            // A new list on each call, so items from an earlier lookup never linger into the rows
            // below.
            MtInfList = new List<MotorItem>();

            string[] svPack = new string[8];
            Int32 j = 0;
            for (j = 0; j < pPos; j++)
            {
                // The servo pack series is taken from the first four characters of the form. Null
                // becomes empty, and shorter strings are kept whole.
                if (pstrSvpack[j] == null)
                {
                    svPack[j] = "";
                }
                else if (pstrSvpack[j].Length >= 4)
                {
                    svPack[j] = pstrSvpack[j].Substring(0, 4);
                }
                else
                {
                    svPack[j] = pstrSvpack[j];
                }
            }
            // Unused slots are blank so that the series tests below see no second axis.
            for (j = pPos; j < 8; j++)
                svPack[j] = "";

            // Both axes must be the same series, or a single axis decides it alone. A mix of
            // series is rejected with a message and return value 1.
            if ((svPack[0] == "SGD7" && svPack[1] == "SGD7") ||
                (svPack[0] == "SGD7" && pPos == 1))
            {
                // The SGD7 and SGDX lookups fill MtInfList through ref for the packed ids of the
                // first pPos axes.
                ret = MtInf.GetMotorList_SGD7(ref MtInfList, pMotorSpId, pPos);

                if (ret == 0)
                {
                    MainView.lblStatus.Content = "";
                    MainView.lblStatus.Background = new System.Windows.Media.SolidColorBrush(Colors.Transparent);
                }
            }
            else if ((svPack[0] == "SGDX" && svPack[1] == "SGDX") ||
                      (svPack[0] == "SGDX" && pPos == 1))
            {
                ret = MtInf.GetMotorList_SGDX(ref MtInfList, pMotorSpId, pPos);
                if (ret == 0)
                {
                    MainView.lblStatus.Content = "";
                    MainView.lblStatus.Background = new System.Windows.Media.SolidColorBrush(Colors.Transparent);
                }
            }
            else
            {
                // A case that matches neither series first clears the status. Only a mix of the
                // two series is then reported as an error.
                MainView.lblStatus.Content = "";
                MainView.lblStatus.Background = new System.Windows.Media.SolidColorBrush(Colors.Transparent);

                if ((svPack[0] == "SGD7" && svPack[1] == "SGDX") ||
                     (svPack[0] == "SGDX" && svPack[1] == "SGD7"))
                {
                    // AnalysisListData is null until the first list build completes, hence the
                    // test.
                    if (AnalysisListData != null)
                    {
                        AnalysisListData.Clear();
                    }
                    SetTxtAnaStrings("", "", "", "", "", "");
                    MainView.lblStatus.Content = ConfigLang.AppSettings.Settings["IDS_DIFF_SERIES"].Value;
                    MainView.lblStatus.Background = new System.Windows.Media.SolidColorBrush(Colors.Red);
                    return 1;
                }
            }

            // Return codes: -10 to -60 mean database access errors, -70 means an empty servo pack,
            // and 0 means success. With fewer than two axes the lists are cleared and 0 is
            // returned, so the caller stops.
            if (pPos < 2 || ret < 0)
            {
                if (pPos < 2 && -70 != ret)
                {
                    if (ret == -30 || ret == -20 || ret == -10 || ret == -40 || ret == -50 || ret == -60)
                    {
                        MainView.lblStatus.Content = ConfigLang.AppSettings.Settings["IDS_ERR_DBACCESS"].Value;
                        MainView.lblStatus.Background = new System.Windows.Media.SolidColorBrush(Colors.Red);
                    }
                    else if (ret == 0)
                    {
                        if (pPos >= 1)
                        {
                            // With one axis and a good lookup, the sample arrays are still
                            // refreshed for that axis before the lists are cleared.
                            GetGraphData();
                        }
                    }
                    else
                    {
                        if (pPos >= 1)
                        {
                            GetGraphData();
                        }
                        MainView.lblStatus.Content = ConfigLang.AppSettings.Settings["IDS_ERR_ELSE"].Value;
                        MainView.lblStatus.Background = new System.Windows.Media.SolidColorBrush(Colors.Red);
                    }
                    if (AnalysisListData != null)
                    {
                        AnalysisListData.Clear();
                    }
                    SetTxtAnaStrings("", "", "", "", "", "");
                    return 0;
                }
            }

            // -70 with two axes still falls through and fills the list from whatever MtInfList
            // holds.
            if (-70 == ret)
            {
                MainView.lblStatus.Content = ConfigLang.AppSettings.Settings["IDS_SVPACK_EMPTY"].Value;
                MainView.lblStatus.Background = new System.Windows.Media.SolidColorBrush(Colors.Red);
                if (AnalysisListData != null)
                {
                    AnalysisListData.Clear();
                }
                SetTxtAnaStrings("", "", "", "", "", "");
            }

            // One row per motor item, in MtInfList order, so a grid row index selects the same
            // item in makeConvAnaInfoTwoAxisTool.
            for (Int32 i = 0; i < MtInfList.Count; i++)
            {
                AnalysisGridItemRowData gridData = new AnalysisGridItemRowData(
                    MtInfList[i].modelspec_servosp_name,
                    MtInfList[i].power_power,
                    MtInfList[i].modelspec_current, MtInfList[i].modelspec_max_current, MtInfList[i].modelspec_energy);
                pGridList.Add(gridData);
            }

            // 1 tells the caller to continue drawing and checking.
            return 1;
        }


        /// <summary>
        /// 軸アニメーションリスト用データ作成
        /// </summary>
        public void MakeAnalysisListData()
        {
            // ModelMap情報取得のためのxml情報補正。
            Int64[] motorSpIdList = new Int64[8];
            string[] svpackFormList = new string[8];
            Int32 iPos = 0;
            // Collects at most two checked axes in grid order. The motor id and servo pack form
            // are packed to the front.
            for(Int32 i=0; i<8 && iPos<2; i++)
            {
                if(MainView.flgSelect[i] == true)
                {
                    motorSpIdList[iPos] = m_nMotorSpIdList[i];
                    svpackFormList[iPos] = m_strSvpackFormList[i];
                    iPos++;
                }
            }

            // A grid whose first row has no motor clears the value boxes and status before the
            // lists are rebuilt.
            if (gridListSelect.Count > 0)
            {
                if (gridListSelect[0].SelMotorType == "" || gridListSelect[0].SelMotorType == null)
                {
                    SetTxtAnaStrings("", "", "", "", "", "");
                    MainView.lblStatus.Content = "";
                    MainView.lblStatus.Background = new System.Windows.Media.SolidColorBrush(Colors.Transparent);
                }
            }

            ObservableCollection<AnalysisGridItemRowData> gridList = new ObservableCollection<AnalysisGridItemRowData>();
            // Converter mode ignores the packed ids. Its rows come from the converter specs alone.
            if(App.Mode == "C")
            {
                makeAnalysisListDataConvertTool(gridList);
            }
            else if( makeAnalysisListTwoAxisTool(gridList, motorSpIdList, svpackFormList, iPos)==0)
            {
                // Returns before GetGraphData and before the grid source is replaced. The old
                // AnalysisListData stays bound, already cleared by the callee if it existed.
                return;
            }

            // Only refreshes the sample arrays. MakeGrapfAxis and MakeGrapfCalc draw them.
            GetGraphData();

            AnalysisListData = gridList;
            MainView.dataGridAnalysis.ItemsSource = AnalysisListData;

            // チェック：最低限必要なリジェネ抵抗器の容量 > 設定したリジェネ抵抗器の容量 = 赤色
            CheckResultList();
            // CheckResultList has shown every row in turn. This call leaves row 0's values in the
            // text boxes, along with the status from row 0's checks.
            MakeConvAnaInfo(0);

            MainView.dataGridAnalysis.AutoSizeColumns(0, 3, 5, false, true);
            MainView.dataGridAnalysis.UpdateLayout();
        }

        /// <summary>
        /// 許容値-算出値リストデータチェック
        /// </summary>
        private void CheckResultList()
        {
            double dCapacity = 0;
            double dCurrent = 0;
            double dMaxCurrent = 0;
            double dAbsEnergy = 0;
            double dResCapacity = 0;

            // Rebuilt to the current row count on every pass, so indexes always match the analysis
            // grid rows.
            MainView.iAnaResult = new int[MainView.dataGridAnalysis.Rows.Count];

            // Calls MakeConvAnaInfo for every row, and each call rewrites the text boxes and
            // status. Only the row colours and iAnaResult survive the loop.
            for (int loopi = 0; loopi < MainView.dataGridAnalysis.Rows.Count; loopi++)
            {
                // pItem is null when the select grid is empty or its first row has no checkbox
                // cell. Such rows keep the iAnaResult value 0 from the new array.
                ResultItem pItem = MakeConvAnaInfo(loopi);
                if (pItem != null)
                {
                    // The analysis grid's source is AnalysisListData, so the same index addresses
                    // the grid row and its ratings.
                    dCapacity = Convert.ToDouble(AnalysisListData[loopi].AnaCapacity);
                    dCurrent = Convert.ToDouble(AnalysisListData[loopi].AnaCurrent);
                    dMaxCurrent = Convert.ToDouble(AnalysisListData[loopi].AnaMaxCurrent);
                    dAbsEnergy = Convert.ToDouble(AnalysisListData[loopi].AnaAbsEnergy);

                    // In two-axis mode nothing is compared, so every row keeps iAnaResult 0 and
                    // its current colour.
                    if (App.Mode == "C")
                    {
                        // Orange warning threshold is 80% of the rating. For example, a capacity
                        // of 10.0 warns once the calculated value reaches 8.0, and it turns red at
                        // 10.0.
                        double dCapacityMin = dCapacity * 0.80;
                        double dMaxCurrentMin = dMaxCurrent * 0.80;

                        // iAnaResult per row: 0 is within limits, 1 is at or above 80% of capacity
                        // or max current, and 2 is when any rating is reached. A later red check
                        // overwrites an orange one.
                        MainView.iAnaResult[loopi] = 0;
                        ((RowCol)MainView.dataGridAnalysis.Rows[loopi]).Foreground = new SolidColorBrush(Colors.Black);

                        if ((dCapacityMin <= pItem.dValue1) ||
                            (dMaxCurrentMin <= pItem.dValue3))
                        {
                            MainView.iAnaResult[loopi] = 1;
                        }

                        // Comparisons use <=, so a calculated value exactly equal to the rating
                        // already counts as exceeding it.
                        if ((dCapacity <= pItem.dValue1) ||
                            (dCurrent <= pItem.dValue2) ||
                            (dMaxCurrent <= pItem.dValue3) ||
                            (dAbsEnergy <= pItem.dValue4))
                        {
                            MainView.iAnaResult[loopi] = 2;
                            ((RowCol)MainView.dataGridAnalysis.Rows[loopi]).Foreground = new SolidColorBrush(Colors.White);
                        }
                    }
                }
            }

        }

        /// <summary>
        /// アニメーションリストビューの行切り替え時のイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void dataGridAnalysis_SelectedChanged(object sender, C1.WPF.FlexGrid.CellRangeEventArgs e)
        {
            // GridAnalysisの行切り替え時はテキストボックス内情報を更新させる。

            Int32 sel_row = 0;

            // The last selected row wins. With none selected, row 0 is shown.
            foreach (Row row in MainView.dataGridAnalysis.Rows.Selected)
            {
                sel_row = row.Index;
            }

            // 装置容量
            MakeConvAnaInfo(sel_row);
        }

        /// <summary>
        /// 算出値表示テキストボックス情報設定
        /// </summary>
        /// <param name="p1st"> 軸：回生出力 トータ：負荷損 </param>
        /// <param name="p2nd"> 軸：          トータ：減速機損 </param>
        /// <param name="p3rd"> 軸：最大電流  トータ：合成効率 </param>
        /// <param name="p4th"> 軸：          トータ：回生効率 </param>
        /// <param name="p5th"> 軸：          トータ：ケーブル容量</param>
        /// <param name="p6th"> 軸：          トータ：最小許容抵抗値 </param>
        private void SetTxtAnaStrings(string p1st, string p2nd, string p3rd, string p4th, string p5th, string p6th, bool bValidValue = true)
        {
            // When bValidValue is false, INVALID_STRING goes into the last three boxes in
            // converter mode and into all three boxes in two-axis mode.
            if (App.Mode == "C")
            {
                MainView.txtAna1.Text = p1st;
                MainView.txtAna2.Text = p2nd;
                MainView.txtAna3.Text = p3rd;
                if (bValidValue == false)
                {
                    MainView.txtAna4.Text = this.INVALID_STRING;
                    MainView.txtAna5.Text = this.INVALID_STRING;
                    MainView.txtAna6.Text = this.INVALID_STRING;
                }
                else
                {
                    MainView.txtAna4.Text = p4th;
                    // In converter mode the fifth box shows p6th and the sixth box shows p5th.
                    // Callers pass the minimum allowable resistance as p6th, so the red highlight
                    // on txtAna5 in MakeConvAnaInfo lands on that value.
                    MainView.txtAna5.Text = p6th;
                    MainView.txtAna6.Text = p5th;
                }
            }
            else
            {
                if (bValidValue == false)
                {
                    MainView.txtAna1.Text = this.INVALID_STRING;
                    MainView.txtAna2.Text = this.INVALID_STRING;
                    MainView.txtAna3.Text = this.INVALID_STRING;
                }
                else
                {
                    // In two-axis mode only three boxes are used, and the first one shows p6th
                    // rather than p1st. That puts the minimum allowable resistance first, which is
                    // the box turned red when the regenerative resistance is too low.
                    MainView.txtAna1.Text = p6th;
                    MainView.txtAna2.Text = p2nd;
                    MainView.txtAna3.Text = p3rd;
                }
            }
        }

        /// <summary>
        /// １軸コンバータ情報、算出値表示テキストボックス情報設定
        /// </summary>
        private void makeConvAnaInfoConverterTool(Int32 pIndex, ResultItem pItem, ref double pValue, ref double pResistance, ref double pRegenerate)
        {
            // Rows beyond the converter spec list leave pItem and the ref values untouched.
            if (pIndex >= mListConverterSpec.Count())
                return;

            ConverterSpec it = mListConverterSpec[pIndex];
            // 装置容量
            string[] winName = { "1.5", "3", "6" };  // 1軸用コンバータ定格
            // Rows cycle through the three single-axis ratings by index modulo 3. Row 0 maps to
            // "1.5", row 1 to "3", row 2 to "6", and row 4 to "3" again.
            int nloop = pIndex % winName.Count();
            // Every rating is asked for with the same rating string, so all five values describe
            // one converter size.
            pItem.dValue1 = objCalcData.Get_ConverterOutput(winName[nloop]);     // 回生出力 = 定格出力
            pItem.dValue2 = objCalcData.Get_ConverterOutputMax();                // 最大電流
            pItem.dValue3 = objCalcData.Get_ConverterPower(winName[nloop]);      // 領域係数，最大パワー[MAX kW]
            pItem.dValue4 = objCalcData.Get_ConverterPowerMax(winName[nloop]);   // ｴﾈﾙｷﾞ [MAX J[kj]
            pItem.dValue5 = objCalcData.Get_ResistanceCapacity(winName[nloop]);  // 容量

            // The resistance value is requested with 0 as its second argument in this mode.
            // Two-axis mode passes the regenerate start voltage instead.
            pValue = objCalcData.Get_ResistanceValue(winName[nloop], 0);
            // it.resistance comes back to MakeConvAnaInfo as dMinAllowance, the lower limit
            // ResValue is compared against.
            pRegenerate = it.resistance;
            // The capacity decides bValidValue in MakeConvAnaInfo: zero shows INVALID_STRING.
            pResistance = pItem.dValue5;
        }

        /// <summary>
        /// ドライバ２軸アプリ情報、算出値表示テキストボックス情報設定
        /// </summary>
        private void makeConvAnaInfoTwoAxisTool(Int32 pIndex, ResultItem pItem, ref double pValue, ref double pResistance, ref double pRegenerate)
        {
            double dMinAllowance = 0;
            if (MtInfList.Count > pIndex)
            {
                // The regenerate start voltage of the motor item for this row is passed to the
                // resistance calculation.
                dMinAllowance = Convert.ToDouble(MtInfList[pIndex].model_voltage_regenerate_start_voltage);
            }
            else
            {
                // With no motor item for this row, everything is zeroed, so the caller sees a zero
                // resistance and shows "---".
                pItem.dValue1 = 0;
                pItem.dValue2 = 0;
                pItem.dValue3 = 0;
                pValue = 0;
                pResistance = 0;
                return;
            }

            // The row index, as text, identifies the winding for the calculation library.
            string windingID = pIndex.ToString();
            pItem.dValue1 = objCalcData.Get_ResistanceValue(windingID, dMinAllowance);        // 回生出力
            pItem.dValue2 = objCalcData.Get_ResistanceCapacity(windingID);                    // リジェネ抵抗器標準容量
            pItem.dValue3 = objCalcData.Get_ConverterPowerMax(windingID);                     // ｴﾈﾙｷﾞ [MAX J[kj]
            // MakeConvAnaInfo compares pValue with the motor item's minimum allowable resistance.
            // A lower value turns txtAna1 red.
            pValue = pItem.dValue1;

            if (MtInfList.Count > pIndex)
            {
                pRegenerate = Convert.ToDouble(MtInfList[pIndex].modelspec_min_allowable_resistance);                // 回生パワー
            }
            // A zero capacity makes MakeConvAnaInfo show INVALID_STRING in all three boxes.
            pResistance = pItem.dValue2;
        }

        /// <summary>
        /// 算出値リストビュー選択時の情報設定
        /// </summary>
        /// <param name="iJikuNo"></param>
        /// <returns></returns>
        private ResultItem MakeConvAnaInfo(Int32 iJikuNo)
        {
            // Nothing is shown while the select grid is empty or its first row has no checkbox
            // cell. Checkboxes exist only on rows with a motor.
            if (MainView.dataGridSelect.Rows.Count == 0 || MainView.dataGridSelect.Cells[0, 3] == null)
                return null;

            double dMinAllowance = 0;
            ResultItem pItem = new ResultItem();
            double ResValue = 0;
            double Resistance = 0;

            if (App.Mode == "C")
            {
                // The last ref argument fills dMinAllowance. In converter mode it receives the
                // converter spec's resistance. In two-axis mode it receives the motor item's
                // minimum allowable resistance. ResValue is then compared against it below.
                makeConvAnaInfoConverterTool(iJikuNo, pItem, ref ResValue, ref Resistance, ref dMinAllowance);
            }
            else
            {
                makeConvAnaInfoTwoAxisTool(iJikuNo, pItem, ref ResValue, ref Resistance, ref dMinAllowance);
            }

            // 抵抗器容量がある時のみ許容値を表示する。
            bool bValidValue = !(Resistance == 0);
            // All five values and the minimum use one decimal. For example, 3.14159 shows as
            // "3.1".
            SetTxtAnaStrings( pItem.dValue1.ToString("F1"),
                    pItem.dValue2.ToString("F1"),
                    pItem.dValue3.ToString("F1"),
                    pItem.dValue4.ToString("F1"), 
                    pItem.dValue5.ToString("F1"), dMinAllowance.ToString("F1"), bValidValue);

            // 赤色，オレンジ色の表示を初期化
            TextBox[] arrAna = { MainView.txtAna1, MainView.txtAna2, MainView.txtAna3, MainView.txtAna4, MainView.txtAna5, MainView.txtAna6 };
            foreach (TextBox txt in arrAna)
            {
                txt.Foreground = new SolidColorBrush(Colors.Black);
            }

            // CheckResult runs after the reset and before the resistance test, so that test's red
            // text and message override any status CheckResult set.
            CheckResult(iJikuNo, pItem);

            // 最小許容抵抗値よりリジェネ抵抗を短くした場合
            if (bValidValue && ResValue < dMinAllowance)
            {
                if (App.Mode == "C")
                {
                    MainView.txtAna5.Foreground = new SolidColorBrush(Colors.Red);
                    MainView.lblStatus.Content = ConfigLang.AppSettings.Settings["IDS_ERR_MINALLOWABLERESISTANCE"].Value;
                }
                else
                    {
                    MainView.txtAna1.Foreground = new SolidColorBrush(Colors.Red);
                    MainView.lblStatus.Content = ConfigLang.AppSettings.Settings["IDS_ERR_MINALLOWABLERESISTANCE7W"].Value;
                }
                MainView.lblStatus.Background = new System.Windows.Media.SolidColorBrush(Colors.Red);
            }
            return pItem;
        }

        /// <summary>
        /// 算出結果と許容結果の比較
        /// </summary>
        /// <param name="AxisNo"></param>
        /// <param name="item"></param>
        private void CheckResult(Int32 AxisNo, ResultItem item)
        {
            // With an empty analysis list there are no ratings to compare, so colours and status
            // are left as they are.
            if (AnalysisListData.Count <= 0)
                return;
            // AxisNo indexes the ratings row directly. Only an empty list is guarded above.
            double dCapacity = Convert.ToDouble(AnalysisListData[AxisNo].AnaCapacity);
            double dCurrent = Convert.ToDouble(AnalysisListData[AxisNo].AnaCurrent);
            double dMaxCurrent = Convert.ToDouble(AnalysisListData[AxisNo].AnaMaxCurrent);
            double dAbsEnergy = Convert.ToDouble(AnalysisListData[AxisNo].AnaAbsEnergy);

            // Colours and status are reset before evaluating, so only the current row's result is
            // shown.
            MainView.txtAna1.Foreground = new SolidColorBrush(Colors.Black);
            MainView.txtAna2.Foreground = new SolidColorBrush(Colors.Black);
            MainView.txtAna3.Foreground = new SolidColorBrush(Colors.Black);
            MainView.txtAna4.Foreground = new SolidColorBrush(Colors.Black);
            // txtAna6 is not reset here, since MakeConvAnaInfo resets all six boxes before
            // calling.
            MainView.txtAna5.Foreground = new SolidColorBrush(Colors.Black);

            // メッセージも初期化
            MainView.lblStatus.Content = "";
            MainView.lblStatus.Background = new System.Windows.Media.SolidColorBrush(Colors.Transparent);

            // ドライバ2軸版では何も判定しない。
            if (App.Mode != "C")
                return;

            // Same 80% thresholds as CheckResultList, so the row colours and the boxes agree.
            double dCapacityMin = dCapacity * 0.80;
            double dMaxCurrentMin = dMaxCurrent * 0.80;

            Boolean bRed = false;
            Boolean bOrange = false;
            // Orange is set first, so a red check on the same box overwrites it. For example, with
            // a capacity of 5.0, a calculated 4.5 turns txtAna1 orange and 5.0 turns it red.
            if (dCapacityMin <= item.dValue1)
            {
                MainView.txtAna1.Foreground = new SolidColorBrush(Colors.Orange);
                bOrange = true;
            }
            if (dMaxCurrentMin <= item.dValue3)
            {
                MainView.txtAna3.Foreground = new SolidColorBrush(Colors.Orange);
                bOrange = true;
            }
            if (dCapacity <= item.dValue1)
            {
                MainView.txtAna1.Foreground = new SolidColorBrush(Colors.Red);
                bRed = true;
            }
            if (dCurrent <= item.dValue2)
            {
                MainView.txtAna2.Foreground = new SolidColorBrush(Colors.Red);
                bRed = true;
            }
            if (dMaxCurrent <= item.dValue3)
            {
                MainView.txtAna3.Foreground = new SolidColorBrush(Colors.Red);
                bRed = true;
            }
            if (dAbsEnergy <= item.dValue4)
            {
                MainView.txtAna4.Foreground = new SolidColorBrush(Colors.Red);
                bRed = true;
            }

            // Red takes precedence over orange. Both use a red status background, and only the
            // message differs.
            if (bRed)
            {
                MainView.lblStatus.Content = ConfigLang.AppSettings.Settings["IDS_ERR_RESULT"].Value;
                MainView.lblStatus.Background = new System.Windows.Media.SolidColorBrush(Colors.Red);
            }
            else if (bOrange)
            {
                MainView.lblStatus.Content = ConfigLang.AppSettings.Settings["IDS_WARN_RESULT"].Value;
                MainView.lblStatus.Background = new System.Windows.Media.SolidColorBrush(Colors.Red);
            }
        }

        /// <summary>
        /// グラフデータ取得
        /// </summary>
        public void GetGraphData()
        {
            // Builds the energy text for each rating or motor item and the offset for each grid
            // row, then asks the library for the time samples of the axes flagged in
            // MainView.flgSelect.
            string[] axis_energy = new string[8];
            string[] offset = new string[8];
            // コンバータならば・・・
            if (App.Mode == "C")
            {
                // Converter mode holds three energy slots, one per converter spec, and indexes
                // past three would fail.
                axis_energy = new string[3];
                for (Int32 i = 0; i < mListConverterSpec.Count; i++)
                {
                    ConverterSpec it = mListConverterSpec[i];
                    axis_energy[i] = it.energy.ToString();
                }
            }
            // ドライバ２軸ならば・・・
            else
            {
                // One energy value per motor item, in analysis row order.
                axis_energy = new string[MtInfList.Count];
                for (Int32 i = 0; i < MtInfList.Count; i++)
                {
                    axis_energy[i] = MtInfList[i].modelspec_energy;
                }

            }
            // Empty offsets become null, so the library sees unset axes as missing.
            for (Int32 i = 0; i < gridListSelect.Count; i++)
            {
                // offset has eight slots, matching the grid's eight-row limit.
                offset[i] = gridListSelect[i].SelOffset;
                if (offset[i] == "")
                    offset[i] = null;
            }

            // オフセット初期値が設定されていなければ戻る
            if (offset[0] == null)
                return;

            // Returns the number of time samples. dAxisData and the total list are refilled by the
            // library.
            dAxisDataLen = objCalcData.GetGraphData(ref dAxisData, ref axis_Pi1_Total_List,  MainView.flgSelect, offset, axis_energy);
        }

        /// <summary>
        /// 軸別の時系列指令速度、トルク、パワーのグラフ描画
        /// </summary>
        public void MakeGrapfAxis()
        {
            // 表示設定回転軸数
            string winName = ConfigLang.AppSettings.Settings["gridAxisNum"].Value;  // 軸名称
            Int32 i = 0;
            // n counts grid rows. An axis is drawn only where its flgSelect entry is true.
            Int32 n = gridListSelect.Count;
            String Themes = "Office2007Blue";

            if (MainView.gridGrapfAxis == null)
                return;

            // 追加グラフ描画列数判定
            Int32 iRow = 0;
            // 行数(移動＋作業)を確認
            Int32 rowCount = MainView.dataGridSelect.Rows.Count;
            // With no rows the old charts stay. From here on they are cleared, even if nothing new
            // is drawn.
            if (rowCount == 0)
                return;
            // Counts checked rows from the bottom up. rowCount is known to be above zero here, so
            // the do-while never starts at zero.
            do
            {
                rowCount--;
                // A row counts only when it has a checkbox cell and its draw flag is set.
                if (MainView.dataGridSelect.Cells[rowCount, 3] != null && MainView.flgSelect[rowCount] == true)
                {
                    iRow++;                    
                }

            } while (rowCount != 0);

            // Old charts and rows are removed first, so redrawing never stacks duplicates.
            MainView.gridGrapfAxis.Children.Clear();
            MainView.gridGrapfAxis.RowDefinitions.Clear();

            // ２軸ゼロ、もしくは表示指定しなければ図示しない。
            if (iRow == 0)
            {
                return;
            }

            // False when all three curve toggles are off. The axis charts are then skipped, but
            // the host grid has already been cleared.
            bool isVerticalLayout = true;

            Int32 rowNo = 0;
            Int32 gg = 0;
            Int32 j = 0;
            // These sentinels are overwritten by the first real sample. With no samples, the
            // ranges stay at these extremes.
            double yMin = +10000000;
            double yMax = -10000000;
            double yMin2 = +10000000;
            double yMax2 = -10000000;
            double yMin3 = +10000000;
            double yMax3 = -10000000;
            double tmpY;

            if (MainView.tglSpeed.IsChecked == false &&
                MainView.tglTorque.IsChecked == false &&
                MainView.tglPower.IsChecked == false)
            {
                // With every curve toggled off, no axis charts are built and the two areas split
                // the height evenly.
                isVerticalLayout = false;
                MainView.gridGrapf.RowDefinitions[0].Height = new GridLength(1, GridUnitType.Star);
                MainView.gridGrapf.RowDefinitions[1].Height = new GridLength(1, GridUnitType.Star);
            }
            else
            {
                // The axis chart area grows with the number of drawn axes, up to a 3:1 share
                // against the total power chart. With 2 axes the ratio is 2:1.
                if (iRow < 4)
                {
                    MainView.gridGrapf.RowDefinitions[0].Height = new GridLength(iRow, GridUnitType.Star);
                }
                else
                {
                    MainView.gridGrapf.RowDefinitions[0].Height = new GridLength(3, GridUnitType.Star);
                }
                MainView.gridGrapf.RowDefinitions[1].Height = new GridLength(1, GridUnitType.Star);

                for (i = 0; i < n; i++)
                {
                    if (MainView.flgSelect[i] == true)
                    {
                        // One star-sized chart row plus one 5-pixel spacer row per selected axis.
                        // The chart is placed at rowNo * 2.
                        MainView.gridGrapfAxis.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });
                        MainView.gridGrapfAxis.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(5) });
                    }
                }// ここまでforループ
            }

            // Sized from the last GetGraphData call. If that call returned early, the stale length
            // and data are used.
            double[] XData = new double[this.dAxisDataLen];

            if (isVerticalLayout)
            {
                gg = 0;
                // Ｙ軸最大値設定
                for (Int32 loop1 = 0; loop1 < n; loop1++)
                {
                    if (MainView.flgSelect[loop1] == true)
                    {
                        // Scans every sample of each drawn axis for the largest absolute value of
                        // each curve that is toggled on.
                        for (j = 0; j < this.dAxisDataLen; j++)
                        {
                            if (MainView.tglSpeed.IsChecked == true)
                            {
                                // dAxisData layout: row 0 holds time, then each axis takes three
                                // consecutive rows, gg+1 for speed, gg+2 for torque and gg+3 for
                                // power.
                                tmpY = dAxisData[gg + 1, j];
                                if (tmpY < 0)
                                    tmpY = tmpY * (-1.0);
                                if (yMax < tmpY)
                                    yMax = tmpY;
                            }

                            if (MainView.tglTorque.IsChecked == true)
                            {
                                tmpY = dAxisData[gg + 2, j];
                                if (tmpY < 0)
                                    tmpY = tmpY * (-1.0);
                                if (yMax2 < tmpY)
                                    yMax2 = tmpY;
                            }

                            if (MainView.tglPower.IsChecked == true)
                            {
                                tmpY = dAxisData[gg + 3, j];
                                if (tmpY < 0)
                                    tmpY = tmpY * (-1.0);
                                if (yMax3 < tmpY)
                                    yMax3 = tmpY;
                            }

                        }
                    }
                    // gg advances by 3 for every axis, selected or not, so the row offsets stay
                    // aligned with the axis number.
                    gg = gg + 3;
                }
                // Y ranges are made symmetric around zero from the largest absolute value across
                // all selected axes. For example, a peak of 250 or -250 gives -250..250, and every
                // axis chart shares that scale.
                yMin = yMax * -1.0;
                yMin2 = yMax2 * -1.0;
                yMin3 = yMax3 * -1.0;

                // X values come from the shared time row and are used by every series on every
                // axis chart.
                for (j = 0; j < this.dAxisDataLen; j++)
                    XData[j] = dAxisData[0, j];

                gg = 0;
                for (i = 0; i < n; i++)
                {
                    if (MainView.flgSelect[i] == true)
                    {
                        // XYDataSeries
                        XYDataSeries ScatterData = new XYDataSeries();
                        XYDataSeries ScatterData2 = new XYDataSeries();
                        XYDataSeries ScatterData3 = new XYDataSeries();
                        // Arrays of curves that are toggled off stay all zero and are never added
                        // to the chart.
                        double[] XYSpeed = new double[this.dAxisDataLen];
                        double[] XYTorque = new double[this.dAxisDataLen];
                        double[] XYPower = new double[this.dAxisDataLen];

                        C1Chart chartAxis = new C1Chart();

                        for (j = 0; j < this.dAxisDataLen; j++)
                        {
                            if (MainView.tglSpeed.IsChecked == true)
                            {
                                XYSpeed[j] = dAxisData[gg + 1, j];    // 1
                            }

                            if (MainView.tglTorque.IsChecked == true)
                            {
                                XYTorque[j] = dAxisData[gg + 2, j];    // 2
                            }

                            if (MainView.tglPower.IsChecked == true)
                            {
                                XYPower[j] = dAxisData[gg + 3, j];    // 3
                            }
                        }

                        // cnt is the index of the next series in chartAxis.Data.Children. The
                        // first series added takes the main Y range through yM_min and yM_max.
                        int cnt = 0;
                        double yM_min = 0;
                        double yM_max = 0;

                        // Data
                        chartAxis.BeginUpdate();
                        chartAxis.MinHeight = 100;
                        if (MainView.tglSpeed.IsChecked == true)
                        {
                            yM_min = yMin;
                            yM_max = yMax;

                            ScatterData.XValuesSource = XData;
                            ScatterData.ValuesSource = XYSpeed;

                            chartAxis.Data.Children.Add(ScatterData);
                            // Each curve colour matches its label colour below: blue for speed,
                            // orange for torque, green for power.
                            chartAxis.Data.Children[cnt].ConnectionStroke = new SolidColorBrush(Color.FromArgb(255, 0, 109, 187));

                            cnt++;
                        }
                        if (MainView.tglTorque.IsChecked == true)
                        {
                            ScatterData2.XValuesSource = XData;
                            ScatterData2.ValuesSource = XYTorque;

                            chartAxis.Data.Children.Add(ScatterData2);
                            chartAxis.Data.Children[cnt].ConnectionStroke = new SolidColorBrush(Color.FromArgb(255, 219, 129, 0));

                            // A second or third curve gets its own hidden Y axis so each quantity
                            // keeps its own scale. The first drawn curve uses the main (also
                            // hidden) axis.
                            if (cnt > 0)
                            {
                                chartAxis.View.Axes.Add(new Axis()
                                {
                                    AxisType = AxisType.Y,
                                    Name = "Y2",
                                    PlotAreaIndex = 0,
                                    Min = yMin2,
                                    Max = yMax2,
                                    Visible = false
                                });
                                chartAxis.Data.Children[cnt].AxisY = "Y2";
                            }
                            else
                            {
                                yM_min = yMin2;
                                yM_max = yMax2;
                            }
                            cnt++;
                        }
                        if (MainView.tglPower.IsChecked == true)
                        {
                            ScatterData3.XValuesSource = XData;
                            ScatterData3.ValuesSource = XYPower;

                            chartAxis.Data.Children.Add(ScatterData3);
                            chartAxis.Data.Children[cnt].ConnectionStroke = new SolidColorBrush(Color.FromArgb(255, 146, 188, 0));

                            if (cnt > 0)
                            {
                                chartAxis.View.Axes.Add(new Axis()
                                {
                                    AxisType = AxisType.Y,
                                    Name = "Y3",
                                    PlotAreaIndex = 0,
                                    Min = yMin3,
                                    Max = yMax3,
                                    Visible = false
                                });
                                chartAxis.Data.Children[cnt].AxisY = "Y3";
                            }
                            else
                            {
                                yM_min = yMin3;
                                yM_max = yMax3;
                            }
                            cnt++;
                        }

                        if (chartAxis.Data.Children.Count > 0)
                        {
                            // Every Y axis is hidden. The curve labels in column 1 carry the names
                            // and units instead.
                            chartAxis.View.AxisY.Visible = false;
                            // Each chart sits in an even row. The odd row after it is the 5-pixel
                            // spacer added above.
                            chartAxis.SetValue(Grid.RowProperty, rowNo * 2);
                            // Column 0 holds the axis label, column 1 the curve labels, column 2
                            // the chart and column 3 the time label.
                            chartAxis.SetValue(Grid.ColumnProperty, 2);
                            chartAxis.View.AxisX.Origin = 0;
                            chartAxis.View.AxisY.Origin = 0;
                            chartAxis.View.AxisY.Min = yM_min;
                            chartAxis.View.AxisY.Max = yM_max;

                            // Time ticks every 0.1 s.
                            chartAxis.View.AxisX.MajorUnit = 0.1;
                            chartAxis.View.AxisX.FontSize = 9;
                            chartAxis.ChartType = ChartType.LineSymbols;
                            chartAxis.VerticalAlignment = VerticalAlignment.Stretch;
                            // TryFindResource returns null when the theme key is not found, and
                            // the as-cast keeps that null.
                            chartAxis.Theme = chartAxis.TryFindResource(new ComponentResourceKey(typeof(C1Chart), Themes)) as ResourceDictionary;
                            // Marker positions come from the total power peak and trough found in
                            // MakeGrapfCalc, so every axis chart marks the same instants.
                            MakeGraphVerticalLine(chartAxis, yM_max);

                            LineAreaOptions.SetOptimizationRadius(chartAxis, 1);
                            MainView.gridGrapfAxis.Children.Add(chartAxis);

                            // グラフラベル指定
                            Label lblNo = new Label();
                            lblNo.Name = "lblLoop" + i.ToString() + "1";
                            // Shows the gridAxisNum setting text, a space and the 1-based axis
                            // number. For example, axis index 1 is shown with the number 2.
                            lblNo.Content = winName + " " + (i + 1);
                            lblNo.FontSize = 10.5;
                            lblNo.SetValue(Grid.RowProperty, rowNo * 2);
                            lblNo.SetValue(Grid.ColumnProperty, 0);
                            lblNo.SetValue(Grid.VerticalAlignmentProperty, VerticalAlignment.Top);
                            MainView.gridGrapfAxis.Children.Add(lblNo);


                            // Stacks the curve labels 15 pixels apart from a 5-pixel top margin.
                            // With all three curves on, speed sits at 5, torque at 20 and power at
                            // 35.
                            Int32 marginPos = 5;
                            if (MainView.tglSpeed.IsChecked == true)
                            {
                                Label lblData = new Label();
                                lblData.FontSize = 10.5;
                                lblData.Margin = new Thickness(0, marginPos, 0, 0);
                                lblData.SetValue(Grid.RowProperty, rowNo * 2);
                                lblData.SetValue(Grid.ColumnProperty, 1);
                                lblData.SetValue(Grid.VerticalAlignmentProperty, VerticalAlignment.Top);
                                lblData.SetValue(Grid.HorizontalAlignmentProperty, HorizontalAlignment.Right);
                                // The speed unit comes from the axis's stored vmap unit. Torque
                                // and power use fixed units.
                                lblData.Content = ConfigLang.AppSettings.Settings["toolbarGraphS"].Value + "[" + v_Map_v_Unit[i] + "]";
                                lblData.Foreground = new SolidColorBrush(Color.FromArgb(255, 0, 109, 187));
                                MainView.gridGrapfAxis.Children.Add(lblData);

                                marginPos += 15;
                            }
                            if (MainView.tglTorque.IsChecked == true)
                            {
                                Label lblData1 = new Label();
                                lblData1.FontSize = 10.5;
                                lblData1.Margin = new Thickness(0, marginPos, 0, 0);
                                lblData1.SetValue(Grid.RowProperty, rowNo * 2);
                                lblData1.SetValue(Grid.ColumnProperty, 1);
                                lblData1.SetValue(Grid.VerticalAlignmentProperty, VerticalAlignment.Top);
                                lblData1.SetValue(Grid.HorizontalAlignmentProperty, HorizontalAlignment.Right);
                                lblData1.Content = ConfigLang.AppSettings.Settings["toolbarGraphT"].Value + "[N.m]";
                                lblData1.Foreground = new SolidColorBrush(Color.FromArgb(255, 219, 129, 0));
                                MainView.gridGrapfAxis.Children.Add(lblData1);

                                marginPos += 15;
                            }
                            if (MainView.tglPower.IsChecked == true)
                            {
                                Label lblData2 = new Label();
                                lblData2.FontSize = 10.5;
                                lblData2.Margin = new Thickness(0, marginPos, 0, 0);
                                lblData2.SetValue(Grid.RowProperty, rowNo * 2);
                                lblData2.SetValue(Grid.ColumnProperty, 1);
                                lblData2.SetValue(Grid.VerticalAlignmentProperty, VerticalAlignment.Top);
                                lblData2.SetValue(Grid.HorizontalAlignmentProperty, HorizontalAlignment.Right);
                                lblData2.Content = ConfigLang.AppSettings.Settings["toolbarGraphE"].Value + "[W]";
                                lblData2.Foreground = new SolidColorBrush(Color.FromArgb(255, 146, 188, 0));
                                MainView.gridGrapfAxis.Children.Add(lblData2);
                            }
                            Label Lbl2 = new Label();
                            Lbl2.Name = "lblLoop" + i.ToString() + "5";
                            Lbl2.Content = "t[s]";
                            Lbl2.FontSize = 10.5;
                            Lbl2.SetValue(Grid.RowProperty, rowNo * 2);
                            Lbl2.SetValue(Grid.ColumnProperty, 3);
                            Lbl2.SetValue(Grid.VerticalAlignmentProperty, VerticalAlignment.Center);
                            MainView.gridGrapfAxis.Children.Add(Lbl2);
                        }
                        // Runs even when no series was added, pairing the BeginUpdate above.
                        chartAxis.EndUpdate();
                        // rowNo counts drawn axes only, so charts pack into consecutive row pairs
                        // regardless of gaps in axis numbers.
                        rowNo++;
                    }// 出力フラグチェック
                    gg = gg + 3;
                }// ここまでforループ
            }

            // Keeps the newest axis chart in view after rebuilding.
            MainView.scrlGrapfAxis.ScrollToBottom();
        }

        /// <summary>
        /// グラフ追加項目初期設定
        /// </summary>
        public void MakeGrapfCalc()
        {
            // 表示設定回転軸数
            string winName = ConfigLang.AppSettings.Settings["SectionPower"].Value + "[W]";  // 軸名称
            String Themes = "Office2007Blue";

            if (MainView.gridGrapfCalc == null)
                return;

            // リストにある軸数分カウント
            int axis_count = 0;
            // i starts at the row count and walks down, so the first row tested is the last row.
            Int32 i = MainView.dataGridSelect.Rows.Count;
            // Stops before decrementing when the list is empty, because the do-while would
            // otherwise index row -1.
            do
            {
                if (gridListSelect.Count == 0)
                    break;

                i--;
                // Same checkbox and flag test as MakeGrapfAxis, so both chart areas agree on
                // whether anything is drawn.
                if (MainView.dataGridSelect.Cells[i, 3] != null && MainView.flgSelect[i] == true)
                {
                    axis_count++;
                }

            } while (i != 0);

            // Cleared before the zero test, so with no drawn axis the old total chart disappears.
            MainView.gridGrapfCalc.Children.Clear();
            MainView.gridGrapfCalc.RowDefinitions.Clear();

            // 描画軸数が０軸ならば描画しない。
            if (axis_count == 0)
                return;


            // One chart row and a 5-pixel spacer, as in the axis chart area.
            MainView.gridGrapfCalc.RowDefinitions.Add(
                new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });
            MainView.gridGrapfCalc.RowDefinitions.Add(
                new RowDefinition() { Height = new GridLength(5) });

            double[] XData = new double[this.dAxisDataLen];

            double tmpY = 0;
            double yMin = +10000000;
            double yMax = -10000000;

            // Reset on every call so the peak and trough times reflect only the current data.
            dCalcMinY = 10000000;
            dCalcMaxY = -10000000;

            // For example, totals 3, -8 and 5 at times 0.0, 0.1 and 0.2 give a peak of 5 at 0.2, a
            // trough of -8 at 0.1 and a Y range of -8 to 8.
            for (i = 0; i < this.dAxisDataLen; i++)
            {
                XData[i] = dAxisData[0, i];
                tmpY = axis_Pi1_Total_List[i];
                // Records the time of the highest and lowest total power. The marker lines use
                // these times.
                if (dCalcMaxY < tmpY)
                {
                    dCalcMaxY = tmpY;
                    dCalcMaxYX = XData[i];
                }
                if(dCalcMinY > tmpY)
                {
                    dCalcMinY = tmpY;
                    dCalcMinYX = XData[i];
                }
                // Absolute value only for the symmetric axis range. The recorded peak and trough
                // keep their signs.
                if (tmpY < 0)
                    tmpY = tmpY * (-1.0);
                if (yMax < tmpY)
                    yMax = tmpY;
            }

            yMin = yMax * -1.0;

            // A new chart is created on each call, so the old layers and series are dropped with
            // the old one.
            ChartCalc = new C1Chart();

            XYDataSeries ScatterData = new XYDataSeries();

            ChartCalc.BeginUpdate();

            ScatterData.XValuesSource = XData;
            ScatterData.ValuesSource = axis_Pi1_Total_List;
            // Half-transparent stroke and fill in the same green as the power curves of the axis
            // charts.
            ScatterData.ConnectionStrokeThickness = 1;
            ChartCalc.Data.Children.Add(ScatterData);
            ChartCalc.Data.Children[0].ConnectionStroke = new SolidColorBrush(Color.FromArgb(128, 146, 188, 0));
            ChartCalc.Data.Children[0].ConnectionFill = new SolidColorBrush(Color.FromArgb(128, 146, 188, 0));

            ChartCalc.View.AxisY.Visible = false;
            ChartCalc.SetValue(Grid.RowProperty, 0);
            ChartCalc.SetValue(Grid.ColumnProperty, 2);
            ChartCalc.View.AxisX.Origin = 0;
            ChartCalc.View.AxisY.Origin = 0;
            ChartCalc.View.AxisY.Min = yMin;
            ChartCalc.View.AxisY.Max = yMax;

            ChartCalc.View.AxisX.MajorUnit = 0.1;
            ChartCalc.View.AxisX.FontSize = 9;
            // LineXY here, where the axis charts use LineSymbols. The time axis starts at 0.
            ChartCalc.ChartType = ChartType.LineXY;
            ChartCalc.VerticalAlignment = VerticalAlignment.Stretch;
            ChartCalc.View.AxisX.Min = 0;
            ChartCalc.Theme = ChartCalc.TryFindResource(new ComponentResourceKey(typeof(C1Chart), Themes)) as ResourceDictionary;

            // The label layer must be added before EndUpdate so it is part of this chart's layout.
            MakeGraphCalcDataLabel();
            ChartCalc.EndUpdate();
            LineAreaOptions.SetOptimizationRadius(ChartCalc, 1);
            MainView.gridGrapfCalc.Children.Add(ChartCalc);

            Label Lbl = new Label();
            Lbl.Name = "lblLoop1";
            Lbl.Content = winName;
            Lbl.FontSize = 10.5;
            Lbl.SetValue(Grid.RowProperty, 0);
            Lbl.SetValue(Grid.ColumnProperty, 0);
            Lbl.SetValue(Grid.VerticalAlignmentProperty, VerticalAlignment.Top);
            MainView.gridGrapfCalc.Children.Add(Lbl);

            Label Lbl2 = new Label();
            Lbl2.Name = "lblLoop3";
            Lbl2.Content = "t[s]";
            Lbl2.FontSize = 10.5;
            Lbl2.SetValue(Grid.RowProperty, 0);
            Lbl2.SetValue(Grid.ColumnProperty, 3);
            Lbl2.SetValue(Grid.VerticalAlignmentProperty, VerticalAlignment.Center);
            MainView.gridGrapfCalc.Children.Add(Lbl2);
        }


        /// <summary>
        /// 選択中の座標位置の情報を表示する。
        /// </summary>
        private void MakeGraphCalcDataLabel()
        {
            // Builds a panel layer on ChartCalc with a moving readout and two fixed marker lines.
            // It reads dCalcMaxYX and dCalcMinYX as left by the scan in MakeGrapfCalc.
            var panel = new ChartPanel();

            // selected info
            var po = new ChartPanelObject
            {
                HorizontalAlignment = HorizontalAlignment.Right,
                VerticalAlignment = VerticalAlignment.Bottom
            };

            Border bc = new Border()
            {
                Background = new SolidColorBrush(Colors.LightYellow),
                BorderBrush = new SolidColorBrush(Colors.LightYellow),
                BorderThickness = new Thickness(1, 1, 3, 3),
                CornerRadius = new CornerRadius(6, 6, 0, 6),
                Padding = new Thickness(3),
            };
            StackPanel sp = new StackPanel();
            TextBlock stTime = new TextBlock();
            // Both text blocks bind to po's DataPoint, so the readout follows the panel object as
            // it moves.
            System.Windows.Data.Binding btsTime = new System.Windows.Data.Binding()
            {
                Source = po,
                StringFormat = ConfigLang.AppSettings.Settings["TIME"].Value + ":{0:0.000}[s]",
                Path = new PropertyPath("DataPoint.X"),
            };
            // With X at 0.1234, the line shows the TIME setting text followed by ":0.123[s]".
            stTime.SetBinding(TextBlock.TextProperty, btsTime);
            sp.Children.Add(stTime);
            TextBlock stData = new TextBlock();
            // The W unit sits inside the numeric format, so a Y of 12.5 shows the label text
            // followed by ":12.50[W]".
            System.Windows.Data.Binding btsData = new System.Windows.Data.Binding()
            {
                Source = po,
                StringFormat = ConfigLang.AppSettings.Settings["toolbarGraphE"].Value + ":{0:0.00[W]}",
                Path = new PropertyPath("DataPoint.Y"),
            };

            stData.SetBinding(TextBlock.TextProperty, btsData);
            sp.Children.Add(stData);

            bc.Child = sp;
            po.Content = bc;

            // Initial position only. MouseMove moves the info box with the pointer, and Attach
            // DataX below ties it to the X coordinate.
            po.DataPoint = new System.Windows.Point() { X = 0.01, Y = 0.01 };

            po.Action = ChartPanelAction.MouseMove;
            panel.Children.Add(po);

            ChartPanelObject pr = new ChartPanelObject
            {
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Stretch
            };
            Border brr = new Border()
            {
                Background = new SolidColorBrush(Color.FromArgb(100, 000, 000, 000)),
                BorderBrush = new SolidColorBrush(Color.FromArgb(100, 000, 000, 000)),
                BorderThickness = new Thickness(1, 0, 0, 0),
                Padding = new Thickness(1),
            };


            pr.Content = brr;
            // Dark line at the time of maximum total power.
            pr.DataPoint = new System.Windows.Point() { X = dCalcMaxYX, Y = dCalcMaxY };
            pr.Action = ChartPanelAction.None;
            panel.Children.Add(pr);

            ChartPanelObject pr2 = new ChartPanelObject
            {
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Stretch
            };
            Border brr2 = new Border()
            {
                Background = new SolidColorBrush(Color.FromArgb(100, 255, 000, 000)),
                BorderBrush = new SolidColorBrush(Color.FromArgb(100, 255, 000, 000)),
                BorderThickness = new Thickness(1, 0, 0, 0),
                Padding = new Thickness(1),
            };

            pr2.Content = brr2;
            // Red line at the time of minimum total power. It uses the max Y only as a vertical
            // anchor, since the border stretches vertically.
            pr2.DataPoint = new System.Windows.Point() { X = dCalcMinYX, Y = dCalcMaxY };
            pr2.Action = ChartPanelAction.None;
            panel.Children.Add(pr2);
            ChartCalc.View.Layers.Add(panel);
            po.Attach = ChartPanelAttach.DataX;
        }

        /// <summary>
        /// 最大ポイント(縦線)を初期設定
        /// </summary>
        private void MakeGraphVerticalLine(C1Chart chart,double yMax)
        {
            // Adds two vertical markers to the given axis chart, a dark one at the total power
            // peak time and a red one at the trough time, in the same colours as the total chart's
            // markers.
            var panel = new ChartPanel();

            ChartPanelObject pr = new ChartPanelObject
            {
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Stretch
            };
            Border brr = new Border()
            {
                Background = new SolidColorBrush(Color.FromArgb(100, 000, 000, 000)),
                BorderBrush = new SolidColorBrush(Color.FromArgb(100, 000, 000, 000)),
                BorderThickness = new Thickness(1, 0, 0, 0),
                Padding = new Thickness(1),
            };
            
            pr.Content = brr;
            // yMax only anchors the line vertically. The X positions are shared with the total
            // power chart.
            pr.DataPoint = new System.Windows.Point() { X = dCalcMaxYX, Y = yMax };
            pr.Action = ChartPanelAction.None;
            panel.Children.Add(pr);

            ChartPanelObject pr2 = new ChartPanelObject
            {
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Stretch
            };
            Border brr2 = new Border()
            {
                Background = new SolidColorBrush(Color.FromArgb(100, 255, 000, 000)),
                BorderBrush = new SolidColorBrush(Color.FromArgb(100, 255, 000, 000)),
                BorderThickness = new Thickness(1, 0, 0, 0),
                Padding = new Thickness(1),
            };

            pr2.Content = brr2;
            pr2.DataPoint = new System.Windows.Point() { X = dCalcMinYX, Y = yMax };
            pr2.Action = ChartPanelAction.None;
            panel.Children.Add(pr2);
            chart.View.Layers.Add(panel);
        }

        /// <summary>
        /// 指定ファイルエラーメッセージ
        /// </summary>
        /// <param name="result"></param>
        private void ErrorMsgDB(Int32 result)
        {
            // Maps a motor database result code to the status label. -10 to -60 in steps of ten
            // are access errors, -70 is an empty servo pack, 0 clears the label, and any other
            // code is a general error. For example, -45 gives the general error.
            if (result == -30 || result == -20 || result == -10 ||
                result == -40 || result == -50 || result == -60)
            {
                MainView.lblStatus.Content = ConfigLang.AppSettings.Settings["IDS_ERR_DBACCESS"].Value;
                MainView.lblStatus.Background = new System.Windows.Media.SolidColorBrush(Colors.Red);
            }
            else if (result == -70)
            {
                MainView.lblStatus.Content = ConfigLang.AppSettings.Settings["IDS_SVPACK_EMPTY"].Value;
                MainView.lblStatus.Background = new System.Windows.Media.SolidColorBrush(Colors.Red);
            }
            else if (result == 0)
            {
                MainView.lblStatus.Content = "";
                MainView.lblStatus.Background = new System.Windows.Media.SolidColorBrush(Colors.Transparent);
            }
            else
            {
                MainView.lblStatus.Content = ConfigLang.AppSettings.Settings["IDS_ERR_ELSE"].Value;
                MainView.lblStatus.Background = new System.Windows.Media.SolidColorBrush(Colors.Red);
            }
        }

        /// <summary>
        /// 開くボタン処理
        /// </summary>
        /// <returns></returns>
        public bool btnClickOpen()
        {
            // ダイアログを設定
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Title = ConfigLang.AppSettings.Settings["OpenWinTitle"].Value;
            dlg.Filter = ConfigLang.AppSettings.Settings["OpenWinExt"].Value;
            // The dialog refuses names of missing files. The readers still check File.Exists
            // themselves.
            dlg.CheckFileExists = true;

            // ダイアログを表示してユーザが[OK]ボタンを押した場合処理
            if (dlg.ShowDialog() == false)
                return false;

            // 必ず複製をドラッグ＆ドロップしているので、一軸のみ対応。
            int axis_num = 1;
            // グリッド行数分カウント．0始まり
            foreach (Row row in MainView.dataGridSelect.Rows.Selected)
            {
                // With no selected row axis_num stays 1. With several selected rows, the last one
                // wins.
                axis_num = row.Index + 1;
            }

            // 拡張子に応じて動作させる
            string ext = System.IO.Path.GetExtension(dlg.FileName);
            // Receives the full ssd text from ReadFileSSD, for the library now and for replay
            // after a row delete.
            string strAllReadTmp = "";
            Int32 result = 0;

            // The database check runs before any file is read, so a failed lookup leaves the
            // current setup untouched.
            result = MtInf.CheckDB();
            if (result != 0)
            {
                ErrorMsgDB(result);
                return false;
            }

            // The extension test is case-sensitive, so ".SSD" reaches the final else branch and
            // returns false.
            if (ext == ".ssd")
            {
                // axis_num - 1 is the 0-based slot. ReadFileSSD asks before replacing a slot that
                // already has a file.
                if (!ReadFileSSD(axis_num - 1, dlg.FileName, ref strAllReadTmp))
                {
                    return false;
                }

                double torqueConstant = 0;
                double coilResistance = 0;
                double coilMass = 0;
                double forceConstant = 0;
                // The motor data is looked up by the id just parsed from the file in ReadFileSSD.
                result = MtInf.GetMotorData(m_nMotorSpId, ref torqueConstant, ref coilResistance, ref coilMass, ref forceConstant);
                // The status is set from the lookup result before returning, so a success clears
                // it.
                ErrorMsgDB(result);
                if (result != 0)
                {
                    return false;
                }

                // The slot values are stored before the library read below.
                m_nMotorSpIdList[axis_num - 1] = m_nMotorSpId;
                m_strSvpackFormList[axis_num - 1] = m_strSvpackForm;
                TorqueConstant[axis_num - 1] = torqueConstant;
                CoilResistance[axis_num - 1] = coilResistance;
                CoilMass[axis_num - 1] = coilMass;
                ForceConstant[axis_num - 1] = forceConstant;

                // The file is handed to the calculation library with a zero offset. A false return
                // means the file does not match this application mode.
                if (!objCalcData.ReadSSD_Click(axis_num, dlg.FileName, strAllReadTmp,
                      0.0, coilResistance, torqueConstant,
                      0.0, coilMass, forceConstant))
                {
                    if (App.Mode == "C")
                    {
                        MainView.lblStatus.Content = ConfigLang.AppSettings.Settings["IDS_ERR_CONVERTER_FLAG"].Value;
                    }
                    else
                    {
                        MainView.lblStatus.Content = ConfigLang.AppSettings.Settings["IDS_ERR_MULTIAXIS_FLAG"].Value;
                    }
                    MainView.lblStatus.Background = new System.Windows.Media.SolidColorBrush(Colors.Red);
                    return false;
                }

                MainView.lblStatus.Content = "";
                MainView.lblStatus.Background = new System.Windows.Media.SolidColorBrush(Colors.Transparent);
                // The grid is rebuilt before the file name is stored for this axis. A later delete
                // replays from these arrays.
                MakeSelectListData("Open");

                OpenFileName[axis_num - 1] = dlg.FileName;
                OpenFileInfo[axis_num - 1] = strAllReadTmp;
                v_Map_v_Unit[axis_num - 1] = m_strUnitV;
            }
            else if (ext == ".csd")
            {
                Int64[] motorspid = new Int64[8];
                double[] torqueConstant = new double[8];
                double[] coilResistance = new double[8];
                double[] coilMass = new double[8];
                double[] forceConstant = new double[8];

                if (!ReadFileCSD(dlg.FileName, ref motorspid, ref torqueConstant, ref coilResistance, ref coilMass, ref forceConstant))
                {
                    return false;
                }
                // Every axis id from the file must resolve in the database. The first failure
                // aborts before any state is replaced.
                for (int loop1 = 0; loop1 < motorspid.Length; loop1++)
                {
                    result = MtInf.GetMotorData(motorspid[loop1], ref torqueConstant[loop1], ref coilResistance[loop1], ref coilMass[loop1], ref forceConstant[loop1]);
                    ErrorMsgDB(result);
                    if (result != 0)
                    {
                        return false;
                    }
                }

                // 他クラスが所有しているので仮に変数を初期化させておく。
                double[] work_load_l = new double[8];
                // Loading a csd replaces every axis: all per-axis arrays and the calculation
                // object start fresh.
                OpenFileName = new string[8];
                OpenFileInfo = new string[8];
                // Filled by ReadXML_Click. Indexes 0, 1 and 2 map to the speed, torque and power
                // toggles.
                bool[] graphFlag = new bool[3];
                SelMotorType = new string[8];
                SelMechanism = new string[8];
                m_nMotorSpIdList = new long[8];
                m_strSvpackFormList = new string[8];
                TorqueConstant = new double[8];
                CoilResistance = new double[8];
                CoilMass = new double[8];
                ForceConstant = new double[8];
                FlgSel = new bool[8];
                SelOffset = new string[8];
                // 他クラスが所有している。

                MainView.flgSelect = new bool[8];

                objCalcData = new ClassLibCalcData.ClassLibCalcData();
                objCalcData.SetAppMode(App.Mode, "C", "T", App.Language);

                // ReadXML_Click fills the per-axis arrays through ref and receives the database
                // constants gathered above.
                if (objCalcData.ReadXML_Click(dlg.FileName, ref OpenFileName, ref OpenFileInfo,
                    ref graphFlag, 
                    ref SelMotorType, ref SelMechanism,
                    ref m_nMotorSpIdList, ref m_strSvpackFormList, ref FlgSel, ref SelOffset,
                    coilResistance, torqueConstant,
                    work_load_l, coilMass, forceConstant) == false)
                {
                    if (App.Mode == "C")
                    {
                        MainView.lblStatus.Content = ConfigLang.AppSettings.Settings["IDS_ERR_CONVERTER_FLAG"].Value;
                    }
                    else
                    {
                        MainView.lblStatus.Content = ConfigLang.AppSettings.Settings["IDS_ERR_MULTIAXIS_FLAG"].Value;
                    }
                    MainView.lblStatus.Background = new System.Windows.Media.SolidColorBrush(Colors.Red);
                    return false;
                }

                MainView.lblStatus.Content = "";
                MainView.lblStatus.Background = new System.Windows.Media.SolidColorBrush(Colors.Transparent);
                // ObjCalcData.ReadXML_Click()から取得したデータのうち
                // DataGridSelect1軸のみ表示しているので確認せず、Convert
                for (Int32 loop1 = 0; loop1 < motorspid.Length; loop1++)
                {
                    // 取得したMecha情報はData-Accessorが出力するMecha情報なので
                    // APP用のMecha情報に置き換える
                    if (SelMechanism[loop1] != null && SelMechanism[loop1] != "")
                    {
                        SelMechanism[loop1] = ConvertMecha(SelMechanism[loop1]);
                    }

                    // Database constants replace the per-axis arrays slot by slot for the axes
                    // found.
                    TorqueConstant[loop1] = torqueConstant[loop1];
                    CoilResistance[loop1] = coilResistance[loop1];
                    CoilMass[loop1] = coilMass[loop1];
                    ForceConstant[loop1] = forceConstant[loop1];
                }

                // Velocity units gathered by ReadFileCSD are copied, because the temporary array
                // is reallocated on each read.
                v_Map_v_Unit = new string[8];
                for (Int32 loop1 = 0; loop1 < 8; loop1++)
                {
                    v_Map_v_Unit[loop1] = v_Map_v_Unit_tmp[loop1];
                }

                // "New" builds the rows from SelMotorType and the other csd arrays just filled.
                MakeSelectListData("New");
                // Graph toggles are restored from the file after the grid is rebuilt.
                MainView.tglSpeed.IsChecked = graphFlag[0];
                MainView.tglTorque.IsChecked = graphFlag[1];
                MainView.tglPower.IsChecked = graphFlag[2];
            }
            else
            {
                // Other extensions are ignored without a status message.
                return false;
            }

            // Result is 0 at this point on both successful paths, so this clears the status.
            ErrorMsgDB(result);
            if (result != 0)
            {
                return false;
            }

            // ここに達したらReturn TrueでbtnClickOpen()処理をこれで終了
            return true;
        }

        /// <summary>
        /// csdファイルの情報チェックと情報の取得
        /// </summary>
        /// <param name="openFileName"></param>
        /// <param name="motorsp_id"></param>
        /// <returns></returns>
        private bool ReadFileCSD(string openFileName, ref long[] motorsp_id, ref double[] torqueConstant, ref double[] coilResistance,
                        ref double[] coilMass, ref double[] forceConstant)
        {
            // ファイルの情報チェック
            string strAllRead;
            // Returns false on cancel, a missing file, no axes, a failed format check or a wrong
            // mode flag. In each case the shared per-axis arrays keep their values, and only
            // v_Map_v_Unit_tmp and the caller's motorsp_id may have changed.
            string msgFile = "";
            // Loading a csd replaces all axes, so confirmation is asked whenever axis 1 is already
            // loaded. Cancel is the default.
            if (OpenFileName[0] != null && OpenFileName[0] != "")
            {
                string winName = ConfigLang.AppSettings.Settings["OpenWinTitle"].Value;  // 軸名称
                string msg = ConfigLang.AppSettings.Settings["IDS_WARN_REPLACED_ALL"].Value;
                // The box is owned by the main window and defaults to Cancel, so pressing Enter
                // keeps the loaded axes.
                MessageBoxResult result = MessageBox.Show(this.MainView, msg, winName, MessageBoxButton.OKCancel, MessageBoxImage.Information, MessageBoxResult.Cancel);
                if (result == MessageBoxResult.Cancel)
                    return false;
            }

            if (!File.Exists(openFileName))
            {
                MainView.lblStatus.Content = ConfigLang.AppSettings.Settings["IDS_ERR_FILEOPEN"].Value;
                MainView.lblStatus.Background = new System.Windows.Media.SolidColorBrush(Colors.Red);
                return false;
            }
            // ReadAllText detects the encoding from a byte order mark, unlike the ssd reader,
            // which uses the default encoding explicitly.
            strAllRead = System.IO.File.ReadAllText(openFileName);

            // 軸数確認
            List<string> lstAxis = new List<string>();
            // lstAxis is indexed per axis below, up to the returned count.
            Int32 count = objCalcData.CountAxis(strAllRead, ref lstAxis);
            // Files with more than 8 axes are cut to the first 8. Zero axes is rejected.
            if (count > 8)
            {
                count = 8;
            }
            else if (count <= 0)
            {
                if (App.Mode == "C")
                {
                    MainView.lblStatus.Content = ConfigLang.AppSettings.Settings["IDS_ERR_CONVERTER_FLAG"].Value;
                }
                else
                {
                    MainView.lblStatus.Content = ConfigLang.AppSettings.Settings["IDS_ERR_MULTIAXIS_FLAG"].Value;
                }
                MainView.lblStatus.Background = new System.Windows.Media.SolidColorBrush(Colors.Red);
                return false;
            }

            // motorsp_id is resized to the axis count, so the caller's loops run only over the
            // axes found.
            motorsp_id = new long[count];

            v_Map_v_Unit_tmp = new string[8];

            for (Int32 loop1 = 0; loop1 < count; loop1++)
            {
                if (!FileFormatCheck(lstAxis[loop1], "csd", ref msgFile))
                {
                    MainView.lblStatus.Content = msgFile;
                    MainView.lblStatus.Background = new System.Windows.Media.SolidColorBrush(Colors.Red);
                    return false;
                }

                // The motorsp_id text is converted to a 64-bit integer. Non-numeric text throws.
                motorsp_id[loop1] = Convert.ToInt64(objCalcData.GetBetweenStrings("<motorsp_id>", "</motorsp_id>", lstAxis[loop1]));
                // Converter mode requires converterflag true and multiaxisaizeflag not true.
                // Two-axis mode requires the reverse. The comparison is against lowercase "true".
                if (App.Mode == "C")
                {
                    if (objCalcData.GetBetweenStrings("<converterflag>", "</converterflag>", lstAxis[loop1]) != "true")
                    {
                        MainView.lblStatus.Content = ConfigLang.AppSettings.Settings["IDS_ERR_CONVERTER_TOOL"].Value;
                        MainView.lblStatus.Background = new System.Windows.Media.SolidColorBrush(Colors.Red);
                        return false;
                    }
                    if (objCalcData.GetBetweenStrings("<multiaxisaizeflag>", "</multiaxisaizeflag>", lstAxis[loop1]) == "true")
                    {
                        MainView.lblStatus.Content = ConfigLang.AppSettings.Settings["IDS_ERR_CONVERTER_TOOL"].Value;
                        MainView.lblStatus.Background = new System.Windows.Media.SolidColorBrush(Colors.Red);
                        return false;
                    }
                }
                else if (App.Mode == "T")
                {
                    if (objCalcData.GetBetweenStrings("<multiaxisaizeflag>", "</multiaxisaizeflag>", lstAxis[loop1]) != "true")
                    {
                        MainView.lblStatus.Content = ConfigLang.AppSettings.Settings["IDS_ERR_TWO_AXIS_TOOL"].Value;
                        MainView.lblStatus.Background = new System.Windows.Media.SolidColorBrush(Colors.Red);
                        return false;
                    }
                    if (objCalcData.GetBetweenStrings("<converterflag>", "</converterflag>", lstAxis[loop1]) == "true")
                    {
                        MainView.lblStatus.Content = ConfigLang.AppSettings.Settings["IDS_ERR_TWO_AXIS_TOOL"].Value;
                        MainView.lblStatus.Background = new System.Windows.Media.SolidColorBrush(Colors.Red);
                        return false;
                    }
                }

                // Kept in the temporary array until btnClickOpen copies all units after a
                // successful load.
                v_Map_v_Unit_tmp[loop1] = objCalcData.GetBetweenStrings("<vmap_v_unit>", "</vmap_v_unit>", lstAxis[loop1]);
            }

            return true;
        }

        /// <summary>
        /// ファイルフォーマトチェック
        /// </summary>
        /// <param name="strAxis"></param>
        /// <param name="strExt"></param>
        /// <param name="strMsg"></param>
        /// <returns></returns>
        private bool FileFormatCheck(string strAxis, string strExt, ref string strMsg)
        {
            // Returns true with strMsg empty when every required key for the type appears
            // somewhere in the text. Otherwise it returns false with a message. The csd keys are
            // XML opening tags.
            string[] strCheck = { "<MotorForm>",
									"<mecha>",
									"<filepath>",
									"<file>",
									"<vmap_t>",
									"<vmap_v>",
									"<vmap_t_unit>",
									"<vmap_v_unit>",
									"<cycletime>",
										"<motorsp_id>",
										"<ampsp_id>",
									"<multiaxisaizeflag>",
									"<converterflag>",
									"<graph_speed>",
									"<graph_torque>",
									"<graph_power>",
									"<valid>",
										"<offset>",
                                    "<kvn>",
                                    "<ja>",
                                    "<tfr>",
                                    "<tc>",
                                    "<tfw>",
                                    "<tbw>",
                                    "<eta>",
                                    "<etaG>"
            };
            // The ssd keys include their separator: a comma for line keys and '=' for the vmap_
            // and mecha_ entries.
            string[] strCheckSSD = { "File-Spec,",
									"MotorForm,",
									"Mecha,",
									"vmap_t=","vmap_v=","vmap_t_unit=","vmap_v_unit=",
                                    "motorsp_id,",
                                    "ampsp_id,",
									"MultiAxisSizeFlag,",
									"ConverterSizeFlag,",
                                    "Kvn,",
                                    "JA,",
                                    "TC,",
                                    "TFR,",
                                    "TFW,",
                                    "TBW,",
                                    "mecha_eta=",
                                    "mecha_etaG=",
                                    "mecha_W=",
                                    "mecha_WT=",
                                    "mecha_FF=",
                                    "mecha_KM=",
                                    "SvpackForm,"
            };

            // この軸情報
            string ssdCheckFileVersion1stLine = "File-Spec,";
            string ssdCheckMecha = "Mecha,";

            string[] strCheckInput = new string[1];

            int i = 0;
            strMsg = "";
            // ファイルチェック項目の設定
            if (strExt == "csd")
            {

                strCheckInput = strCheck;
            }
            else
            {
                // strCheckSSD is built anew on each call, so blanking entries below affects only
                // this check.
                strCheckInput = strCheckSSD;

                // ssdバージョンチェック
                Int32 posi = strAxis.IndexOf(ssdCheckFileVersion1stLine);
                // Without a File-Spec line the version test is skipped here, but the key loop
                // below still requires the key.
                if (posi >= 0)
                {
                    posi += ssdCheckFileVersion1stLine.Length;
                    // The version is the text between "File-Spec," and the next CRLF. Anything
                    // below SUPPORT_SSDVERSION, for example 1.30, is rejected.
                    String ver = strAxis.Substring(posi, strAxis.Length - posi);
                    posi = ver.IndexOf("\r\n");
                    ver = ver.Substring(0, posi);
                    if(Convert.ToDouble(ver) < SUPPORT_SSDVERSION)
                    {
                        strMsg = ConfigLang.AppSettings.Settings["IDS_ERR_INVALID_SSD_VERSION"].Value;
                        return false;
                    }
                }

                posi = strAxis.IndexOf(ssdCheckMecha);
                if( posi >= 0)
                {
                    posi += ssdCheckMecha.Length;
                    String mecha = strAxis.Substring(posi, strAxis.Length - posi);
                    posi = mecha.IndexOf("\r\n");
                    mecha = mecha.Substring(0, posi);
                    // Indexes 19 to 22 of strCheckSSD are the mecha_W, mecha_WT, mecha_FF and
                    // mecha_KM keys, and 18 is mecha_etaG. Mechanisms without those parameters
                    // drop them from the required list.
                    if (mecha == "ballscrew_h" || mecha == "ballscrew_v" || mecha == "rotary_table")
                    {
                        strCheckInput[21] = "";
                        strCheckInput[22] = "";
                    }
                    else if (mecha == "timingbelt_h" || mecha == "timingbelt_v" ||
                        mecha == "rack_pinion_h" || mecha == "rack_pinion_v")
                    {
                        strCheckInput[20] = "";
                        strCheckInput[21] = "";
                        strCheckInput[22] = "";
                    }
                    else if (mecha == "rollfeeder" || mecha == "rotor")
                    {
                        strCheckInput[19] = "";
                        strCheckInput[20] = "";
                        strCheckInput[21] = "";
                        strCheckInput[22] = "";
                    }
                    else if (mecha == "linear_single_h")
                    {
                        strCheckInput[18] = "";
                    }
                }
            }
            // ファイルチェック
            for (i = 0; i < strCheckInput.Length; i++)
            {
                // A blanked entry is skipped. Every other key must appear somewhere in the text.
                if (strCheckInput[i] != "")
                {
                    // The first missing key ends the check. The message does not say which key was
                    // missing.
                    if (strAxis.IndexOf(strCheckInput[i]) < 0)
                    {
                        strMsg = ConfigLang.AppSettings.Settings["IDS_WARN_INVALIDFILENAM"].Value;
                        return false;
                    }
                }
            }

            return true;
        }


        /// <summary>
        /// ssdファイルの情報チェックと情報の取得
        /// </summary>
        /// <param name="openFileName"></param>
        private bool ReadFileSSD(int axisNo, string openFileName, ref string strAllRead)
        {
            // Kind of the current line, set in every branch that goes on to SetData.
            DataKind nNext;

            // Replacing an axis that already has a file asks first. Cancel is the default.
            if (OpenFileName[axisNo] != null && OpenFileName[axisNo] != "")
            {
                string winName = ConfigLang.AppSettings.Settings["OpenWinTitle"].Value;  // 軸名称
                string msg = ConfigLang.AppSettings.Settings["IDS_WARN_REPLACED"].Value;
                MessageBoxResult result = MessageBox.Show(this.MainView, msg, winName, MessageBoxButton.OKCancel, MessageBoxImage.Information, MessageBoxResult.Cancel);
                if (result == MessageBoxResult.Cancel)
                    return false;
            }

            if (!File.Exists(openFileName))
            {
                MainView.lblStatus.Content = ConfigLang.AppSettings.Settings["IDS_ERR_FILEOPEN"].Value;
                MainView.lblStatus.Background = new System.Windows.Media.SolidColorBrush(Colors.Red);
                return false;
            }

            string allStr = "";
            // Encoding.Default is the system's default code page on .NET Framework.
            using (StreamReader sr = new StreamReader(openFileName, Encoding.Default))
            {
                allStr = sr.ReadToEnd();
            }
            // The unchanged text goes to FileFormatCheck and back to the caller for the library.
            strAllRead = allStr;

            // CR is removed so every line ends cleanly and values carry no trailing '\r'.
            string[] aLine = allStr.Replace("\r", "").Split('\n');

            string msgFile = "";
            // Checked on the unsplit text, which still has its original line ends.
            if (!FileFormatCheck(allStr, "ssd", ref msgFile))
            {
                MainView.lblStatus.Content = msgFile;
                MainView.lblStatus.Background = new System.Windows.Media.SolidColorBrush(Colors.Red);
                return false;
            }

            Int32 posi;
            // Lines are scanned in order, so a later line of the same kind overwrites the value
            // from an earlier one.
            for (int loop1 = 0; loop1 < aLine.Length; loop1++)
            {
                // Keys match only at the start of a line.
                if (aLine[loop1].IndexOf("File-Spec,") == 0)
                {
                    // FileSpec確認
                    posi = aLine[loop1].IndexOf(',');
                    posi++;
                    // Everything after the first comma is the version. For example,
                    // "File-Spec,1.50" gives 1.50, which passes.
                    String ver = aLine[loop1].Substring(posi, aLine[loop1].Length - posi);
                    if (Convert.ToDouble(ver) < SUPPORT_SSDVERSION)
                    {
                        MainView.lblStatus.Content = ConfigLang.AppSettings.Settings["IDS_ERR_INVALID_SSD_VERSION"].Value;
                        MainView.lblStatus.Background = new System.Windows.Media.SolidColorBrush(Colors.Red);
                        return false;
                    }
                    continue;
                }

                if (aLine[loop1].IndexOf("VmapData,") == 0)
                {
                    nNext = DataKind.Kind_Vmapdata;
                }
                else if (aLine[loop1].IndexOf("MotorForm,") == 0)
                {
                    nNext = DataKind.Kind_Motor;
                }
                else if (aLine[loop1].IndexOf("Mecha,") == 0)
                {
                    nNext = DataKind.Kind_Mecha;
                }
                else if (aLine[loop1].IndexOf("MultiAxisSizeFlag,") == 0)
                {
                    // Converter mode rejects files with MultiAxisSizeFlag "True" and requires
                    // ConverterSizeFlag "True"; two-axis mode requires the reverse. The comparison
                    // is case-sensitive against "True".
                    posi = aLine[loop1].IndexOf(',');
                    posi++;
                    String flg = aLine[loop1].Substring(posi, aLine[loop1].Length - posi);
                    if (App.Mode == "C")
                    {
                        if (flg == "True")
                        {
                            MainView.lblStatus.Content = ConfigLang.AppSettings.Settings["IDS_ERR_CONVERTER_FLAG"].Value;
                            MainView.lblStatus.Background = new System.Windows.Media.SolidColorBrush(Colors.Red);
                            return false;
                        }
                    }
                    else
                    {
                        if (flg != "True")
                        {
                            MainView.lblStatus.Content = ConfigLang.AppSettings.Settings["IDS_ERR_MULTIAXIS_FLAG"].Value;
                            MainView.lblStatus.Background = new System.Windows.Media.SolidColorBrush(Colors.Red);
                            return false;
                        }
                    }
                    // Flag lines are checked here and never reach SetData.
                    continue;
                }
                else if (aLine[loop1].IndexOf("ConverterSizeFlag,") == 0)
                {
                    posi = aLine[loop1].IndexOf(',');
                    posi++;
                    String flg = aLine[loop1].Substring(posi, aLine[loop1].Length - posi);
                    if (App.Mode == "C")
                    {
                        if (flg != "True")
                        {
                            MainView.lblStatus.Content = ConfigLang.AppSettings.Settings["IDS_ERR_CONVERTER_FLAG"].Value;
                            MainView.lblStatus.Background = new System.Windows.Media.SolidColorBrush(Colors.Red);
                            return false;
                        }
                    }
                    else
                    {
                        if (flg == "True")
                        {
                            MainView.lblStatus.Content = ConfigLang.AppSettings.Settings["IDS_ERR_MULTIAXIS_FLAG"].Value;
                            MainView.lblStatus.Background = new System.Windows.Media.SolidColorBrush(Colors.Red);
                            return false;
                        }
                    }

                    continue;
                }
                else if (aLine[loop1].IndexOf("motorsp_id,") == 0)
                {
                    nNext = DataKind.Kind_MotorSpId;
                }
                else if (aLine[loop1].IndexOf("SvpackForm,") == 0)
                {
                    nNext = DataKind.Kind_SvpackForm;
                }
                else
                    continue;

                // 「Data,ValueData」→「ValueData」
                posi = aLine[loop1].IndexOf(',');
                posi++;
                // Everything after the first comma is the value, and any further commas stay in
                // it. For example, "Mecha,ballscrew_h" gives "ballscrew_h".
                String str = aLine[loop1].Substring(posi, aLine[loop1].Length - posi);

                // [Vmap_v_unitのみ「=」]
                SetData(nNext, str);
            }

            // True once every line has been processed. SetData's return value is not checked.
            return true;

        }

        /// <summary>
        /// 情報設定
        /// </summary>
        /// <param name="nKind"></param>
        /// <param name="strData"></param>
        /// <returns></returns>
        private bool SetData(DataKind nKind, string strData)
        {
            Int32 posi, strLen;

            // Returns false only for a kind without a case. Parse errors throw instead.
            switch (nKind)
            {
                // "Vmapdata"行の処理
                case DataKind.Kind_Vmapdata:
                    {
                        // XMLファイルに出力するため、,を&に置き換えてある。
                        string[] vmapDatas = strData.Split('&');

                        // Only the vmap_v_unit entry is used. For example,
                        // "vmap_t_unit=s&vmap_v_unit=mm/s" sets m_strUnitV to "mm/s".
                        strLen = vmapDatas.Length;
                        for (int loop1 = 0; loop1 < strLen; loop1++)
                        {
                            String str = vmapDatas[loop1];

                            // 位置だけ取得してstrDataFormats.の加工はしていないので
                            // 生データとして利用できる
                            if (str.IndexOf("vmap_v_unit=") == 0)
                            {
                                posi = str.IndexOf('=');
                                posi++;
                                str = str.Substring(posi, str.Length - posi);
                                m_strUnitV = str;
                            }
                        }
                    }
                    break;

                case DataKind.Kind_ERj:
                    {
                        // 実際はここが呼ばれることはない。
                        string[] erjDatas = strData.Split(',');
                        strLen = erjDatas.Length;
                        m_pERj = new double[strLen];
                        for (int loop1 = 0; loop1 < strLen; loop1++)
                        {
                            m_pERj[loop1] = Convert.ToDouble(erjDatas[loop1]);
                        }
                    }
                    break;

                case DataKind.Kind_Motor:
                    // A non-empty motor form lets MakeSelectListData build axis rows.
                    m_strMotor = strData;
                    break;
                case DataKind.Kind_Mecha:
                    m_strMecha = ConvertMecha(strData);
                    break;
                case DataKind.Kind_SvCapa:
                    // The result is discarded. Only a parse failure has an effect, by throwing.
                    Convert.ToInt64(strData);
                    break;
                case DataKind.Kind_PMax:
                    m_dblPMax = Convert.ToDouble(strData);
                    break;
                case DataKind.Kind_MotorSpId:
                    // Parsed as a 64-bit id. Non-numeric text throws out of ReadFileSSD.
                    m_nMotorSpId = Convert.ToInt64(strData);
                    break;
                case DataKind.Kind_SvpackForm:
                    m_strSvpackForm = strData;
                    break;
                default:
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Mecha情報をAppアプリ用にコンバート
        /// </summary>
        /// <param name="strMecha"></param>
        /// <returns></returns>
        private string ConvertMecha(string strMecha)
        {
            Int32 i;

            // mecha_name[i] maps to the setting key ids_mecha[i], so both arrays must keep the
            // same order and length 10. For example, "rotor" is index 7 and becomes the
            // IDS_MECHA08 text.
            string[] mecha_name = { "ballscrew_h", "timingbelt_h", "rack_pinion_h", "ballscrew_v", "timingbelt_v", "rack_pinion_v", "rollfeeder", "rotor", "rotary_table", "linear_single_h" };
            string[] ids_mecha = { "IDS_MECHA01", "IDS_MECHA02", "IDS_MECHA03", "IDS_MECHA04", "IDS_MECHA05", "IDS_MECHA06", "IDS_MECHA07", "IDS_MECHA08", "IDS_MECHA09", "IDS_MECHA10" };

            string ret = strMecha;
            // Unknown names are returned unchanged.
            for (i = 0; i < 10; i++)
            {
                if (ret == mecha_name[i])
                {
                    ret = ConfigLang.AppSettings.Settings[ids_mecha[i]].Value;
                    break;
                }
            }

            return ret;
        }

        /// <summary>
        /// 保存ボタン処理
        /// </summary>
        public void btnClickSave()
        {
            SaveFileDialog dlg = new SaveFileDialog();
            bool bRet = false;
            // Eight slots each for the three toggle states and the offsets, one per possible axis.
            bool[] graphFlag = new bool[8];
            bool[] graphFlag2 = new bool[8];
            bool[] graphFlag3 = new bool[8];
            string[] offset = new string[8];

            dlg.DefaultExt = "*.csd";
            dlg.Filter = ConfigLang.AppSettings.Settings["SaveWinExt"].Value;

            //保存初期ファイル名
            dlg.FileName = DateTime.Now.ToString("yyyyMMdd-HHmmss") + ".csd";

            // Show dialog and ensure that user did not cancel result
            if (dlg.ShowDialog() == true)
            {
                for (int loop = 0; loop < 8; loop++)
                {
                    // Rows with a motor save the current toggle states and offset. Other slots
                    // save false and offset "0".
                    if (gridListSelect.Count > loop && gridListSelect[loop].SelMotorType != "")
                    {
                        // Every loaded row gets the same global toggle states. IsChecked is cast
                        // to bool, so the toggles are expected to be two-state.
                        graphFlag[loop] = (bool)MainView.tglSpeed.IsChecked;
                        graphFlag2[loop] = (bool)MainView.tglTorque.IsChecked;
                        graphFlag3[loop] = (bool)MainView.tglPower.IsChecked;
                        offset[loop] = gridListSelect[loop].SelOffset;
                    }
                    else
                    {
                        graphFlag[loop] = false;
                        graphFlag2[loop] = false;
                        graphFlag3[loop] = false;
                        offset[loop] = "0";
                    }
                }

                SaveFilePath = dlg.FileName;

                // Passes the file path, the three flag arrays, MainView.flgSelect and the offsets.
                // A false return is treated as a failed save.
                bRet = objCalcData.SaveButton_Click(SaveFilePath,
                    graphFlag, graphFlag2, graphFlag3,
                    MainView.flgSelect,
                    offset);
                // A failed save shows an error and keeps SaveFilePath set to the chosen name.
                if (!bRet)
                {
                    MainView.lblStatus.Content = ConfigLang.AppSettings.Settings["IDS_ERR_SAVE"].Value;
                    MainView.lblStatus.Background = new System.Windows.Media.SolidColorBrush(Colors.Red);
                    return;
                }
            }
            else
            {
                // Cancelling clears the save path.
                SaveFilePath = "";
                return;
            }

        }
    }
}
