using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValueObjects
{
    /// <summary>
    /// The tolerances the tests are judged by: OIML initial or in-service verification, NIST
    /// acceptance or maintenance, a tolerance the technician enters, or none.
    /// </summary>
    public sealed class AwiccTolerance : EnumTypeValueObject<AwiccTolerance>
    {
        public static readonly AwiccTolerance OimlInitial = new(nameof(OimlInitial));
        public static readonly AwiccTolerance OimlInService = new(nameof(OimlInService));
        public static readonly AwiccTolerance NistAcceptance = new(nameof(NistAcceptance));
        public static readonly AwiccTolerance NistMaintenance = new(nameof(NistMaintenance));
        public static readonly AwiccTolerance CustomTolerance = new(nameof(CustomTolerance));
        public static readonly AwiccTolerance None = new(nameof(None));

        private AwiccTolerance()
        {
        }

        private AwiccTolerance(string name) : base(name)
        {
        }

        public static Result<AwiccTolerance, IValidationState> Create(string value) =>
            ValidateName(value).Map(GetValueFromNameOrDisplayName);
    }
}
