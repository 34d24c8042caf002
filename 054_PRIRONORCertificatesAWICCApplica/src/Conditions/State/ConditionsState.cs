/*
 * Works out which belt-speed fields of a conditions record can be edited. It asks the mediator for
 * the certificate stage, then whether any dynamic test exists for that stage, then the
 * skip-as-found setting. Each query runs only after the previous one succeeded. All three flags
 * get the same value: true only when the stage is not final and no dynamic test has been
 * performed.
 */
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.StateManager;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Queries.GetAnyDynamicTestExists;
using PRIRONOR.Certificates.AWICC.Application.Context.Conditions.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Queries.GetCertificateStage;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Queries.GetSkipAsFound;
using System;
using System.Threading;
using System.Threading.Tasks;
using static NorreRo.Common.Domain.Common.ValueObjects.CertificateStage;

namespace PRIRONOR.Certificates.AWICC.Application.Context.Conditions.State
{
    public class ConditionsState : AbstractState<ConditionsDto>
    {
        private readonly IMediator _mediator;

        public ConditionsState(ConditionsDto obj, IMediator mediator) : base(obj)
        {
            _mediator = mediator ?? throw new ArgumentNullException(nameof(mediator));
        }

        public bool IsInboundBeltSpeedEditable { get; set; }

        public bool IsOutboundBeltSpeedEditable { get; set; }

        public bool IsNonMeasurableSpeedUnitEnabled { get; set; }


        public override async Task EvaluateState(CancellationToken cancellationToken)
        {
            await _mediator.Send(new GetCertificateStageQuery(), cancellationToken)
                .Bind(stage => _mediator.Send(new GetAnyDynamicTestExistsQuery(stage), cancellationToken)
                .Bind(dynamicTestPerformed => _mediator.Send(new GetSkipAsFoundQuery(), cancellationToken)
                .Tap(skipAsFound =>
                {
                    // Example: a non-final stage with no dynamic test makes all three flags true.
                    // A final stage, or any performed dynamic test, makes them all false.
                    IsInboundBeltSpeedEditable = !IsCompleted(stage) && !dynamicTestPerformed;
                    IsOutboundBeltSpeedEditable = !IsCompleted(stage) && !dynamicTestPerformed;
                    IsNonMeasurableSpeedUnitEnabled = !IsCompleted(stage) && !dynamicTestPerformed;
                }))).ConfigureAwait(false);
        }

        private static bool IsCompleted(string stage)
        {
            // The comparison ignores case, so a stage that differs from Final.Name only in letter
            // case counts as completed; a null stage throws here.
            return stage.Equals(Final.Name, StringComparison.OrdinalIgnoreCase);
        }
    }
}
