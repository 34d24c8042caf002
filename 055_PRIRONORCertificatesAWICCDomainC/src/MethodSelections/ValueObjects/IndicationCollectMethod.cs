using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValueObjects
{
    /// <summary>
    /// How the indications of the tests are collected: typed in by the technician, read from the
    /// LMDC connection or read from a USB file.
    /// </summary>
    public sealed class IndicationCollectMethod : EnumTypeValueObject<IndicationCollectMethod>
    {
        public static readonly IndicationCollectMethod Manual = new(nameof(Manual));
        public static readonly IndicationCollectMethod LMDC = new(nameof(LMDC));
        public static readonly IndicationCollectMethod USB = new(nameof(USB));

        private IndicationCollectMethod()
        {
        }

        private IndicationCollectMethod(string name) : base(name)
        {
        }

        public static Result<IndicationCollectMethod, IValidationState> Create(string value) =>
            ValidateName(value).Map(GetValueFromNameOrDisplayName);

        /// <summary>
        /// Indications of a test are typed in only when they are collected manually.
        /// </summary>
        public static bool IsManualEntryEnabled(string indicationCollectMethod, string testName) =>
            indicationCollectMethod == Manual.Name;
    }
}
