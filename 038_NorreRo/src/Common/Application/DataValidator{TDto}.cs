namespace NorreRo.Common.Application
{
    #region Namespace imports

    using CSharpFunctionalExtensions;
    using MediatR;
    using PRIRONOR.Certificates.DDD.Core;
    using PRIRONOR.Certificates.DDD.Core.Domain;
    using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
    using System;
    using System.Threading;
    using System.Threading.Tasks;

    #endregion

    /// <summary>
    /// <see cref="DataValidator"/> class which is also typed to a <see cref="TDto">given type</see>.
    /// </summary>
    public class DataValidator<TDto> : IDataValidator<TDto>
        where TDto : class, new()
    {
        /// <summary>
        /// Gets the specification factory.
        /// </summary>
        protected ISpecificationFactory SpecificationFactory { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="DataValidator{TDto}"/> class.
        /// </summary>
        /// <param name="specificationFactory">The specification factory.</param>
        public DataValidator(ISpecificationFactory specificationFactory)
        {
            // The factory is required; null is rejected when the validator is constructed.
            this.SpecificationFactory = specificationFactory ?? throw new ArgumentNullException(nameof(specificationFactory));
        }

        #region IDataValidator<TDto> members

        ///<inheritdoc />
        public virtual Task<Result<Unit, IValidationState>> ValidateAsync(TDto dto, CancellationToken cancellationToken)
        {
            // Null is rejected with an exception, not reported through the result.
            if (dto == null)
            {
                throw new ArgumentNullException(nameof(dto));
            }

            // Validation is synchronous; the token is ignored and the result comes back as a
            // completed task.
            return Task.FromResult(this.SpecificationFactory.IsSatisfiedBy(dto));
        }

        #endregion
    }
}
