namespace ClassLibCalcData
{
    /// <summary>
    /// 読み込んだファイルの種類（SetMechaData が読み方を切り替える）
    /// </summary>
    public enum FileExtension
    {
        CSD,
        SSD
    }

    /// <summary>
    /// CheckUnit で変換する値の種類
    /// </summary>
    public enum UnitSelect
    {
        Time,
        Velocity
    }
}
