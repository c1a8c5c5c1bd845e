/*
 * Copies database tables into lists inside the constructor, so a new instance holds a snapshot and
 * reads nothing later. The ODBC source is chosen by language: "ja" and "zh" each have their own
 * source, and any other code, including null, uses the English one. Converter specs are read only
 * in mode "C", while motor constants are read in every mode. ErrorString is set only when mode "C"
 * finds no converter rows.
 */
using System.Collections.Generic;
using System.Data.Odbc;

namespace SigmaSizeDA
{
    /// <summary>
    /// 言語に対応するデータベースから、コンバータ仕様とモータ定数を読み込むクラス
    /// </summary>
    public class DataAccessor
    {
        //Odbc接続文
        private const string strDataBaseJpn = "DSN=SigmaSizeDBv1sja;UID=;PWD=<password>";
        private const string strDataBaseChi = "DSN=SigmaSizeDBszh;UID=;PWD=<password>";
        private const string strDataBaseEng = "DSN=SigmaSizeDBsen;UID=;PWD=<password>";

        /// <summary>
        /// コンバータ仕様（"1.5", "3", "6" の順）。読むのはコンバータツール（モード "C"）のみ
        /// </summary>
        public List<ConverterSpec> ListConverterSpec { get; private set; } = new List<ConverterSpec>();

        /// <summary>
        /// モータ定数
        /// </summary>
        public List<MotorInfo> ListMotorInfo { get; private set; } = new List<MotorInfo>();

        public List<MotorSpec> ListMotorSpec { get; private set; } = new List<MotorSpec>();

        public List<CableSpec> ListCableSpec { get; private set; } = new List<CableSpec>();

        /// <summary>
        /// コンバータ仕様が読めなかった時に表示する文字列
        /// </summary>
        public string ErrorString { get; private set; } = "";

        /// <summary>
        /// データベースに接続できない時は、その例外を呼び出し元へそのまま返す
        /// </summary>
        public DataAccessor(string language, string mode)
        {
            string strDataBase;

            // データベースを選択
            if (language == "ja")
            {
                strDataBase = strDataBaseJpn;
            }
            else if (language == "zh")
            {
                strDataBase = strDataBaseChi;
            }
            else
            {
                strDataBase = strDataBaseEng;
            }

            // The using block closes the connection even when a query or a cast throws. Such an
            // exception leaves the constructor, so the caller never receives a half-filled
            // instance.
            using (OdbcConnection conn = new OdbcConnection(strDataBase))
            {
                conn.Open();

                if (mode == "C")
                {
                    // ORDER BY converter_id gives the list its row order. Each column is cast
                    // directly, so a NULL or a non-double column throws InvalidCastException
                    // instead of being skipped.
                    OdbcCommand cmd = new OdbcCommand("SELECT name, out_rated, out_max, regenerate_rated, regenerate_max, resistance, energy FROM converterspec ORDER BY converter_id", conn);
                    using (OdbcDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            ListConverterSpec.Add(new ConverterSpec
                            {
                                name = (string)reader["name"],
                                outRated = (double)reader["out_rated"],
                                outMax = (double)reader["out_max"],
                                regenarateRated = (double)reader["regenerate_rated"],
                                regenerateMax = (double)reader["regenerate_max"],
                                resistance = (double)reader["resistance"],
                                energy = (double)reader["energy"],
                            });
                        }
                    }

                    if (ListConverterSpec.Count == 0)
                    {
                        ErrorString = "No converter specification in the database (converterspec).";
                    }
                }

                // This query has no ORDER BY, so ListMotorInfo follows the order the driver
                // returns. motorsp_id must arrive as a 64-bit integer for the long cast to
                // succeed.
                OdbcCommand cmdMotor = new OdbcCommand("SELECT motorsp_id, torque_constant, coil_resistance, coil_mass, force_constant FROM motorinfo", conn);
                using (OdbcDataReader reader = cmdMotor.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        ListMotorInfo.Add(new MotorInfo
                        {
                            id = (long)reader["motorsp_id"],
                            torqueConstant = (double)reader["torque_constant"],
                            coilResistance = (double)reader["coil_resistance"],
                            coilMass = (double)reader["coil_mass"],
                            forceConstant = (double)reader["force_constant"],
                        });
                    }
                }
            }
        }
    }
}
