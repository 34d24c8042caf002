/*
 * Holds the data of one AWICC certificate: its id, code, service provider, temperature info,
 * chosen services and tolerances, certificate stages and the Tests tree, plus a State that is set
 * to in progress, finished or canceled. Setters validate their input before storing it.
 * SetServicesAndTolerances also forwards the external-scale choice to the static tests, and it is
 * the only way to change ServicesAndTolerances from outside.
 */
namespace PRIRONOR.Certificates.AWICC.Domain
{
    using System;
    using DDD.Core.Domain.Validation.Fluent;
    using Shared.Enums;
    using Shared.Types;
    using TestsData;
    using DDD.Core.Domain.Exceptions;
    using Shared.Domain.AWICC.TemperatureInfoData;
    using SharedTypes;

    public class AwiccModel
    {
        /// <summary>
        /// Starts as AsLeft alone, so a new model already meets the rule that the CertificateStages
        /// setter enforces.
        /// </summary>
        private CertificateStages _certificateStages = CertificateStages.AsLeft;

        private string _certificateCode;

        private string _serviceProvider;

        private TemperatureInfoModel _temperatureInfo = TemperatureInfoModel.Default;

        /// <summary>
        /// Both arguments are required, and every new certificate starts InProgress.
        /// </summary>
        public AwiccModel(CertificateId certificateId,
                          Tests tests)
        {
            if (certificateId == null)
            {
                throw new ArgumentNullException(nameof(certificateId));
            }

            CertificateId = certificateId;
            State = CertificateState.InProgress;
            Tests = tests ?? throw new ArgumentNullException(nameof(tests));
        }

        public CertificateId CertificateId { get; }

        public string CertificateCode
        {
            get => _certificateCode;
            // The value passes the RequireArgument chain with NotNullOrEmpty and NotLongerThan(10)
            // before it is stored, so a rejected value leaves the previous code in place.
            set => _certificateCode = value.RequireArgument(nameof(CertificateCode))
                .NotNullOrEmpty()
                .NotLongerThan(10);
        }

        public string ServiceProvider
        {
            get => _serviceProvider;
            set => _serviceProvider = value.RequireArgument(nameof(ServiceProvider))
                .NotNullOrEmpty()
                .NotLongerThan(20);
        }

        public CertificateState State { get; private set; }

        public TemperatureInfoModel TemperatureInfo
        {
            get => _temperatureInfo;
            set => _temperatureInfo =
                value
                    .RequireArgument(nameof(TemperatureInfo))
                    .NotNull();
        }

        /// <summary>
        /// Starts as the shared Default instance; this initializer does not call
        /// ShouldUseExternalScale, and only SetServicesAndTolerances does.
        /// </summary>
        public AwiccServicesAndTolerances ServicesAndTolerances { get; private set; } =
            AwiccServicesAndTolerances.Default;

        public void SetServicesAndTolerances(AwiccServicesAndTolerances servicesAndTolerances)
        {
            ServicesAndTolerances =
                servicesAndTolerances.RequireArgument(nameof(servicesAndTolerances))
                    .NotNull();

            // Runs after the property is assigned, so the static tests receive the flag from the
            // new value; for example, services without StaticCalibration make UseExternalScale
            // true.
            Tests.StaticTests.ShouldUseExternalScale(ServicesAndTolerances.UseExternalScale);
        }

        public CertificateStages CertificateStages
        {
            get => _certificateStages;
            set
            {
                // Setting the current value again returns before the AsLeft check.
                if (_certificateStages == value)
                {
                    return;
                }

                // Any new value must include the AsLeft flag: AsFound | AsLeft is accepted, while
                // AsFound alone throws DomainValidationException and keeps the old stages.
                if (!value.HasFlag(CertificateStages.AsLeft))
                {
                    throw new DomainValidationException("As Left is required");
                }

                _certificateStages = value;
            }
        }

        public bool IncludeUncertaintyInUse { get; set; }

        public Tests Tests { get; }

        /// <summary>
        /// Finish and Cancel set State unconditionally, with no check of the current state.
        /// </summary>
        public void Finish()
        {
            State = CertificateState.Finished;
        }

        public void Cancel()
        {
            State = CertificateState.Canceled;
        }
    }
}
