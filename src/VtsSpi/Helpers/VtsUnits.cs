/*
 * Holds a selected length unit and angle unit and converts values between millimetres or radians
 * and those units. ConvertFromMM and ConvertFromRadians map into the selected unit, while
 * ConvertToMM and ConvertToRadians apply the inverse factor for the same setting. Both settings
 * live on the instance, so every result depends on the settings current at the time of the call.
 */
using System;
using System.Security.Principal;
using Microsoft.Win32;

namespace VtsSpi
{
	/// <summary>
	/// Marked serializable, so the two unit settings travel with the instance when it is
	/// serialized.
	/// </summary>
	[Serializable]
	public class VtsUnits
    {
        #region Enumerations

        public enum VtsMeasurementSetting
        {
            mm,
            mm100,
            inch,
            inch100,
            mils,
            um
        }

        public enum VtsAngleSetting
        {
            radians,
            degrees
        }

        #endregion

        #region Data Members

        /// <summary>
        /// No initializer is needed here, because mm is the enum's first member and so is the
        /// field's zero default.
        /// </summary>
        private VtsMeasurementSetting m_measurementSetting; // It Default Value to mm.
        private VtsAngleSetting m_angleSetting = VtsAngleSetting.degrees;  // It Default Value to degrees.

        #endregion

        #region Constructor

        public VtsUnits()
        {
        }
        #endregion

        #region Properties

        public VtsMeasurementSetting CurrentMeasurementSetting
        {
            get
            {
                return m_measurementSetting;
            }

            set
            {
                m_measurementSetting = value;
            }

        }

        public VtsAngleSetting CurrentAngleSetting
        {
            get
            {
                return m_angleSetting;
            }

            set
            {
                m_angleSetting = value;
            }

        }
        #endregion

        #region Region methods

        /// <summary>
        /// Divides by the millimetre size of one selected unit: with inch, 50.8 becomes 2; with
        /// inch100, 2.54 becomes 10; with mils, 0.254 becomes 10. The mm100 setting multiplies by
        /// 100 and um multiplies by 1000.
        /// </summary>
        public double ConvertFromMM(double value)
        {
            double returnValue = value;
            // A value that matches no case, such as an integer cast to the enum, leaves the input
            // unchanged, exactly as mm does.
            switch (m_measurementSetting)
            {
                case VtsMeasurementSetting.mm:
                    break;
                case VtsMeasurementSetting.mm100:
                    returnValue *= 100;
                    break;
                case VtsMeasurementSetting.inch:
                    returnValue /= 25.4;
                    break;
                case VtsMeasurementSetting.inch100:
                    returnValue /= 0.254;
                    break;
                case VtsMeasurementSetting.mils:
                    returnValue /= 0.0254;
                    break;
                case VtsMeasurementSetting.um:
                    returnValue *= 1000;
                    break;
            }
            return returnValue;
        }

        /// <summary>
        /// Reverses ConvertFromMM for the same setting, so the round trip returns the input up to
        /// floating-point rounding; for example, with inch100, 10 becomes 2.54 mm.
        /// </summary>
        public double ConvertToMM(double value)
        {
            double returnValue = value;
            switch (m_measurementSetting)
            {
                case VtsMeasurementSetting.mm:
                    break;
                case VtsMeasurementSetting.mm100:
                    returnValue /= 100;
                    break;
                case VtsMeasurementSetting.inch:
                    returnValue *= 25.4;
                    break;
                case VtsMeasurementSetting.inch100:
                    returnValue *= 0.254;
                    break;
                case VtsMeasurementSetting.mils:
                    returnValue *= 0.0254;
                    break;
                case VtsMeasurementSetting.um:
                    returnValue /= 1000;
                    break;
            }
            return returnValue;
        }

        /// <summary>
        /// With degrees, π/2 becomes 90; with radians, the value passes through unchanged.
        /// </summary>
        public double ConvertFromRadians(double value)
        {
            double returnValue = value;
            switch (m_angleSetting)
            {
                case VtsAngleSetting.radians:
                    break;
                case VtsAngleSetting.degrees:
                    // Math.PI is a double, so 180 / Math.PI is computed in floating point and no
                    // integer division occurs.
                    returnValue *= 180 / Math.PI;
                    break;
            }
            return returnValue;
        }

        /// <summary>
        /// Inverse of ConvertFromRadians: with degrees, 90 becomes π/2, about 1.5708.
        /// </summary>
        public double ConvertToRadians(double value)
        {
            double returnValue = value;
            switch (m_angleSetting)
            {
                case VtsAngleSetting.radians:
                    break;
                case VtsAngleSetting.degrees:
                    returnValue *= Math.PI / 180;
                    break;
            }
            return returnValue;
        }

        #endregion
    }
}
