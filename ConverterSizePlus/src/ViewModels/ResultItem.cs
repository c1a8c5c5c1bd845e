/*
 * Holds five double values as plain settable properties, with no logic or validation.
 */
namespace ConverterSizePlus.ViewModels
{
    public class ResultItem
    {
        public double dValue1 { set; get; }
        public double dValue2 { set; get; }
        public double dValue3 { set; get; }
        public double dValue4 { set; get; }
        public double dValue5 { set; get; }
    }
}
