/*
 * Checks the motor and drive lookups that are built from the motor constants in the database. The
 * App class below gives those lookups their language as a plain static field. The lookups return 0
 * on success and a negative code when nothing matches.
 */
using System.Collections.Generic;
using System.Linq;
using ConverterSizePlus;
using SigmaSizeDA;
using Xunit;

namespace ConverterSizePlus
{
    /// <summary>
    /// MotorInfo.cs of the window reads its language from App, which is WPF; the tests compile
    /// MotorInfo.cs with this App in its place.
    /// </summary>
    internal static class App
    {
        internal static string Language = "en";
    }
}

namespace SigmaSizeTests
{
    public class MotorInfoTests
    {
        [Fact]
        public void DriveListsAndMotorDataComeFromTheDatabase()
        {
            // Mode "T" is used, so DataAccessor reads only the motor constants.
            var motorInfo = new ConverterSizePlus.MotorInfo(new DataAccessor("en", "T").ListMotorInfo);

            var drives = new List<MotorItem>();
            Assert.Equal(0, motorInfo.GetMotorList_SGD7(ref drives, new long[] { 154, 155 }, 2));
            MotorItem drive = drives.Single();
            Assert.Equal(new[] { "SGD7W-2R8A", "400", "2.8", "9.3", "10", "380", "40" },
                new[] { drive.modelspec_servosp_name, drive.power_power, drive.modelspec_current, drive.modelspec_max_current,
                        drive.modelspec_energy, drive.model_voltage_regenerate_start_voltage, drive.modelspec_min_allowable_resistance });

            drives = new List<MotorItem>();
            // Motors 154 and 155 together give -70. Motor 156 alone succeeds, and every entry then
            // in the list, including any left by the failed call, names one drive model.
            Assert.Equal(-70, motorInfo.GetMotorList_SGDX(ref drives, new long[] { 154, 155 }, 2));
            Assert.Equal(0, motorInfo.GetMotorList_SGDX(ref drives, new long[] { 156 }, 1));
            Assert.Equal(new[] { "SGDXW-5R5A" }, drives.Select(d => d.modelspec_servosp_name).Distinct());

            double torqueConstant = 0, coilResistance = 0, coilMass = 0, forceConstant = 0;
            Assert.Equal(0, motorInfo.GetMotorData(155, ref torqueConstant, ref coilResistance, ref coilMass, ref forceConstant));
            Assert.Equal(new[] { 0.45, 0.8, 0.7, 60.0 }, new[] { torqueConstant, coilResistance, coilMass, forceConstant });
            // An id that is not in motorinfo gives -10.
            Assert.Equal(-10, motorInfo.GetMotorData(999, ref torqueConstant, ref coilResistance, ref coilMass, ref forceConstant));
        }
    }
}
