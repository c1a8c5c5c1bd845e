/*
 * Runs the command-line example program end to end against the database and checks its printed
 * report line by line. Its arguments are the mode letter, the language code and an axis or project
 * file, followed in two-axis mode by one stored energy per drive.
 */
using System;
using System.IO;
using Xunit;

namespace SigmaSizeTests
{
    public class ExampleTests
    {
        internal static readonly string Example = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CalcDataExample.exe");

        [Fact]
        public void ConverterModeSizesEachConverterOfTheDatabase()
        {
            Assert.Equal(0, MonoProcess.Run(Example, "C en " + ClassLibCalcDataTests.Data("sample.ssd"), out string output, out _));

            string[] lines = output.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            Assert.Equal("samples 400", lines[0]);
            // The resistance follows from the regeneration peak: 395 × 395 / 560.4 = 156025 /
            // 560.4 ≈ 278.4 ohms.
            Assert.StartsWith("1.5kW: output 321.8 W, output max 1108.5 W, regeneration 211.6 W, regeneration max 560.4 W, resistor 211.6 W, resistance 278.4 ", lines[1]);
            Assert.StartsWith("3kW: ", lines[2]);
            // The 6kW converter stores enough energy that nothing reaches the resistor, so every
            // regeneration figure is 0.0, while the output figures match the 1.5kW line.
            Assert.StartsWith("6kW: output 321.8 W, output max 1108.5 W, regeneration 0.0 W, regeneration max 0.0 W, resistor 0.0 W, resistance 0.0 ", lines[3]);
        }

        [Fact]
        public void TwoAxisModeSizesEachDriveFromItsEnergy()
        {
            Assert.Equal(0, MonoProcess.Run(Example, "T zh " + ClassLibCalcDataTests.Data("two_axes.csd") + " 10 20", out string output, out _));

            string[] lines = output.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            Assert.Equal(3, lines.Length);
            Assert.Equal("samples 400", lines[0]);
            Assert.StartsWith("drive 0: resistance 329.9 ", lines[1]);
            Assert.Contains(", resistor 24.1 W, regeneration max 181.6 W", lines[2]);
        }
    }
}
