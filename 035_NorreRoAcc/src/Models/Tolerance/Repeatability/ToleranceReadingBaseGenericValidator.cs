using FluentValidation;

namespace NorreRo.Acc.Models.Tolerance.Repeatability
{
    /// <summary>
    /// The base of the rules of a repeatability test's result (TTest: the test screen the result
    /// belongs to); each kind of result adds its own.
    /// </summary>
    public class ToleranceReadingBaseGenericValidator<TReading, TTest> : AbstractValidator<TReading>
        where TReading : ComplexToleranceReadingBase
    {
    }
}
