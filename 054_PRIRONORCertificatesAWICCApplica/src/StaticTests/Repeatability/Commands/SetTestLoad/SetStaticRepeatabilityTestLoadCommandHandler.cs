/*
 * Handles a MediatR command that records a test load on a stored static repeatability test for one
 * range of a conveyor. The handler first maps the incoming load to a candidate and reads the
 * device settings. It then builds the test id from the progress state and range number. After
 * that, a chain of Result binds loads the conveyor's ranges, builds a device descriptor, reads the
 * method selection and fetches the test. The test's SetTestLoadValue is applied and the test is
 * saved, and the first failing step's validation state is returned unchanged.
 */
using CSharpFunctionalExtensions;

using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto.Extensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Extensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Services;
using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.Common.Commands;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Domain.Common.Candidates;
using PRIRONOR.Certificates.Shared.Repositories;
using PRIRONOR.TypeMapping;
using DeviceDescriptor = PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.ValueObjects.DeviceDescriptor;
using System.Threading;
using System.Threading.Tasks;

using static CSharpFunctionalExtensions.ResultExtensions;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Commands.SetTestLoad
{
	#region Commands

	/// <summary>
	/// Command payload: the test load comes from the base command as TestLoad.TestLoad, and this
	/// record adds the progress state and range number that identify which repeatability test to
	/// update.
	/// </summary>
	public sealed record SetStaticRepeatabilityTestLoadCommand
		: SetTestLoadCommand<LoadCandidate>
	{
		#region Constructors

		public SetStaticRepeatabilityTestLoadCommand() : base()
		{
		}

		/// <summary>
		/// State and RangeNo are get-only, so this constructor is the only way to set them; the
		/// parameterless constructor leaves State null and RangeNo zero.
		/// </summary>
		public SetStaticRepeatabilityTestLoadCommand(
			StaticTestProgressStateDto state, int rangeNo) : this()
		{
			State = state;
			RangeNo = rangeNo;
		}

		#endregion Constructors

		#region Properties

		public StaticTestProgressStateDto State { get; }

		public int RangeNo { get; }

		#endregion Properties
	}

	#endregion Commands

	#region CommandHandlers

	/// <summary>
	/// Orchestrates loading, domain update and persistence of a StaticRepeatabilityTest, returning
	/// Unit on success or the first IValidationState failure.
	/// </summary>
	public sealed class SetStaticRepeatabilityTestLoadCommandHandler
	: IRequestHandler<SetStaticRepeatabilityTestLoadCommand, Result<Unit, IValidationState>>
	{
		#region Fields

		private readonly IStaticRepeatabilityRepository _repository;
		/// <summary>
		/// Along with the fields from here to the specification factory, except the mapper, this
		/// field is not used by the handler itself; it is passed unchanged into the aggregate's
		/// SetTestLoadValue.
		/// </summary>
		private readonly IAwiccHighResolutionService _highResolutionService;
		private readonly IAWIIndicationService _indicationService;
		private readonly IAwiccStaticToleranceService _staticToleranceService;
		private readonly IStaticRepeatabilityCalculationsService _staticRepeatabilityCalculationService;
		private readonly TypeMapping.ITypeMapper _mapper;
		private readonly ISpecificationFactory _specificationFactory;
		private IDeviceSettingsService _deviceSettingsService;

		private ICertificateRepository _certificateRepository;
		private IMethodSelectionRepository _methodSelectionRepository;

		#endregion Fields

		#region Constructor

		/// <summary>
		/// Constructor
		/// </summary>
		public SetStaticRepeatabilityTestLoadCommandHandler(
			IStaticRepeatabilityRepository repository,
			IAwiccHighResolutionService highResolutionService,
			IAWIIndicationService indicationService,
			IAwiccStaticToleranceService staticToleranceService,
			IStaticRepeatabilityCalculationsService staticRepeatabilityCalculationService,
			TypeMapping.ITypeMapper mapper,
			ISpecificationFactory specificationFactory,
			IDeviceSettingsService deviceSettingsService,
			ICertificateRepository certificateRepository,
			IMethodSelectionRepository methodSelectionRepository)
		{
			// Every dependency is null-checked here, so a missing registration fails when the
			// handler is constructed rather than partway through the result chain.
			_repository = repository ?? throw new System.ArgumentNullException(nameof(repository));
			_highResolutionService = highResolutionService ?? throw new System.ArgumentNullException(nameof(highResolutionService));
			_certificateRepository = certificateRepository ?? throw new System.ArgumentNullException(nameof(certificateRepository));
			_indicationService = indicationService ?? throw new System.ArgumentNullException(nameof(indicationService));
			_methodSelectionRepository = methodSelectionRepository ?? throw new System.ArgumentNullException(nameof(methodSelectionRepository));
			_staticToleranceService = staticToleranceService ?? throw new System.ArgumentNullException(nameof(staticToleranceService));
			_staticRepeatabilityCalculationService = staticRepeatabilityCalculationService ?? throw new System.ArgumentNullException(nameof(staticRepeatabilityCalculationService));
			_mapper = mapper ?? throw new System.ArgumentNullException(nameof(mapper));
			_specificationFactory = specificationFactory ?? throw new System.ArgumentNullException(nameof(specificationFactory));
			_deviceSettingsService = deviceSettingsService ?? throw new System.ArgumentNullException(nameof(deviceSettingsService));
		}

		#endregion Constructor

		/// <summary>
		/// The result depends on every lookup succeeding in order; each Bind runs only when the
		/// previous step succeeded.
		/// </summary>
		public async Task<Result<Unit, IValidationState>> Handle(
			SetStaticRepeatabilityTestLoadCommand request,
			CancellationToken cancellationToken)
		{
			// A null request is a programming error and throws, unlike domain problems, which come
			// back as a failed Result.
			if (request is null) throw new System.ArgumentNullException(nameof(request));

			// Mapped once outside the chain; the same candidate instance is captured by the
			// SetTestLoadValue call below.
			var candidate = _mapper.Map<TestLoadDto, AwiccTestLoadCandidate>(
				request.TestLoad.TestLoad);

			// Fetched before the test id is resolved; its weighing class and mass unit are later
			// combined with the conveyor's ranges in DeviceDescriptor.Create.
			var deviceSettings = await _deviceSettingsService
				.GetDeviceSettings(cancellationToken)
				.ConfigureAwait(false);

			// Order of steps: test id, conveyor ranges, device descriptor, method selection,
			// stored test, then SetTestLoadValue. Check saves the test only if the domain update
			// succeeded, and a failed save replaces the result. Finally then clears the test's
			// domain events whether or not the update and save succeeded, so they are not raised
			// again if the same instance is reused.
			return await request.State
				.ToStaticRepeatabilityTestId(request.RangeNo)
				.Bind(async testId =>
					await _certificateRepository
						.GetRangeListForConveyor(request.State.ConveyorNumber, cancellationToken)
						.Bind(async ranges => await DeviceDescriptor.Create(
								ranges,
								deviceSettings.AutomaticWeighingClass,
								deviceSettings.MassUnitOfMeasure)
						.Bind(async device => await _methodSelectionRepository
							.GetAsync(cancellationToken)
							.Bind(async methodSelection => await GetRepeatability(testId, cancellationToken)
								.Bind(rep =>
									rep.SetTestLoadValue(
										candidate,
										device,
										methodSelection.LegalServices.Value.LegalCertification,
										methodSelection.LegalServices.Value.LegalVerification,
										methodSelection.TolerancesToApply.Value.ToAwiccTolerance(),
										_highResolutionService,
										_indicationService,
										_staticToleranceService,
										_staticRepeatabilityCalculationService,
										_specificationFactory)
									.Check(_ => _repository.AddOrUpdateElementAsync(rep, cancellationToken, true))
										.Finally(result => { rep.ClearDomainEvents(); return result; }))))))
		.ConfigureAwait(false);
			// Local helper that turns a null test from the repository into a failed Result, so the
			// rest of the chain never receives a null aggregate.
			Task<Result<StaticRepeatabilityTest, IValidationState>> GetRepeatability(
				StaticRepeatabilityTestId testId, CancellationToken cancellationToken) =>
					_repository
						.GetAsync(testId, cancellationToken)
						.EnsureNotNull(ValidationStateBuilder.Zero().Error);
		}
	}
	#endregion CommandHandlers
}
