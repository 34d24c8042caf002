/*
 * Represents a titrator calibration certificate. The static Create factories validate a
 * certificate candidate, build the device and certificate ID, and construct the aggregate in the
 * Unapproved state with an initial calibration info. The resume overload runs that path and then
 * applies customer, customer contact, memo and device location, each Check step running only after
 * the earlier ones succeeded. Each setter first requires State to be Unapproved, then builds a
 * value object through the shared specification factory. Cancel and Complete change State with no
 * checks, after which the setters' state check reports errors.
 */
using System;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using ValidationStateBuilder = PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.Shared.Attributes;
using PRIRONOR.Certificates.Shared.Domain;
using PRIRONOR.Certificates.Shared.Domain.Customer.Candidates;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Repositories;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Certificates.TCC.Domain.Certificate.Candidates;
using PRIRONOR.Certificates.TCC.Domain.Certificate.ValueObjects;
using PRIRONOR.Certificates.TCC.Domain.Customer;

namespace PRIRONOR.Certificates.TCC.Domain.Certificate
{
    [MappedStructure(typeof(CertificateDatasource))]
    public class TccCertificateAggregate : TccAggregateRoot<CertificateId>
    {
        #region Constants

        /// <summary>
        /// CheckForSample uses this suffix case-insensitively, so an ID such as "ABC-12-s" is
        /// marked as a sample.
        /// </summary>
        public const string SampleCertificatePostfix = "-S";

        #endregion

        #region Variables

        /// <summary>
        /// Shared by every setter to build and validate value objects. The constructor rejects
        /// null, so it is always set.
        /// </summary>
        private readonly ISpecificationFactory _specificationFactory;

        #endregion

        #region Properties

        /// <summary>
        /// Whether this certificate is for sample calibration
        /// </summary>
        [MappedProperty()] public bool IsSample { get; }
        [MappedProperty()] public string ServiceProvider { get; }
        [MappedProperty()] public string SystemTag { get; }
        [MappedProperty()] public string CertificateCode { get; }
        [MappedProperty()] public string AssignmentContactData { get; }
        /// <summary>
        /// Filled in the constructor from the candidate's ServiceOrder, not from a property with
        /// the same name.
        /// </summary>
        [MappedProperty()] public string OrderNumber { get; private set; }
        [MappedProperty()] public string Memo { get; private set; }
        [MappedProperty()] public string ServiceToolVersion { get; }
        [MappedProperty()] public string TechnicianFullName { get; }
        /// <summary>
        /// Certified device
        /// </summary>
        [MappedProperty()] public EvaDevice Device { get; private set; }
        /// <summary>
        /// Certified device location
        /// </summary>
        [MappedProperty()] public DeviceLocationInfo DeviceLocation { get; private set; }
        /// <summary>
        /// Customer
        /// </summary>
        [MappedProperty()]
         public CustomerEntity Customer { get; protected set; }
        /// <summary>
        /// Calibration info
        /// </summary>
        [MappedProperty()]
        public CalibrationInfoObject CalibrationInfo { get; protected set; }
        /// <summary>
        /// Certificate state
        /// </summary>
        [MappedProperty()]
        public CertificateState State { get; private set; }
        /// <summary>
        /// Certificate mode volumetric or coulometric
        /// </summary>
        public TitratorCertificateMode CertificateMode { get; private set; }

        #endregion

        #region Constructor

        /// <summary>
        /// Protected, so code outside the class hierarchy reaches it only through Create, which has
        /// already validated the candidate, device and ID.
        /// </summary>
        protected TccCertificateAggregate(CertificateId certificateId, EvaDevice device, CertificateCandidate candidate,
            ISpecificationFactory specificationFactory)
        {
            // The candidate is checked before the other arguments, so a null candidate throws even
            // when other arguments are also null.
            if (candidate == null)
                throw new ArgumentNullException(nameof(candidate));

            _specificationFactory = specificationFactory ??
                                    throw new ArgumentNullException(nameof(specificationFactory));

            Id = certificateId ?? throw new ArgumentNullException(nameof(certificateId));
            Device = device ?? throw new ArgumentNullException(nameof(device));
            ServiceProvider = candidate.ServiceProvider;
            ServiceToolVersion = candidate.ServiceToolVersion;
            TechnicianFullName = candidate.TechnicianFullName;
            SystemTag = candidate.SystemTag;
            OrderNumber = candidate.ServiceOrder;
            CertificateCode = candidate.CertificateCode;
            AssignmentContactData = candidate.AssignmentContactData;
            // Derived from the ID text, not from the candidate.
            IsSample = CheckForSample(certificateId);
            // New certificates start Unapproved, the only state the setters accept by default.
            State = CertificateState.Unapproved;
            // A device that is not volumetric always gets the coulometric mode.
            CertificateMode = device.IsVolumetric ? TitratorCertificateMode.VolumetricMode : TitratorCertificateMode.CoulometricMode;
        }

        #endregion

        #region Factory

        /// <summary>
        /// Factory method. Creates a new aggregate where detail values will be filled separately 
        /// </summary>
        /// <param name="candidate">Certificate candidate</param>
        /// <param name="certificateIdValidator">Certificate ID uniqueness validator</param>
        /// <param name="specificationFactory">Specification factory</param>
        public static Result<TccCertificateAggregate, IValidationState> Create(CertificateCandidate candidate,
            ICertificateIdValidator certificateIdValidator, ISpecificationFactory specificationFactory)
        {
            // A null candidate throws instead of producing a validation failure.
            candidate.ThrowIfNull(nameof(candidate));

            // Validate collects field errors, and Bind builds the device only when they pass. The
            // CertificateId.Create argument is evaluated whenever Combine is reached, so the
            // uniqueness validator runs even after a failed field check. Its errors are merged
            // through Flatten. The final Check applies an empty calibration info candidate, so a
            // new aggregate fails Create if that default does not pass CalibrationInfoObject
            // validation.
            return Validate(candidate)
                .Bind(_ => EvaDevice.Create(candidate.CertificateDevice))
                .Combine(CertificateId.Create(candidate.CertificateId, certificateIdValidator), ValidationStateBuilder.Flatten)
                .Map((evaDevice, certificateId) =>
                    new TccCertificateAggregate(certificateId, evaDevice, candidate, specificationFactory))
                .Check(agg => agg.SetCalibrationInfo(new CalibrationInfoCandidate()));
        }

        public static Result<TccCertificateAggregate, IValidationState> Create(ResumeCertificateCandidate candidate,
            ICertificateIdValidator certificateIdValidator, ISpecificationFactory specificationFactory)
        {
            candidate.ThrowIfNull(nameof(candidate));

            // Customer is set before the contact because SetCustomerContact reports an error while
            // Customer is null.
            return Create(candidate.Certificate, certificateIdValidator, specificationFactory)
                .Check(cert => cert.SetCustomer(candidate.Customer))
                .Check(cert => cert.SetCustomerContact(candidate.CustomerContact))
                .Check(cert => cert.SetMemo(candidate.Memo))
                .Check(cert => cert.SetDeviceLocation(candidate.DeviceLocation));
        }

        #endregion

        #region Domain methods

        /// <summary>
        /// Returns errors when State is not the given state. Every caller in this class uses the
        /// Unapproved default.
        /// </summary>
        private Result<Unit, IValidationState> ValidateInvalidStateCertificateModification(
            CertificateState state = CertificateState.Unapproved)
        {
            return ValidationStateBuilder.Pure()
                .AppendErrors(State.AutoRequireArgument(nameof(State)).In(state).Errors);
        }

        /// <summary>
        /// Sets an aggregate's Customer
        /// </summary>
        public Result<Unit, IValidationState> SetCustomer(CustomerCandidate candidate)
        {
            // Customer is assigned only inside Check, so it keeps its old value when the state
            // check or entity creation fails. AsUnit discards the created entity from the result.
            return
                ValidateInvalidStateCertificateModification()
                    .Combine(_ => CustomerEntity.Create(candidate, _specificationFactory), (_, c) => c)
                    .Check(c =>
                    {
                        Customer = c;
                        return ValidationStateBuilder.Pure();
                    })
                    .AsUnit();
        }

        /// <summary>
        /// Sets an aggregate's CustomerContact
        /// </summary>
        public Result<Unit, IValidationState> SetCustomerContact(CustomerContactCandidate candidate)
        {
            // The arguments to AppendErrors are evaluated eagerly. Customer.SetContact therefore
            // runs whenever Customer is non-null, even when the state check has failed. The null
            // test only avoids calling it on a missing customer, whose error comes from the
            // NotNull check.
            return ValidateInvalidStateCertificateModification()
                .AppendErrors(Customer.AutoRequireArgument(nameof(Customer)).NotNull().Errors)
                .AppendErrors(Customer == null ? ValidationStateBuilder.Pure() : Customer.SetContact(candidate));
        }

        /// <summary>
        /// Sets calibration info
        /// </summary>
        public virtual Result<Unit, IValidationState> SetCalibrationInfo(CalibrationInfoCandidate candidate)
        {
            // Uses the same pattern as SetCustomer: the property changes only when both the state
            // check and CalibrationInfoObject.Create succeed.
            return
                ValidateInvalidStateCertificateModification()
                    .Combine(_ => CalibrationInfoObject.Create(candidate, _specificationFactory), (_, ci) => ci)
                    .Check(ci =>
                    {
                        CalibrationInfo = ci;
                        return ValidationStateBuilder.Pure();
                    })
                    .AsUnit();
        }

        /// <summary>
        /// Sets a memo
        /// </summary>
        public virtual Result<Unit, IValidationState> SetMemo(MemoCandidate candidate)
        {
            // The specification check is evaluated together with the state check, and Memo takes
            // InternalMemo only when neither produced errors.
            return
                ValidateInvalidStateCertificateModification()
                    .AppendErrors(_specificationFactory.IsSatisfiedBy(candidate))
                    .Check(_ =>
                    {
                        Memo = candidate.InternalMemo;
                        return ValidationStateBuilder.Pure();
                    });
        }

        /// <summary>
        /// Sets a device location info
        /// </summary>
        public virtual Result<Unit, IValidationState> SetDeviceLocation(NorreRo.Common.Domain.Titrators.Devices.Candidates.DeviceLocationCandidate candidate)
        {
            // Bind makes DeviceLocationInfo.Create run only after the state check passes, unlike
            // the eager appends in SetMemo.
            return
                ValidateInvalidStateCertificateModification()
                    .Bind(_ => DeviceLocationInfo.Create(candidate, _specificationFactory))
                    .Check(info =>
                    {
                        DeviceLocation = info;
                        return ValidationStateBuilder.Pure();
                    })
                    .AsUnit();
        }

        /// <summary>
        /// Cancels a certificate
        /// </summary>
        public Result<Unit, IValidationState> Cancel()
        {
            // Has no state check, so any state, Completed included, can become Cancelled, and the
            // call always succeeds.
            State = CertificateState.Cancelled;
            return ValidationStateBuilder.Pure();
        }

        /// <summary>
        /// Completes a certificate
        /// </summary>
        public Result<Unit, IValidationState> Complete()
        {
            // Always succeeds as well, so a Cancelled certificate can be moved to Completed.
            State = CertificateState.Completed;
            return ValidationStateBuilder.Pure();
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Checks the ID of the certificate for sample - special postfix
        /// </summary>
        /// <param name="certificateId">Certificate ID</param>
        /// <returns>True if sample</returns>
        private static bool CheckForSample(CertificateId certificateId)
        {
            // Two forms count as samples: "-S-" anywhere in the ID, in any case, or a "-S" suffix.
            // For example, "X-s-9" and "X-S" match, but "X-SAMPLE" does not.
            return certificateId.Value.ToUpperInvariant().Contains("-S-") ||
                   certificateId.Value.EndsWith(SampleCertificatePostfix, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Performs a validation of the passed candidate object
        /// </summary>
        /// <param name="candidate">Certificate candidate</param>
        private static Result<Unit, IValidationState> Validate(CertificateCandidate candidate)
        {
            // All four checks are appended, so every failing field is reported at once.
            // CertificateCode and ServiceProvider may be empty but not null, while the other two
            // must be non-empty.
            var state = ValidationStateBuilder.Pure()
                .AppendErrors(candidate.CertificateCode.RequireArgument(nameof(candidate.CertificateCode)).NotNull().Errors)
                .AppendErrors(candidate.ServiceProvider.RequireArgument(nameof(candidate.ServiceProvider)).NotNull().Errors)
                .AppendErrors(candidate.ServiceToolVersion.RequireArgument(nameof(candidate.ServiceToolVersion))
                    .NotNullOrEmpty().Errors)
                .AppendErrors(candidate.TechnicianFullName.RequireArgument(nameof(candidate.TechnicianFullName))
                    .NotNullOrEmpty().Errors);

            return state;
        }

        #endregion
    }
}
