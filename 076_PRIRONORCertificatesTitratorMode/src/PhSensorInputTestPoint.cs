/*
 * Models a pH sensor input test point. Besides the inherited as-found and as-left readings for
 * sensor 1, it keeps separate as-found and as-left readings for a second sensor. The constructors
 * clone every reading, so a stored point never shares reading objects with its source.
 * UpdateValues first lets the base copy the sensor 1 reading for the requested side, then copies
 * the matching sensor 2 reading. GetResultForOption combines the sensor 1 and sensor 2 results for
 * the same side.
 */
using System;
using System.Linq;
using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.Titrator.Models
{
    [Serializable]
    public class PhSensorInputTestPoint : TestPoint
    {
        #region Constructors

        public PhSensorInputTestPoint()
        { }

        public PhSensorInputTestPoint(int testPointOrder,
                                      double? testPointValue,
                                      string testPointValueFormatString,
                                      string unitOfMeasure,
                                      PhSensorInputPointReading sensor1Reading,
                                      PhSensorInputPointReading sensor2Reading) :
        base(testPointOrder, testPointValue, testPointValueFormatString, unitOfMeasure, sensor1Reading)
        {
            // sensor1Reading must not be null, because the base constructor clones it.
            // sensor2Reading is optional; when it is null, both sensor 2 readings stay null.
            if (sensor2Reading != null)
            {
                // The two sides get separate clones, so editing the as-found reading does not
                // change the as-left one.
                Sensor2AsFoundReading = sensor2Reading.Clone() as PhSensorInputPointReading;
                Sensor2AsLeftReading = sensor2Reading.Clone() as PhSensorInputPointReading;
            }
        }

        private PhSensorInputTestPoint(PhSensorInputTestPoint other)
            : base(other)
        {
            if (other.Sensor2AsFoundReading != null)
                Sensor2AsFoundReading = other.Sensor2AsFoundReading.Clone() as PhSensorInputPointReading;

            if (other.Sensor2AsLeftReading != null)
                Sensor2AsLeftReading = other.Sensor2AsLeftReading.Clone() as PhSensorInputPointReading;
        }

        #endregion

        #region Public Properties

        public PhSensorInputPointReading Sensor2AsFoundReading { get; set; }

        public PhSensorInputPointReading Sensor2AsLeftReading { get; set; }

        #endregion

        #region Methods

        override public void UpdateValues(bool asLeft, BaseTestPoint testPoint)
        {
            base.UpdateValues(asLeft, testPoint);

            // This check runs after the base call, whose own check rejects anything that is not a
            // TestPoint. A plain TestPoint passes there but is rejected here.
            var impedanceTestPoint = testPoint as PhSensorInputTestPoint;
            if (impedanceTestPoint == null)
            {
                throw new ArgumentException("testPoint should be type of TestPointPhSensorInputTestPoint", "testPoint");
            }

            // The check uses the source's as-found reading even when the as-left side is being
            // updated. A source without that reading leaves both sensor 2 readings of this point
            // unchanged.
            if (impedanceTestPoint.Sensor2AsFoundReading == null)
                return;

            if (asLeft)
            {
                Sensor2AsLeftReading = impedanceTestPoint.Sensor2AsLeftReading.Clone() as PhSensorInputPointReading;
            }
            else
            {
                Sensor2AsFoundReading = impedanceTestPoint.Sensor2AsFoundReading.Clone() as PhSensorInputPointReading;
            }
        }

        override public IndicationResult GetResultForOption(Options option)
        {
            var paramResult = base.GetResultForOption(option);

            IndicationResult sensor2Result;
            // Only the exact values PerformedAsFound and AsLeft are handled. Any other value,
            // including both flags combined, throws.
            switch (option)
            {
                case Options.PerformedAsFound:
                    {
                        sensor2Result = Sensor2AsFoundReading == null ? IndicationResult.Na :
                            Sensor2AsFoundReading.ToleranceResult;
                        break;
                    }
                case Options.AsLeft:
                    {
                        sensor2Result = Sensor2AsLeftReading == null ? IndicationResult.Na :
                            Sensor2AsLeftReading.ToleranceResult;
                        break;
                    }
                default:
                    throw new NotImplementedException(
                        string.Format("Handling of {0} is not implemented", option));
            }

            // The two results are compared by their underlying enum numbers, so the order of the
            // IndicationResult members decides which result wins, Na included.
            return (IndicationResult)Math.Max((int)paramResult, (int)sensor2Result);
        }

        #endregion

        #region ICloneable Methods

        override public Object Clone()
        {
            return new PhSensorInputTestPoint(this);
        }

        #endregion

    }
}
