/*
 * Builds the main window of a WPF tool. It picks a language config file beside the executable and
 * opens it as a mapped configuration, and every caption it shows is read from that file's
 * AppSettings. The constructor creates the DataAccessor and ConverterViewModel, then sets
 * captions, grid headers and icon by App.Mode: mode "C" shows extra labels and the tool toolbar,
 * and any other mode hides them. Most user actions go to the view model and end with the same
 * refresh in this order: MakeAnalysisListData, MakeGrapfCalc, MakeGrapfAxis. The public flgSelect
 * array records which of the eight selection rows the Space key has turned on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Windows.Threading;
using SigmaSizeDA;
using C1.WPF.Toolbar;
using C1.WPF.FlexGrid;

using System.IO;
using System.Configuration;
using System.Reflection;
using System.Threading;
using System.Diagnostics;
using ConverterSizePlus.ViewModels;

namespace ConverterSizePlus
{
    /// <summary>
    /// MainWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Directory of the executing assembly; the config, icon, PDF and CableSelection.exe paths
        /// are all built from it by adding "\\" and a file name.
        /// </summary>
        public string strAppPath = "";
        public string configFile = "";
        /// <summary>
        /// Opened once in the constructor and read by key throughout; each key read below must
        /// exist in the chosen file, because every lookup goes straight to .Value.
        /// </summary>
        private System.Configuration.Configuration ConfigLang = null;
        public int[] iAnaResult;
        /// <summary>
        /// One flag per row of the selection grid, indexed by row index in dataGridSelect_KeyDown,
        /// so that index has to stay below 8.
        /// </summary>
        public bool[] flgSelect = new bool[8];

        private ConverterViewModel ViewModel;
        public DataAccessor DataAccessor;

        public MainWindow()
        {
            InitializeComponent();

            strAppPath = System.IO.Path.GetDirectoryName(
               System.Reflection.Assembly.GetExecutingAssembly().Location);

            // Any App.Language other than "ja" or "zh" falls back to the English file.
            if (App.Language == "ja")
            {
                configFile = strAppPath + "\\Lang_Jp_Converter.config";
            }
            else if (App.Language == "zh")
            {
                configFile = strAppPath + "\\Lang_Zh_Converter.config";
            }
            else
            {
                configFile = strAppPath + "\\Lang_Eng_Converter.config";
            }

            ExeConfigurationFileMap execFileMap = new ExeConfigurationFileMap();
            execFileMap.ExeConfigFilename = configFile;
            // ConfigurationUserLevel.None opens the mapped file as a plain executable config with
            // no per-user layer.
            ConfigLang = ConfigurationManager.OpenMappedExeConfiguration
                         (execFileMap, ConfigurationUserLevel.None);

            // The DataAccessor gets the thread culture's two-letter language, which is separate
            // from App.Language, the value that picks the caption file.
            var culture = Thread.CurrentThread.CurrentCulture;

            try
            {
                DataAccessor = new DataAccessor(culture.TwoLetterISOLanguageName, App.Mode);
            }
            catch
            {
                // The error text comes from ConfigLang, so the language file must be opened before
                // this point; return then skips creating the view model and setting up the window.
                System.Windows.MessageBox.Show(ConfigLang.AppSettings.Settings["IDS_ERR_DBACCESS"].Value);
                System.Windows.Application.Current.Shutdown();
                return;
            }


            // Created after DataAccessor and given this window; InitializeMainWindou needs it
            // already in place for the list building at its end.
            ViewModel = new ConverterViewModel(this, ConfigLang);
            InitializeMainWindou();
        }

        /// <summary>
        /// Sets every caption from ConfigLang, chooses title, icon and visible controls by
        /// App.Mode, then builds the selection and analysis lists through the view model.
        /// </summary>
        private void InitializeMainWindou()
        {
            // ヘッダーのマージ設定
            var _cellrng = dataGridAnalysis.ColumnHeaders;
            // Adds a second header row. Both rows get the same caption for columns 0 to 4, and
            // with merging allowed those two equal cells join into one tall header per column.
            _cellrng.Rows.Add(new Row());
            _cellrng.Columns[0].AllowMerging = true;
            _cellrng.Columns[1].AllowMerging = true;
            _cellrng.Columns[2].AllowMerging = true;
            _cellrng.Columns[3].AllowMerging = true;
            _cellrng.Columns[4].AllowMerging = true;

            // Merging is limited to the column header area, so equal values in data cells stay
            // separate.
            dataGridAnalysis.AllowMerging = AllowMerging.ColumnHeaders;

            // Mode "C" uses the plain keys and the ConverterTool icon; every other mode uses the
            // keys ending in "7W" and the Two-AxisTool icon.
            if (App.Mode == "C")
            {
                Title = ConfigLang.AppSettings.Settings["MainTitle"].Value;
                string fName = strAppPath + "\\" + "ConverterTool.ico";
                this.Icon = BitmapFrame.Create(new Uri(fName, UriKind.RelativeOrAbsolute));

                _cellrng[0, 0] = ConfigLang.AppSettings.Settings["gridAnaFormat"].Value;
                _cellrng[0, 1] = ConfigLang.AppSettings.Settings["gridAnaCapacity"].Value;
                _cellrng[0, 2] = ConfigLang.AppSettings.Settings["gridAnaCurrent"].Value;
                _cellrng[0, 3] = ConfigLang.AppSettings.Settings["gridAnaMaxCurrent"].Value;
                _cellrng[0, 4] = ConfigLang.AppSettings.Settings["gridAnaAbsEnergy"].Value;
                _cellrng[1, 0] = ConfigLang.AppSettings.Settings["gridAnaFormat"].Value;
                _cellrng[1, 1] = ConfigLang.AppSettings.Settings["gridAnaCapacity"].Value;
                _cellrng[1, 2] = ConfigLang.AppSettings.Settings["gridAnaCurrent"].Value;
                _cellrng[1, 3] = ConfigLang.AppSettings.Settings["gridAnaMaxCurrent"].Value;
                _cellrng[1, 4] = ConfigLang.AppSettings.Settings["gridAnaAbsEnergy"].Value;

                label1.Content = ConfigLang.AppSettings.Settings["label1"].Value;
                label2.Content = ConfigLang.AppSettings.Settings["label2"].Value;
                label3.Content = ConfigLang.AppSettings.Settings["label3"].Value;
                label4.Content = ConfigLang.AppSettings.Settings["label4"].Value;
                label5.Content = ConfigLang.AppSettings.Settings["label5"].Value;
                label6.Content = ConfigLang.AppSettings.Settings["label6"].Value;
                label7.Content = ConfigLang.AppSettings.Settings["label7"].Value;
                label8.Content = ConfigLang.AppSettings.Settings["label8"].Value;
                // Here the key names do not follow the label numbers: label9 and label10 reuse
                // keys that the other mode uses for label1 and label2, and label11 and label12
                // read "label9" and "label10".
                label9.Content = ConfigLang.AppSettings.Settings["label17W"].Value;
                label10.Content = ConfigLang.AppSettings.Settings["label27W"].Value; 
                label11.Content = ConfigLang.AppSettings.Settings["label9"].Value;
                label12.Content = ConfigLang.AppSettings.Settings["label10"].Value;

                menuWinConv.Header = ConfigLang.AppSettings.Settings["menuWinConv"].Value;
                                                
                DockWinAnalysis.Title = ConfigLang.AppSettings.Settings["DockWinAnalysisTitle"].Value;
            }
            else
            {
                Title = ConfigLang.AppSettings.Settings["MainTitle7W"].Value;
                string fName = strAppPath + "\\" + "Two-AxisTool.ico";
                this.Icon = BitmapFrame.Create(new Uri(fName, UriKind.RelativeOrAbsolute));


                _cellrng[0, 0] = ConfigLang.AppSettings.Settings["gridAnaFormat7W"].Value;
                _cellrng[0, 1] = ConfigLang.AppSettings.Settings["gridAnaCapacity7W"].Value;
                _cellrng[0, 2] = ConfigLang.AppSettings.Settings["gridAnaCurrent7W"].Value;
                _cellrng[0, 3] = ConfigLang.AppSettings.Settings["gridAnaMaxCurrent7W"].Value;
                _cellrng[0, 4] = ConfigLang.AppSettings.Settings["gridAnaAbsEnergy7W"].Value;
                _cellrng[1, 0] = ConfigLang.AppSettings.Settings["gridAnaFormat7W"].Value;
                _cellrng[1, 1] = ConfigLang.AppSettings.Settings["gridAnaCapacity7W"].Value;
                _cellrng[1, 2] = ConfigLang.AppSettings.Settings["gridAnaCurrent7W"].Value;
                _cellrng[1, 3] = ConfigLang.AppSettings.Settings["gridAnaMaxCurrent7W"].Value;
                _cellrng[1, 4] = ConfigLang.AppSettings.Settings["gridAnaAbsEnergy7W"].Value;

                label1.Content = ConfigLang.AppSettings.Settings["label17W"].Value;
                label2.Content = ConfigLang.AppSettings.Settings["label27W"].Value;
                label3.Content = ConfigLang.AppSettings.Settings["label37W"].Value;
                label4.Content = ConfigLang.AppSettings.Settings["label47W"].Value;
                label5.Content = ConfigLang.AppSettings.Settings["label57W"].Value;
                label6.Content = ConfigLang.AppSettings.Settings["label67W"].Value;

                menuWinConv.Header = ConfigLang.AppSettings.Settings["menuWinConv7W"].Value;

                DockWinAnalysis.Title = ConfigLang.AppSettings.Settings["DockWinAnalysisTitle7W"].Value;

                // Outside mode "C", the tool toolbar, the cable selection button, labels 7 to 12
                // and txtAna4 to txtAna6 are hidden; Hidden keeps their layout space, unlike
                // Collapsed.
                toolbarTool.Visibility = System.Windows.Visibility.Hidden;
                btnCableSelection.Visibility = System.Windows.Visibility.Hidden;

                label7.Visibility = System.Windows.Visibility.Hidden;
                label8.Visibility = System.Windows.Visibility.Hidden;
                label9.Visibility = System.Windows.Visibility.Hidden;
                label10.Visibility = System.Windows.Visibility.Hidden;
                label11.Visibility = System.Windows.Visibility.Hidden;
                label12.Visibility = System.Windows.Visibility.Hidden;
                txtAna4.Visibility = System.Windows.Visibility.Hidden;
                txtAna5.Visibility = System.Windows.Visibility.Hidden;
                txtAna6.Visibility = System.Windows.Visibility.Hidden;
            }

            // The status label starts empty and transparent; the help handler later uses it to
            // report a missing PDF in red.
            lblStatus.Content = "";
            lblStatus.Background = new SolidColorBrush(Colors.Transparent);

            // Captions from here on are the same in both modes.
            toolbarFile.Header = ConfigLang.AppSettings.Settings["toolbarFile"].Value;
            btnOpen.LabelTitle = ConfigLang.AppSettings.Settings["toolbarFileOpen"].Value;
            btnSave.LabelTitle = ConfigLang.AppSettings.Settings["toolbarFileSave"].Value;

            toolbarGraph.Header = ConfigLang.AppSettings.Settings["toolbarGraph"].Value;
            tglSpeed.LabelTitle = ConfigLang.AppSettings.Settings["toolbarGraphS"].Value;
            tglTorque.LabelTitle = ConfigLang.AppSettings.Settings["toolbarGraphT"].Value;
            tglPower.LabelTitle = ConfigLang.AppSettings.Settings["toolbarGraphE"].Value;

            toolbarHelp.Header = ConfigLang.AppSettings.Settings["toolbarHelp"].Value;
            btnHelp.LabelTitle = ConfigLang.AppSettings.Settings["toolbarHelpHelp"].Value;

            toolbarTool.Header = ConfigLang.AppSettings.Settings["toolbarTool"].Value;
            btnCableSelection.LabelTitle = ConfigLang.AppSettings.Settings["toolbarToolCableSel"].Value;

            menuWindouw.Header = ConfigLang.AppSettings.Settings["menuWindouw"].Value;
            menuWinMotor.Header = ConfigLang.AppSettings.Settings["menuWinMotor"].Value;
            menuWinGraph.Header = ConfigLang.AppSettings.Settings["menuWinGraph"].Value;
            menuWinInit.Header = ConfigLang.AppSettings.Settings["menuWinInit"].Value;

            DockWinSelect.Title = ConfigLang.AppSettings.Settings["DockWinSelectTitle"].Value;
            DockWinGraph.Title = ConfigLang.AppSettings.Settings["DockWinGraphTitle"].Value;

            dataGridSelect.Columns[0].Header = ConfigLang.AppSettings.Settings["gridAxisNum"].Value;
            dataGridSelect.Columns[1].Header = ConfigLang.AppSettings.Settings["gridMotorType"].Value;
            dataGridSelect.Columns[2].Header = ConfigLang.AppSettings.Settings["gridMechanism"].Value;
            dataGridSelect.Columns[3].Header = ConfigLang.AppSettings.Settings["gridEnaDis"].Value;
            dataGridSelect.Columns[4].Header = ConfigLang.AppSettings.Settings["gridOffset"].Value;

            // Column 3 is typed as bool before MyCellFactory is attached, so the factory receives
            // a bool column for it.
            dataGridSelect.Columns[3].DataType = typeof(bool);
            dataGridSelect.CellFactory = new MyCellFactory(this);

            // The selection list is built with "Open" before the analysis list, and the analysis
            // grid's custom cell factory is set only after both lists exist.
            ViewModel.MakeSelectListData("Open");
            ViewModel.MakeAnalysisListData();

            dataGridAnalysis.CellFactory = new CustomCellFactory(this);
        }

        private void btnOpen_Click(object sender, RoutedEventArgs e)
        {
            // When btnClickOpen returns false the refresh chain is skipped, so the analysis list
            // and graph keep their earlier state.
            if (ViewModel.btnClickOpen() == false) return;
            ViewModel.MakeAnalysisListData();
            ViewModel.MakeGrapfCalc();
            ViewModel.MakeGrapfAxis();
        }

        /// <summary>
        /// A double click on the selection grid runs the same open-and-refresh path as the Open
        /// button.
        /// </summary>
        private void dataGridSelect_DoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (ViewModel.btnClickOpen() == false) return;
            ViewModel.MakeAnalysisListData();
            ViewModel.MakeGrapfCalc();
            ViewModel.MakeGrapfAxis();
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.btnClickSave();
        }

        /// <summary>
        /// The three graph toggles only rebuild the axes; they do not recompute through
        /// MakeGrapfCalc.
        /// </summary>
        private void tglSpeed_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.MakeGrapfAxis();
        }

        private void tglTorque_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.MakeGrapfAxis();
        }

        private void tglPower_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.MakeGrapfAxis();
        }


        private void btnJudgment_Click(object sender, RoutedEventArgs e)
        {
        }

        // ヘルプボタン
        private void btnHelp_Click(object sender, RoutedEventArgs e)
        {
            string filePath;

            try
            {
                // Only one help window is kept: an existing HelpWindow among the application's
                // windows is brought forward instead of opening a second one.
                HelpWindow helpWin = System.Windows.Application.Current.Windows.OfType<HelpWindow>().FirstOrDefault();
                if (helpWin == null)
                {
                    // The PDF name depends on App.Mode in the same way as the icon, and the file
                    // must sit in the executable's directory.
                    filePath = strAppPath + "\\";
                    if (App.Mode == "C")
                    {
                        filePath = filePath + "ConverterTool.pdf";
                    }
                    else
                    {
                        filePath = filePath + "Two-AxisTool.pdf";
                    }
                    // A missing PDF is reported in the status label in red and the method returns
                    // without raising an exception.
                    if (File.Exists(filePath) == false)
                    {

                        lblStatus.Content = ConfigLang.AppSettings.Settings["OpenHelpErr"].Value;
                        lblStatus.Background = new SolidColorBrush(Colors.Red);

                        return;
                    }
                    else
                    {
                        lblStatus.Content = "";
                        lblStatus.Background = new SolidColorBrush(Colors.Transparent);

                        // The HelpWindow is given the file's stream; the StreamReader is only used
                        // to get its BaseStream.
                        HelpWindow help = new HelpWindow(new StreamReader(filePath).BaseStream);
                        help.Title = ConfigLang.AppSettings.Settings["toolbarHelp"].Value;
                        help.Show();
                    }
                }
                else
                {
                    helpWin.Activate();
                }

            }
            catch (Exception ex)
            {
                // Any exception from the lookups, file access or window creation is shown as its
                // raw message text.
                System.Windows.MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Starts CableSelection.exe from the executable's directory with "/l=" plus App.Language,
        /// so for "ja" the argument is "/l=ja"; it runs with no window and with standard input and
        /// output redirected.
        /// </summary>
        private void btnCableSelection_Click(object sender, RoutedEventArgs e)
        {
            string fPath = strAppPath + "\\" + "CableSelection.exe";

            string fArg = "/l=" + App.Language;

            Process pCableSel = new Process();
            pCableSel.StartInfo.FileName = fPath;
            pCableSel.StartInfo.Arguments = fArg;
            pCableSel.StartInfo.CreateNoWindow = true;
            pCableSel.StartInfo.UseShellExecute = false; // シェルからではなく直接起動する
            pCableSel.StartInfo.RedirectStandardOutput = true;
            pCableSel.StartInfo.RedirectStandardInput = true;
            pCableSel.Start();

            // Dispose releases only this Process object; the started program keeps running and is
            // not waited on.
            pCableSel.Dispose();

            return;
        }

        /// <summary>
        /// The view model applies the finished edit first, and then the full refresh chain runs so
        /// analysis and graph reflect the new value.
        /// </summary>
        private void dataGridSelect_CellEditEnded(object sender, CellEditEventArgs e)
        {
            ViewModel.gridSel_CellEditEnded(e);
            ViewModel.MakeAnalysisListData();
            ViewModel.MakeGrapfCalc();
            ViewModel.MakeGrapfAxis();
        }

        private static List<MotorItem> motorSelectInf = new List<MotorItem>();
        #region 解析列選択
        private void dataGridAnalysis_SelectedChanged(object sender, CellRangeEventArgs e)
        {
            ViewModel.dataGridAnalysis_SelectedChanged(sender, e);
        }
        #endregion

        /// <summary>
        /// Public entry that rebuilds the selection list with "ToRebuild" and then runs the same
        /// refresh chain.
        /// </summary>
        public void MakeSelectListDataToRebuild()
        {
            ViewModel.MakeSelectListData("ToRebuild");
            ViewModel.MakeAnalysisListData();
            ViewModel.MakeGrapfCalc();
            ViewModel.MakeGrapfAxis();
        }

        private void dataGridSelect_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {

            int i;
            int chk = 0;


            // Space toggles the selection flag of the current row and then rebuilds everything.
            if (e.Key == Key.Space)
            {
                int j = 0;
                // j ends as the index of the last selected row, or stays 0 when no row is
                // selected.
                foreach (Row r in dataGridSelect.Rows.Selected)
                {
                    j = r.Index;
                }

                // Rows with an empty motor type cannot be toggled.
                if (ViewModel.SelectListData[j].SelMotorType == "")
                {
                    return;
                }

                // chk becomes 1 only when this key press turns the flag on; turning it off leaves
                // chk at 0.
                if (flgSelect[j])
                {
                    flgSelect[j] = false;
                }
                else
                {
                    flgSelect[j] = true;
                    chk = 1;
                }


                // In mode "T" at most two rows stay selected. For example, with rows 0 and 3 on,
                // Space on row 5 sets chk to 1, row 0 raises it to 2, and row 3 is cleared, which
                // leaves rows 0 and 5. When the press turns a flag off, chk starts at 0, so the
                // first two other selected rows are kept and any later ones are cleared.
                if (App.Mode == "T")
                {
                    for (i = 0; i < 8; i++)
                    {
                        if (i != j)
                        {
                            if (flgSelect[i])
                            {
                                if (chk == 2)
                                {
                                    flgSelect[i] = false;
                                }
                                else
                                {
                                    chk++;
                                }
                            }
                        }
                    }


                }


                // "ToRebuild" rebuilds the selection list from the changed flags before the
                // refresh chain runs.
                ViewModel.MakeSelectListData("ToRebuild");
                ViewModel.MakeAnalysisListData();
                ViewModel.MakeGrapfCalc();
                ViewModel.MakeGrapfAxis();

                return;
            }

            // Delete removes the current row's entry, but only after the user confirms.
            if (e.Key == Key.Delete)
            {

                int j = 0;
                foreach (Row r in dataGridSelect.Rows.Selected)
                {
                    j = r.Index;
                }

                // This check reads gridListSelect, while the Space branch reads SelectListData;
                // here both a null and an empty motor type make the key do nothing.
                if (ViewModel.gridListSelect[j].SelMotorType == null)
                {
                    return;
                }

                if (ViewModel.gridListSelect[j].SelMotorType == "")
                {
                    return;
                }

                string qtitle = ConfigLang.AppSettings.Settings["DelTitle"].Value;

                string qstr = ConfigLang.AppSettings.Settings["IDS_WARN_DELETE"].Value;

                // Cancel is the default button, so pressing Enter keeps the entry; only OK goes on
                // to "Delete" and the refresh chain.
                MessageBoxResult res = MessageBox.Show(this, qstr, qtitle, MessageBoxButton.OKCancel, MessageBoxImage.Asterisk, MessageBoxResult.Cancel);
                if (res == MessageBoxResult.Cancel)
                {
                    return;
                }

                ViewModel.MakeSelectListData("Delete");
                ViewModel.MakeAnalysisListData();
                ViewModel.MakeGrapfCalc();
                ViewModel.MakeGrapfAxis();
            }
            return;
        }

        /// <summary>
        /// Pushes a nested dispatcher frame and queues a Background-priority callback that ends it.
        /// Work queued at higher priority, such as input and rendering, is processed first, and
        /// then PushFrame returns, so the UI can update during long work on this thread.
        /// </summary>
        public void DoEvents()
        {
            try
            {
                DispatcherFrame df = new DispatcherFrame();
                Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new DispatcherOperationCallback(delegate (object arg)
                {
                    ((DispatcherFrame)arg).Continue = false;
                    return null;
                }), df);
                Dispatcher.PushFrame(df);

            }
            catch (Exception ex)
            {

                // Exceptions are only written to debug output, so the caller always continues.
                Debug.WriteLine(ex.Message);
                Debug.WriteLine(ex.StackTrace);

            }

        }
    }
}
