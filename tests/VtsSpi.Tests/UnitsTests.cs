/*
 * Checks VtsUnits conversions without any session: each length setting converts 2.54 mm to its
 * expected value and back, and the angle settings convert between radians and degrees, compared to
 * nine decimal places.
 */
using System;
using VtsSpi;
using Xunit;

namespace VtsSpi.Tests
{
	/// <summary>
	/// VtsUnits conversions of lengths and angles.
	/// </summary>
	public class UnitsTests
	{
		/// <summary>
		/// 2.54 mm is exactly 0.1 inch, giving 254 in mm100, 10 in inch100, 100 in mils and 2540 in
		/// um.
		/// </summary>
		[Theory]
		[InlineData(VtsUnits.VtsMeasurementSetting.mm, 2.54)]
		[InlineData(VtsUnits.VtsMeasurementSetting.mm100, 254.0)]
		[InlineData(VtsUnits.VtsMeasurementSetting.inch, 0.1)]
		[InlineData(VtsUnits.VtsMeasurementSetting.inch100, 10.0)]
		[InlineData(VtsUnits.VtsMeasurementSetting.mils, 100.0)]
		[InlineData(VtsUnits.VtsMeasurementSetting.um, 2540.0)]
		public void LengthsConvertFromAndToMillimetres(VtsUnits.VtsMeasurementSetting setting, double dExpected)
		{
			VtsUnits units = new VtsUnits();
			units.CurrentMeasurementSetting = setting;

			Assert.Equal(dExpected, units.ConvertFromMM(2.54), 9);
			Assert.Equal(2.54, units.ConvertToMM(dExpected), 9);
		}

		[Fact]
		public void AnglesConvertBetweenRadiansAndDegrees()
		{
			VtsUnits units = new VtsUnits();

			// The default angle setting is degrees, so pi radians reads as 180; under the radians
			// setting values pass through unchanged.
			Assert.Equal(VtsUnits.VtsAngleSetting.degrees, units.CurrentAngleSetting);
			Assert.Equal(180.0, units.ConvertFromRadians(Math.PI), 9);
			Assert.Equal(Math.PI, units.ConvertToRadians(180.0), 9);

			units.CurrentAngleSetting = VtsUnits.VtsAngleSetting.radians;
			Assert.Equal(Math.PI, units.ConvertFromRadians(Math.PI), 9);
			Assert.Equal(Math.PI, units.ConvertToRadians(Math.PI), 9);
		}
	}
}
