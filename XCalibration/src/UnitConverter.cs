/*
 * Supplies scale factors between length units from a table of ordered unit pairs, built once in
 * the protected constructor of a private static instance. Convert looks up a pair and returns its
 * stored factor, or 1 when the pair is not in the table. KeyValuePair is a struct, so lookups
 * match on the values of both units.
 */
using System;
using System.Collections.Generic;

namespace XCalibration
{
	/// <summary>
	/// 对标单位:包括毫米、厘米、微米、纳米、密耳
	/// </summary>
	public class UnitConverter
	{
		/// <summary>
		/// 对标单位类的静态对象
		/// </summary>
		private static UnitConverter instance = new UnitConverter();

		/// <summary>
		/// 单位之间的系数，如厘米与毫米的关系是1.0-10.0,等等
		/// </summary>
		private Dictionary<KeyValuePair<CalibrationUint, CalibrationUint>, float> units;

		/// <summary>
		/// 构造函数
		/// </summary>
		protected UnitConverter()
		{
			// Each key is a (from, to) pair and its value is how many "to" units make one "from"
			// unit, e.g. (cm, mm) gives 10, so 2.5 cm times 10 is 25 mm. Every pair may be added
			// only once, since Dictionary.Add throws on a duplicate key.
			units = new Dictionary<KeyValuePair<CalibrationUint, CalibrationUint>, float>();

			units.Add(new KeyValuePair<CalibrationUint, CalibrationUint>(
				CalibrationUint.cm,
				CalibrationUint.cm), 1);
			units.Add(new KeyValuePair<CalibrationUint, CalibrationUint>(
				CalibrationUint.cm,
				CalibrationUint.mm), 10);
			units.Add(new KeyValuePair<CalibrationUint, CalibrationUint>(
				CalibrationUint.cm,
				CalibrationUint.nm), (float)(System.Math.Pow(10, 7)));
			units.Add(new KeyValuePair<CalibrationUint, CalibrationUint>(
				CalibrationUint.cm,
				CalibrationUint.μm), (float)(System.Math.Pow(10, 4)));
			// The mil factors rest on 1 mil = 0.0254 mm, the value the mil-to-mm entry stores: 10
			// mm / 0.0254 ≈ 393.70078 mil per cm.
			units.Add(new KeyValuePair<CalibrationUint, CalibrationUint>(
				CalibrationUint.cm,
				CalibrationUint.mil), 393.70078f);

			units.Add(new KeyValuePair<CalibrationUint, CalibrationUint>(
				CalibrationUint.mm,
				CalibrationUint.cm), 0.1f);
			units.Add(new KeyValuePair<CalibrationUint, CalibrationUint>(
				CalibrationUint.mm,
				CalibrationUint.mm), 1);
			units.Add(new KeyValuePair<CalibrationUint, CalibrationUint>(
				CalibrationUint.mm,
				CalibrationUint.nm), (float)(System.Math.Pow(10, 6)));
			units.Add(new KeyValuePair<CalibrationUint, CalibrationUint>(
				CalibrationUint.mm,
				CalibrationUint.μm), (float)(System.Math.Pow(10, 3)));
			units.Add(new KeyValuePair<CalibrationUint, CalibrationUint>(
				CalibrationUint.mm,
				CalibrationUint.mil), 39.37008f);

			units.Add(new KeyValuePair<CalibrationUint, CalibrationUint>(
				CalibrationUint.nm,
				CalibrationUint.cm), (float)(System.Math.Pow(10, -7)));
			units.Add(new KeyValuePair<CalibrationUint, CalibrationUint>(
				CalibrationUint.nm,
				CalibrationUint.mm), (float)(System.Math.Pow(10, -6)));
			units.Add(new KeyValuePair<CalibrationUint, CalibrationUint>(
				CalibrationUint.nm,
				CalibrationUint.nm), 1);
			units.Add(new KeyValuePair<CalibrationUint, CalibrationUint>(
				CalibrationUint.nm,
				CalibrationUint.μm), (float)(System.Math.Pow(10, -3)));
			// This is worked out in double and then cast to float: 1e-6 mm / 0.0254 mm per mil ≈
			// 3.937e-5 mil per nm.
			units.Add(new KeyValuePair<CalibrationUint, CalibrationUint>(
				CalibrationUint.nm,
				CalibrationUint.mil), (float)(System.Math.Pow(10, -6) / 0.0254));

			units.Add(new KeyValuePair<CalibrationUint, CalibrationUint>(
				CalibrationUint.μm,
				CalibrationUint.cm), (float)(System.Math.Pow(10, -4)));
			units.Add(new KeyValuePair<CalibrationUint, CalibrationUint>(
				CalibrationUint.μm,
				CalibrationUint.mm), (float)(System.Math.Pow(10, -3)));
			units.Add(new KeyValuePair<CalibrationUint, CalibrationUint>(
				CalibrationUint.μm,
				CalibrationUint.nm), (float)(System.Math.Pow(10, 3)));
			units.Add(new KeyValuePair<CalibrationUint, CalibrationUint>(
				CalibrationUint.μm,
				CalibrationUint.μm), 1);
			units.Add(new KeyValuePair<CalibrationUint, CalibrationUint>(
				CalibrationUint.μm,
				CalibrationUint.mil), (float)(System.Math.Pow(10, -3) / 0.0254));

			units.Add(new KeyValuePair<CalibrationUint, CalibrationUint>(
				CalibrationUint.mil,
				CalibrationUint.cm), 0.00254f);
			units.Add(new KeyValuePair<CalibrationUint, CalibrationUint>(
				CalibrationUint.mil,
				CalibrationUint.mm), 0.0254f);
			// 0.0254 mm per mil times 1e6 nm per mm gives 25400 nm per mil. The inner float cast
			// of 10^6 is exact.
			units.Add(new KeyValuePair<CalibrationUint, CalibrationUint>(
				CalibrationUint.mil,
				CalibrationUint.nm), (float)(0.0254 * (float)System.Math.Pow(10, 6)));
			units.Add(new KeyValuePair<CalibrationUint, CalibrationUint>(
				CalibrationUint.mil,
				CalibrationUint.μm), (float)(0.0254 * (float)System.Math.Pow(10, 3)));
			units.Add(new KeyValuePair<CalibrationUint, CalibrationUint>(
				CalibrationUint.mil,
				CalibrationUint.mil), 1);
		}

		/// <summary>
		/// 根据单位对标的静态方法，unit2对标成unit1
		/// </summary>
		/// <param name="unit1">被对标单位</param>
		/// <param name="unit2">对标单位</param>
		/// <returns>返回对标后的数值</returns>
		public static float Convert(CalibrationUint unit1, CalibrationUint unit2)
		{
			// Any pair not in the table, including every pair that involves CAMERA, falls through
			// to 1, so the value is left unscaled instead of causing an exception.
			if (instance.units.ContainsKey(new KeyValuePair<CalibrationUint, CalibrationUint>(
				unit1, unit2)))
			{
				return instance.units[new KeyValuePair<CalibrationUint, CalibrationUint>(
					unit1,
					unit2)];
			}
			else
			{
				return 1f;
			}
		}
	}
}
