/*
 * Defines the fixed set of instrument types as enumeration value objects, each with a name and a
 * display name. Create first runs the base name check on the incoming string and, only on success,
 * maps it to the matching static instance by name or display name. A failed check comes back as a
 * failed result carrying the validation state, and no instance is looked up.
 */
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ValueObjects
{
    public class InstrumentType : EnumTypeValueObject<InstrumentType>
    {
        public static readonly InstrumentType SingleRange = new InstrumentType("SingleRange", "Single Range");
        public static readonly InstrumentType MultipleRange = new InstrumentType("MultipleRange", "Multiple Range");
        public static readonly InstrumentType MultiInterval = new InstrumentType("MultiInterval", "Multi Interval");

        private InstrumentType()
        {
        }

        public InstrumentType(string name, string displayName) : base(name, displayName)
        {
        }

        #region Static methods

        #region Helper methods

        /// <summary>
        /// The new modifier hides the base member, so callers going through InstrumentType get the
        /// base name check typed for this enumeration.
        /// </summary>
        internal new static System.Func<string, CSharpFunctionalExtensions.Result<string, PRIRONOR.Certificates.DDD.Core.Domain.Validation.IValidationState>> Validate =>
            EnumTypeValueObject<InstrumentType>.ValidateName;
        public new static CSharpFunctionalExtensions.Result<InstrumentType, PRIRONOR.Certificates.DDD.Core.Domain.Validation.IValidationState> Create(string value) =>
            Validate(value).Map(EnumTypeValueObject<InstrumentType>.GetValueFromNameOrDisplayName);

        #endregion

        #endregion
    }
}
