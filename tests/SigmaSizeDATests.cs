/*
 * Checks what DataAccessor reads for each language and mode, and checks that a missing data source
 * surfaces as an exception from its constructor.
 */
using System;
using System.IO;
using System.Linq;
using SigmaSizeDA;
using Xunit;

namespace SigmaSizeTests
{
    public class SigmaSizeDATests
    {
        [Fact]
        public void ReadsConverterSpecsAndMotorsForEachLanguage()
        {
            foreach (string language in new[] { "ja", "zh", "en" })
            {
                var converterTool = new DataAccessor(language, "C");

                // Each language's database must give the same three converters in converter_id
                // order, with energies 5, 15 and 30, and motor 154's constants.
                Assert.Equal(new[] { "1.5kW", "3kW", "6kW" }, converterTool.ListConverterSpec.Select(spec => spec.name));
                Assert.Equal(new[] { 5.0, 15.0, 30.0 }, converterTool.ListConverterSpec.Select(spec => spec.energy));
                Assert.Equal("", converterTool.ErrorString);
                MotorInfo motor = converterTool.ListMotorInfo.Single(m => m.id == 154);
                Assert.Equal(new[] { 0.3, 1.0, 0.5, 50.0 }, new[] { motor.torqueConstant, motor.coilResistance, motor.coilMass, motor.forceConstant });
            }

            var twoAxisTool = new DataAccessor("en", "T");
            // Mode "T" skips the converter query, yet still reads all three motor rows.
            Assert.Empty(twoAxisTool.ListConverterSpec);
            Assert.Equal(3, twoAxisTool.ListMotorInfo.Count);
        }

        [Fact]
        public void UnreachableDataSourceThrows()
        {
            string noDataSources = Path.Combine(Path.GetTempPath(), "no_odbc_data_sources");
            Directory.CreateDirectory(noDataSources);

            // An empty ODBCSYSINI folder defines no data sources, so the example program exits
            // non-zero, and its stack trace on standard error names DataAccessor's constructor.
            Assert.NotEqual(0, MonoProcess.Run(ExampleTests.Example, "C en " + ClassLibCalcDataTests.Data("sample.ssd"), out _, out string error, noDataSources));
            Assert.Contains("System.Data.Odbc.OdbcException", error);
            Assert.Contains("at SigmaSizeDA.DataAccessor..ctor", error);
        }
    }
}
