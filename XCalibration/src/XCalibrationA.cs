using System.ComponentModel;
using MultiLanguge.GlobalizedPropertyGrid;

namespace XCalibration
{
	/// <summary>
	/// 自适应标定类
	/// </summary>
	public class XCalibrationA : GlobalizedObject,ICalibration
	{
		/// <summary>
		/// CurUnit starts as mm (enum value 0) because no constructor assigns it.
		/// </summary>
		private CalibrationUint _unit;
		private CalibrationUint _curUnit;
		private string _name;

		private float actValueX; //实际值
		private float actValueY;
		/// <summary>
		/// Starts at 1 so the ratio actual / measured is defined before a measured value is
		/// entered.
		/// </summary>
		private float inValue = 1; //测量值
		private float valueX = 1;//标定值
		private float valueY = 1;

		/// <summary>
		/// 构造函数
		/// </summary>
		public XCalibrationA()
		{
			
		}

		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="name">标定名称</param>
		/// <param name="unit">标定单位</param>
		public XCalibrationA(string name, CalibrationUint unit,float value)
		{
			this._name = name;
			this._unit = unit;
			this.valueX = value;
			this.valueY = value;
		}

		/// <summary>
		/// 实际值
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		public float ActValueX
		{
			get { return actValueX; }
			set 
			{
				actValueX = value;
				// Scale factor = actual / measured; for example actual 10, measured 8 gives 1.25.
				// A measured value of 0 gives infinity or NaN under float division rather than an
				// exception.
				valueX = actValueX / inValue;
			}
		}

		/// <summary>
		/// 实际值
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[DisplayName("实际值Y")]
		[Browsable(false)]
		public float ActValueY
		{
			get { return actValueY; }
			set 
			{
				actValueY = value;
				// Y uses the same measured value as X.
				valueY = actValueY / inValue;
			}
		}

		/// <summary>
		/// 测量值
		/// </summary>
		[Browsable(false)]
		[DisplayName("测量值")]
		[ReadOnly(true)]
		public float InValue
		{
			get { return inValue; }
			set 
			{
				inValue = value;
				// Both factors are recomputed against the new measured value.
				valueX = actValueX / inValue;
				valueY = actValueY / inValue;
			}
		}

		/// <summary>
		/// 当前单位
		/// </summary>
		[Browsable(false)]
		public CalibrationUint CurUnit
		{
			get { return _curUnit; }
			set { _curUnit = value; }
		}

		/// <summary>
		/// 标定X
		/// </summary>
		[DisplayName("标定值")]
		[Browsable(false)]
		[ReadOnly(true)]
		public float ValueX
		{
			get { return valueX; }
			set { valueX = value; }
		}

		/// <summary>
		/// 标定Y
		/// </summary>
		[Browsable(false)]
		[DisplayName("标定值Y")]
		[ReadOnly(true)]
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

		/// <summary>
		/// 标定名称
		/// </summary>
		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}

		public void setUnit(CalibrationUint unit)
		{
			this._unit = unit;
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
