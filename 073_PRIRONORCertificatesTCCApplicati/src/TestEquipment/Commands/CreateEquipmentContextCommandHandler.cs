/*
 * Handles the initialize command by loading the equipment from the repository and then, depending
 * on whether anything was found, either creating the test equipment or updating its availability
 * through the service. The outcome is reduced to a Unit result carrying any validation state.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Application.Titrators.Equipment.Commands;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.TCC.Application.TestEquipment.Services;
using PRIRONOR.Certificates.TCC.Domain.Equipment.Respositories;
using ValidationStateBuilder = NorreRo.Common.Domain.Titrators.Extensions.ValidationStateBuilder;

namespace PRIRONOR.Certificates.TCC.Application.TestEquipment.Commands
{
    public class CreateEquipmentContextCommandHandler : IRequestHandler<InitializeTestEquipmentCommand, Result<Unit, IValidationState>>
    {
        private readonly ITestEquipmentService _testEquipmentService;
        private readonly IEquipmentRepository _equipmentRepository;

        public CreateEquipmentContextCommandHandler(ITestEquipmentService testEquipmentService, IEquipmentRepository equipmentRepository)
        {
            // Null dependencies throw at construction, so Handle can use both fields without
            // checks.
            _testEquipmentService = testEquipmentService.ThrowIfNull(nameof(testEquipmentService));
            _equipmentRepository = equipmentRepository.ThrowIfNull(nameof(equipmentRepository));
        }

        public async Task<Result<Unit, IValidationState>> Handle(InitializeTestEquipmentCommand request, CancellationToken cancellationToken)
        {
            // A null request throws instead of becoming a validation failure.
            if (request == null) { throw new ArgumentNullException(nameof(request)); }

            // The fully qualified name is needed because the alias at the top binds
            // ValidationStateBuilder to the NorreRo extensions class (source of IsNull and
            // IsNotNull), while AsUnit lives in the DDD core class. The two predicates are
            // complementary and tested on the same loaded value, so after a successful load
            // exactly one service call runs. A failed load skips both calls.
            return await PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder.AsUnit(
                    _equipmentRepository.TryGetAsync(cancellationToken)
                        .CheckIf(ValidationStateBuilder.IsNull, _ => _testEquipmentService.CreateTestEquipment(cancellationToken))
                        .CheckIf(ValidationStateBuilder.IsNotNull, _ => _testEquipmentService.UpdateTestEquipmentAvaibility(cancellationToken)))
                .ConfigureAwait(false);
        }
    }
}
