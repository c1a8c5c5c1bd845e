namespace SigmaSizeDA
{
    /// <summary>
    /// モータ仕様（ConverterViewModel が受け取るだけで、中身は使われない）
    /// </summary>
    public class MotorSpec
    {
    }
}
