/*
 * Answers the sensitivity-adjustment query for the stage named in the request, not for the
 * certificate's current stage. The stage text is parsed into a CertificateStage, Final is treated
 * as AsLeft, and the read model for that stage is fetched and mapped to a SensitivityAdjustingDto.
 * An invalid stage string returns the failure from CertificateStage.Create, and no repository call
 * is made.
 */
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Application.Context.Conditions.Dto;
using PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.TypeMapping;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.Conditions.Queries.GetSensitivityAdjustment
{
    /// <summary>
    ///  Represents a query handler which is responsible for retrieving the sensitivity adjustment.
    /// </summary>
    /// <seealso cref="IRequestHandler{GetSensitivityAdjustmentQuery, Result{SensitivityAdjustingDto, IValidationState}}" />
    public class GetSensitivityAdjustmentQueryHandler : IRequestHandler<GetSensitivityAdjustmentQuery, Result<SensitivityAdjustingDto, IValidationState>>
    {
        private readonly ISensitivityAdjustingReadModelRepository _repository;
        private readonly ITypeMapper _mapper;

        /// <summary>
        /// Initializes a new instance of the <see cref="GetSensitivityAdjustmentQueryHandler"/> class.
        /// </summary>
        /// <param name="repository">The sensitivity adjusting repository.</param>
        /// <param name="mapper">The mapper.</param>
        /// <exception cref="ArgumentNullException">
        /// repository
        /// or
        /// mapper.
        /// </exception>
        public GetSensitivityAdjustmentQueryHandler(
            ISensitivityAdjustingReadModelRepository repository,
            ITypeMapper mapper)
        {
            _repository = repository ?? throw new ArgumentNullException(nameof(repository));
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
        }

        /// <inheritdoc />
        public Task<Result<SensitivityAdjustingDto, IValidationState>> Handle(
            GetSensitivityAdjustmentQuery request,
            CancellationToken cancellationToken)
        {
            // A null request throws rather than becoming a Result failure, because the stage is
            // read from the request.
            if (request is null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // The repository call uses Map rather than Bind, so any stage that parses always
            // reaches the repository and then the mapper. For example, a request stage that parses
            // as Final queries the AsLeft read model.
            return CertificateStage.Create(request.Stage)
                .Map(stage => stage == CertificateStage.Final
                    ? CertificateStage.AsLeft
                    : stage)
                .Map(stage => _repository.GetSensitivityAdjustmentAsync(stage, cancellationToken))
                .Map(adj => _mapper.Map<Domain.Context.Conditions.ReadModels.SensitivityAdjustmentReadModel, SensitivityAdjustingDto>(adj));
        }
    }
}
