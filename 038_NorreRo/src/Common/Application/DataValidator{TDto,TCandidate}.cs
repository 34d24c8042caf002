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
    /// <see cref="DataValidator"/> class which is also typed to a <see cref="TDto">given type</see>
    /// and has knowledge about a mapper between it and a <see cref="TCandidate">given candidate type</see>.
    /// </summary>
    public abstract class DataValidator<TDto, TCandidate> : IDataValidator<TDto>
        where TDto : class, new()
        where TCandidate : class, new()
    {
        /// <summary>
        /// Gets the specification factory.
        /// </summary>
        protected ISpecificationFactory SpecificationFactory { get; }

        /// <summary>
        /// Gets the type mapper.
        /// </summary>
        protected ITypeMapper<TDto, TCandidate> TypeMapper { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="DataValidator{TDto, TCandidate}"/> class.
        /// </summary>
        /// <param name="specificationFactory">The specification factory.</param>
        /// <param name="typeMapperFactory">The type mapper factory.</param>
        protected DataValidator(ISpecificationFactory specificationFactory, ITypeMapperFactory typeMapperFactory)
        {
            // The mapper is created once, here, and reused for every validation call, so the
            // factory must be able to create a TDto-to-TCandidate mapper when the validator is
            // constructed.
            this.SpecificationFactory = specificationFactory ?? throw new ArgumentNullException(nameof(specificationFactory));
            if (typeMapperFactory == null)
            {
                throw new ArgumentNullException(nameof(typeMapperFactory));
            }

            this.TypeMapper = typeMapperFactory.CreateMapper<TDto, TCandidate>();
        }

        #region IDataValidator<TDto> members

        ///<inheritdoc />
        public virtual Task<Result<Unit, IValidationState>> ValidateAsync(TDto dto, CancellationToken cancellationToken)
        {
            if (dto == null)
            {
                throw new ArgumentNullException(nameof(dto));
            }

            // Validation uses the mapped candidate's rules, so a DTO only passes if its mapped
            // form satisfies the specifications for TCandidate.
            TCandidate candidate = this.TypeMapper.Map(dto);
            return Task.FromResult(this.SpecificationFactory.IsSatisfiedBy(candidate));
        }

        #endregion
    }
}
