/*
 * Reads servo and motor data for sizing. Two methods query an ODBC data source chosen by
 * App.Language for servo specs linked to one or two motor ids, and append the rows to a list owned
 * by the caller. A third method looks up electrical and mechanical constants in the in-memory list
 * passed to the constructor. The two query methods differ only in the servo name in the WHERE
 * clause. Each records its progress in a negative code, and because exceptions are swallowed, that
 * code is what the caller sees. 0 means success in every method.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.Odbc;
using SigmaSizeDA;

namespace ConverterSizePlus
{
    // 軸データベース情報クラス
    public class MotorInfo
    {
        /// <summary>
        /// This stores the caller's list reference; GetMotorData searches it.
        /// </summary>
        private List<SigmaSizeDA.MotorInfo> mListMotorInfo;       // 軸データリスト

        /// <summary>
        /// These are ODBC DSN connection strings. "ja" selects the first, "zh" the second, and any
        /// other App.Language value the third.
        /// </summary>
        private const string strDataBaseJpn = "DSN=SigmaSizeDBv1sja;UID=;PWD=<password>";
        private const string strDataBaseChi = "DSN=SigmaSizeDBszh;UID=;PWD=<password>";
        private const string strDataBaseEng = "DSN=SigmaSizeDBsen;UID=;PWD=<password>";

        // コンストラクタ
        public MotorInfo(List<SigmaSizeDA.MotorInfo> pList)
        {
            mListMotorInfo = pList;
        }

        // データベースのチェック
        public int CheckDB() 
        {
            return 0;
        }

        // 軸リスト　読み込み　サーボはSGD7W
        public int GetMotorList_SGD7(ref List<MotorItem> motorList, long[] motorsp_id, int pos)
        {
            string strSql = "";
            // Stage codes: -10 means the failure came before or during SQL building, -20 that Open
            // failed, -30 that ExecuteReader failed, -40 that Read failed before any row, -50 or
            // -60 that the failure was inside or after a row, and -70 that no rows were found. For
            // example, if Open throws, the method returns -20.
            int pos_ret = -10;

            try
            {
                string strDataBase = "";

                // 使用軸無し
                if (pos <= 0)
                {
                    // Zero axes returns 0 without querying or touching the list, which is the same
                    // code as success.
                    return 0;
                }

                // データベースを選択
                if (App.Language == "ja")
                {
                    strDataBase = strDataBaseJpn;
                }
                else if (App.Language == "zh")
                {
                    strDataBase = strDataBaseChi;
                }
                else
                {
                    strDataBase = strDataBaseEng;
                }

                // SQL
                strSql += "SELECT model.servo_name, ModelMotor.motorsp_id, ModelMotor_1.motorsp_id, modelspec.servosp_name, power.power, modelspec.current, modelspec.max_current, modelspec.energy, model_voltage.regenerate_start_voltage, modelspec.min_allowable_resistance, model.mask, modelspec.mask ";
                // ModelMotor is joined twice on the same servosp_id, so a spec must be linked to
                // both motor ids when two are given.
                strSql += "FROM (((ModelMotor AS ModelMotor_1 INNER JOIN (modelspec INNER JOIN ModelMotor ON modelspec.servosp_id = ModelMotor.servosp_id) ON ModelMotor_1.servosp_id = modelspec.servosp_id) INNER JOIN power ON modelspec.power_id = power.power_id) INNER JOIN model_voltage ON modelspec.voltage_id = model_voltage.voltage_id) INNER JOIN model ON modelspec.servo_id = model.servo_id ";
                strSql += "WHERE ((model.servo_name='SGD7W') AND ";
                // motorsp_id[0] is always used. For example, pos=2 with ids {5,7} adds the
                // condition ModelMotor_1.motorsp_id=7. A one-element array with pos=2 throws here
                // and returns -10. Any pos other than 2 filters on the first id only.
                strSql += "(ModelMotor.motorsp_id=" + motorsp_id[0].ToString() + ") AND ";

                if (pos == 2)
                {
                    strSql += "(ModelMotor_1.motorsp_id=" + motorsp_id[1].ToString() + ") AND ";
                }

                // Only rows whose model mask and spec mask are both 1 are kept, ordered by spec
                // name.
                strSql += "(model.mask=1) AND (modelspec.mask=1)) ORDER BY modelspec.servosp_name;";

                // データベース接続
                using (OdbcConnection Conn = new OdbcConnection(strDataBase))
                {
                    pos_ret = -20;

                    Conn.Open();
                    pos_ret = -30;

                    // データ取得
                    OdbcCommand cmd = new OdbcCommand();
                    cmd.CommandText = strSql;
                    cmd.Connection = Conn;
                    OdbcDataReader reader = cmd.ExecuteReader(); ;
                    pos_ret = -40;

                    while (reader.Read())
                    {
                        pos_ret = -50;
                        MotorItem motorItem = new MotorItem();
                        // Columns are read by bare name, and ToString on a DBNull gives an empty
                        // string, so null fields become "".
                        motorItem.modelspec_servosp_name = reader["servosp_name"].ToString().Trim();
                        motorItem.power_power = reader["power"].ToString().Trim();
                        motorItem.modelspec_current = reader["current"].ToString().Trim();
                        motorItem.modelspec_max_current = reader["max_current"].ToString().Trim();
                        motorItem.modelspec_energy = reader["energy"].ToString().Trim();
                        motorItem.model_voltage_regenerate_start_voltage = reader["regenerate_start_voltage"].ToString().Trim();
                        motorItem.modelspec_min_allowable_resistance = reader["min_allowable_resistance"].ToString().Trim();
                        
                        motorList.Add(motorItem);
                        pos_ret = -60;
                    }
                    pos_ret = -70;

                    // リソースを解放する
                    Conn.Close();

                    // The count includes entries that were in the list before the call. So a
                    // non-empty incoming list returns 0 even when the query added nothing.
                    if (motorList.Count > 0)
                    {
                        pos_ret = 0;
                    }
                }
            }
            catch (System.Exception)
            {
            }

            // The empty catch means this value carries the last stage reached.
            return pos_ret;
        }

        // 軸リスト　読み込み　サーボはSGDXW
        public int GetMotorList_SGDX(ref List<MotorItem> motorList, long[] motorsp_id, int pos)
        {
            // This is the same as GetMotorList_SGD7, including the stage codes and the pos rules,
            // but for the other servo name.
            string strSql = "";
            int pos_ret = -10;

            try
            {
                string strDataBase = "";

                // 使用軸無し
                if (pos <= 0)
                {
                    return 0;
                }

                // データベースを選択
                if (App.Language == "ja")
                {
                    strDataBase = strDataBaseJpn;
                }
                else if (App.Language == "zh")
                {
                    strDataBase = strDataBaseChi;
                }
                else
                {
                    strDataBase = strDataBaseEng;
                }

                // SQL
                strSql += "SELECT model.servo_name, ModelMotor.motorsp_id, ModelMotor_1.motorsp_id, modelspec.servosp_name, power.power, modelspec.current, modelspec.max_current, modelspec.energy, model_voltage.regenerate_start_voltage, modelspec.min_allowable_resistance, model.mask, modelspec.mask ";
                strSql += "FROM (((ModelMotor AS ModelMotor_1 INNER JOIN (modelspec INNER JOIN ModelMotor ON modelspec.servosp_id = ModelMotor.servosp_id) ON ModelMotor_1.servosp_id = modelspec.servosp_id) INNER JOIN power ON modelspec.power_id = power.power_id) INNER JOIN model_voltage ON modelspec.voltage_id = model_voltage.voltage_id) INNER JOIN model ON modelspec.servo_id = model.servo_id ";
                // This servo name is the only difference from GetMotorList_SGD7's SQL.
                strSql += "WHERE ((model.servo_name='SGDXW') AND ";
                strSql += "(ModelMotor.motorsp_id=" + motorsp_id[0].ToString() + ") AND ";

                if (pos == 2)
                {
                    strSql += "(ModelMotor_1.motorsp_id=" + motorsp_id[1].ToString() + ") AND ";
                }

                strSql += "(model.mask=1) AND (modelspec.mask=1)) ORDER BY modelspec.servosp_name;";

                // データベース接続
                using (OdbcConnection Conn = new OdbcConnection(strDataBase))
                {
                    pos_ret = -20;

                    Conn.Open();
                    pos_ret = -30;

                    // データ取得
                    OdbcCommand cmd = new OdbcCommand();
                    cmd.CommandText = strSql;
                    cmd.Connection = Conn;
                    OdbcDataReader reader = cmd.ExecuteReader(); ;
                    pos_ret = -40;

                    while (reader.Read())
                    {
                        pos_ret = -50;
                        MotorItem motorItem = new MotorItem();
                        motorItem.modelspec_servosp_name = reader["servosp_name"].ToString().Trim();
                        motorItem.power_power = reader["power"].ToString().Trim();
                        motorItem.modelspec_current = reader["current"].ToString().Trim();
                        motorItem.modelspec_max_current = reader["max_current"].ToString().Trim();
                        motorItem.modelspec_energy = reader["energy"].ToString().Trim();
                        motorItem.model_voltage_regenerate_start_voltage = reader["regenerate_start_voltage"].ToString().Trim();
                        motorItem.modelspec_min_allowable_resistance = reader["min_allowable_resistance"].ToString().Trim();

                        motorList.Add(motorItem);
                        pos_ret = -60;
                    }
                    pos_ret = -70;

                    // リソースを解放する
                    Conn.Close();

                    // As in GetMotorList_SGD7, entries the caller already had count toward
                    // success.
                    if (motorList.Count > 0)
                    {
                        pos_ret = 0;
                    }
                }
            }
            catch (System.Exception)
            {
            }

            return pos_ret;
        }

        // 軸データ　読み込み
        public int GetMotorData(long motorsp_id, ref double torque_constant, ref double coil_resistance, ref double coil_mass, ref double force_constant)
        {
            // If several entries share the id, only the first in list order is used.
            var motors = from m in mListMotorInfo
                         where m.id == motorsp_id
                         select m;

            if (motors.Count() > 0)
            {
                SigmaSizeDA.MotorInfo motor = motors.ElementAt(0);

                // The ref outputs are written only on a match. On -10, the caller's values stay as
                // passed.
                torque_constant = motor.torqueConstant;
                coil_resistance = motor.coilResistance;
                coil_mass = motor.coilMass;
                force_constant = motor.forceConstant;

                return 0;
            }

            return -10;
        }
    }
}
