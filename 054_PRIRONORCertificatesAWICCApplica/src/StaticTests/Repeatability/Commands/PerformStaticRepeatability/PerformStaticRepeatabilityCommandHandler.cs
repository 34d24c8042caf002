/*
 * Makes sure a static repeatability test exists for one lane, conveyor and range at a certificate
 * stage. When the repository has no such test, it builds a device descriptor from the device
 * settings and the conveyor's ranges, and a method descriptor from the selected legal services and
 * tolerances. It then builds a candidate, creates the test aggregate, initializes it and saves it.
 * AsLeft tests take their setup and initial state from the matching AsFound test, while other
 * stages take their test load from spec data. The steps are chained through Result, so a failed
 * step skips the rest and its validation state is returned.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto.Extensions;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.SpecData;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Extensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Services;
using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.ReadModels;
using PRIRONOR.Certificates.Shared.Repositories;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using DeviceDescriptor = PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.ValueObjects.DeviceDescriptor;
using MethodDescriptor = PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.ValueObjects.MethodDescriptor;
using IDeviceSettingsService = PRIRONOR.Certificates.AWICC.Domain.Services.Devices.IDeviceSettingsService;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Commands.PerformStaticRepeatability
{
	/// <summary>
	/// MediatR resolves this handler for PerformStaticRepeatabilityCommand; it returns Unit on
	/// success, or the validation state of the step that failed.
	/// </summary>
	[SuppressMessage("ReSharper", "UnusedType.Global")]
	public class PerformStaticRepeatabilityCommandHandler : IRequestHandler<PerformStaticRepeatabilityCommand, Result<Unit, IValidationState>>
	{
		/// <summary>
		/// Holds the stored tests. It is read to look for an existing test and for the AsFound
		/// counterpart, and written when a new test is added.
		/// </summary>
		[SuppressMessage("ReSharper", "PrivateFieldCanBeConvertedToLocalVariable")]
		private readonly IStaticRepeatabilityRepository _repository;

		private readonly ICertificateRepository _certRepository;

		/// <summary>
		/// Supplies the selected legal services and tolerances that make up the method descriptor.
		/// </summary>
		private readonly IMethodSelectionRepository _methodSelectionRepository;
		private readonly IAwiccHighResolutionService _highResolutionService;

		/// <summary>
		/// Source of spec-data test loads, used for stages other than AsLeft.
		/// </summary>
		private readonly IAwiccSpecDataService _specDataService;

		/// <summary>
		/// Provides the automatic weighing class and mass unit, which are combined with the
		/// conveyor's ranges to build the device descriptor.
		/// </summary>
		private readonly IDeviceSettingsService _deviceSettingsService;
		/// <summary>
		/// The handler does not call these domain services itself; it passes them into the test
		/// aggregate on creation, initialization or load setting.
		/// </summary>
		private readonly IAwiccStaticToleranceService _staticRepeatabilityToleranceService;
		private readonly IAWIIndicationService _awiccIndicationService;
		private readonly IStaticRepeatabilityCalculationsService _staticRepeatabilityCalculationsService;
		private readonly ISpecificationFactory _specificationFactory;
		private readonly ITestLoadSeriesService _testLoadSeriesService;

		public PerformStaticRepeatabilityCommandHandler(IStaticRepeatabilityRepository repository,
			ICertificateRepository certRepository,
			IMethodSelectionRepository methodSelectionRepository,
			IDeviceSettingsService deviceSettingsService,
			IAwiccStaticToleranceService staticRepeatabilityToleranceService,
			IStaticRepeatabilityCalculationsService staticRepeatabilityCalculationsService,
			IAWIIndicationService awiccIndicationService,
			IAwiccHighResolutionService highResolutionService,
			IAwiccSpecDataService specDataService,
			ISpecificationFactory specificationFactory,
			ITestLoadSeriesService testLoadSeriesService
		)
		{
			// Each dependency is checked here, so a missing one fails when the handler is
			// constructed rather than partway through a command.
			_repository = repository ?? throw new ArgumentNullException(nameof(repository));
			_certRepository = certRepository ?? throw new ArgumentNullException(nameof(certRepository));
			_methodSelectionRepository = methodSelectionRepository ?? throw new ArgumentNullException(nameof(methodSelectionRepository));
			_highResolutionService = highResolutionService ?? throw new ArgumentNullException(nameof(highResolutionService));
			_specDataService = specDataService ?? throw new ArgumentNullException(nameof(specDataService));
			_deviceSettingsService = deviceSettingsService ?? throw new ArgumentNullException(nameof(deviceSettingsService));
			_staticRepeatabilityToleranceService = staticRepeatabilityToleranceService ?? throw new ArgumentNullException(nameof(staticRepeatabilityToleranceService));
			_awiccIndicationService = awiccIndicationService ?? throw new ArgumentNullException(nameof(awiccIndicationService));
			_staticRepeatabilityCalculationsService = staticRepeatabilityCalculationsService ?? throw new ArgumentNullException(nameof(staticRepeatabilityCalculationsService));
			_specificationFactory = specificationFactory ?? throw new ArgumentNullException(nameof(specificationFactory));
			_testLoadSeriesService = testLoadSeriesService ?? throw new ArgumentNullException(nameof(testLoadSeriesService));
		}

		public Task<Result<Unit, IValidationState>> Handle(PerformStaticRepeatabilityCommand request, CancellationToken cancellationToken)
		{
			if (request == null) throw new ArgumentNullException(nameof(request));

			// The test id comes from the command state and the range number, and an invalid id
			// fails before any repository access. CheckIf runs the creation chain only when
			// GetAsync returns null, so a command for a test that is already stored succeeds and
			// leaves that test unchanged. The tested range is chosen with First by matching the
			// range id to RangeNo. If the conveyor has no such range, this throws instead of
			// returning a failed result. Creation, then initialization, then
			// AddOrUpdateElementAsync is the order, so the saved test already holds its initial
			// data.
			return ValidationStateBuilder.AsUnit(request.State
				.ToStaticRepeatabilityTestId(request.RangeNo)
				.Bind(id =>
					_repository
						.GetAsync(id, cancellationToken)
						.CheckIf(static rep => rep == null, _ =>
							ValidationStateBuilder.Pure()
								.Map(unit => _deviceSettingsService.GetDeviceSettings(cancellationToken))
								.Bind(settings => _certRepository.GetRangeListForConveyor(request.State.ConveyorNumber, cancellationToken)
									.Map(ranges => (ranges, settings.AutomaticWeighingClass, settings.MassUnitOfMeasure)))
								.Bind((x) => DeviceDescriptor.Create(x.ranges, x.AutomaticWeighingClass, x.MassUnitOfMeasure))
								.Bind(device => _methodSelectionRepository
									.GetAsync(cancellationToken)
									.Bind(methods => LegalServices.Create(methods.LegalServices.Value)
										.Map(services => MethodDescriptor.Create(services,
											methods.TolerancesToApply.Value.ToAwiccTolerance())))
									.Map(method => (device, method))
									.Bind(x =>
										CreateCandidate(id, x.device.Ranges.First(r => r.Id.Value == request.RangeNo), cancellationToken)
											.Bind(candidate => StaticRepeatabilityTest
												.Create(id, candidate,
													x.device, x.method,
													_highResolutionService, _staticRepeatabilityToleranceService,
													_staticRepeatabilityCalculationsService, _testLoadSeriesService, _awiccIndicationService)
												.Tap(test => InitializeTest(test, x.device, x.method))))
									.Check(test => _repository.AddOrUpdateElementAsync(test, cancellationToken))))));

			// Picks the initialization source by stage. For AsLeft it copies from the AsFound test
			// with the same lane, conveyor and range; for any other stage it uses spec data. This
			// mirrors the stage rule in GetSetupCandidate.
			async Task InitializeTest(StaticRepeatabilityTest test, DeviceDescriptor deviceDescriptor, MethodDescriptor methodDescriptor)
			{
				if (test.Id.Stage == CertificateStage.AsLeft)
				{
					await InitializeFromAsFound(test, deviceDescriptor, methodDescriptor).ConfigureAwait(false);
					return;
				}
				await InitializeFromSpecData(test, deviceDescriptor, methodDescriptor).ConfigureAwait(false);
			}

			// Builds the AsFound id from the command's lane, conveyor and range and takes .Value
			// from it directly. InitializeFrom runs only when an AsFound test is stored; otherwise
			// the new test stays as created.
			Task InitializeFromAsFound(StaticRepeatabilityTest test, DeviceDescriptor deviceDescriptor, MethodDescriptor methodDescriptor)
			{
				return _repository
					.GetAsMaybeAsync(StaticRepeatabilityTestId
						.Create(CertificateStage.AsFound,
							request.State.LaneNumber, request.State.ConveyorNumber,
							request.RangeNo).Value, cancellationToken)
					.CheckIf(asFound => asFound.HasValue, asFound => test
						.InitializeFrom(asFound.Value, _staticRepeatabilityToleranceService,
							_highResolutionService, _awiccIndicationService, deviceDescriptor, methodDescriptor,
							_staticRepeatabilityCalculationsService, _specificationFactory));
			}

			// Sets a test load only when spec data exists for the test's lane, conveyor and range.
			// The spec value is wrapped as a ranged numeric with no used weights. The legal
			// certification flag, legal verification flag and tolerance come from the method
			// descriptor, so the aggregate applies the same rules as during creation.
			async Task InitializeFromSpecData(StaticRepeatabilityTest test, DeviceDescriptor deviceDescriptor, MethodDescriptor methodDescriptor)
			{
				var loadFromSpec = await _specDataService
					.GetStaticRepeatability(test.Id.LaneNumber, test.Id.ConveyorNumber, test.Id.RangeNo, cancellationToken)
					.ConfigureAwait(false);

				// A null spec record leaves the test without a spec load; it is not an error.
				if (loadFromSpec != null)
				{
					test.SetTestLoadValue(new AwiccTestLoadCandidate()
					{
						TestLoad = new TestLoadDto
						{
							TestLoad = Shared.Types.RangedNumeric.Create(Shared.Types.Numeric.Create(loadFromSpec.TestLoad)),
							UsedWeights = Array.Empty<Shared.Types.WeightId>()
						}
					}, deviceDescriptor, methodDescriptor.Services.LegalCertification, methodDescriptor.Services.LegalVerification,
						methodDescriptor.Tolerance,
						_highResolutionService, _awiccIndicationService, _staticRepeatabilityToleranceService,
						_staticRepeatabilityCalculationsService, _specificationFactory
					);
				}
			}
		}

		/// <summary>
		/// Resolves the stage-dependent setup first, then copies conveyor, lane and range from the
		/// id. The candidate is always wrapped through ValidationStateBuilder.Pure, so this step
		/// adds no validation failures of its own.
		/// </summary>
		private async Task<Result<StaticRepeatabilityCandidate, IValidationState>> CreateCandidate(StaticRepeatabilityTestId id,
			Domain.Context.CertificatesInitialization.ValueObjects.Range testedRange,
			CancellationToken cancellationToken)
		{
			var setup = await GetSetupCandidate(id, cancellationToken).ConfigureAwait(false);
			return ValidationStateBuilder.Pure(new StaticRepeatabilityCandidate()
			{
				ConveyorNumber = id.ConveyorNumber,
				LaneNumber = id.LaneNumber,
				RangeNo = id.RangeNo,
				Setup = setup,
				Result = CreateResultCandidate()
			});
		}

		/// <summary>
		/// Every new candidate starts with the name of the Passed result.
		/// </summary>
		private static StaticRepeatabilityTestResultCandidate CreateResultCandidate()
		{
			return new StaticRepeatabilityTestResultCandidate()
			{
				Result = TestResult.Passed.Name
			};
		}

		/// <summary>
		/// For AsLeft the setup is read from the stored AsFound test; for any other stage it is
		/// read from spec data.
		/// </summary>
		private async Task<StaticRepeatabilityTestSetupCandidate> GetSetupCandidate(
			StaticRepeatabilityTestId id,
			CancellationToken cancellationToken)
		{
			if (id.Stage == CertificateStage.AsLeft)
			{
				return await GetSetupCandidateFromExistingTest(id, cancellationToken).ConfigureAwait(false);
			}
			return await GetSetupCandidateFromSpecData(id, cancellationToken).ConfigureAwait(false);
		}

		/// <summary>
		/// Starts from an empty setup candidate, which TapIf fills in only when an AsFound test
		/// exists. It then copies that test's MPE, its test load value and its weight ids. Without
		/// an AsFound test, the empty candidate is returned, with no MPE and no test load.
		/// </summary>
		private async Task<StaticRepeatabilityTestSetupCandidate> GetSetupCandidateFromExistingTest(
			StaticRepeatabilityTestId id,
			CancellationToken cancellationToken)
		{
			var candidate = new StaticRepeatabilityTestSetupCandidate();
			var asFoundResult = await _repository.GetAsMaybeAsync(StaticRepeatabilityTestId
				.Create(CertificateStage.AsFound, id.LaneNumber, id.ConveyorNumber, id.RangeNo).Value, cancellationToken)
				.TapIf(asFound => asFound.HasValue, asFound =>
				{
					candidate.Mpe = asFound.Value.Setup.Mpe;
					candidate.TestLoad = new AwiccTestLoadCandidate()
					{
						TestLoad = new Shared.Application.Common.Dto.TestLoadDto
						{
							UsedWeights = asFound.Value.Setup.TestLoad.WeightIds.ToArray(),
							TestLoad = asFound.Value.Setup.TestLoad.Value
						}
					};
				}).ConfigureAwait(false);
			return candidate;
		}

		/// <summary>
		/// Returns an empty setup candidate when spec data has no record. Otherwise only the test
		/// load is filled, from the spec value with no used weights; unlike the AsFound path, no
		/// MPE is set here.
		/// </summary>
		private async Task<StaticRepeatabilityTestSetupCandidate> GetSetupCandidateFromSpecData(
			StaticRepeatabilityTestId id,
			CancellationToken cancellationToken)
		{
			var loadFromSpec = await _specDataService
				.GetStaticRepeatability(id.LaneNumber, id.ConveyorNumber, id.RangeNo, cancellationToken)
				.ConfigureAwait(false);

			return loadFromSpec is object
				? new StaticRepeatabilityTestSetupCandidate()
				{
					TestLoad = new AwiccTestLoadCandidate()
					{
						TestLoad = new TestLoadDto()
						{
							TestLoad = Shared.Types.RangedNumeric.Create(Shared.Types.Numeric.Create(loadFromSpec.TestLoad)),
							UsedWeights = Array.Empty<Shared.Types.WeightId>()
						}
					}
				}
				: new();
		}

	}
}
