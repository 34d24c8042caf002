/*
 * Decides whether the as-found step may be skipped by chaining three courier queries. The first
 * gets the certificate stage. The second checks whether any dynamic test exists for that stage.
 * The third, run only when none exists, checks whether a static eccentricity test was performed.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.State
{
    using NorreRo.Common.Domain.StateManager;
    using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.UpdateDevice;
    using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Queries.GetCertificateStage;
    using PRIRONOR.Certificates.AWICC.Application.Context.Common.Queries.GetAnyDynamicTestExists;
    using PRIRONOR.Certificates.AWICC.Application.Context.Common.Queries.GetStaticEccentricityTestPerformed;
    using PRIRONOR.Certificates.DDD.Core.Application.Base;
    using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using CSharpFunctionalExtensions;

    public class ProcedureState : AbstractState<UpdateDeviceCommand>
    {
        private readonly IRequestCourier _requestCourier;

        public bool SkipAsFoundEnabled { get; private set; }

        public ProcedureState(UpdateDeviceCommand obj, IRequestCourier requestCourier) : base(obj)
        {
            _requestCourier = requestCourier;
        }

        public override async Task EvaluateState(CancellationToken cancellationToken)
        {
            // When a dynamic test exists, BindIf skips the eccentricity query and true flows on,
            // so SkipAsFoundEnabled becomes false. Otherwise the eccentricity result decides: a
            // test not performed gives true. A failure at any step skips Tap and leaves the flag
            // as it was.
            await _requestCourier.Send(new GetCertificateStageQuery(), cancellationToken)
                            .Bind(stage => _requestCourier.Send(new GetAnyDynamicTestExistsQuery(stage), cancellationToken)
                            .BindIf(res => !res, _ => _requestCourier.Send(new GetStaticEccentricityTestPerformedQuery(), cancellationToken))
                            .Tap(performed => SkipAsFoundEnabled = !performed)).ConfigureAwait(false);
        }
    }
}
