/*
 * Holds the four indication and four mass uncertainty contributions for one test load. Each set is
 * combined as a root sum of squares and copied onto a shared calibration component. The two
 * ToCalibrationComponent methods write different properties, U1 to U4 and U5 to U8, so calling
 * both on one component fills all eight. The exception type carries a numeric error code and the
 * name of the component that failed.
 */
using System;
using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.ACC.Calculations
{
    public class UncertaintyCalculationException : Exception
    {
        public int ErrorCode { get; private set; }
        public string ComponentName { get; private set; }
        public UncertaintyCalculationException(int errorCode,string componentName, string message)
            : base(message)
        {
            ErrorCode = errorCode;
            ComponentName = componentName;
        }
    }

    [Serializable]
    public class UncertaintyOfIndication
    {
        public UncertaintyOfIndication(double testLoadValue, double u1, double u2, double u3, double u4)
        {
            TestLoadValue = testLoadValue;
            U1 = u1;
            U2 = u2;
            U3 = u3;
            U4 = u4;
        }

        public double TestLoadValue { get; private set; }

        public double U1 { get; private set; }
        public double U2 { get; private set; }
        public double U3 { get; private set; }
        public double U4 { get; private set; }
        /// <summary>
        /// Root sum of squares of the four contributions, worked out on every read and never
        /// stored. For example, U1=3, U2=4, U3=0 and U4=0 give sqrt(9+16)=5.
        /// </summary>
        public double UncertaintyValue { get { return Math.Sqrt(Math.Pow(U1, 2) + Math.Pow(U2, 2) + Math.Pow(U3, 2) + Math.Pow(U4, 2)); } }


        /// <summary>
        /// Sets properties on the object passed in; the ref variable itself is never reassigned.
        /// U1, U2 and U4 are set through a cast to UncertanityComponent, and U3 is set directly.
        /// </summary>
        public void ToCalibrationComponent(ref UncertanityAtCalibrationComponent calibrationComponent)
        {
            ((UncertanityComponent)calibrationComponent).U1 = U1;
            ((UncertanityComponent)calibrationComponent).U2 = U2;
            calibrationComponent.U3 = U3;
            ((UncertanityComponent)calibrationComponent).U4 = U4;
        }
    }

    [Serializable]
    public class UncertaintyOfMass
    {
        public UncertaintyOfMass(double testLoadValue, double u5, double u6, double u7, double u8)
        {
            TestLoadValue = testLoadValue;
            U5 = u5;
            U6 = u6;
            U7 = u7;
            U8 = u8;
        }

        public double TestLoadValue { get; private set; }

        public double U5 { get; private set; }
        public double U6 { get; private set; }
        public double U7 { get; private set; }
        public double U8 { get; private set; }
        public double UncertaintyValue { get { return Math.Sqrt(Math.Pow(U5, 2) + Math.Pow(U6, 2) + Math.Pow(U7, 2) + Math.Pow(U8, 2)); } }

        public void ToCalibrationComponent(ref UncertanityAtCalibrationComponent calibrationComponent)
        {
            calibrationComponent.U5 = U5;
            calibrationComponent.U6 = U6;
            calibrationComponent.U7 = U7;
            calibrationComponent.U8 = U8;
        }
    }
}
