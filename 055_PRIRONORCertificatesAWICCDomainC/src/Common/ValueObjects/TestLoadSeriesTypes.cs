namespace PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects
{
    /// <summary>
    /// The series of preferred test loads a suggested load is taken from: the error of
    /// indication series or the F series.
    /// </summary>
    public sealed class TestLoadSeriesTypes : EnumTypeValueObject<TestLoadSeriesTypes>
    {
        public static readonly TestLoadSeriesTypes Eoi = new(nameof(Eoi));
        public static readonly TestLoadSeriesTypes F = new(nameof(F));

        private TestLoadSeriesTypes(string name) : base(name)
        {
        }
    }
}
