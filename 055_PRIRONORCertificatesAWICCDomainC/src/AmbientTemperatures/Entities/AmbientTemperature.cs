/*
 * Aggregate keyed by device id that holds captured temperature readings and remembers which kind
 * of stage last captured one. Creation turns every candidate into a Temperature with one shared
 * rounding rule and combines the results into one, so the aggregate is built only on success; the
 * overload that takes a stage also records the capture moment. CaptureTemperature appends a
 * reading, updates the moment and raises TemperatureConfirmedEvent. GetCurrentCapturedTemperature
 * returns the last reading only when the stored moment matches the requested stage, and
 * GetTemperatureDifference reports the spread between readings in the first reading's unit.
 */
using PRIRONOR.Certificates.AWICC.Domain.Context.AmbientTemperatures.Events;
using System.Linq;
using System;
using System.Collections.Generic;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.AmbientTemperatures.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.AmbientTemperatures.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.AmbientTemperatures.Entities
{
    public sealed class AmbientTemperature : AggregateRoot<DeviceId>
    {
        /// <summary>
        /// Set once by the constructor and reused by CaptureTemperature for every later reading.
        /// </summary>
        private readonly IRoundingRule _rounding;
        private List<Temperature> _temperatures = new List<Temperature>();
        /// <summary>
        /// Starts as None, so GetCurrentCapturedTemperature returns None until a capture sets a
        /// moment that matches the stage asked about.
        /// </summary>
        private Maybe<TemperatureCaptureMoment> _currentCaptureMoment = Maybe<TemperatureCaptureMoment>.None;

        private AmbientTemperature() { }

        public IReadOnlyCollection<Temperature> Temperatures
        {
            get => _temperatures;
            // Copies the incoming collection into a new List, so later Add calls always work on a
            // mutable list.
            private set => _temperatures = value.ToList();
        }

        private AmbientTemperature(IReadOnlyCollection<Temperature> temperatures, IRoundingRule rounding)
        {
            // Rejects a null rounding rule before any temperatures are copied in.
            _rounding = rounding ?? throw new ArgumentNullException(nameof(rounding));
            _temperatures.AddRange(temperatures);
        }

        public static Result<AmbientTemperature, IValidationState> Create(IReadOnlyCollection<TemperatureCandidate> candidates,
            IRoundingRule rounding)
        {
            // Each candidate becomes a Temperature with the same rounding rule; the aggregate is
            // created only when the combined result succeeds.
            return candidates.Select(x => Temperature.Create(x, rounding))
                .Aggregate()
                .Map(temperatures => new AmbientTemperature(temperatures.ToArray(), rounding));
        }

        /// <summary>
        /// Same as the two-argument Create, then marks the capture moment for the given stage only
        /// on success and when at least one temperature was created.
        /// </summary>
        public static Result<AmbientTemperature, IValidationState> Create(IReadOnlyCollection<TemperatureCandidate> candidates,
            IRoundingRule rounding,
            CertificateStage stage)
        {
            return Create(candidates, rounding)
                .Tap(x =>
                {
                    // An empty candidate list still succeeds but leaves the moment at None, so no
                    // stage can read a current temperature yet.
                    if (x._temperatures.Count > 0)
                        x.SetCaptureMoment(stage);
                });
        }

        public Maybe<Temperature> GetCurrentCapturedTemperature(CertificateStage stage)
        {
            if (stage is null)
                throw new ArgumentNullException(nameof(stage));

            // Example: after a capture at AsLeft the moment is InProgress, so asking with AsFound
            // or AsLeft returns the last reading and asking with Final returns None. A null stage
            // throws before this check.
            return IsInDryTemperatureCaptureMoment(stage) || IsInCompletionTemperatureCaptureMoment(stage)
                ? _temperatures.Last()
                : Maybe<Temperature>.None;
        }

        public Result<Unit, IValidationState> CaptureTemperature(TemperatureCandidate candidate, CertificateStage stage)
        {
            // Tap runs only on success, so if Temperature.Create fails nothing is appended, the
            // moment is unchanged and no event is raised. Otherwise the reading is added first,
            // then the moment is set and the event is queued.
            return Temperature.Create(candidate, _rounding)
                .Tap(x => _temperatures.Add(x))
                .Tap(() => SetCaptureMoment(stage))
                .Tap(() => AddDomainEvent(new TemperatureConfirmedEvent()))
                .AsUnit();
        }

        public Maybe<TemperatureEssence> GetTemperatureDifference()
        {
            // The first reading's unit becomes the common unit for the difference; an empty list
            // has no first reading and yields None.
            var firstCaptured = _temperatures.FirstOrDefault();
            var diffUoM = firstCaptured?.UnitOfMeasure;

            if (diffUoM is null)
                return Maybe<TemperatureEssence>.None;

            // Every reading is converted to that unit so min and max compare like values; for
            // example, readings of 20 and 23.5 give a difference of 3.5.
            var temperatures = _temperatures.Select(x => x.WithUoM(diffUoM)).ToArray();
            var min = temperatures.Min(x => x.Degrees);
            var max = temperatures.Max(x => x.Degrees);

            // Uses the first reading's rounding rule and unwraps the result with .Value instead of
            // checking it.
            return TemperatureEssence
                .Create(new TemperatureCandidate
                {
                    Degrees = max - min,
                    UnitOfMeasure = diffUoM.DisplayName
                }, firstCaptured.Rounding)
                .Value;
        }

        /// <summary>
        /// AsFound and AsLeft map to InProgress, Final maps to Completion, and any other stage
        /// clears the moment back to None.
        /// </summary>
        private void SetCaptureMoment(CertificateStage stage) =>
            _currentCaptureMoment = stage switch
            {
                { } s when s == CertificateStage.AsFound || s == CertificateStage.AsLeft => TemperatureCaptureMoment.InProgress,
                { } s when s == CertificateStage.Final => TemperatureCaptureMoment.Completion,
                _ => Maybe<TemperatureCaptureMoment>.None
            };

        /// <summary>
        /// True only when the moment is InProgress and the stage is AsFound or AsLeft, so either of
        /// these stages can read a reading captured at the other.
        /// </summary>
        private bool IsInDryTemperatureCaptureMoment(CertificateStage stage) =>
            _currentCaptureMoment == TemperatureCaptureMoment.InProgress &&
            (stage == CertificateStage.AsFound || stage == CertificateStage.AsLeft);

        /// <summary>
        /// True only when a Final capture set Completion and the stage asked about is Final.
        /// </summary>
        private bool IsInCompletionTemperatureCaptureMoment(CertificateStage stage) =>
            _currentCaptureMoment == TemperatureCaptureMoment.Completion &&
            stage == CertificateStage.Final;
    }
}
