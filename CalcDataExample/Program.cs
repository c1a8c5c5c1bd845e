/*
 * Runs one sizing pass from the command line against the calculation library: it reads a .ssd or
 * .csd file, looks up each axis's motor constants in the database, loads the file into the
 * calculator, gets the graph data and prints per-converter or per-drive results. The results exist
 * only after GetGraphData has run, so the getters are called after it. Exit codes are 2 for too
 * few arguments, 1 when loading fails and 0 otherwise.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SigmaSizeDA;

namespace CalcDataExample
{
    /// <summary>
    /// ConverterSizePlus の画面が ClassLibCalcData に対して行う部分だけを行う例
    /// 引数: モード(C|T) 言語 ファイル(.ssd|.csd) [モード T のドライブのエネルギー ...]
    /// </summary>
    public class Program
    {
        public static int Main(string[] args)
        {
            // Arguments after the third are used only as drive energies in mode T.
            if (args.Length < 3)
            {
                Console.Error.WriteLine("usage: CalcDataExample.exe C|T language file.ssd|file.csd [drive energy ...]");
                return 2;
            }
            string mode = args[0];
            string language = args[1];
            string fileName = args[2];

            // データベースに接続できなければ例外で終わる（画面は IDS_ERR_DBACCESS を表示して閉じる）
            DataAccessor dataAccessor = new DataAccessor(language, mode);

            ClassLibCalcData.ClassLibCalcData calc = new ClassLibCalcData.ClassLibCalcData();
            calc.SetAppMode(mode, "C", "T", language);

            string text = File.ReadAllText(fileName);
            // Eight slots, one per axis; the reader fills them for .csd files, and a .ssd file
            // sets only slot 0.
            bool[] valid = new bool[8];
            string[] offset = new string[8];
            bool loaded;

            // The comparison is case-sensitive, so a file ending in ".SSD" takes the .csd branch.
            if (Path.GetExtension(fileName) == ".ssd")
            {
                MotorInfo motor = FindMotor(dataAccessor, calc.GetBetweenStrings("motorsp_id,", "\r\n", text));
                // If the motor is not found, ReadSSD_Click is never called and loaded stays false.
                loaded = motor != null && calc.ReadSSD_Click(1, fileName, text, 0.0,
                    motor.coilResistance, motor.torqueConstant, 0.0, motor.coilMass, motor.forceConstant);
                valid[0] = true;
                offset[0] = "0.000";
            }
            else
            {
                List<string> axes = new List<string>();
                // The cap keeps the loop inside the eight-slot constant arrays when the file lists
                // more axes.
                int count = Math.Min(calc.CountAxis(text, ref axes), 8);
                double[] coilResistance = new double[8];
                double[] torqueConstant = new double[8];
                double[] coilMass = new double[8];
                double[] forceConstant = new double[8];
                loaded = true;
                for (int i = 0; i < count; i++)
                {
                    MotorInfo motor = FindMotor(dataAccessor, calc.GetBetweenStrings("<motorsp_id>", "</motorsp_id>", axes[i]));
                    // The first unknown motor stops the loop, and the && below then skips
                    // ReadXML_Click.
                    if (motor == null)
                    {
                        loaded = false;
                        break;
                    }
                    coilResistance[i] = motor.coilResistance;
                    torqueConstant[i] = motor.torqueConstant;
                    coilMass[i] = motor.coilMass;
                    forceConstant[i] = motor.forceConstant;
                }

                string[] openFileName = new string[8];
                string[] openFileInfo = new string[8];
                bool[] graph = new bool[3];
                string[] motorType = new string[8];
                string[] mechanism = new string[8];
                long[] motorSpId = new long[8];
                string[] svpackForm = new string[8];
                loaded = loaded && calc.ReadXML_Click(fileName, ref openFileName, ref openFileInfo, ref graph, ref motorType, ref mechanism,
                    ref motorSpId, ref svpackForm, ref valid, ref offset,
                    coilResistance, torqueConstant, new double[8], coilMass, forceConstant);
            }

            if (!loaded)
            {
                Console.Error.WriteLine("cannot load " + fileName);
                return 1;
            }

            // Mode C prints one line for each converter spec in the database, while any other mode
            // uses the extra arguments; for example, "T ja a.csd 15 20" gives {"15","20"}.
            string[] energy = mode == "C"
                ? dataAccessor.ListConverterSpec.Select(spec => spec.energy.ToString()).ToArray()
                : args.Skip(3).ToArray();

            double[,] axisData = null;
            double[] powerTotal = null;
            // The returned count is only printed here; axisData and powerTotal are filled through
            // ref.
            int samples = calc.GetGraphData(ref axisData, ref powerTotal, valid, offset, energy);
            Console.WriteLine("samples " + samples);

            string[] model = { "1.5", "3", "6" };
            for (int i = 0; i < energy.Length; i++)
            {
                if (mode == "C")
                {
                    // Model names repeat in turn: index 0 gives "1.5", 1 gives "3", 2 gives "6"
                    // and 3 gives "1.5" again.
                    string m = model[i % model.Length];
                    Console.WriteLine("{0}: output {1:F1} W, output max {2:F1} W, regeneration {3:F1} W, regeneration max {4:F1} W, resistor {5:F1} W, resistance {6:F1} Ω",
                        dataAccessor.ListConverterSpec[i].name, calc.Get_ConverterOutput(m), calc.Get_ConverterOutputMax(), calc.Get_ConverterPower(m),
                        calc.Get_ConverterPowerMax(m), calc.Get_ResistanceCapacity(m), calc.Get_ResistanceValue(m, 0));
                }
                else
                {
                    // In mode T a drive is addressed by its position as text, so "0", "1" and so
                    // on.
                    string id = i.ToString();
                    Console.WriteLine("drive {0}: resistance {1:F1} Ω, resistor {2:F1} W, regeneration max {3:F1} W",
                        id, calc.Get_ResistanceValue(id, 0), calc.Get_ResistanceCapacity(id), calc.Get_ConverterPowerMax(id));
                }
            }
            return 0;
        }

        /// <summary>
        /// motorsp_id でモータ定数を探す（MotorInfo.GetMotorData と同じく最初の一致）
        /// </summary>
        private static MotorInfo FindMotor(DataAccessor dataAccessor, string motorSpId)
        {
            long id;
            // An id that is not a number, including an empty one, counts as not found.
            if (!long.TryParse(motorSpId, out id))
            {
                return null;
            }
            // When ids repeat, the first match in list order wins, and no match gives null.
            return dataAccessor.ListMotorInfo.FirstOrDefault(m => m.id == id);
        }
    }
}
