/*
 * Defines the items a result lists. Each pairs a localized label (Description) with formatted
 * value text (DataDescription), which ResultDataBase gets by calling the virtual
 * getDataDescription on every read. Calibrated items derive from UnitResultData, which scales raw
 * values by the calibration's ValueX converted into its current unit. Lengths use that factor
 * once, while areas and densities use its square. Angle and plain description items need no
 * calibration.
 */
using System;
using XCalibration;

namespace XResult
{
    /// <summary>
    /// 结果数据
    /// </summary>
    public interface IResultData
    {
        /// <summary>
        /// 数据描述
        /// </summary>
        string Description { get; }
        /// <summary>
        /// 数据描述
        /// </summary>
        string DataDescription { get; }

    }


    /// <summary>
    /// 数据抽象类
    /// </summary>
    public class ResultDataBase: IResultData
    {
        /// <summary>
        /// 描述
        /// </summary>
        string description;

        /// <summary>
        /// 数据描述
        /// </summary>
        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        /// <summary>
        /// 数据描述
        /// </summary>
        public string DataDescription { get { return getDataDescription(); } }

        /// <summary>
        /// 数据描述抽象函数
        /// </summary>
        /// <returns></returns>
        public virtual string getDataDescription()
        {
            return "";
        }
    }

    /// <summary>
    /// 设度带单位数据抽象类
    /// </summary>
    public class UnitResultData : ResultDataBase
    {
        /// <summary>
        /// 带单位类
        /// </summary>
        ICalibration unit;

        /// <summary>
        /// 带单位类
        /// </summary>
        public ICalibration Unit { get { return unit; } }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="unit">带单位对象</param>
        public UnitResultData(ICalibration unit)
        {
            // A null unit is stored as is, but GetUnitValue and every override that reads
            // Unit.CurUnit then throw NullReferenceException.
            this.unit = unit;
        }

        /// <summary>
        /// 获取带单位值
        /// </summary>
        /// <returns></returns>
        public float GetUnitValue()
        {
            // Linear scale factor: ValueX times the factor UnitConverter returns for converting
            // Unit to CurUnit, e.g. ValueX 0.5 and a factor of 10 give 5.
            return unit.ValueX * UnitConverter.Convert(unit.Unit, unit.CurUnit);
        }
    }

    /// <summary>
    /// 面积结果数据
    /// </summary>
    public class AreaResultData : UnitResultData
    {
        /// <summary>
        /// 面积
        /// </summary>
        float area;

        public AreaResultData(float area, ICalibration unit) : base(unit)
        {
            Description =   MultiLanguge.StringManager.Instance.GetString("strArea");
            this.area = area;
        }

        /// <summary>
        /// 数据描述
        /// </summary>
        /// <returns></returns>
        public override string getDataDescription()
        {
           
            // Area scales with the square of the linear factor: area 400 with GetUnitValue 0.5
            // gives 400 × 0.25 = 100.00, followed by CurUnit and a superscript two.
            return (area * Math.Pow(GetUnitValue(),2)).ToString("F2")+Unit.CurUnit+"²";
        }

    }

    public class DensityResultData : UnitResultData
    {
        float density;
        int count;
        float area;

        public DensityResultData(int count, float area, ICalibration unit) : base(unit)
        {
            Description = MultiLanguge.StringManager.Instance.GetString("strGrainDensity");
            this.area = area;
            this.count = count;
        }

        /// <summary>
        /// 数据描述
        /// </summary>
        /// <returns></returns>
        public override string getDataDescription()
        {
            // Converts the raw area to calibrated units, then divides the count by it, e.g. count
            // 50, area 10000 and factor 0.1 give 100 and then 0.50. Because this is float
            // division, a zero area yields Infinity, or NaN when the count is also zero.
            float unitArea = (float)(area * Math.Pow(GetUnitValue(), 2));
             // The field is overwritten on each call, so it holds only the last computed density.
             density = count / unitArea;
            return density.ToString("F2") + "/" + Unit.CurUnit + "²";
        }
    }

    public class UserValueResultData : UnitResultData
    {

        /// <summary>
        /// Public field, so a change after construction shows in the next DataDescription read,
        /// since the text is formatted on demand.
        /// </summary>
        public float value;

        public UserValueResultData(string description,float value,ICalibration unit) : base(unit)
        {

            this.Description = description;
            this.value = value;
        }

        public override string getDataDescription()
        {
            // Linear scaling: value 120 with factor 0.5 formats as 60.00 followed by CurUnit.
            return (value * GetUnitValue()).ToString("F2")+ Unit.CurUnit;
        }
    }

    /// <summary>
    /// Girth, radius, length, width and height items differ from UserValueResultData only in the
    /// label key passed to the base constructor.
    /// </summary>
    public class GirthResultData : UserValueResultData
    {
        public GirthResultData(float girth, ICalibration unit) : base(MultiLanguge.StringManager.Instance.GetString("strGirth"),girth,unit)
        {
        }
    }

    public class RadiusResultData : UserValueResultData
    {
        public RadiusResultData(float radius, ICalibration unit) : base(MultiLanguge.StringManager.Instance.GetString("strDimer"), radius, unit)
        {
        }
    }

    public class AngleResultData : ResultDataBase
    {
        float angle;

        public AngleResultData(float angle)
        {
            this.angle = angle;
            Description = MultiLanguge.StringManager.Instance.GetString("strAngle");
        }

        /// <summary>
        /// 数据描述
        /// </summary>
        /// <returns></returns>
        public override string getDataDescription()
        {
            // The raw value is shown with two decimals and a degree sign, with no calibration
            // applied.
            return angle.ToString("F2") + "°";
        }
    }

    public class LengthResutlData : UserValueResultData
    {
        public LengthResutlData(float length, ICalibration unit) :
            base(MultiLanguge.StringManager.Instance.GetString("strLength"),length,unit)
        {
        }
    }

    public class WidthResultData : UserValueResultData
    {
        public WidthResultData(float width, ICalibration unit) : 
            base(MultiLanguge.StringManager.Instance.GetString("strWidth"),width,unit)
        {
        }
    }

    public class HeightResultData : UserValueResultData
    {
        public HeightResultData(float height, ICalibration unit) : 
            base(MultiLanguge.StringManager.Instance.GetString("strHeight"),height, unit)
        {
            
        }
    }

    public class DescriptionResultData : ResultDataBase
    {
        string dataDescription;
        public DescriptionResultData(string description, string dataDescription)
        {
            Description = description;
            this.dataDescription = dataDescription;
        }

        /// <summary>
        /// Returns the caller's text unchanged, for values such as the grain count that are already
        /// formatted.
        /// </summary>
        public override string getDataDescription()
        {
            return dataDescription;
        }
    }
}
