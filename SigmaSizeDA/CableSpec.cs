namespace SigmaSizeDA
{
    /// <summary>
    /// ケーブル仕様（ConverterViewModel が受け取るだけで、中身は使われない）
    /// </summary>
    public class CableSpec
    {
    }
}
