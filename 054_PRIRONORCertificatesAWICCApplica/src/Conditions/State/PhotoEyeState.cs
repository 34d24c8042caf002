/*
 * Decides which photo-eye fields of a record can be edited. It uses the same chain of mediator
 * queries as the conditions state: certificate stage, then dynamic-test existence for that stage,
 * then the skip-as-found setting. The three flags are set together only once every query has
 * succeeded. Each flag requires a non-final stage and no dynamic test.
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
    public class PhotoEyeState : AbstractState<PhotoEyeDto>
    {
        private readonly IMediator _mediator;

        public PhotoEyeState(PhotoEyeDto photoEyeDto, IMediator mediator) : base(photoEyeDto)
        {
            _mediator = mediator ?? throw new ArgumentNullException(nameof(mediator));
        }

        public bool IsEntryPhotoEyeEditable { get; set; }

        public bool IsExitPhotoEyeEditable { get; set; }

        public bool IsEntryEyeMeasurementEditable { get; set; }

        public override async Task EvaluateState(CancellationToken cancellationToken)
        {
            await _mediator.Send(new GetCertificateStageQuery(), cancellationToken)
                .Bind(stage => _mediator.Send(new GetAnyDynamicTestExistsQuery(stage), cancellationToken)
                .Bind(dynamicTestPerformed => _mediator.Send(new GetSkipAsFoundQuery(), cancellationToken)
                .Tap(skipAsFound =>
                {
                    // Needs CurrentValue.HasExitPhotoEye to be true. A null CurrentValue makes
                    // this flag and the measurement flag false, since the '== true' check treats
                    // null as false.
                    IsEntryPhotoEyeEditable = !IsCompleted(stage) && IsFirstPhotoEyeScreen(stage, skipAsFound) && !dynamicTestPerformed && CurrentValue?.HasExitPhotoEye == true;
                    IsEntryEyeMeasurementEditable = !IsCompleted(stage) && !dynamicTestPerformed && CurrentValue?.HasEntryPhotoEye == true;
                    // Unlike the entry flags, this flag does not depend on any value in the DTO.
                    IsExitPhotoEyeEditable = !IsCompleted(stage) && IsFirstPhotoEyeScreen(stage, skipAsFound) && !dynamicTestPerformed;
                }))).ConfigureAwait(false);
        }

        private static bool IsCompleted(string stage)
        {
            return stage.Equals(Final.Name, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Example: stage AsFound gives true whatever skipAsFound is. Stage AsLeft gives true only
        /// when skipAsFound is true. Any other stage gives false. These comparisons are
        /// case-sensitive, unlike IsCompleted.
        /// </summary>
        private static bool IsFirstPhotoEyeScreen(string stage, bool skipAsFound)
        {
            if (stage.Equals(AsFound.Name)) return true;
            if (stage.Equals(AsLeft.Name) && skipAsFound) return true;
            return false;
        }
    }
}
