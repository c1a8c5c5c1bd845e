/*
 * Carries one row of analysis results as display text: five strings are passed to the constructor
 * and exposed through properties with private setters, so a row cannot change once it is built.
 */
namespace ConverterSizePlus.ViewModels
{
    public class AnalysisGridItemRowData
    {
        /// <summary>
        /// 解析実行回数
        /// </summary>
        public string AnaFormat { get; private set; }

        /// <summary>
        /// 解析結果 - 負荷率
        /// </summary>
        public string AnaCapacity { get; private set; }

        /// <summary>
        /// 解析結果 - 最大電流値
        /// </summary>
        public string AnaCurrent { get; private set; }

        /// <summary>
        /// 解析結果 - 定格電流に対する比
        /// </summary>
        public string AnaMaxCurrent { get; private set; }

        /// <summary>
        /// 解析結果 - 可逆消費エネルギー
        /// </summary>
        public string AnaAbsEnergy { get; private set; }

        /// <summary>
        /// Arguments map to the properties in parameter order; nothing is parsed or checked, so
        /// null or empty strings are stored as given.
        /// </summary>
        public AnalysisGridItemRowData(string strFormat, string strCapacity, string strCurrent, string strMaxCurrent, string strEnergy)
        {
            AnaFormat = strFormat;
            AnaCapacity = strCapacity;
            AnaCurrent = strCurrent;
            AnaMaxCurrent = strMaxCurrent;
            AnaAbsEnergy = strEnergy;
        }
    }
}
