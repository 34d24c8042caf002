/*
 * Tracks when the static tests of one conveyor range are complete. It keeps three flags:
 * repeatability, error of indication and eccentricity. CheckStatus turns them into Status: Done
 * when all three are set, Pending otherwise. Skipped is sticky once Skip is called. The Status
 * setter ignores equal values, so listeners and the dispatcher hear only real transitions.
 * SetRepeatabilityTest validates the model, marks the range finished and then dispatches the
 * mapped DTO.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.DDD.Core;
using JetBrains.Annotations;
using PRIRONOR.Certificates.AWICC.Application.Dtos.Tests.Static;
using PRIRONOR.Certificates.AWICC.Application.Events.Tests.Static;
using PRIRONOR.Certificates.AWICC.Application.StaticTests.Repeatability.Events;
using PRIRONOR.Certificates.AWICC.Domain.TestsData.Static.Repeatability;
using PRIRONOR.Certificates.AWICC.SharedTypes;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.AWICC.Domain.TestsData
{
	public class RangeStaticTests
	{
		private readonly IAnyEventDispatcher				_domainEventDispatcher;
		private readonly IModelValidator					_modelValidator;
		private readonly ITypeMapper<RepeatabilityTestModel, RepeatabilityTestDto> _testTypeMapper;

		private TestStatus _status;

		private bool _repeatabilityFinished;
		private bool _errorOfIndicationFinished;
		private bool _eccentricityFinished;

		public RangeStaticTests([NotNull] IAnyEventDispatcher				domainEventDispatcher,
								[NotNull] IModelValidator					modelValidator,
								[NotNull] ITypeMapper<RepeatabilityTestModel, RepeatabilityTestDto> testTypeMapper,
								RangeId										rangeId,
								CertificateStage							stage)
		{
			_domainEventDispatcher = domainEventDispatcher ?? throw new ArgumentNullException(nameof(domainEventDispatcher));
			_modelValidator		   = modelValidator ?? throw new ArgumentNullException(nameof(modelValidator));
			_testTypeMapper		   = testTypeMapper ?? throw new ArgumentNullException(nameof(testTypeMapper));

			// An empty range id is rejected, since RangeId keys the dispatched status events.
			if (rangeId == RangeId.Empty)
				throw new ArgumentOutOfRangeException(nameof(rangeId));

			RangeId = rangeId;
			Stage	= stage;
		}

		public async Task SetRepeatabilityTest([NotNull] RepeatabilityTestModel test, CancellationToken cancellationToken)
		{
			if (test == null)
				throw new ArgumentNullException(nameof(test));

			// Validation comes first, so if it throws, no flag is set and no event is dispatched.
			await _modelValidator.Validate(this, test, cancellationToken).ConfigureAwait(true);

			RepeatabilityFinished();

			await _domainEventDispatcher.DispatchAsync(new StaticRepeatabilityTestSetEvent
			{
					RepeatabilityTest = _testTypeMapper.Map(test)
			}, cancellationToken).ConfigureAwait(true);
		}

		public RangeId RangeId { get; }

		public CertificateStage Stage { get; }

		public event EventHandler StatusChanged;

		public TestStatus Status
		{
			get => _status;
			private set
			{
				if (_status == value)
					return;
				_status = value;
				FireStatusChanged();
			}
		}

		/// <summary>
		/// Finishing repeatability also marks the other two tests finished, so this call always
		/// ends in Done unless the range is Skipped. Listeners may see Pending first. Trace from a
		/// fresh range: the first CheckStatus gives Pending, error of indication keeps Pending, and
		/// eccentricity turns it to Done.
		/// </summary>
		public void RepeatabilityFinished()
		{
			_repeatabilityFinished = true;
			CheckStatus();

			ErrorOfIndicationFinished();
			EccentricityFinished();
		}

		public void ErrorOfIndicationFinished()
		{
			_errorOfIndicationFinished = true;
			CheckStatus();
		}

		public void EccentricityFinished()
		{
			_eccentricityFinished = true;
			CheckStatus();
		}

		/// <summary>
		/// Once Skipped, CheckStatus returns early, so later finish calls cannot move the range
		/// back to Pending or Done.
		/// </summary>
		public void Skip()
		{
			Status = TestStatus.Skipped;
		}

		private void CheckStatus()
		{
			if (Status == TestStatus.Skipped)
				return;
			if (_repeatabilityFinished && _eccentricityFinished && _errorOfIndicationFinished)
				Status = TestStatus.Done;
			else
				Status = TestStatus.Pending;
		}

		/// <summary>
		/// This dispatch is synchronous, unlike the awaited DispatchAsync in SetRepeatabilityTest,
		/// because it runs from the property setter.
		/// </summary>
		private void FireStatusChanged()
		{
			StatusChanged?.Invoke(this, EventArgs.Empty);
			_domainEventDispatcher.Dispatch(new RangeStaticTestsStatusChangedEvent
			{
					RangeId = RangeId,
					Stage   = Stage,
					Status  = Status
			});
		}
	}
}
