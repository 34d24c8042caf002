/*
 * Answers the test equipment query with the currently selected equipment, read through the
 * equipment query repository. The list is wrapped in an AdditionalEquipmentSetDto, and any failure
 * from the repository is passed back unchanged.
 */
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Application.AdditionalEquipment.Dtos;
using NorreRo.Common.Application.AdditionalEquipment.Queries.GetTestEquipment;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.BurCalCert.Application.TestEquipment.Repositories;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.BurCalCert.Application.TestEquipment.Queries
{
    public class GetAllEquipmentHandler : IRequestHandler<GetTestEquipmentQuery, Result<AdditionalEquipmentSetDto, IValidationState>>
    {
        private readonly IEquipmentQueryRepository _equipmentSetRepository;

        public GetAllEquipmentHandler(IEquipmentQueryRepository equipmentQueryRepository)
        {
            // ThrowIfNull returns its argument, which lets the guard and the assignment happen in
            // one step.
            _equipmentSetRepository = equipmentQueryRepository.ThrowIfNull(nameof(equipmentQueryRepository));
        }

        /// <summary>
        /// Map builds the DTO only when GetSelectedEquipment succeeds, and a failure flows through
        /// as the same validation state. StoreForNextCertificate is always false in this response.
        /// The request carries nothing that this method reads.
        /// </summary>
        public async Task<Result<AdditionalEquipmentSetDto, IValidationState>> Handle(GetTestEquipmentQuery request, CancellationToken cancellationToken)
        {
           return await _equipmentSetRepository
                            .GetSelectedEquipment(cancellationToken)
                            .Map(dtos => new AdditionalEquipmentSetDto
                            {
                                EquipmentSet = dtos,
                                StoreForNextCertificate = false
                            })
                            .ConfigureAwait(false);
        }
    }
}
