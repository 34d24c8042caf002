/*
 * Holds the static tests of a certificate for the as-found and as-left stages, plus an optional
 * external scale test. It subscribes to every lane's StatusChanged. Each lane notification
 * recomputes both aggregated stage statuses and TestsFinished. When the external scale is used and
 * its repeatability is finished, ExternalScaleRepeatabilityFinished marks the external test Done
 * and skips every range test in both stages. Status events fire when the external status changes
 * or when either stage aggregate changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.Shared.Types;
using JetBrains.Annotations;
using PRIRONOR.Certificates.AWICC.Application.Dtos.Tests.Static;
using PRIRONOR.Certificates.AWICC.Application.Events.Tests.Static;
using PRIRONOR.Certificates.AWICC.Application.ExternalStaticScale.Events;
using PRIRONOR.Certificates.AWICC.Domain.Exceptions;
using PRIRONOR.Certificates.AWICC.Domain.TestsData.Static;
using PRIRONOR.Certificates.AWICC.SharedTypes;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.Shared;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.AWICC.Domain.TestsData
{
	public class StaticTests
	{
		private readonly IModelValidator _modelValidator;
		private readonly IAnyEventDispatcher _domainEventDispatcher;
		private readonly ITypeMapper<ExternalScaleModel, ExternalScaleDto> _scaleTypeMapper;
		/// <summary>
		/// Only ShouldUseExternalScale assigns Pending or Skipped here, and the constructor leaves
		/// the default value. Done comes only from ExternalScaleRepeatabilityFinished.
		/// </summary>
		private TestStatus _externalTestStatus;

		public StaticTests([NotNull] IModelValidator modelValidator,
						   [NotNull] IAnyEventDispatcher domainEventDispatcher,
						   bool useExternalScale,
						   [NotNull] IEnumerable<LaneStaticTests> asFoundStaticTests,
						   [NotNull] IEnumerable<LaneStaticTests> asLeftStaticTests,
						   [NotNull] ITypeMapper<ExternalScaleModel, ExternalScaleDto> scaleTypeMapper)
		{
			_modelValidator		   = modelValidator ?? throw new ArgumentNullException(nameof(modelValidator));
			_domainEventDispatcher = domainEventDispatcher ?? throw new ArgumentNullException(nameof(domainEventDispatcher));
			_scaleTypeMapper	   = scaleTypeMapper ?? throw new ArgumentNullException(nameof(scaleTypeMapper));

			if (asFoundStaticTests == null)
				throw new ArgumentNullException(nameof(asFoundStaticTests));
			if (asLeftStaticTests == null)
				throw new ArgumentNullException(nameof(asLeftStaticTests));
			UseExternalScale = useExternalScale;

			// The lane sequences are materialized once so the indexed lanes are the ones
			// subscribed to, not fresh objects from a lazy query.
			List<LaneStaticTests> asFoundTests = asFoundStaticTests.ToList();
			if (asFoundTests.Any(x => x == null))
				throw new ArgumentNullException(nameof(asFoundStaticTests));
			// Lanes are keyed by LaneNo, so ToDictionary throws on a duplicate lane number;
			// lookups of an unknown lane throw LaneNotFoundValidationException.
			AsFound = new EntitiesIndex<int, LaneStaticTests>(asFoundTests.ToDictionary(x => x.LaneNo),
															  laneNo => throw new LaneNotFoundValidationException(laneNo)
															 );
			asFoundTests.ForEach(x =>
								 		x.StatusChanged += (sender, args) => CheckStatus());

			List<LaneStaticTests> asLeftTests = asLeftStaticTests.ToList();
			if (asLeftTests.Any(x => x == null))
				throw new ArgumentNullException(nameof(asLeftStaticTests));
			AsLeft = new EntitiesIndex<int, LaneStaticTests>(asLeftTests.ToDictionary(x => x.LaneNo),
															 laneNo => throw new LaneNotFoundValidationException(laneNo)
															);
			asLeftTests.ForEach(x =>
								 	x.StatusChanged += (sender, args) => CheckStatus());
		}

		public IEntityCollection<int, LaneStaticTests> AsFound { get; }

		public IEntityCollection<int, LaneStaticTests> AsLeft { get; }

		/// <summary>
		/// The order is validate, then finish, then dispatch. If UseExternalScale is false, the
		/// finish step does nothing, but the ExternalScaleSetEvent is still dispatched.
		/// </summary>
		public async Task SetExternalScale(ExternalScaleModel scaleModel, CancellationToken cancellationToken)
		{
			await _modelValidator.Validate(scaleModel, cancellationToken).ConfigureAwait(true);

			ExternalScaleRepeatabilityFinished();

			await _domainEventDispatcher.DispatchAsync(new ExternalScaleSetEvent
			{
					ExternalScale = _scaleTypeMapper.Map(scaleModel)
			}, cancellationToken).ConfigureAwait(true);
		}

		public event EventHandler StatusChanged;

		public bool						UseExternalScale { get; private set; }

		public TestStatus ExternalTestStatus
		{
			get => _externalTestStatus;
			private set
			{
				if (value == _externalTestStatus)
					return;
				_externalTestStatus = value;
				FireStatusChanged();
			}
		}

		public TestStatus				AsFoundTestsStatus { get; private set; }

		public TestStatus				AsLefTestStatus { get; private set; }

		public bool						TestsFinished { get; private set; }

		/// <summary>
		/// Nothing happens unless the flag actually changes. The ExternalTestStatus setter may fire
		/// a status event, and CheckStatus may then fire a second one if the stage aggregates also
		/// moved.
		/// </summary>
		public void ShouldUseExternalScale(bool shouldUse)
		{
			if (UseExternalScale != shouldUse)
			{
				UseExternalScale   = shouldUse;
				ExternalTestStatus = UseExternalScale ? TestStatus.Pending : TestStatus.Skipped;
				CheckStatus();
			}
		}

		private void FireStatusChanged()
		{
			StatusChanged?.Invoke(this, EventArgs.Empty);
			_domainEventDispatcher.Dispatch(new StaticTestStatusChangedEvent
			{
					ExternalScaleTestsStatus    = ExternalTestStatus,
					AsFoundStaticTestsStatus    = AsFoundTestsStatus,
					AsLeftStaticTestsStatus = AsLefTestStatus
			});
		}

		/// <summary>
		/// The previous stage statuses are captured first so that only a real change in an
		/// aggregate raises events.
		/// </summary>
		private void CheckStatus()
		{
			TestStatus asFoundTestsStatus = AsFoundTestsStatus;
			TestStatus asLefTestStatus    = AsLefTestStatus;

			AsFoundTestsStatus	= AsFound.Select(x => x.Status)
										 .AggregateStatus();
			AsLefTestStatus = AsLeft.Select(x => x.Status)
													.AggregateStatus();

			// && binds tighter than ||, so a Done external scale alone finishes the tests. Without
			// it, as-found must be Skipped or Done and as-left must be Done. This is recomputed
			// only here, when a lane reports a change or the external scale use changes.
			TestsFinished = ExternalTestStatus == TestStatus.Done
							||
							AsFoundTestsStatus.In(TestStatus.Skipped, TestStatus.Done) && AsLefTestStatus == TestStatus.Done;

			// A change in TestsFinished alone does not fire an event; only the two stage
			// aggregates are compared here.
			if (asFoundTestsStatus != AsFoundTestsStatus || asLefTestStatus != AsLefTestStatus)
				FireStatusChanged();
		}

		/// <summary>
		/// Without an external scale, this call is a no-op and the range tests are left untouched.
		/// </summary>
		public void ExternalScaleRepeatabilityFinished()
		{
			if (!UseExternalScale)
				return;

			// Setting Done fires a status event. Then every range test under every conveyor of
			// both stages is skipped, each Skip raising that range's own StatusChanged and
			// dispatching its event. Ranges already Done become Skipped.
			ExternalTestStatus = TestStatus.Done;

			// ReSharper disable once PossibleMultipleEnumeration
			foreach (RangeStaticTests rangesTest in AsFound.Union(AsLeft)
														   .SelectMany(t => t.ConveyorsTests)
														   .SelectMany(ct => ct.RangesTests))
				rangesTest.Skip();
		}
	}
}
