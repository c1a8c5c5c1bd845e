/*
 * Drives the calculation library through the same calls the window makes. An axis file is loaded
 * into an axis slot, then GetGraphData merges the enabled axes into one sampled timeline. The
 * per-model getters are queried only after that call. Fixtures come from a data folder beside the
 * test binary. Mode "C" is queried by model names "1.5", "3" and "6", and mode "T" by drive index
 * as a string.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace SigmaSizeTests
{
    public class ClassLibCalcDataTests
    {
        /// <summary>
        /// These are the energies passed to GetGraphData in converter mode, one per entry of Models
        /// and in the same order. They equal the energy column DataAccessor reads for 1.5kW, 3kW
        /// and 6kW.
        /// </summary>
        private static readonly string[] ConverterEnergies = { "5", "15", "30" };
        private static readonly string[] Models = { "1.5", "3", "6" };

        internal static string Data(string file)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", file);
        }

        private static ClassLibCalcData.ClassLibCalcData Calc(string mode)
        {
            var calc = new ClassLibCalcData.ClassLibCalcData();
            // Only the first argument differs between cases: "C" gives converter sizing by model,
            // and "T" gives the per-drive sizing checked in the last case.
            calc.SetAppMode(mode, "C", "T", "en");
            return calc;
        }

        /// <summary>Loads an .ssd into an axis slot with motor 154's constants, as the window does.</summary>
        private static bool ReadSsd(ClassLibCalcData.ClassLibCalcData calc, int axis, string file, string text = null)
        {
            // When text is given, it replaces the file's contents while the file path stays the
            // same, so a case can load an edited copy without writing a file.
            return calc.ReadSSD_Click(axis, Data(file), text ?? File.ReadAllText(Data(file)), 0.0, 1.0, 0.3, 0.0, 0.5, 50.0);
        }

        private static bool ReadCsd(ClassLibCalcData.ClassLibCalcData calc, string path, out string[] names, out string[] infos, out bool[] graph,
            out string[] motors, out string[] mechas, out long[] ids, out string[] svpacks, out bool[] valid, out string[] offsets)
        {
            // Each per-axis array has eight slots and there are three graph flags. Every axis gets
            // 1.0 and 0.3 in the rm and kt arrays, and the last three arrays are left at zero.
            names = new string[8]; infos = new string[8]; graph = new bool[3]; motors = new string[8]; mechas = new string[8];
            ids = new long[8]; svpacks = new string[8]; valid = new bool[8]; offsets = new string[8];
            double[] rm = Enumerable.Repeat(1.0, 8).ToArray(), kt = Enumerable.Repeat(0.3, 8).ToArray();
            return calc.ReadXML_Click(path, ref names, ref infos, ref graph, ref motors, ref mechas, ref ids, ref svpacks, ref valid, ref offsets,
                rm, kt, new double[8], new double[8], new double[8]);
        }

        private static int Graph(ClassLibCalcData.ClassLibCalcData calc, bool[] valid, string[] offset, string[] energies, out double[,] data, out double[] totals)
        {
            data = null;
            totals = null;
            // Both outputs start as null and are filled by GetGraphData. The return value is the
            // sample count n. The cases read row 0 of data as time, row 1 as the first axis's
            // velocity and row 4 as the second axis's velocity.
            return calc.GetGraphData(ref data, ref totals, valid, offset, energies);
        }

        /// <summary>Offsets of the first axes as the grid gives them; the unused slots stay null.</summary>
        private static string[] Offsets(params string[] offsets)
        {
            var all = new string[8];
            offsets.CopyTo(all, 0);
            return all;
        }

        private static bool[] Valid(params int[] axes)
        {
            var valid = new bool[8];
            // Marks the listed axis indices as enabled; an index of 8 or more throws
            // IndexOutOfRangeException.
            foreach (int axis in axes) valid[axis] = true;
            return valid;
        }

        private static double[] Row(double[,] data, int row, int n)
        {
            // Copies the first n columns of one row into a flat array, so two sequences can be
            // compared with Assert.Equal.
            return Enumerable.Range(0, n).Select(i => data[row, i]).ToArray();
        }

        [Fact]
        public void LoadsAnSsdInSecondsAndMetresPerSecond()
        {
            var calc = Calc("C");
            Assert.True(ReadSsd(calc, 1, "sample.ssd"));

            // File slot 1 is graph index 0. This profile gives 400 samples, with the last time at
            // 0.4 and a peak velocity of 0.5.
            int n = Graph(calc, Valid(0), Offsets("0.000"), ConverterEnergies, out var data, out var totals);

            Assert.Equal(400, n);
            Assert.Equal(0.4, data[0, n - 1], 9);
            Assert.Equal(0.5, Row(data, 1, n).Max(), 9);
            // 加速で力行し、減速で回生する
            Assert.True(totals.Take(100).All(p => p >= 0));
            Assert.True(totals.Skip(300).Min() < 0);
        }

        [Fact]
        public void UnitTableConvertsMillisecondsAndMillimetresPerSecond()
        {
            var inSeconds = Calc("C");
            var inMilliseconds = Calc("C");
            Assert.True(ReadSsd(inSeconds, 1, "sample.ssd"));
            Assert.True(ReadSsd(inMilliseconds, 1, "axis_ms.ssd"));

            var offset = Offsets("0.000");
            int n = Graph(inSeconds, Valid(0), offset, ConverterEnergies, out var expected, out var expectedTotals);
            Assert.Equal(n, Graph(inMilliseconds, Valid(0), offset, ConverterEnergies, out var actual, out var actualTotals));

            // The file in milliseconds and millimetres per second must give exactly the same
            // samples and totals, so any rounding in the unit conversion fails this equality.
            Assert.Equal(expected, actual);
            Assert.Equal(expectedTotals, actualTotals);
            foreach (string model in Models)
            {
                Assert.Equal(inSeconds.Get_ResistanceCapacity(model), inMilliseconds.Get_ResistanceCapacity(model));
            }
        }

        [Fact]
        public void UnknownUnitFailsTheLoad()
        {
            // Only the time unit's value is changed, so the false result can come only from the
            // unknown unit.
            string text = File.ReadAllText(Data("axis_ms.ssd")).Replace("vmap_t_unit=ms&", "vmap_t_unit=fortnight&");

            Assert.False(ReadSsd(Calc("C"), 1, "axis_ms.ssd", text));
        }

        [Fact]
        public void LoadsACsdWithTwoAxes()
        {
            Assert.True(ReadCsd(Calc("C"), Data("two_axes.csd"), out var names, out var infos, out var graph,
                out var motors, out var mechas, out var ids, out var svpacks, out var valid, out var offsets));

            // Entry 2 stays null: only the axes present in the file are filled, and the other
            // slots keep their initial values.
            Assert.Equal(new[] { @"C:\axes\axis_s.ssd", @"C:\axes\axis_b.ssd" }, names.Take(2));
            Assert.Null(names[2]);
            Assert.Contains("motorsp_id,155" + Environment.NewLine, infos[1]);
            Assert.Equal(new[] { true, true, true }, graph);
            Assert.Equal(new[] { "SGM7J-02A", "SGM7J-04A" }, motors.Take(2));
            Assert.Equal(new[] { "ballscrew_h", "ballscrew_h" }, mechas.Take(2));
            Assert.Equal(new long[] { 154, 155 }, ids.Take(2));
            Assert.Equal(new[] { "SGD7W-2R8A", "SGD7W-2R8A" }, svpacks.Take(2));
            // The file enables only the first axis, even though all three graph flags are on.
            Assert.Equal(new[] { true, false }, valid.Take(2));
            Assert.Equal(new[] { "0.000", "0.050" }, offsets.Take(2));
        }

        [Fact]
        public void SavesACsdThatReadsBack()
        {
            var calc = Calc("C");
            Assert.True(ReadSsd(calc, 1, "sample.ssd"));
            Assert.True(ReadSsd(calc, 2, "axis_ms.ssd"));
            string path = Path.Combine(Path.GetTempPath(), "saved_two_axes.csd");
            File.Delete(path);

            var on = Valid(0, 1);
            // SaveButton_Click is given the both-axes flags three times, a separate array with
            // only axis 0 set, and eight offsets. The read-back checks that the single enabled
            // axis and the 0.250 offset survive the round trip.
            Assert.True(calc.SaveButton_Click(path, on, on, on, Valid(0),
                new[] { "0.000", "0.250", "0", "0", "0", "0", "0", "0" }));

            Assert.True(ReadCsd(Calc("C"), path, out var names, out _, out var graph,
                out var motors, out _, out var ids, out _, out var valid, out var offsets));
            // The saved names are the full paths used for loading, so the expected names are built
            // with Data rather than a fixed folder.
            Assert.Equal(new[] { Data("sample.ssd"), Data("axis_ms.ssd"), null }, names.Take(3));
            Assert.Equal(new[] { true, true, true }, graph);
            Assert.Equal(new[] { "SGM7J-02A", "SGM7J-02A", null }, motors.Take(3));
            // Both axes were loaded with motor 154's constants, so both read back as motor 154
            // with the same motor model.
            Assert.Equal(new long[] { 154, 154 }, ids.Take(2));
            Assert.Equal(new[] { true, false }, valid.Take(2));
            Assert.Equal(new[] { "0.000", "0.250" }, offsets.Take(2));
        }

        [Fact]
        public void SizesTheThreeConvertersFromTheirStoredEnergy()
        {
            var calc = Calc("C");
            Assert.True(ReadSsd(calc, 1, "sample.ssd"));
            Graph(calc, Valid(0), Offsets("0.000"), ConverterEnergies, out _, out _);

            // The method groups are applied in Models order, so index 0 is model 1.5, index 1 is 3
            // and index 2 is 6.
            double[] capacity = Models.Select(calc.Get_ResistanceCapacity).ToArray();
            double[] peak = Models.Select(calc.Get_ConverterPowerMax).ToArray();

            // 蓄えられるエネルギーが大きいほど抵抗器に残る分は少ない
            Assert.True(capacity[0] > capacity[1] && capacity[1] > 0);
            Assert.Equal(0, capacity[2]);
            Assert.Equal(capacity, Models.Select(calc.Get_ConverterPower));
            Assert.True(peak[0] >= peak[1] && peak[1] > 0);
            // For model 1.5, the resistance is 395 × 395 / peak, that is 156025 / peak[0] ohms,
            // even though 0 is passed as the voltage.
            Assert.Equal(395 * 395 / peak[0], calc.Get_ResistanceValue("1.5", 0), 9);
            Assert.Equal(0, calc.Get_ResistanceValue("6", 0));
            // 回生電力の実効値と最大値はモデルによらない
            Assert.True(calc.Get_ConverterOutput("1.5") > 0);
            Assert.Equal(calc.Get_ConverterOutput("1.5"), calc.Get_ConverterOutput("6"));
            Assert.True(calc.Get_ConverterOutputMax() >= calc.Get_ConverterOutput("1.5"));
            // A model name outside the list gives 0 instead of an exception.
            Assert.Equal(0, calc.Get_ConverterOutput("12"));
        }

        [Fact]
        public void DisabledAxisAddsNothingAndAnOffsetShiftsAnAxis()
        {
            var single = Calc("C");
            Assert.True(ReadSsd(single, 1, "sample.ssd"));
            int n = Graph(single, Valid(0), Offsets("0.000"), ConverterEnergies, out var alone, out var aloneTotals);

            var pair = Calc("C");
            Assert.True(ReadSsd(pair, 1, "sample.ssd"));
            Assert.True(ReadSsd(pair, 2, "axis_ms.ssd"));
            // Loading a second file without enabling it leaves the totals and the 1.5 model's
            // resistor capacity exactly as in the single-axis run.
            Assert.Equal(n, Graph(pair, Valid(0), Offsets("0.000", "0.000"), ConverterEnergies, out _, out var disabledTotals));
            Assert.Equal(aloneTotals, disabledTotals);
            Assert.Equal(single.Get_ResistanceCapacity("1.5"), pair.Get_ResistanceCapacity("1.5"));

            // 2軸目を 0.1 s 遅らせると、全体が 100 サンプル延び、2軸目の速度がそのままずれる
            int shifted = Graph(pair, Valid(0, 1), Offsets("0.000", "0.100"), ConverterEnergies, out var data, out var totals);
            Assert.Equal(n + 100, shifted);
            Assert.Equal(0.499, data[0, shifted - 1], 9);
            Assert.Equal(Row(alone, 1, n), Row(data, 4, shifted).Skip(100));
            // After the first axis's n samples, its velocity row is padded with zeros, so a
            // finished axis adds nothing to the extended tail.
            Assert.Equal(Enumerable.Repeat(0.0, 100), Row(data, 1, shifted).Skip(n));
            // Before the delayed axis starts, the totals match the single-axis run sample for
            // sample.
            Assert.Equal(aloneTotals.Take(100), totals.Take(100));
        }

        [Fact]
        public void TwoAxisModeSizesEachDriveByItsIndex()
        {
            var calc = Calc("T");
            Assert.True(ReadSsd(calc, 1, "sample.ssd"));
            Assert.True(ReadSsd(calc, 2, "axis_ms.ssd"));
            // In two-axis mode, the energies list holds one entry per drive, 10 and 20, and the
            // getters take the drive index "0" or "1" instead of a model name.
            Graph(calc, Valid(0, 1), Offsets("0.000", "0.000"), new[] { "10", "20" }, out _, out _);

            double small = calc.Get_ResistanceCapacity("0");
            double peak = calc.Get_ConverterPowerMax("0");
            // Drive 0, which stores 10, leaves more energy for the resistor than drive 1, which
            // stores 20.
            Assert.True(small > calc.Get_ResistanceCapacity("1") && peak > 0);
            // 2軸ツールでは抵抗値の計算に渡した電圧は使われず、395 V で計算する
            Assert.Equal(395 * 395 / peak, calc.Get_ResistanceValue("0", 380), 9);
        }
    }
}
