/*
 * Holds one motor's constants keyed by id; lookups match on id and take the first entry found.
 */
namespace SigmaSizeDA
{
    /// <summary>
    /// モータ定数（id は motorsp_id）
    /// </summary>
    public class MotorInfo
    {
        public long id { get; set; }
        public double torqueConstant { get; set; }
        public double coilResistance { get; set; }
        public double coilMass { get; set; }
        public double forceConstant { get; set; }
    }
}
