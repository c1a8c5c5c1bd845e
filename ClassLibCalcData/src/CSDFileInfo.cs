/*
 * Holds the per-axis settings that feed a calculation. CSDFileInfo owns a list of AxisInfo
 * records, and AxisInfo is a flat set of properties over private fields with no logic of its own.
 * The int constructor fills the list with default AxisInfo objects, which have null strings, false
 * flags and zero numbers, and callers then fill them in through the setters. The full AxisInfo
 * constructor sets every property at once. Both classes carry [Serializable], which the
 * binary-formatter DeepClone extension needs to copy a whole CSDFileInfo, including its private
 * fields and each list item.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ClassLibCalcData
{
    //軸数を保持するクラス
    [Serializable]
    public class CSDFileInfo
    {
        /// <summary>
        /// _axisNo is kept only as a private field with no property, so it does not set the list
        /// length and cannot be read from outside; a binary copy carries it along, but a serializer
        /// that writes only public members would drop it.
        /// </summary>
        int _axisNo;
        /// <summary>
        /// This can be null, because the parameterless constructor leaves it unset, so code that
        /// reads AxisInfo from such an instance must assign it or check for null first.
        /// </summary>
        List<AxisInfo> _axisinfo;
        /// <summary>
        /// The getter returns the live list rather than a copy, so adding or removing entries
        /// through it changes this instance; the setter swaps in another list reference, and
        /// DeepClone gives an independent copy.
        /// </summary>
        public List<AxisInfo> AxisInfo
        {
            get { return _axisinfo; }
            set { _axisinfo = value; }
        }

        public CSDFileInfo(int axisNo)
        {
            this._axisNo = axisNo;
            this._axisinfo = new List<AxisInfo>();
            // The loop runs eight times, and at each guard check Count is 0 through 7, which is
            // below 9, so every pass adds an item and the list ends with eight entries whatever
            // axisNo is; for example, axisNo 3 still gives eight.
            for (int i = 0; i < 8; i++)
            {
                if (this._axisinfo.Count < 9)//動力軸追加のため（軸数+1）に対応
                {
                    // Each entry comes from the empty AxisInfo constructor, so its axis is 0 and
                    // no axis numbers are filled in here; callers must set them per entry.
                    this._axisinfo.Add(new AxisInfo());
                }
            }
        }

        /// <summary>
        /// This leaves _axisNo at 0 and the list null; XmlSerializer and similar tools need a
        /// public parameterless constructor like this one to create an instance before setting its
        /// properties.
        /// </summary>
        public CSDFileInfo()
        {
        }
    }

    //インスタンスに属性を保持するクラス
    [Serializable]
    public class AxisInfo
    {
        /// <summary>
        /// No property below checks its value: each is a plain get/set over one of these fields, so
        /// null strings, negative numbers or out-of-range shorts are stored exactly as given.
        /// </summary>
        short _axis;
        string _filepath;
        string _MotorForm;
        string _SvpackForm;
        string _mecha;
        string _file;
        string _vmap_t;
        string _vmap_v;
        string _vmap_t_unit;
        string _vmap_v_unit;
        /// <summary>
        /// The cycle time is held as text, not as a number, so parsing it and handling its unit
        /// fall to the code that reads it, and a null or empty string passes through unchanged.
        /// </summary>
        string _cycletime;        //サイクル時間[s]
        string _motorsp_id;
        string _ampsp_id;
        /// <summary>
        /// Both flags start false on an instance built by the empty constructor, so unit and
        /// converter operation are off until they are set.
        /// </summary>
        bool _multiaxisaizeflag;
        bool _converterflag;
        bool _graph_speed;        //指令速度をグラフに表示
        bool _graph_torque;       //完成トルクをグラフに表示
        bool _graph_power;        //消費電力をグラフに表示
        /// <summary>
        /// Every entry that CSDFileInfo(int) creates starts with valid set to false.
        /// </summary>
        bool _valid;              //ファイル読み込み可か
  
        /// <summary>
        /// Like the cycle time, the offset torque is a string, while kvn and the values after it
        /// are doubles.
        /// </summary>
        string _offset;     //オフセットトルク[Nm]
        double _kvn;   //速度ループゲイン[kHz]
        /// <summary>
        /// These doubles read as 0 until they are assigned, either through their setters or through
        /// the full constructor.
        /// </summary>
        double _ja;
        double _tfr;
        double _tc;
        double _tfw;
        double _tbw;
        double _eta;
        double _etaG;
        double _mw;
        double _mt;
        double _ffr;
        double _km;

        /// <summary>
        /// 軸番号
        /// </summary>
        public short axis
        {
            get { return _axis; }
            set { _axis = value; }
        }

        /// <summary>
        /// モータの名称
        /// </summary>
        public string MotorForm
        {
            get { return _MotorForm; }
            set { _MotorForm = value; }
        }

        /// <summary>
        /// 使用するアンプの名称
        /// </summary>
        public string SvpackForm
        {
            get { return _SvpackForm; }
            set { _SvpackForm = value; }
        }

        /// <summary>
        /// 軸の形態
        /// </summary>
        public string mecha
        {
            get { return _mecha; }
            set { _mecha = value; }
        }

        /// <summary>
        /// バイナリファイルのファイルパス
        /// </summary>
        public string filepath
        {
            get { return _filepath; }
            set { _filepath = value; }
        }

        /// <summary>
        /// バイナリファイル名
        /// </summary>
        public string file
        {
            get { return _file; }
            set { _file = value; }
        }

        /// <summary>
        /// バイナリファイルの時間データ(sec)のありか
        /// </summary>
        public string vmap_t
        {
            get { return _vmap_t; }
            set { _vmap_t = value; }
        }

        /// <summary>
        /// 速度データ(pls)のありか
        /// </summary>
        public string vmap_v
        {
            get { return _vmap_v; }
            set { _vmap_v = value; }
        }

        /// <summary>
        /// バイナリファイルの時間データの単位
        /// </summary>
        public string vmap_t_unit
        {
            get { return _vmap_t_unit; }
            set { _vmap_t_unit = value; }
        }

        /// <summary>
        /// 速度データの単位
        /// </summary>
        public string vmap_v_unit
        {
            get { return _vmap_v_unit; }
            set { _vmap_v_unit = value; }
        }

        /// <summary>
        /// サイクル時間[s]
        /// </summary>
        public string cycletime
        {
            get { return _cycletime; }
            set { _cycletime = value; }
        }

        /// <summary>
        /// SP_id for motor from sysRom.csv(ex.154)
        /// </summary>
        public string motorsp_id
        {
            get { return _motorsp_id; }
            set { _motorsp_id = value; }
        }
        /// <summary>
        /// SP_id for amp from sysRom.csv(ex 173）
        /// </summary>
        public string ampsp_id
        {
            get { return _ampsp_id; }
            set { _ampsp_id = value; }
        }
        /// <summary>
        /// ユニット運転の設定(True/false)
        /// </summary>
        public bool multiaxisaizeflag
        {
            get { return _multiaxisaizeflag; }
            set { _multiaxisaizeflag = value; }
        }
        /// <summary>
        /// コンバータ運転の設定（True/false）
        /// </summary>
        public bool converterflag
        {
            get { return _converterflag; }
            set { _converterflag = value; }
        }

        /// <summary>
        /// 指令速度をグラフに表示
        /// </summary>
        public bool graph_speed
        {
            get { return _graph_speed; }
            set { _graph_speed = value; }
        }

        /// <summary>
        /// 完成トルクをグラフに表示
        /// </summary>
        public bool graph_torque
        {
            get { return _graph_torque; }
            set { _graph_torque = value; }
        }

        /// <summary>
        /// 消費電力をグラフに表示
        /// </summary>
        public bool graph_power
        {
            get { return _graph_power; }
            set { _graph_power = value; }
        }

        /// <summary>
        /// ファイル読み込み可か（True/False）
        /// </summary>
        public bool valid
        {
            get { return _valid; }
            set { _valid = value; }
        }

        /// <summary>
        /// オフセットトルク[Nm]
        /// </summary>
        public string offset
        {
            get { return _offset; }
            set { _offset = value; }
        }

        /// <summary>
        /// 速度ループゲイン[kHz]
        /// </summary>
        public double kvn
        {
            get { return _kvn; }
            set { _kvn = value; }
        }

        public double ja
        {
            get { return _ja; }
            set { _ja = value; }
        }

        public double tfr
        {
            get { return _tfr; }
            set { _tfr = value; }
        }

        public double tc
        {
            get { return _tc; }
            set { _tc = value; }
        }

        public double tfw
        {
            get { return _tfw; }
            set { _tfw = value; }
        }

        public double tbw
        {
            get { return _tbw; }
            set { _tbw = value; }
        }

        public double eta
        {
            get { return _eta; }
            set { _eta = value; }
        }

        public double etaG
        {
            get { return _etaG; }
            set { _etaG = value; }
        }

        public double mw
        {
            get { return _mw; }
            set { _mw = value; }
        }

        public double mt
        {
            get { return _mt; }
            set { _mt = value; }
        }

        public double ffr
        {
            get { return _ffr; }
            set { _ffr = value; }
        }

        public double km
        {
            get { return _km; }
            set { _km = value; }
        }

        /// <summary>
        /// This sets all thirty-two values in parameter order through the properties, and because
        /// the setters only store, that matches writing the fields directly. Many neighboring
        /// parameters share a type, such as the run of strings or the twelve doubles, so swapping
        /// two positional arguments still compiles and silently stores values in the wrong fields;
        /// named arguments avoid that.
        /// </summary>
        public AxisInfo(short axis,
            string filepath,string MotorForm,
            string SvpackForm,
            string mecha,
            string file,
            string vmap_t,string vmap_v,
            string vmap_t_unit,string vmap_v_unit,
            string cycletime,
            string motorsp_id,string ampsp_id,
            bool multiaxisaizeflag,
            bool converterflag,
            bool graph_speed,
            bool graph_torque,
            bool graph_power,
            bool valid,
            string offset,
            double kvn,
            double ja,
            double tfr,
            double tc,
            double tfw,
            double tbw,
            double eta,
            double etaG,
            double mw,
            double mt,
            double ffr,
            double km)
        {
            this.axis = axis;
            this.filepath = filepath;
            this.MotorForm = MotorForm;
            this.SvpackForm = SvpackForm;
            this.mecha = mecha;
            this.file = file;
            this.vmap_t = vmap_t;
            this.vmap_v = vmap_v;
            this.vmap_t_unit = vmap_t_unit;
            this.vmap_v_unit = vmap_v_unit;
            this.cycletime = cycletime;
            this.motorsp_id = motorsp_id;
            this.ampsp_id = ampsp_id;
            this.multiaxisaizeflag = multiaxisaizeflag;
            this.converterflag = converterflag;
            this.graph_speed = graph_speed;
            this.graph_torque = graph_torque;
            this.graph_power = graph_power;
            this.valid = valid;
            this.offset = offset;
            this.kvn = kvn;
            this.ja = ja;
            this.tfr = tfr;
            this.tc = tc;
            this.tfw = tfw;
            this.tbw = tbw;
            this.eta = eta;
            this.etaG = etaG;
            this.mw = mw;
            this.mt = mt;
            this.ffr = ffr;
            this.km = km;
        }

        /// <summary>
        /// This is needed because declaring the full constructor removes the implicit parameterless
        /// one; CSDFileInfo(int) and any serializer that builds AxisInfo objects rely on it.
        /// </summary>
        public AxisInfo()
        {
        }
    }
}
