/*
 * Plain data record for one row of the converterspec table, filled by DataAccessor; each property
 * holds one column of that row.
 */
namespace SigmaSizeDA
{
    /// <summary>
    /// コンバータ仕様（出力・回生は W、抵抗は Ω、エネルギーは J）
    /// </summary>
    public class ConverterSpec
    {
        public string name { get; set; }
        public double outRated { get; set; }
        public double outMax { get; set; }
        public double regenarateRated { get; set; }
        public double regenerateMax { get; set; }
        public double resistance { get; set; }
        public double energy { get; set; }
    }
}
