/*
 * Answers the test-equipment query. It loads the equipment aggregate, asks it for the available
 * equipment, and runs each item through the injected mapper. It keeps only the responses that
 * carry a DTO and returns them with the aggregate's StoreForNextCertificate flag. The mapping
 * steps are nested inside Bind so that the final step can still reach the aggregate for that flag.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Application.AdditionalEquipment.Dtos;
using NorreRo.Common.Application.AdditionalEquipment.Queries.GetTestEquipment;
using NorreRo.Common.Domain.Extensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.TCC.Application.TestEquipment.Responses;
using PRIRONOR.Certificates.TCC.Domain.Equipment.Respositories;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.TCC.Application.TestEquipment.Queries
{
    public class GetAllEquipmentQueryHandler : IRequestHandler<GetTestEquipmentQuery, Result<AdditionalEquipmentSetDto, IValidationState>>
    {
        private readonly IEquipmentRepository _equipmentRepository;
        /// <summary>
        /// For an item with a null Value the mapper returns a response whose Dto is null, and
        /// Handle filters those out. For example, three available items with one empty value give a
        /// set of two DTOs.
        /// </summary>
        private readonly ITypeMapper<NorreRo.Common.Domain.Titrators.Equipment.ValueObjects.EquipmentValue, EquipmentResponse> _mapper;

        public GetAllEquipmentQueryHandler(IEquipmentRepository equipmentRepository, ITypeMapper<NorreRo.Common.Domain.Titrators.Equipment.ValueObjects.EquipmentValue, EquipmentResponse> mapper)
        {
            // Guarding here lets the expression-bodied Handle dereference both fields without
            // checks.
            _equipmentRepository = equipmentRepository ?? throw new ArgumentNullException(nameof(equipmentRepository));
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
        }

        /// <summary>
        /// A failed repository load or a failed GetAvailableEquipment short-circuits the chain, so
        /// its validation state is returned unchanged and no mapping runs. The store-for-next-certificate
        /// choice is the one the certificate keeps.
        /// </summary>
        public async Task<Result<AdditionalEquipmentSetDto, IValidationState>> Handle(GetTestEquipmentQuery request, CancellationToken cancellationToken) =>
            (await _equipmentRepository.GetAsync(cancellationToken).ConfigureAwait(false))
                .Bind(agg => agg.GetAvailableEquipment()
                .Map(eq => eq.Select(i => _mapper.Map(i)).ToList())
                .Map(mappedEq => new AdditionalEquipmentSetDto
                {
                    EquipmentSet = mappedEq.Where(e => e.Dto != null).Select(e => e.Dto).ToReadOnlyCollection(),
                    StoreForNextCertificate = agg.StoreForNextCertificate
                }));
    }
}
