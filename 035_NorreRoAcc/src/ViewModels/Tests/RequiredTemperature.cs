namespace NorreRo.Acc.ViewModels.Tests
{
    /// <summary>
    /// A temperature the test requires, with the tolerances allowed above and below it
    /// (BaseTemperaure.CreateRequiredTemperature builds it).
    /// </summary>
    public class RequiredTemperature : BaseTemperaure
    {
        protected RequiredTemperature(int position, double? temperature, double toleranceAbove, double toleranceBelow, double? tolerance)
            : base(position, temperature, tolerance)
        {
            ToleranceAbove = toleranceAbove;
            ToleranceBelow = toleranceBelow;
        }

        public double ToleranceAbove { get; set; }

        public double ToleranceBelow { get; set; }

        public override object Clone()
        {
            return new RequiredTemperature(Position, Temperature, ToleranceAbove, ToleranceBelow, Tolerance);
        }
    }
}
