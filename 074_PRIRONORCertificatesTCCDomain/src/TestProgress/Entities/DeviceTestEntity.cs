/*
 * Models one device test as a small state machine: a test starts Locked, moves to InProgress
 * through Open, and moves to Completed through Finish, which stamps the finish time from the
 * injected clock. Create first validates the candidate, checking that the component id is present
 * and that any resume data is consistent. It then builds the composite id, reads either the stored
 * state or fresh defaults, and merges both results with Flatten. Each successful transition
 * records a TestStateChangedEvent, while a failed check returns errors and changes nothing.
 */
using CSharpFunctionalExtensions;
using JetBrains.Annotations;
using MediatR;
using NorreRo.Common.Domain.Titrators.Common.ValueObjects;
using NorreRo.Common.Domain.Titrators.Extensions;
using NorreRo.Common.Domain.Titrators.TestProgress.Events;
using NorreRo.Common.Domain.Titrators.TestProgress.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using ValidationStateBuilder = PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.DDD.Core.Infrastructure;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Certificates.TCC.Domain.Extensions;
using PRIRONOR.Certificates.TCC.Domain.TestProgress.Candidates;
using System;
using System.Diagnostics;

namespace PRIRONOR.Certificates.TCC.Domain.TestProgress.Entities
{
    [DebuggerDisplay("DeviceTestEntity: {" + nameof(ComponentType) + "} {" + nameof(ComponentId) + "} {" + nameof(Stage) + "} {" + nameof(State) + "})")]
    public class DeviceTestEntity : TccEntity<DeviceTestId>
    {
        /// <summary>
        /// Only Finish reads this clock, to set the finish date.
        /// </summary>
        [NotNull] private readonly IMachineTimeProvider _time;

        /// <summary>
        /// Private, so every instance comes through Create; state and finish date are either
        /// resumed values or the Locked/null defaults.
        /// </summary>
        private DeviceTestEntity([NotNull] DeviceTestId testId, ComponentType componentType, TestState state, DateTimeOffset? finishDate, [NotNull] IMachineTimeProvider time) : base(testId)
        {
            _time = time.ThrowIfNull(nameof(time));
            ComponentType = componentType;
            State = state;
            FinishTestDate = finishDate;
        }

        /// <summary>
        /// Component, stage and run options are read from the composite id, so they cannot drift
        /// from it.
        /// </summary>
        public ComponentId ComponentId => Id.ComponentId;
        public ComponentType ComponentType { get; }

        public TestStage Stage => Id.Stage;
        public TestRunOptions RunOptions => Id.RunOptions;

        public TestState State { get; protected set; }
        public DateTimeOffset? FinishTestDate { get; protected set; }

        internal Result<Unit, IValidationState> Open()
        {
            // Allowed only from Locked (a test not started yet); the state change and its event happen
            // only when the check passes, so a failed call leaves the entity untouched.
            return ValidationStateBuilder.Pure()
                .Ensure(State == TestState.Locked, TestProgressErrors.TestMustBeLockedBeforeOpenningIt())
                .Tap(_ =>
                {
                    State = TestState.InProgress;
                    OnTestStateChanged();
                });
        }

        internal Result<Unit, IValidationState> Finish()
        {
            // Only an InProgress test can finish, so finishing a Completed or Locked test returns
            // an error.
            return ValidationStateBuilder.Pure()
                .Ensure(State == TestState.InProgress, TestProgressErrors.TestMustBeOpenedBeforeFinishingIt())
                .Tap(_ =>
                {
                    State = TestState.Completed;
                    // The DateTimeOffset constructor takes its offset from the DateTime's Kind:
                    // zero for Utc, otherwise the local offset.
                    FinishTestDate = new DateTimeOffset(_time.GetCurrentDateTime());
                    OnTestStateChanged();

                });
        }

        internal static Result<DeviceTestEntity, IValidationState> Create([NotNull] CreateTestCandidate candidate, IMachineTimeProvider time)
        {
            candidate.ThrowIfNull(nameof(candidate));

            // The id is built only after Validate succeeds; the resume-data read is then combined
            // with it, and both values feed the private constructor.
            return Validate(candidate)
                .Map(_ => new DeviceTestId(candidate.ComponentId, candidate.Stage, candidate.RunOptions))
                .Combine(ReadResumeData(candidate.ResumeDataCandidate), ValidationStateBuilder.Flatten)
                .Map((testId, initData) =>
                    new DeviceTestEntity(testId,
                        candidate.ComponentType,
                        initData.Item1,
                        initData.Item2,
                        time));
        }

        private static Result<Unit, IValidationState> Validate([NotNull] CreateTestCandidate candidate)
        {
            // A missing ComponentId adds an error, and resume-data errors are combined in with
            // Ignore, so both kinds of problem can be reported.
            return ValidationStateBuilder.Pure()
                .AppendErrors(candidate.ComponentId.AutoRequireArgument().NotNull().Errors)
                .Combine(_ => ValidateResumeData(candidate.ResumeDataCandidate),
                    ValidationStateBuilder.Ignore);
        }

        private void OnTestStateChanged()
        {
            // The event carries the id and the state just set, so it must be raised after the
            // assignment.
            AddEvent(new TestStateChangedEvent(Id, State));
        }

        /// <summary>
        /// Without resume data a test starts fresh as Locked (not started) with no finish date; with
        /// it, the stored state and date are taken as given.
        /// </summary>
        internal static Result<(TestState State, DateTimeOffset? FinishTestDate), IValidationState> ReadResumeData(Maybe<ResumeTestDataCandidate> resumeData)
        {
            return resumeData.HasValue
                ? (resumeData.Value.State, resumeData.Value.FinishTestDate)
                : (TestState.Locked, null);
        }

        internal static Result<Unit, IValidationState> ValidateResumeData(Maybe<ResumeTestDataCandidate> resumeDataCandidate)
        {
            // Without resume data the test starts fresh, so there is nothing to check.
            if (resumeDataCandidate.HasNoValue)
            {
                return ValidationStateBuilder.Pure();
            }

            // Only a Completed state lacking a finish date is rejected; for example, InProgress
            // with a date, or Locked without one, both pass.
            return ValidationStateBuilder.Pure()
                .AppendErrorIf(resumeDataCandidate.Value.State == TestState.Completed
                    && !resumeDataCandidate.Value.FinishTestDate.HasValue,
                    TestProgressErrors.FinishTestDateIsMissing());

        }
    }
}
