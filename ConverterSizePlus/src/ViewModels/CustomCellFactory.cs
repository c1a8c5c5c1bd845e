/*
 * Colours the data cells of a C1FlexGrid by result code: each cell the base factory builds as a
 * Border gets a background chosen from the window's iAnaResult array at that cell's row.
 */
using C1.WPF.FlexGrid;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ConverterSizePlus.ViewModels
{
    public class CustomCellFactory : CellFactory
    {
        private MainWindow MainView;

        public CustomCellFactory(MainWindow mainView)
        {
            MainView = mainView;
        }

        public override FrameworkElement CreateCell(C1FlexGrid grid, CellType cellType, CellRange rng)
        {
            FrameworkElement element = base.CreateCell(grid, cellType, rng);
            Border border = element as Border;
            if(border != null)
            {
                // Non-data cells, and a null or empty array, keep the base styling.
                if(cellType == CellType.Cell &&
                   MainView.iAnaResult != null && MainView.iAnaResult.Length > 0)
                {
                    // Only codes 0 and 1 are matched exactly; every other value, negatives
                    // included, shows red.
                    if (MainView.iAnaResult[rng.Row] == 0)
                        border.Background = Brushes.White;//white for OK
                    else if (MainView.iAnaResult[rng.Row] == 1)
                        border.Background = Brushes.Orange;//orange for selected
                    else
                        border.Background = Brushes.Red;//red for NG
                }

            }
            return element;
        }
    }
}
