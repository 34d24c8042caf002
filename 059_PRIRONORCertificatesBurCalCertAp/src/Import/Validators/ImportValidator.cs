/*
 * Checks an import snapshot by turning it into a domain candidate and asking the injected
 * specification factory whether that candidate is satisfied. The factory's result is handed back
 * as an already completed task, so all of the validation work is done before ValidateAsync
 * returns.
 */
using System.Threading;
using System.Threading.Tasks;
using NorreRo.Common.Application;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.BurCalCert.Application.Import.Extensions;
using PRIRONOR.Certificates.BurCalCert.Application.Import.StateManagment;
using PRIRONOR.Certificates.BurCalCert.Domain.Import.Candidates;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.BurCalCert.Application.Import.Validators
{
    /// <summary>
    /// Provides validation methods for a <see cref="ImportDataSnapshot"/>.
    /// </summary>
    public class ImportValidator : IDataValidator<ImportDataSnapshot>
    {
        private readonly ISpecificationFactory _specificationFactory;

        /// <summary>
        /// Initializes a new instance of <see cref="ImportValidator" />.
        /// </summary>
        /// <param name="specificationFactory">Specification factory.</param>
        public ImportValidator(ISpecificationFactory specificationFactory)
        {
            // The factory is checked once here, so ValidateAsync can use it without further
            // checks.
            _specificationFactory = specificationFactory.ThrowIfNull(nameof(specificationFactory));
        }

        /// <inheritdoc/>
        public Task<Result<Unit, IValidationState>> ValidateAsync(ImportDataSnapshot dto, CancellationToken cancellationToken)
        {
            dto.ThrowIfNull(nameof(dto));

            // A failed specification comes back as a failed Result carrying the validation state.
            return _specificationFactory.IsSatisfiedBy(dto.ToCandidate()).ToCompletedTask();
        }
    }
}
