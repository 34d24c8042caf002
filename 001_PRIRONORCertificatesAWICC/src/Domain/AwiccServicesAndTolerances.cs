/*
 * Immutable set of requested AWICC services and tolerance settings, validated in the constructor
 * so every instance, including Default, satisfies the service rules. UseExternalScale is derived
 * from whether static calibration was requested.
 */
namespace PRIRONOR.Certificates.AWICC.Domain
{
    using DDD.Core.Domain.Exceptions;
    using SharedTypes;

    public class AwiccServicesAndTolerances
    {
        public AwiccServicesAndTolerances(
            AwiccServices services,
            AwiccStandardTolerance standardTolerance,
            bool useCustomTolerance)
        {
            Services = services;

            // DynamicCalibration must be among the flags, whatever else is set.
            if (!services.HasFlag(AwiccServices.DynamicCalibration))
            {
                throw new DomainModelException("Dynamic calibration is required");
            }

            StandardTolerance = standardTolerance;
            UseCustomTolerance = useCustomTolerance;

            // With LegalCertification or LegalVerification a tolerance must be given:
            // LegalVerification | DynamicCalibration with StandardTolerance None and
            // useCustomTolerance false throws, while the same flags with useCustomTolerance true
            // pass.
            if (Services.HasFlag(AwiccServices.LegalCertification) ||
                Services.HasFlag(AwiccServices.LegalVerification))
            {
                if (StandardTolerance == AwiccStandardTolerance.None && !useCustomTolerance)
                {
                    throw new DomainModelException(
                        "Tolerance is required for legal verification or certification");
                }
            }
        }

        /// <summary>
        /// Passes validation because it includes DynamicCalibration and no legal flag.
        /// </summary>
        public static readonly AwiccServicesAndTolerances Default = new AwiccServicesAndTolerances(
            AwiccServices.StaticCalibration | AwiccServices.DynamicCalibration,
            AwiccStandardTolerance.None,
            false);

        public AwiccServices Services { get; }

        public AwiccStandardTolerance StandardTolerance { get; }

        public bool UseCustomTolerance { get; }

        /// <summary>
        /// True exactly when StaticCalibration is absent, so Default yields false.
        /// </summary>
        public bool UseExternalScale => !Services.HasFlag(AwiccServices.StaticCalibration);
    }
}
