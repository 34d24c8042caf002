/*
 * Loads the method selection, applies calibration services together with test methods, saves it,
 * and returns only success or a validation state. Both request DTOs are mapped to domain
 * candidates before the repository is read. The aggregate then checks and applies the two
 * candidates in a single call.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.TypeMapping;
using AWICCMethodSelections = PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Candidates;
using ApplicationMethodSelections = PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Dtos.ServicesToPerform;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Dtos.TestMethods;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Commands.SetCalibrationServices
{
	public class SetCalibrationServicesCommandHandler : IRequestHandler<SetCalibrationServicesCommand, Result<Unit, IValidationState>>
	{
		private readonly IMethodSelectionRepository _methodSelectionRepository;
		private readonly ITypeMapper _mapper;

		public SetCalibrationServicesCommandHandler(IMethodSelectionRepository methodSelectionRepository, ITypeMapper mapper)
		{
			_methodSelectionRepository = methodSelectionRepository ?? throw new ArgumentNullException(nameof(methodSelectionRepository));
			_mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
		}

		public Task<Result<Unit, IValidationState>> Handle(SetCalibrationServicesCommand request, CancellationToken cancellationToken)
		{
			if (request == null)
			{
				throw new ArgumentNullException(nameof(request));
			}

			// Mapping happens up front, so it runs even when loading the method selection later
			// fails.
			AWICCMethodSelections.CalibrationServicesCandidate services = _mapper.Map<ApplicationMethodSelections.CalibrationServicesDto, AWICCMethodSelections.CalibrationServicesCandidate>(request.Services);
			AWICCMethodSelections.TestMethodsCandidate testMethods = _mapper.Map<TestMethodsDto, AWICCMethodSelections.TestMethodsCandidate>(request.TestMethods);

			// Check keeps the loaded aggregate as the value while passing on a failure from the
			// setter or the save, so a rejected update is never persisted; the aggregate is then
			// reduced to Unit to match the handler's result type.
			return _methodSelectionRepository.GetAsync(cancellationToken)
				 .Check(methods => methods.SetCalibrationServices(services, testMethods))
				.Check(methods => _methodSelectionRepository.AddOrUpdateAsync(methods, cancellationToken))
				.AsUnit();
				
		}
	}
}
