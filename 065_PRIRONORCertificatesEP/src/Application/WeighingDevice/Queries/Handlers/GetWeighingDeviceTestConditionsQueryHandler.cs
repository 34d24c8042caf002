/*
 * Projects the stored certificate's test data into the test-conditions response. The certificate
 * is read once, and the prior as-found adjustment and the certificate stages are turned into four
 * Lockable fields. All four share one flag computed from which tests exist.
 */
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.EP.Repositories;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.WeighingDevice.Queries;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.EP.Application.WeighingDevice.Queries.Handlers
{
    public class GetWeighingDeviceTestConditionsQueryHandler : MediatR.IRequestHandler<GetWeighingDeviceTestConditionsQuery, Result<WeighingDeviceTestConditionsResponse, IValidationState>>
    {
        private readonly ICertificateRepository _repository;
        public GetWeighingDeviceTestConditionsQueryHandler(ICertificateRepository repository)
        {
            _repository = repository ?? throw new ArgumentNullException(nameof(repository));
        }

        public async Task<Result<WeighingDeviceTestConditionsResponse, IValidationState>> Handle(GetWeighingDeviceTestConditionsQuery request, CancellationToken cancellationToken)
        {
            if (request == null)
                throw new ArgumentNullException(nameof(request));

            var certificateModel = await _repository.GetCertificateModel(cancellationToken).ConfigureAwait(false);

            // True when either an as-found or an as-left test is present; for example, AsFound
            // null and AsLeft set gives true. It is passed unchanged to every field.
            var editable = certificateModel.Tests.AsFound != null || certificateModel.Tests.AsLeft != null;

            // SkipAsFoundTesting is true when CertificateStages lacks the AsFound flag. Without a
            // prior adjustment, WeightType becomes NoAdjustment and Note becomes an empty string,
            // so neither field is null.
            return new WeighingDeviceTestConditionsResponse
            {
                ASensAdjPrioToAsFound = new Lockable<bool>(certificateModel.Tests.PriorAsFoundAdjustment != null, editable),
                SkipAsFoundTesting = new Lockable<bool>(!(certificateModel.CertificateStages.HasFlag(CertificateStages.AsFound)), editable),
                WeightType = new Lockable<Shared.Domain.Device.AdjustmentWeightType>(certificateModel.Tests.PriorAsFoundAdjustment?.Type ?? Shared.Domain.Device.AdjustmentWeightType.NoAdjustment, editable),
                Note = new Lockable<string>(certificateModel.Tests.PriorAsFoundAdjustment != null ? certificateModel.Tests.PriorAsFoundAdjustment.Note : string.Empty, editable)
            };
        }
    }
}
