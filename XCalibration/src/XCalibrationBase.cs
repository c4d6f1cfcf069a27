/*
 * Holds one named calibration: a standard unit, a current unit, a scalar Value, and separate X and
 * Y factors. All of these are plain read-write state with no derived values. Unit and CurUnit are
 * independent fields, so changing one never updates the other.
 */
namespace XCalibration
{
    /// <summary>
    /// 基本标定值
    /// </summary>
    public class XCalibrationBase : ICalibration
    {
        /// <summary>
        /// Scalar factor read through Value and written through setValue. It stays 0 unless set,
        /// and UnitCalibration forwards it as its own Value.
        /// </summary>
        private float _value;
		/// <summary>
		/// X and Y default to 1, so an object built with either of the two shorter constructors
		/// scales by one on each axis.
		/// </summary>
		private float valueX = 1;
		private float valueY = 1;

		private CalibrationUint _unit;//标准单位
		private CalibrationUint _curUnit;//当前单位
        private string _name;//标定名

        /// <summary>
        /// 构造函数
        /// </summary>
        public XCalibrationBase()
        {

        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="name">标定名称</param>
        /// <param name="unit">标定单位</param>
        public XCalibrationBase(string name, CalibrationUint unit)
        {
            this._name = name;
            this._unit = unit;
        }

		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="name">标定名称</param>
		/// <param name="unit">标定单位</param>
		public XCalibrationBase(string name, CalibrationUint unit, float valueX, float valueY)
			: this(name, unit)
		{
			// Runs after the two-argument constructor has set the name and unit, so only the
			// factors are assigned here.
			this.valueX = valueX;
			this.valueY = valueY;
		}

		/// <summary>
		/// 标定值
		/// </summary>
		public float Value
		{
			get { return _value; }
			set { _value = value; }
		}

		/// <summary>
		/// 标定值X
		/// </summary>
		public float ValueX
		{
			get { return valueX; }
			set { valueX = value; }
		}

		/// <summary>
		/// 标定值Y
		/// </summary>
		public float ValueY
		{
			get { return valueY; }
			set { valueY = value; }
		}

		/// <summary>
		/// 标定单位
		/// </summary>
		public CalibrationUint Unit
		{
			get { return _unit; }
			set { _unit = value; }
		}

		public CalibrationUint CurUnit
		{
			get { return _curUnit; }
			set { _curUnit = value; }
		}

        /// <summary>
        /// 标定名称
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

		/// <summary>
		/// setUnit, setValue, setName and getName read and write the same fields as the Unit, Value
		/// and Name properties.
		/// </summary>
		public void setUnit(CalibrationUint unit)
		{
			this._unit = unit;
		}

		public void setValue(float value)
		{
			this._value = value;
		}

        public void setName(string name)
        {
            this._name = name;
        }

        public string getName()
        {
            return this._name;
        }

    }
}
