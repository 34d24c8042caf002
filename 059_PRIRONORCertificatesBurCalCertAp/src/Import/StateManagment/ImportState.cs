using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.StateManager;
using PRIRONOR.Certificates.BurCalCert.Application.Import.Queries;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.BurCalCert.Application.Import.StateManagment
{
    /// <summary>
    /// Defines a state that represents the import of values from a certificate.
    /// </summary>
    public class ImportState : ValidatableAbstractState<ImportDataSnapshot>
    {
        private readonly IRequestCourier _courier;

        /// <summary>
        /// The constructor initializes a new instance of the class <see cref="ImportState"/>.
        /// </summary>
        /// <param name="obj">Actual dto from <see cref="ImportDataSnapshot"/></param>
        /// <param name="courier"> Actual instance of courier <see cref="IRequestCourier"/> </param>
        public ImportState(ImportDataSnapshot obj, IRequestCourier courier)
            : base(obj)
        {
            _courier = courier;
        }

        /// <summary>
        /// Gets a property that represents whether the import is currently enabled or not.
        /// </summary>
        public bool IsImportEnabled { get; private set; }

        /// <summary>
        /// Gets a property that represents the current certificate ID or null when certificate value is invalid
        /// </summary>
        public string CertificateId { get; private set; }

        /// <summary>
        /// Gets a property that represents whether the balance is connected or not.
        /// </summary>
        public bool IsBalanceConnected { get; private set; }

        /// <summary>
        /// Gets a property that represents whether the "IsBalanceConnected" checkbox is selectable or not.
        /// </summary>
        public bool IsBalanceConnectedEnabled { get; private set; }

        /// <summary>
        /// Called to evaluate an valid state.
        /// </summary>
        /// <param name="cancellationToken">Cancellation of the task.</param>
        /// <returns>Void <see cref="Task"/>.</returns>
        public override Task EvaluateValidState(CancellationToken cancellationToken)
        {
            return ChangeState(cancellationToken);
        }

        /// <summary>
        /// Called to evaluate an invalid state.
        /// </summary>
        /// <param name="cancellationToken">Cancellation of the task.</param>
        /// <returns>Void <see cref="Task"/>.</returns>
        public override Task EvaluateInvalidState(ValidationErrorCollection validationErrors, CancellationToken cancellationToken)
        {
            return ChangeState(cancellationToken);
        }

        /// <summary>
        /// Valid and invalid evaluations share this path, so the derived properties are recomputed
        /// the same way whatever the validation errors are.
        /// </summary>
        private async Task ChangeState(CancellationToken cancellationToken)
        {
            // The certificate counts as usable only when its id is not blank and import is
            // allowed. An id of only spaces, or import switched off, takes the manual path.
            bool isCertIdValid = !string.IsNullOrWhiteSpace(CurrentValue.CertificateId) && CurrentValue.CanImportReferenceBuretteValues;

            // Exactly one branch runs: with a usable certificate the balance flag is looked up and
            // the checkbox is locked; otherwise the user's flag is kept and the checkbox is
            // editable. The final step runs only when the chosen branch succeeded, so a failed
            // lookup leaves all four properties as they were.
            await CSharpFunctionalExtensions.AsyncResultExtensionsLeftOperand.Tap(
                    CSharpFunctionalExtensions.AsyncResultExtensionsLeftOperand.CheckIf<Unit, Unit, IValidationState>(
                            CSharpFunctionalExtensions.AsyncResultExtensionsRightOperand.CheckIf<Unit, bool, IValidationState>(
                                ValidationStateBuilder.Pure(),
                                isCertIdValid,
                                _ => CSharpFunctionalExtensions.AsyncResultExtensionsLeftOperand.Tap(
                                    _courier.Send(
                                        new GetIsBalancedCertificateQuery(CurrentValue.CertificateId),
                                        cancellationToken),
                                    isBalanced =>
                                    {
                                        // The certificate decides whether a balance was used, so
                                        // the user may not override it.
                                        IsBalanceConnected = isBalanced;
                                        IsBalanceConnectedEnabled = false;
                                    })),
                            !isCertIdValid,
                            _ =>
                            {
                                IsBalanceConnected = CurrentValue.IsBalanceConnected;
                                IsBalanceConnectedEnabled = true;
                                return ValidationStateBuilder.Pure();
                            }),
                    _ =>
                    {
                        // CertificateId is exposed only while import is allowed. For example, id
                        // "X" with import off gives CertificateId null and IsImportEnabled false,
                        // even though the snapshot still holds the id.
                        CertificateId = CurrentValue.CertificateId;
                        IsImportEnabled = CurrentValue.CanImportReferenceBuretteValues;
                        if (!CurrentValue.CanImportReferenceBuretteValues)
                        {
                            CertificateId = null;
                        }
                    })
                .ConfigureAwait(false);
        }
    }
}
