/*
 * Serves as the base for a group of device tests that share one component, component type and
 * stage, leaving each subclass to decide when the group counts as complete. Validate checks that
 * the candidate list is present, non-empty and aimed at that same component, type and stage.
 * CreateGroupId builds the group id, and CreateOrderedTests creates every test, collecting their
 * errors, then sorts the tests by run options. The group's events are its own plus those of each
 * test, and ClearEvents clears both levels.
 */
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Extensions;
using NorreRo.Common.Domain.Titrators.Common.ValueObjects;
using NorreRo.Common.Domain.Titrators.Extensions;
using NorreRo.Common.Domain.Titrators.TestProgress.ValueObjects;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.DDD.Core.Domain.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using ValidationStateBuilder = PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.DDD.Core.Infrastructure;
using PRIRONOR.Certificates.TCC.Domain.TestProgress.Candidates;
using PRIRONOR.Certificates.TCC.Domain.TestProgress.Services;
using PRIRONOR.Certificates.TCC.Domain.TestProgress.ValueObjects;
using System.Collections.Generic;
using System.Linq;

namespace PRIRONOR.Certificates.TCC.Domain.TestProgress.Entities
{
    public abstract class TestGroup : TccEntityCollection<TestGroupId, DeviceTestEntity>
    {
        protected TestGroup(TestGroupId id, IReadOnlyCollection<DeviceTestEntity> tests)
        {
            Id = id;
            // The incoming collection is held as a read-only collection exposed through Tests.
            Tests = tests.ToReadOnlyCollection();
        }

        public ComponentId ComponentId => Id.ComponentId;

        public ComponentType ComponentType => Id.ComponentType;

        public TestStage Stage => Id.Stage;

        public IReadOnlyCollection<DeviceTestEntity> Tests { get; }

        public bool IsIncomplete => !IsCompleted;

        /// <summary>
        /// Union merges group and test events and drops duplicates by equality.
        /// </summary>
        public override IReadOnlyCollection<DomainEvent> DomainEvents =>
            base.DomainEvents.Union(Tests.SelectMany(g => g.DomainEvents)).ToReadOnlyCollection();

        internal override void ClearEvents()
        {
            base.ClearEvents();

            // Tests must be cleared too, or DomainEvents would keep reporting their events.
            Tests.ForEach(g => g.ClearEvents());
        }

        protected static Result<TestGroupId, IValidationState> CreateGroupId(CreateTestGroupCandidate candidate)
        {
            var testGroupIdCandidate = new TestGroupIdCandidate(candidate.ComponentId,
                candidate.ComponentType,
                candidate.Stage);

            return
                ValidationStateBuilder.Pure(testGroupIdCandidate)
                    .Bind(TestGroupId.Create);
        }

        protected static Result<IReadOnlyCollection<DeviceTestEntity>, IValidationState> CreateOrderedTests(CreateTestGroupCandidate candidate, IMachineTimeProvider timeProvider)
        {
            // Every test candidate is created and their errors are aggregated; on success the
            // tests are sorted by run options.
            return ValidationStateBuilder.Aggregate(candidate.TestCandidates.Select(t => DeviceTestEntity.Create(t, timeProvider)))
                .Map(tests => tests.OrderTestsByRunOptions().AsReadOnlyCollection());
        }

        protected static Result<Unit, IValidationState> Validate(CreateTestGroupCandidate candidate)
        {
            bool ContainAtLeastOneTest(IReadOnlyCollection<CreateTestCandidate> tests) => tests.Count > 0;

            candidate.ThrowIfNull(nameof(candidate));

            return ValidationStateBuilder.Pure()
                .AppendErrors(candidate.TestCandidates.AutoRequireArgument().NotNull().Errors)
                .AppendErrorsIf(candidate.TestCandidates != null, _ =>
                    candidate.TestCandidates
                        .AutoRequireArgument()
                        .Must(ContainAtLeastOneTest, TestProgressErrors.AtLeastOneTestIsRequiredToCreateGroup())
                        .Must(tests =>
                        {
                            // All returns true on an empty list, but emptiness is already caught
                            // by the previous check.
                            return tests.All(t => t.ComponentId == candidate.ComponentId
                                                  && t.ComponentType == candidate.ComponentType
                                                  && t.Stage == candidate.Stage);
                        }, TestProgressErrors.TestsShouldTargetTheSameDeviceAndStage())
                        .Errors);
        }

        /// <summary>
        /// The base collection type enumerates the group's tests through this.
        /// </summary>
        protected override IReadOnlyCollection<DeviceTestEntity> GetCollection()
        {
            return Tests;
        }

        /// <summary>
        /// Each subclass defines completion, and IsIncomplete is its negation.
        /// </summary>
        public abstract bool IsCompleted { get; }
    }
}
