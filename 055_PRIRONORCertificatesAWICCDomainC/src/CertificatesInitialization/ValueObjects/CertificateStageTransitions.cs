using System;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using NorreRo.Common.Domain.Common.ValueObjects;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ValueObjects
{
    /// <summary>
    /// The stage the certificate is in: a new certificate starts Initial, and its first stage switch
    /// moves it to the AsFound tests, or to the AsLeft tests when the device skips AsFound.
    /// </summary>
    public class CertificateStageTransitions
    {
        protected CertificateStageTransitions(CertificateStage current) =>
            Current = current ?? throw new ArgumentNullException(nameof(current));

        public CertificateStage Current { get; protected set; }

        public static CertificateStageTransitions Start() => new(CertificateStage.Initial);

        private static readonly CertificateStage[] Order = { CertificateStage.Initial, CertificateStage.AsFound, CertificateStage.AsLeft, CertificateStage.Final };

        /// <summary>
        /// The stage a transition leads to (Initial, As Found, As Left, Final in that order; As Found
        /// passed over when skipped), or none past either end.
        /// </summary>
        public Maybe<CertificateStage> Peek(CertificateStageTransition transition, bool skipAsFound = false)
        {
            var order = skipAsFound ? Array.FindAll(Order, s => s != CertificateStage.AsFound) : Order;
            var index = Array.IndexOf(order, Current);
            var next = index < 0 ? -1 : index + (transition == CertificateStageTransition.Forward ? 1 : -1);
            return next >= 0 && next < order.Length ? order[next] : Maybe<CertificateStage>.None;
        }

        internal Result<MediatR.Unit, IValidationState> Move(CertificateStageTransition transition, bool skipAsFound = false) =>
            Peek(transition, skipAsFound).HasValue
                ? ValidationStateBuilder.Pure().Tap(() => Current = Peek(transition, skipAsFound).Value)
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
