using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.Shared.Repositories.Impl
{
    /// <summary>
    /// Defines customization possibilities when a list of domain models is created.
    /// </summary>
    /// <typeparam name="TDomainModel">The domain model type.</typeparam>
    /// <typeparam name="TDataModel">The data model type.</typeparam>
    public record CustomizationActions<TDomainModel, TDataModel>
    {
        /// <summary>
        /// Null means no adjustment step, so callers must check AdjustDomainModel before invoking
        /// it. This field drives the record's value equality: two instances are equal only when
        /// both are null or both delegates share the same method and target.
        /// </summary>
        private readonly Func<TDomainModel, CancellationToken, Task<Result<Unit, IValidationState>>>? _adjustDomainModel;
        /// <summary>
        /// Defines the customization possibilities.
        /// </summary>
        /// <param name="adjustDomainModel">Provides the possibility to adjust a domain model immediately after its creation. The target that is configures this parameter is responsible for handling exceptions that occur during the execution of this function.</param>
        public CustomizationActions(Func<TDomainModel, CancellationToken, Task<Result<Unit, IValidationState>>>? adjustDomainModel = null)
        {
            _adjustDomainModel = adjustDomainModel;
        }

        /// <summary>
        /// Adjusts a domain model.
        /// </summary>
        public Func<TDomainModel, CancellationToken, Task<Result<Unit, IValidationState>>>? AdjustDomainModel => _adjustDomainModel;
    }
}
