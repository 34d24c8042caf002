/*
 * Validates an additional-equipment request against the stored equipment aggregate. The outcome
 * depends on whether all equipment is set on that aggregate, and a read failure from the
 * repository is returned unchanged.
 */
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Application;
using NorreRo.Common.Application.AdditionalEquipment.Dtos;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.TCC.Domain.Equipment;
using PRIRONOR.Certificates.TCC.Domain.Equipment.Respositories;
using System.Threading;
using System.Threading.Tasks;
using ValidationStateBuilder = PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;

namespace PRIRONOR.Certificates.TCC.Application.TestEquipment.Validators
{
    public class TestEquipmentValidator : IDataValidator<AdditionalEquipmentSetDto>
    {
        private readonly IEquipmentRepository equipmentRepository;

        public TestEquipmentValidator(
            IEquipmentRepository equipmentRepository)            
        {
            // The repository is not null-checked here; that guard runs at the start of each
            // ValidateAsync call instead.
            this.equipmentRepository = equipmentRepository;
        }

        public async Task<Result<Unit, IValidationState>> ValidateAsync(AdditionalEquipmentSetDto request, CancellationToken cancellationToken)
        {
            equipmentRepository.ThrowIfNull(nameof(equipmentRepository));
            request.ThrowIfNull(nameof(request));
            // Bind runs only after a successful read. It maps IsAllEquipmentSet true to
            // ValidationStateBuilder.Pure() and false to ValidationStateBuilder.Zero().
            Result<Unit, IValidationState> result = await equipmentRepository.GetAsync(cancellationToken)
                .Bind(eq =>
                {
                    if (eq.IsAllEquipmentSet)
                    {
                        return ValidationStateBuilder.Pure();
                    }
                    else
                    {
                        return ValidationStateBuilder.Zero();                        
                    }
                })
                .ConfigureAwait(false);

            return result;                  
        }
    }
}
