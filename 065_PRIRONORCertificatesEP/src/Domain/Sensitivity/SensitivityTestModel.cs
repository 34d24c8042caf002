/*
 * Models one sensitivity test built around a single linearity test point, whose result it mirrors
 * and whose changes it reports. The constructors cover restoring from a DTO, which finishes at
 * once. They also cover a manual test whose point comes from a points provider, and tests built
 * from linearity or sensitivity setup info, which finish at once when the source is Import. Every
 * constructor except the DTO one subscribes to the point's ResultChanged, so later point results
 * flow through OnPointResultChanged into CalculateResult and out as a
 * SensitivityTestResultChangedEvent. Once the IsFinished flag is set, Restart, further point
 * result changes and a second Finish all throw DomainValidationException.
 */
using System;
using System.Linq;
using MediatR;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Domain.Exceptions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.DDD.Core.Infrastructure;
using PRIRONOR.Certificates.EP.Domain.Linearity;
using PRIRONOR.Certificates.EP.Domain.Linearity.Setup;
using PRIRONOR.Certificates.EP.Domain.Sensitivity.Setup;
using PRIRONOR.Certificates.EP.Domain.Services.Linearity;
using PRIRONOR.Certificates.Shared;
using PRIRONOR.Certificates.Shared.Application.Sensitivity.Dto;
using PRIRONOR.Certificates.Shared.Application.Sensitivity.Events;
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding;
using PRIRONOR.Certificates.Shared.Domain.TestLoadData;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.EP.Domain.Sensitivity
{
	public class SensitivityTestModel : ICompletable, IRestartable<ValueChangeReason>
	{
		/// <summary>
		/// Publishes the result-changed and finished events, and is also handed to the point model.
		/// </summary>
		private readonly DDD.Core.IAnyEventDispatcher _dispatcher;
		/// <summary>
		/// Maps this model to a SensitivityTestDto when the test finishes.
		/// </summary>
		private readonly ITypeMapper _mapper;
		private readonly DDD.Core.IModelValidator _modelValidator;

		public event EventHandler? Finished;

		public TestId TestId { get; }
		public TestResult Result { get; private set; }
		public bool IsFinished { get; private set; }
		public LinearityTestPointModel Point { get; }

		/// <summary>
		/// Restores a test from its DTO. The point is rebuilt from the DTO and Result is copied
		/// rather than recomputed. Finish runs last, so during construction the point is locked,
		/// Finished is raised while no handler can yet be attached, and a finished event is
		/// dispatched. No ResultChanged subscription is made here.
		/// </summary>
		internal SensitivityTestModel(
			SensitivityTestDto testDto, DDD.Core.IAnyEventDispatcher dispatcher, ILinearityCalculationService calculationService,
			IRoundingService roundingService, ITestLoadFactory loadFactory, ITypeMapper mapper,
			DDD.Core.IModelValidator modelValidator, IMachineTimeProvider timeProvider)
		{
			if (testDto == null) throw new ArgumentNullException(nameof(testDto));
			if (modelValidator == null) throw new ArgumentNullException(nameof(modelValidator));
			if (timeProvider == null) throw new ArgumentNullException(nameof(timeProvider));

			_dispatcher = dispatcher ?? throw new ArgumentNullException(nameof(dispatcher));
			var calculationService1 = calculationService ?? throw new ArgumentNullException(nameof(calculationService));
			var roundingService1 = roundingService ?? throw new ArgumentNullException(nameof(roundingService));
			var loadFactory1 = loadFactory ?? throw new ArgumentNullException(nameof(loadFactory));
			_mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
			_modelValidator = modelValidator;

			// The test id must be present and its Guid non-empty.
			TestId = testDto.TestId.RequireArgument().MustNot(x => x.Id == Guid.Empty, "Id cannot be empty");
			Point = new LinearityTestPointModel(
				testDto.Point, _dispatcher, _mapper, _modelValidator, timeProvider,
				calculationService1, roundingService1, loadFactory1);
			Result = testDto.Result;
			Finish();
		}

		/// <summary>
		/// Builds a manual test; any source other than TestSource.Manual is rejected by the In
		/// check.
		/// </summary>
		internal SensitivityTestModel(
			TestId testId, TestSource source, DDD.Core.IAnyEventDispatcher dispatcher, ILinearityCalculationService calculationService,
			IRoundingService roundingService, ITestLoadFactory loadFactory, ILinearityPointsProvider pointsProvider,
			ITypeMapper mapper, DDD.Core.IModelValidator modelValidator, IMachineTimeProvider timeProvider)
		{
			if (modelValidator == null) throw new ArgumentNullException(nameof(modelValidator));
			if (timeProvider == null) throw new ArgumentNullException(nameof(timeProvider));

			source.RequireArgument().In(TestSource.Manual);
			_dispatcher = dispatcher ?? throw new ArgumentNullException(nameof(dispatcher));
			var calculationService1 = calculationService ?? throw new ArgumentNullException(nameof(calculationService));
			var roundingService1 = roundingService ?? throw new ArgumentNullException(nameof(roundingService));
			var loadFactory1 = loadFactory ?? throw new ArgumentNullException(nameof(loadFactory));
			var pointsProvider1 = pointsProvider ?? throw new ArgumentNullException(nameof(pointsProvider));
			_mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
			_modelValidator = modelValidator;

			TestId = testId.RequireArgument().MustNot(x => x.Id == Guid.Empty, "Id cannot be empty");
			// Blocks synchronously on the provider's async call to get the point data.
			var point = pointsProvider1.CreateSensitivityPoint().GetAwaiter().GetResult();
			// The single point is created at position 1.
			Point = new(TestId, 1, source, point, null, true,
				_dispatcher, _mapper, _modelValidator, timeProvider,
				calculationService1, roundingService1, loadFactory1);
			Point.ResultChanged += OnPointResultChanged;
			// Passing false syncs Result with the point's initial result without dispatching a
			// result-changed event during construction.
			CalculateResult(false);
		}

		internal SensitivityTestModel(
			CertificateStage certificateStage, ILinearityTestSetupInfo setupInfo,
			DDD.Core.IAnyEventDispatcher dispatcher, ILinearityCalculationService calculationService,
			IRoundingService roundingService, ITestLoadFactory loadFactory, ITypeMapper mapper,
			DDD.Core.IModelValidator modelValidator, IMachineTimeProvider timeProvider)
		{
			if (setupInfo == null) throw new ArgumentNullException(nameof(setupInfo));
			if (timeProvider == null) throw new ArgumentNullException(nameof(timeProvider));
			_dispatcher = dispatcher ?? throw new ArgumentNullException(nameof(dispatcher));
			_mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
			_modelValidator = modelValidator ?? throw new ArgumentNullException(nameof(modelValidator)); ;
			var calculationService1 = calculationService ?? throw new ArgumentNullException(nameof(calculationService));
			var roundingService1 = roundingService ?? throw new ArgumentNullException(nameof(roundingService));
			var loadFactory1 = loadFactory ?? throw new ArgumentNullException(nameof(loadFactory));
			// The Value of the creation result is taken directly.
			TestId = TestId.Create(setupInfo.Id, certificateStage).Value;
			// Points are ordered by load, heaviest first, and only the heaviest becomes the test
			// point at position 1; because Select is lazy, First builds just that one model. Its
			// last-point flag is i == Count - 1 with i = 0, so it is true only when the setup has
			// exactly one point; three points give false. An empty Points collection makes First
			// throw InvalidOperationException.
			Point = setupInfo.Points
				.OrderByDescending(p => p.Load)
				.Select((pt, i) =>
					new LinearityTestPointModel(
						TestId, i + 1, setupInfo.Source, pt, i == setupInfo.Points.Count - 1,
						_dispatcher, _mapper, _modelValidator, timeProvider,
						calculationService1, roundingService1, loadFactory1))
				.First();
			var source = setupInfo.Source;
			Point.ResultChanged += OnPointResultChanged;
			CalculateResult(false);
			// Imported tests finish right after the initial result is taken, which locks the
			// point.
			if (source == TestSource.Import) { Finish(); }
		}

		internal SensitivityTestModel(
			CertificateStage certificateStage, ISensitivityTestSetupInfo setupInfo,
			DDD.Core.IAnyEventDispatcher dispatcher, ILinearityCalculationService calculationService,
			IRoundingService roundingService, ITestLoadFactory loadFactory, ITypeMapper mapper,
			DDD.Core.IModelValidator modelValidator, IMachineTimeProvider timeProvider)
		{
			if (setupInfo == null) throw new ArgumentNullException(nameof(setupInfo));
			if (timeProvider == null) throw new ArgumentNullException(nameof(timeProvider));
			_dispatcher = dispatcher ?? throw new ArgumentNullException(nameof(dispatcher));
			_mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
			_modelValidator = modelValidator ?? throw new ArgumentNullException(nameof(modelValidator)); ;
			var calculationService1 = calculationService ?? throw new ArgumentNullException(nameof(calculationService));
			var roundingService1 = roundingService ?? throw new ArgumentNullException(nameof(roundingService));
			var loadFactory1 = loadFactory ?? throw new ArgumentNullException(nameof(loadFactory));
			TestId = TestId.Create(setupInfo.Id, certificateStage).Value;
			// The setup's single point is created at position 1 and flagged true.
			Point = new(TestId, 1, setupInfo.Source, setupInfo.Point, true,
				_dispatcher, _mapper, _modelValidator, timeProvider,
				calculationService1, roundingService1, loadFactory1);
			var source = setupInfo.Source;
			Point.ResultChanged += OnPointResultChanged;
			CalculateResult(false);
			if (source == TestSource.Import) { Finish(); }
		}

		private void OnPointResultChanged(object? sender, ValueChangedEventArgs<TestResult> args)
		{
			// Only events from a point model are accepted; any other sender throws before the
			// finished check.
			if (sender is not LinearityTestPointModel)
			{
				throw new InvalidOperationException();
			}

			// A result change arriving after Finish throws here, so Result stays fixed once the
			// test is finished.
			ValidateFinished();
			CalculateResult();
		}

		/// <summary>
		/// Copies Point.Result into Result. SensitivityTestResultChangedEvent is published only
		/// when the value actually differs and dispatch is true; an unchanged result publishes
		/// nothing.
		/// </summary>
		private void CalculateResult(bool dispatch = true)
		{
			var result = Point.Result;
			if (result != Result)
			{
				Result = result;
				if (dispatch)
				{
					_dispatcher.Dispatch(new SensitivityTestResultChangedEvent { TestId = TestId, Result = Result });
				}
			}
		}

		public void Finish()
		{
			// A second Finish is rejected, so the finished event goes out at most once per
			// instance.
			if (IsFinished)
			{
				throw new DomainValidationException("Cannot finish test that is already finished");
			}

			// The flag is set before the point is locked and events go out, so handlers of
			// Finished and the dispatched event see IsFinished already true.
			IsFinished = true;
			Point.Lock();
			Finished?.Invoke(this, EventArgs.Empty);
			// The event carries this model mapped to its DTO.
			_dispatcher.Dispatch(new SensitivityTestFinishedEvent { Test = _mapper.Map<SensitivityTestModel, SensitivityTestDto>(this) });
		}

		/// <summary>
		/// Allowed only while unfinished; it resets the point's reading as manual input with the
		/// given reason.
		/// </summary>
		public void Restart(ValueChangeReason context)
		{
			ValidateFinished();
			Point.ResetReading(ValueSource.ManualInput, context);
		}

		private void ValidateFinished()
		{
			if (IsFinished)
			{
				throw new DomainValidationException("Cannot modify sensitivity test after it has been finished");
			}
		}
	}
}
