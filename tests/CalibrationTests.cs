/*
 * Checks three parts of the calibration library. The first is the factor between two length units.
 * The second is the correction factor that a calibration derives from an actual value and a
 * measured value. The third is the display names its properties show in a property grid.
 */
using System.ComponentModel;
using XCalibration;
using Xunit;

namespace Tests
{
    public class CalibrationTests
    {
        [Fact]
        public void UnitConversion()
        {
            // Convert returns the factor that takes a value in the first unit to the second, so 1
            // cm gives 10 mm, and a unit to itself gives 1.
            Assert.Equal(10f, UnitConverter.Convert(CalibrationUint.cm, CalibrationUint.mm));
            Assert.Equal(1000f, UnitConverter.Convert(CalibrationUint.mm, CalibrationUint.μm));
            Assert.Equal(0.0254f, UnitConverter.Convert(CalibrationUint.mil, CalibrationUint.mm));
            Assert.Equal(1f, UnitConverter.Convert(CalibrationUint.nm, CalibrationUint.nm));
        }

        [Fact]
        public void CorrectionFactorIsActualOverMeasured()
        {
            var calibration = new XCalibrationA("a", CalibrationUint.mm, 0);
            calibration.InValue = 8;
            calibration.ActValueX = 10;
            // ValueX is ActValueX over InValue, 10 / 8 = 1.25, and is recomputed when InValue
            // changes afterwards: 10 / 20 = 0.5.
            Assert.Equal(1.25f, calibration.ValueX);
            calibration.InValue = 20;
            Assert.Equal(0.5f, calibration.ValueX);
            // Y follows a later measured value too.
            calibration.ActValueY = 10;
            calibration.InValue = 4;
            // 10 / 4 = 2.5.
            Assert.Equal(2.5f, calibration.ValueY);
        }

        [Fact]
        public void PropertyGridShowsGlobalizedNames()
        {
            var properties = TypeDescriptor.GetProperties(new XCalibrationA());
            // TypeDescriptor reports the same display names a PropertyGrid shows, so these checks
            // match what the user sees.
            Assert.Equal("实际值", properties["ActValueX"].DisplayName);
            Assert.Equal("标定值", properties["ValueX"].DisplayName);
            // A key with no entry comes back unchanged.
            Assert.Equal("strUnknownKey", MultiLanguge.StringManager.Instance.GetString("strUnknownKey"));
        }
    }
}
