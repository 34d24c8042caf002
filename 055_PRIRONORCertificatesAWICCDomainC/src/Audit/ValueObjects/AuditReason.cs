/*
 * A closed set of reasons for changing an indication value. Create checks a name string and maps
 * it to the matching instance by name or display name, returning failures as a validation state.
 * OverrideReasons and CancelReasons expose fixed subsets.
 */
using System.Collections.Generic;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Audit.ValueObjects
{
    /// <summary>
    /// Reason for an indication value alteration (Audit Indication Value).
    /// </summary>
    public sealed class AuditReason : EnumTypeValueObject<AuditReason>
    {
        /// <summary>
        /// NoReason is built with a null name. IncorrectWeight and
        /// ImproperlyTransposedReadingOrTypo belong to neither subset below.
        /// </summary>
        public static readonly AuditReason
            NoReason = new(null!),
            DeviceNotSettled = new("DeviceNotSettled"),
            EnvDisturbance = new("EnvDisturbance"),
            IncorrectLoadLocation = new("IncorrectLoadLocation"),
            IncorrectLoad = new("IncorrectLoad"),
            IncorrectWeight = new("IncorrectWeight"),
            ImproperlyTransposedReadingOrTypo = new("ImproperlyTransposedReadingOrTypo"),
            CancelInterrupted = new("CancelInterrupted"),
            CancelTechnicalSoftwareDeviceMalfunction = new("CancelTechnicalSoftwareDeviceMalfunction"),
            CancelIncorrectTestSetupParams = new("CancelIncorrectTestSetupParams");

        private AuditReason(string name) : base(name)
        {
        }

        public static Result<AuditReason, IValidationState> Create(string value)
        {
            return Validate(value).Map(GetValueFromNameOrDisplayName);
        }

        public static Result<string, IValidationState> Validate(string value)
        {
            return ValidateName(value);
        }

        /// <summary>
        /// Yields the four override reasons in a fixed order; each enumeration yields the same
        /// static instances.
        /// </summary>
        public static IEnumerable<AuditReason> OverrideReasons
        {
            get
            {
                yield return DeviceNotSettled;
                yield return EnvDisturbance;
                yield return IncorrectLoadLocation;
                yield return IncorrectLoad;
            }
        }

        /// <summary>
        /// The three cancellation reasons; checking membership here tells a cancellation apart from
        /// an override.
        /// </summary>
        public static IEnumerable<AuditReason> CancelReasons
        {
            get
            {
                yield return CancelInterrupted;
                yield return CancelTechnicalSoftwareDeviceMalfunction;
                yield return CancelIncorrectTestSetupParams;
            }
        }
    }
}
