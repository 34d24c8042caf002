/*
 * Runs model validators from a validator factory against one entity or a parent and child pair,
 * and returns a single validation result. Without a context name, every validator the factory
 * yields for the type is started at once and their results are folded into one state. With a name,
 * only the validator created for that name runs. Each validator is handed back to the factory in a
 * finally block, so it is released even when validation throws.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System;
using System.Linq;

namespace PRIRONOR.Certificates.DDD.Core
{
    public class ModelValidator : IModelValidator
    {
        private readonly IModelValidatorFactory _modelValidatorFactory;
        
        public ModelValidator(IModelValidatorFactory modelValidatorFactory)
        {
            _modelValidatorFactory = modelValidatorFactory ?? throw new ArgumentNullException(nameof(modelValidatorFactory));
        }

        public async Task<Result<Unit, IValidationState>> Validate<T1>(T1 entity, CancellationToken cancellationToken)
        {
            var validators = _modelValidatorFactory.CreateAllValidators<T1>();
            try
            {
                // Select starts every validator before any is awaited, so they run concurrently.
                // WhenAll keeps the results in validator order and rethrows if any task faults,
                // after which the finally block still releases every validator.
                var results = await Task.WhenAll(
                        validators.Select(v => v.Validate(entity, cancellationToken)))
                    .ConfigureAwait(false);

                // Fold merges the per-validator states with LinkedList.Append, starting from a
                // Pure seed. AsUnit then turns the combined value into Unit so only the validation
                // state is returned.
                var resCombined = ValidationStateBuilder
                    .Fold(results, LinkedList.Append, ValidationStateBuilder.Pure<LinkedList<Unit>>());

                return resCombined
                    .AsUnit();
            }
            finally
            {
                foreach (var validator in validators)
                {
                    _modelValidatorFactory.ReleaseValidator(validator);
                }
            }
        }

        public async Task<Result<Unit, IValidationState>> Validate<T1>(T1 entity, string contextName, CancellationToken cancellationToken)
        {
            var validator = _modelValidatorFactory.CreateValidator<T1>(contextName);
            try
            {
                // ConfigureAwait(true) resumes on the captured context, unlike the all-validators
                // overloads. The single validator's result is returned as it is.
                return await validator.Validate(entity, cancellationToken).ConfigureAwait(true);
            }
            finally
            {
                _modelValidatorFactory.ReleaseValidator(validator);
            }
        }
        
        public async Task<Result<Unit, IValidationState>> Validate<T1, T2>(T1 parent, T2 child, CancellationToken cancellationToken)
        {
            var validators = _modelValidatorFactory.CreateAllValidators<T1, T2>();
            try
            {
                var results = await Task.WhenAll(
                        validators.Select(v => v.Validate(parent, child, cancellationToken)))
                    .ConfigureAwait(false);

                var resCombined = ValidationStateBuilder
                    .Fold(results, LinkedList.Append, ValidationStateBuilder.Pure<LinkedList<Unit>>());

                return resCombined
                    .AsUnit();
            }
            finally
            {
                foreach (var validator in validators)
                {
                    _modelValidatorFactory.ReleaseValidator(validator);
                }
            }
        }

        public async Task<Result<Unit, IValidationState>> Validate<T1, T2>(T1 parent, T2 child, string contextName, CancellationToken cancellationToken)
        {
            var validator = _modelValidatorFactory.CreateValidator<T1, T2>(contextName);
            try
            {
                return await validator.Validate(parent, child, cancellationToken).ConfigureAwait(true);
            }
            finally
            {
                _modelValidatorFactory.ReleaseValidator(validator);
            }
        }
    }
}
