using System;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.BTR.Domain.Context.Certificate.Candidates;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.Shared.Domain.Customer.Candidates;
using PRIRONOR.Certificates.Shared.Domain.Device.Candidates;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.BTR.Domain.Specification.Certificate
{
    /// <summary> A BTR certificate is made out for the BTRM code and a device. </summary>
    public class CertificateCandidateSpecification : ISpecification<CertificateCandidate>
    {
        public const string CertificateCode = "BTRM";

        public Result<Unit, IValidationState> IsSatisfiedBy(CertificateCandidate candidate)
        {
            if (candidate == null) throw new ArgumentNullException(nameof(candidate));

            return ValidationStateBuilder.Pure()
                .AppendErrors(candidate.CertificateCode.AutoRequireArgument(nameof(candidate.CertificateCode))
                    .Must(c => string.Equals(c, CertificateCode, StringComparison.OrdinalIgnoreCase), $"A BTR certificate has the code {CertificateCode}").Errors)
                .AppendErrors(candidate.CertificateId.AutoRequireArgument(nameof(candidate.CertificateId))
                    .Must(id => id != null && id.EndsWith("-" + CertificateCode, StringComparison.OrdinalIgnoreCase), "The certificate id must end with the certificate code").Errors);
        }
    }

    public class InternalMemoSpecification : ISpecification<MemoCandidate>
    {
        public const int MemoMaxLength = 500;

        public Result<Unit, IValidationState> IsSatisfiedBy(MemoCandidate candidate) =>
            ValidationStateBuilder.Pure()
                .AppendErrors(candidate.InternalMemo.AutoRequireArgument("InternalMemo").NotLongerThan(MemoMaxLength).Errors);
    }

    /// <summary> A customer has an id, one to four names and at most five address lines. </summary>
    public class CustomerSpecification : ISpecification<CustomerCandidate>
    {
        public Result<Unit, IValidationState> IsSatisfiedBy(CustomerCandidate candidate)
        {
            if (candidate == null) throw new ArgumentNullException(nameof(candidate));

            return ValidationStateBuilder.Pure()
                .AppendErrors(candidate.CustomerId.AutoRequireArgument(nameof(candidate.CustomerId)).NotNullOrEmpty().Errors)
                .AppendErrors(candidate.Names.AutoRequireArgument(nameof(candidate.Names))
                    .Must(n => n != null && n.Count >= 1 && n.Count <= 4, "A customer has one to four names").Errors)
                .AppendErrors(candidate.Addresses.AutoRequireArgument(nameof(candidate.Addresses))
                    .Must(a => a != null && a.Count <= 5, "A customer has at most five address lines").Errors);
        }
    }

    public class CustomerContactSpecification : ISpecification<CustomerContactCandidate>
    {
        public Result<Unit, IValidationState> IsSatisfiedBy(CustomerContactCandidate candidate)
        {
            if (candidate == null) throw new ArgumentNullException(nameof(candidate));

            return ValidationStateBuilder.Pure()
                .AppendErrors(candidate.Name.AutoRequireArgument(nameof(candidate.Name)).NotLongerThan(50).Errors)
                .AppendErrors(candidate.Email.AutoRequireArgument(nameof(candidate.Email)).NotLongerThan(50)
                    .Must(e => string.IsNullOrEmpty(e) || Email.Validate(e).IsSuccess, "The e-mail address is not valid").Errors)
                .AppendErrors(candidate.Phone.AutoRequireArgument(nameof(candidate.Phone)).NotLongerThan(30).Errors)
                .AppendErrors(candidate.ServiceOrderNo.AutoRequireArgument(nameof(candidate.ServiceOrderNo)).NotLongerThan(20).Errors);
        }
    }

    public class DeviceLocationSpecification : ISpecification<DeviceLocationCandidate>
    {
        public Result<Unit, IValidationState> IsSatisfiedBy(DeviceLocationCandidate candidate) =>
            candidate == null
                ? ValidationStateBuilder.Pure()
                : ValidationStateBuilder.Pure()
                    .AppendErrors(candidate.Building.AutoRequireArgument(nameof(candidate.Building)).NotLongerThan(50).Errors)
                    .AppendErrors(candidate.Floor.AutoRequireArgument(nameof(candidate.Floor)).NotLongerThan(50).Errors)
                    .AppendErrors(candidate.Room.AutoRequireArgument(nameof(candidate.Room)).NotLongerThan(50).Errors)
                    .AppendErrors(candidate.Notes.AutoRequireArgument(nameof(candidate.Notes)).NotLongerThan(500).Errors);
    }
}
