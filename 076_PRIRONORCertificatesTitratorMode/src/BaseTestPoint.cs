using System;
using System.Xml.Serialization;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Titrator.Models.CarrierGasFlow;
using PRIRONOR.Certificates.Titrator.Models.MeasuredOvenTemperatures;
using PRIRONOR.Certificates.Titrator.Models.MeasuredValue;

namespace PRIRONOR.Certificates.Titrator.Models
{
    /// <summary>
    /// A point of a titrator test procedure: its order within the procedure, its result for the
    /// as-found or as-left run, and the merge of one run's values from another point.
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(TestPoint))]
    [XmlInclude(typeof(BuretteReadingsTestPoint))]
    [XmlInclude(typeof(MeasuredValueReadingsTestPoint))]
    [XmlInclude(typeof(MeasuredValueTestPoint))]
    [XmlInclude(typeof(MeasuredOvenTemperaturesTestPoint))]
    [XmlInclude(typeof(TemperatureStabilityTestPoint))]
    [XmlInclude(typeof(CarrierGasFlowTestPoint))]
    public abstract class BaseTestPoint : ICloneable
    {
        protected BaseTestPoint()
        {
        }

        protected BaseTestPoint(int testPointOrder)
        {
            TestPointOrder = testPointOrder;
        }

        protected BaseTestPoint(BaseTestPoint other)
        {
            TestPointOrder = other.TestPointOrder;
        }

        public int TestPointOrder { get; set; }

        public abstract IndicationResult GetResultForOption(Options option);

        public abstract void UpdateValues(bool asLeft, BaseTestPoint testPoint);

        public abstract object Clone();
    }
}
