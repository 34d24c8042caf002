using System;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using NorreRo.Common.Domain.Common.ValueObjects;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ValueObjects
{
    /// <summary>
    /// The stage the certificate is in: a new certificate starts with the AsFound tests, or with
    /// the AsLeft tests when the device skips AsFound.
    /// </summary>
    public class CertificateStageTransitions
    {
        protected CertificateStageTransitions(CertificateStage current) =>
            Current = current ?? throw new ArgumentNullException(nameof(current));

        public CertificateStage Current { get; protected set; }

        public static CertificateStageTransitions Start(bool skipAsFound) =>
            new(skipAsFound ? CertificateStage.AsLeft : CertificateStage.AsFound);

        private static readonly CertificateStage[] Order = { CertificateStage.AsFound, CertificateStage.AsLeft, CertificateStage.Final };

        /// <summary>
        /// The stage a transition leads to (As Found, As Left, Final in that order), or none past either end.
        /// </summary>
        public Maybe<CertificateStage> Peek(CertificateStageTransition transition)
        {
            var index = Array.IndexOf(Order, Current);
            var next = index < 0 ? -1 : index + (transition == CertificateStageTransition.Forward ? 1 : -1);
            return next >= 0 && next < Order.Length ? Order[next] : Maybe<CertificateStage>.None;
        }

        internal Result<MediatR.Unit, IValidationState> Move(CertificateStageTransition transition) =>
            Peek(transition).HasValue
                ? ValidationStateBuilder.Pure().Tap(() => Current = Peek(transition).Value)
                : ValidationStateBuilder.Pure().AppendError(
                    ValidationError.Create(nameof(Current), null, "StageTransitionNotAllowed", Current.Name));
    }

    /// <summary>
    /// The stage of a stored certificate, as it was saved.
    /// </summary>
    public sealed class ReloadFromStageTransitions : CertificateStageTransitions
    {
        public ReloadFromStageTransitions(CertificateStage current) : base(current) { }
    }
}
