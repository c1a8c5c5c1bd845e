/*
 * Builds the cells of the selection grid on top of the C1FlexGrid base factory. Boolean cells
 * become centred check boxes whose clicks write back into the grid. Each time such a cell is
 * built, the window's flgSelect entry for that row is synced and the window's select list is
 * rebuilt. Cells holding a Control show that control itself, and DisposeCell detaches children so
 * the control can be hosted again.
 */
using C1.WPF.FlexGrid;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ConverterSizePlus.ViewModels
{
    public class MyCellFactory : CellFactory
    {
        private MainWindow MainView;

        public MyCellFactory(MainWindow parameter)
        {
            MainView = parameter;
        }

        public override FrameworkElement CreateCell(C1FlexGrid grid, CellType cellType, CellRange rng)
        {
            FrameworkElement element = base.CreateCell(grid, cellType, rng);
            Border border = element as Border;
            if (border != null)
            {
                // Only data cells are forced to white; headers and other cell types keep the base
                // look.
                if(cellType == CellType.Cell)
                    border.Background = Brushes.White;
            }

            return element;
        }

        public override void CreateCellContentEditor(C1FlexGrid grid, Border border, CellRange range)
        {
            // TargetCurrent列は、行番、列を加味した処理を行う様に変更する
            if (range.Column == 4)
            {
                // Column 4 gets a TextBox editor only when column 1 of the same row holds
                // non-empty text; otherwise no editor is placed. The cast expects a string in
                // column 1 and throws for any other non-null type.
                string str = (string)grid[range.Row, 1];
                if (str != null && str != "")
                {
                    TextBox edt = new TextBox();
                    edt.Text = (string)grid[range.Row, range.Column];
                    edt.FontSize = 10.5;

                    border.Child = edt;
                }
            }
            else
                base.CreateCellContentEditor(grid, border, range);
        }

        // create element that represents cell content
        public override void CreateCellContent(C1FlexGrid grid, Border bdr, CellRange rng)
        {
            int i, iAxisSize;

            // Building a Boolean cell also changes window state, so creating this cell is not a
            // read-only step.
            if (grid.Cells[rng.Row, rng.Column] is Boolean)
            {
                // グリッド選択ボタン列の処理：ラジオボタンが持つ排他的な機能を実装する
                iAxisSize = MainView.dataGridSelect.Rows.Count;
                CheckBox boolPresenter = new CheckBox();

                //チェックボックスは、今回の選択操作時の状態をセットしておく（この処理では反映されたが、各行に生成されている）
                boolPresenter.IsChecked = (bool?)grid.Cells[rng.Row, rng.Column];
                boolPresenter.VerticalAlignment = VerticalAlignment.Center;
                boolPresenter.HorizontalAlignment = HorizontalAlignment.Center;
                bdr.Child = boolPresenter;

                //ここで、この領域はRelease()され、次の操作時に再生成される
                boolPresenter.Tag = grid;
                // The grid is kept in Tag because chk_Click receives only the check box and must
                // find the grid to write into.
                boolPresenter.Click += chk_Click;

                //マシン選定フラグ情報を、今回の状態に合わせておく（初期値はFalse=>(Touch現在)最初にチェックONすると、0行目のみにセットされる）
                MainView.flgSelect[rng.Row] = (bool)boolPresenter.IsChecked;

                if (App.Mode == "T")
                {
                    int iCntUi = 1;
                    // Other flagged rows are scanned in index order: the first is kept and every
                    // later one is cleared, so at most one row besides the current one stays
                    // flagged. Example: flags T,T,T,F while building row 3 leave T,F,F,T.
                    for (i = 0; i < iAxisSize; i++)
                    {
                        if (i != rng.Row && MainView.flgSelect[i])
                        {
                            if (iCntUi == 2)
                                MainView.flgSelect[i] = false;
                            else
                                iCntUi++;
                        }
                    }
                }

                MainView.MakeSelectListDataToRebuild();

                return;

            }
            else if (grid.Cells[rng.Row, rng.Column] is Control)
            {
                // TargetCurrent列用の処理
                if (((Control)grid.Cells[rng.Row, rng.Column]).Parent == null)
                {
                    bdr.Child = (Control)grid.Cells[rng.Row, rng.Column];
                }
            }
            else
                base.CreateCellContent(grid, bdr, rng);
        }

        public void chk_Click(object sender, System.EventArgs e)
        {
            CheckBox chk = (CheckBox)sender;
            C1FlexGrid grid = (C1FlexGrid)chk.Tag;
            // Row and column come from the Grid attached properties on the parent border, so the
            // handler needs no captured row index.
            Border bdr = (Border)chk.Parent;
            int rw = (int)bdr.GetValue(Grid.RowProperty), cl = (int)bdr.GetValue(Grid.ColumnProperty);
            grid.Cells[rw, cl] = chk.IsChecked;
        }

        /// <summary>
        /// Releases an element previously created during virtualization
        /// </summary>
        /// <param name="grid">The <see cref="T:C1.WPF.FlexGrid.C1FlexGrid" /> to which the cell belongs.</param>
        /// <param name="cellType">The cell type of the cell to be disposed.</param>
        /// <param name="cell">The cell to be disposed.</param>
        /// <remarks>A control factory can override this method to do some clanup before the element
        /// is actually removed from the visual tree.</remarks>
        public override void DisposeCell(C1FlexGrid grid, CellType cellType, FrameworkElement cell)
        {
            Border bdr = (Border)cell;
            // Column 4's stored control is detached too, so CreateCellContent can put it into the
            // recreated border.
            bdr.Child = null;
        }
    }
}
