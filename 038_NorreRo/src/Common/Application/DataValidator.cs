namespace NorreRo.Common.Application
{
    #region Namespace imports

    using CSharpFunctionalExtensions;
    using MediatR;
    using PRIRONOR.Certificates.DDD.Core;
    using PRIRONOR.Certificates.DDD.Core.Domain;
    using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
    using PRIRONOR.TypeMapping;
    using System;
    using System.Threading;
    using System.Threading.Tasks;

    #endregion

    /// <summary>
    /// Handles the data validation concerns for the application.
    /// </summary>
    public class DataValidator : IDataValidator
    {
        /// <summary>
        /// Gets the specification factory.
        /// </summary>
        protected ISpecificationFactory SpecificationFactory { get; }

        /// <summary>
        /// Gets the type mapper.
        /// </summary>
        protected ITypeMapper TypeMapper { get; }

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="DataValidator"/> class.
        /// </summary>
        public DataValidator(ISpecificationFactory specificationFactory, ITypeMapper typeMapper)
        {
            // Both dependencies are required; null fails here, at construction, rather than during
            // validation.
            this.SpecificationFactory = specificationFactory ?? throw new ArgumentNullException(nameof(specificationFactory));
            this.TypeMapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
        }

        #endregion

        #region IDataValidator members

        /// <summary>
        /// Validates the given object.
        /// </summary>
        /// <typeparam name="TDto">The type of object to validate.</typeparam>
        /// <param name="dto">The object itself.</param>
        /// <param name="cancellationToken">The token fo canellation.</param>
        /// <returns>Validation results, packed in the task instance</returns>
        public virtual Task<Result<Unit, IValidationState>> ValidateAsync<TDto>(TDto dto, CancellationToken cancellationToken)
            where TDto : class, new()
        {
            // A null object is rejected with an exception instead of being returned as a failed
            // validation result.
            if (dto == null)
            {
                throw new ArgumentNullException(nameof(dto));
            }

            // The work runs synchronously and is wrapped in a completed task. The cancellation
            // token is not used.
            return Task.FromResult(this.SpecificationFactory.IsSatisfiedBy(dto));
        }

        /// <summary>
        /// Validates the given object.
        /// </summary>
        /// <typeparam name="TDto">The type of object to validate.</typeparam>
        /// <typeparam name="TCandidate">The type of candidate to map object to.</typeparam>
        /// <param name="dto">The object itself.</param>
        /// <param name="cancellationToken">The token of canellation.</param>
        /// <returns>Validation results, packed in the task instance.</returns>
        public virtual Task<Result<Unit, IValidationState>> ValidateAsync<TDto, TCandidate>(TDto dto, CancellationToken cancellationToken)
            where TDto : class, new()
            where TCandidate : class, new()
        {
            if (dto == null)
            {
                throw new ArgumentNullException(nameof(dto));
            }

            // The rules are checked against the mapped object, not the original one, so the rules
            // registered for TCandidate are the ones that apply.
            TCandidate candidate = this.TypeMapper.Map<TDto, TCandidate>(dto);

            return Task.FromResult(this.SpecificationFactory.IsSatisfiedBy(candidate));
        }

        #endregion
    }
}
