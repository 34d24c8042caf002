using System;
using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.Titrator.Models
{
    /// <summary>
    /// A point judged once by its difference against a limit of error (oven temperature,
    /// temperature stability, carrier gas flow): the screen fills it in place, so the same result
    /// stands for the as-found and the as-left run.
    /// </summary>
    [Serializable]
    public abstract class MeasuredResultTestPoint : BaseTestPoint
    {
        protected MeasuredResultTestPoint()
        {
            TestValue = new NumberDisplay();
            DisplayValue = new NumberDisplay();
            Difference = new NumberDisplay();
            LimitOfError = new NumberDisplay();
            Result = IndicationResult.Na;
        }

        protected MeasuredResultTestPoint(MeasuredResultTestPoint other) : base(other)
        {
            CopyValues(other);
        }

        public NumberDisplay TestValue { get; set; }

        public NumberDisplay DisplayValue { get; set; }

        public NumberDisplay Difference { get; set; }

        public NumberDisplay LimitOfError { get; set; }

        public IndicationResult Result { get; set; }

        public override IndicationResult GetResultForOption(Options option)
        {
            return Result;
        }

        public override void UpdateValues(bool asLeft, BaseTestPoint testPoint)
        {
            if (testPoint == null || testPoint.GetType() != GetType())
                throw new ArgumentException("Invalid type of testPoint argument - expecting " + GetType().Name + " type", "testPoint");

            CopyValues((MeasuredResultTestPoint)testPoint);
        }

        protected virtual void CopyValues(MeasuredResultTestPoint other)
        {
            TestValue = other.TestValue?.Clone() as NumberDisplay;
            DisplayValue = other.DisplayValue?.Clone() as NumberDisplay;
            Difference = other.Difference?.Clone() as NumberDisplay;
            LimitOfError = other.LimitOfError?.Clone() as NumberDisplay;
            Result = other.Result;
        }
    }
}
