/*
 * Holds the test load calibration data a state is judged against, and evaluates it in two ways.
 * Each evaluation wraps the DTO and the shared audit service in a new TestLoadCalibrationState,
 * adding a validation error collection in one overload, and hands that state to the inherited
 * evaluator.
 */
using NorreRo.Common.Application;
using NorreRo.Common.Domain.StateManager;
using PRIRONOR.Certificates.AWICC.Application.Context.Audit.Services;
using PRIRONOR.Certificates.AWICC.Application.Context.TestLoadCalibrations.Dto;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.TestLoadCalibrations.State
{
    public sealed class TestLoadCalibrationStateDto : StatefulObject<TestLoadCalibrationState>
    {
        public IEnumerable<TestLoadCalibrationIndicationSummaryDto> Indications { get; set; }

        public bool TestSentToAWI { get; set; }

        public bool IsManualEntry { get; set; }

        public string ArticleId { get; set; }

        public bool Completed { get; set; }

        /// <summary> The package test load; errors named after it stop the execution actions. </summary>
        public decimal? TestLoad { get; set; }

        /// <summary> The reference weights' load; errors named after it stop the execution actions. </summary>
        public decimal? ReferenceWeightsTestLoad { get; set; }
    }

    public sealed class TestLoadCalibrationStateManager
        : StateManagerEvaluator<TestLoadCalibrationStateDto>,
        IValidationStateManager<TestLoadCalibrationStateDto>
    {
        private readonly ITestLoadCalibrationAuditService _auditService;

        public TestLoadCalibrationStateManager(
            ITestLoadCalibrationAuditService testLoadCalibrationAuditService)
        {
            // The audit service is checked here because every evaluation passes it into a new
            // state, so a null fails at construction instead of during a later evaluation.
            _auditService = testLoadCalibrationAuditService
                ?? throw new ArgumentNullException(
                    $"{nameof(testLoadCalibrationAuditService)}");
        }

        /// <summary>
        /// Builds the state from the DTO and the audit service only, with no validation errors.
        /// </summary>
        public override Task<TestLoadCalibrationStateDto> EvaluateObjectState(
            TestLoadCalibrationStateDto dto,
            CancellationToken cancellationToken = default)
        {
            return EvaluateObjectState(
                new TestLoadCalibrationState(dto, _auditService),
                cancellationToken);
        }

        /// <summary>
        /// Follows the same path as the override, but also hands the caller's validation errors to
        /// the new state; unlike the override, the token has no default here.
        /// </summary>
        public Task<TestLoadCalibrationStateDto> EvaluateObjectState(
            TestLoadCalibrationStateDto dto,
            ValidationErrorCollection errors,
            CancellationToken cancellationToken)
        {
            return EvaluateObjectState(
                new TestLoadCalibrationState(dto, _auditService, errors),
                cancellationToken);
        }
    }
}
