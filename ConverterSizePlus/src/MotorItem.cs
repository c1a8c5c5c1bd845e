/*
 * Holds one motor's specification values, all kept as strings, so any parsing or unit handling is
 * left to the code that fills or reads them.
 */
namespace ConverterSizePlus
{
    public class MotorItem
    {
        public string modelspec_servosp_name { get; set; }
        public string power_power { get; set; }
        public string modelspec_current { get; set; }
        public string modelspec_max_current { get; set; }
        public string modelspec_energy { get; set; }
        public string model_voltage_regenerate_start_voltage { get; set; }
        public string modelspec_min_allowable_resistance { get; set; }
    }
}
