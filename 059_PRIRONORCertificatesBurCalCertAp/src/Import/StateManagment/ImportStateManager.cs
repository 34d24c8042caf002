using System.Threading;
using System.Threading.Tasks;
using NorreRo.Common.Application;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.BurCalCert.Application.Import.StateManagment
{
    /// <summary>
    /// Provides a state manager implementation for <see cref="ImportDataSnapshot"/>.
    /// </summary>
    public class ImportStateManager : ValidatableStateManagerEvaluator<ImportDataSnapshot>
    {
        private readonly IRequestCourier _requestCourier;

        /// <summary>
        /// Initializes a new instance of <see cref="ImportStateManager" />.
        /// </summary>
        /// <param name="validator">Validator base</param>
        /// <param name="requestCourier">Requestcourier to communicate with db</param>
        public ImportStateManager(
            IDataValidator<ImportDataSnapshot> validator,
            IRequestCourier requestCourier)
            : base(validator)
        {
            _requestCourier = requestCourier;
        }

        /// <inheritdoc/>
        public override Task<Result<Unit, IValidationState>> ValidateWithObjectStateEvaluation(
            ImportDataSnapshot dto,
            CancellationToken cancellationToken)
        {
            // A new state object is built for every validation, so the derived properties never
            // carry over between snapshots. The courier is passed on for the balance lookup.
            return EvaluateObjectState(new ImportState(dto, _requestCourier), cancellationToken);
        }
    }
}
