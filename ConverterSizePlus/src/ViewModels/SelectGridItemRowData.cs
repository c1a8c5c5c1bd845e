namespace ConverterSizePlus.ViewModels
{
    /// <summary>
    /// One row of the selection grid; every value is held as display text and fixed at
    /// construction, except the offset, which an edit in the grid writes back.
    /// </summary>
    public class SelectGridItemRowData
    {
        /// <summary>
        /// 選定軸番号
        /// </summary>
        public string SelAxisNum { get; private set; }

        /// <summary>
        /// 選定モータ型番
        /// </summary>
        public string SelMotorType { get; private set; }
        /// <summary>
        /// 選定機構タイプ
        /// </summary>
        public string SelMechanism { get; private set; }

        /// <summary>
        /// 選定オフセット：最大電流値（極性は、解析データ内で取得されるため）
        /// </summary>
        public string SelOffset { get; set; }

        /// <summary>
        /// Arguments map in order to axis number, motor type, mechanism and offset; none is
        /// checked, so null or empty text passes straight through.
        /// </summary>
        public SelectGridItemRowData(string strAxisNum, string strMotorType, string strMechanism, string strOffset)
        {
            SelAxisNum = strAxisNum;
            SelMotorType = strMotorType;
            SelMechanism = strMechanism;
            SelOffset = strOffset;
        }
    }
}
