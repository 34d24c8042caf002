using System;
using System.Linq;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.BTR.Domain.Context.Certificate.Candidates;
using PRIRONOR.Certificates.BTR.Domain.Context.Certificate.Customer;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Infrastructure;
using PRIRONOR.Certificates.Shared.Domain.Customer.Candidates;
using PRIRONOR.Certificates.Shared.Repositories;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.BTR.Domain.Context.Certificate
{
    /// <summary>
    /// A BTR certificate: its id and order data, the primary device it was started for, the customer and contact,
    /// the calibration info and the internal memo.
    /// </summary>
    public class BtrCertificateAggregate : DomainAggregateRoot<CertificateId>
    {
        private readonly ISpecificationFactory _specificationFactory;

        private BtrCertificateAggregate(CertificateId id, DeviceId deviceId, CertificateCandidate candidate,
            ISpecificationFactory specificationFactory)
        {
            Id = id;
            DeviceId = deviceId;
            CertificateCode = candidate.CertificateCode;
            ServiceProvider = candidate.ServiceProvider;
            OrderNumber = candidate.ServiceOrder;
            AssignmentContactData = candidate.AssignmentContactData;
            IsSample = CheckForSample(id);
            _specificationFactory = specificationFactory;
        }

        /// <summary> A certificate id with an "S" part after the technician (e.g. "1234-S") is a sample. </summary>
        public bool IsSample { get; }
        public DeviceId DeviceId { get; }
        public string CertificateCode { get; }
        public string ServiceProvider { get; }
        public string OrderNumber { get; }
        public string AssignmentContactData { get; }
        public string Memo { get; private set; }
        public CustomerEntity Customer { get; private set; }
        public CalibrationInfoObject CalibrationInfo { get; private set; }

        public static Result<BtrCertificateAggregate, IValidationState> Create(CertificateCandidate candidate,
            ICertificateIdValidator certificateIdValidator, ISpecificationFactory specificationFactory, IMachineTimeProvider timeProvider)
        {
            if (candidate == null) throw new ArgumentNullException(nameof(candidate));
            if (specificationFactory == null) throw new ArgumentNullException(nameof(specificationFactory));
            if (timeProvider == null) throw new ArgumentNullException(nameof(timeProvider));

            return specificationFactory.IsSatisfiedBy(candidate)
                .Bind(_ => CertificateId.Create(candidate.CertificateId, certificateIdValidator))
                .Combine(DeviceId.Create(candidate.DeviceId), ValidationStateBuilder.Flatten)
                .Map((id, deviceId) => new BtrCertificateAggregate(id, deviceId, candidate, specificationFactory))
                .Check(cert => cert.SetCalibrationInfo(new CalibrationInfoCandidate { CurrentTestDate = timeProvider.GetCurrentDateTime() }));
        }

        private static bool CheckForSample(CertificateId id) =>
            id.Value.Split('-').Skip(1).Any(part => string.Equals(part, "S", StringComparison.OrdinalIgnoreCase));

        public Result<Unit, IValidationState> SetCustomer(CustomerCandidate candidate) =>
            CustomerEntity.Create(candidate, _specificationFactory)
                .Map(customer =>
                {
                    Customer = customer;
                    return Unit.Value;
                });

        /// <summary> The contact is kept on the customer, so a customer must be set first. </summary>
        public Result<Unit, IValidationState> SetCustomerContact(CustomerContactCandidate candidate) =>
            Customer is null
                ? ValidationStateBuilder.Zero().AppendError(ValidationError.Error(nameof(Customer), "Customer is not set"))
                : Customer.SetContact(candidate);

        public Result<Unit, IValidationState> SetCalibrationInfo(CalibrationInfoCandidate candidate) =>
            CalibrationInfoObject.Create(candidate, _specificationFactory)
                .Map(info =>
                {
                    CalibrationInfo = info;
                    return Unit.Value;
                });

        public Result<Unit, IValidationState> SetMemo(MemoCandidate candidate)
        {
            if (candidate == null) throw new ArgumentNullException(nameof(candidate));

            return _specificationFactory.IsSatisfiedBy(candidate)
                .Map(_ =>
                {
                    Memo = candidate.InternalMemo;
                    return Unit.Value;
                });
        }
    }
}
