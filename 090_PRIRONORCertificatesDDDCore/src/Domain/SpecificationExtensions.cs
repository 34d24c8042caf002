using System;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using Unit = MediatR.Unit;

namespace PRIRONOR.Certificates.DDD.Core.Domain
{
    /// <summary>
    /// Helpers that create a specification from a factory, run it, and always return it to the same
    /// factory.
    /// </summary>
    public static class SpecificationExtensions
    {
        /// <summary> Converts the specified specification to the disposable spec based on a specification factory and the specification. </summary>
        /// <typeparam name="T"> The type of the validated object. </typeparam>
        /// <param name="spec"> The specification. </param>
        /// <param name="factory"> The specification factory. </param>
        /// <returns>
        /// The disposable specification which contains references to the specification of the specification factory,
        /// which is used to create the disposable specification and the validated specification itself.
        /// </returns>
        public static IDisposableSpecification<T> AsDisposable<T>(
            this ISpecification<T> spec,
            ISpecificationFactory factory)
        {
            if (factory == null)
            {
                throw new ArgumentNullException(nameof(factory));
            }

            return spec == null
                ? null
                : new DisposableSpecification<T>(factory, spec);
        }

        /// <summary> Converts the specified specification to the disposable spec of the specification factory. </summary>
        /// <typeparam name="TTarget">  The type of a validated object. </typeparam>
        /// <typeparam name="TCandidate">   The candidate type that will be validated relative to target. </typeparam>
        /// <param name="spec">     The specification. </param>
        /// <param name="factory">  The specification factory. </param>
        /// <returns>
        /// The disposable specification which contains references to the specification of the specification factory,
        /// which is used to create the disposable specification and specification itself.
        /// </returns>
        public static IDisposableSpecification<TTarget, TCandidate> AsDisposable<TTarget, TCandidate>(
            this ISpecification<TTarget, TCandidate> spec,
            ISpecificationFactory factory)
        {
            if (factory == null)
            {
                throw new ArgumentNullException(nameof(factory));
            }

            return spec == null
                ? null
                : new DisposableSpecification<TTarget, TCandidate>(factory, spec);
        }

        /// <summary>
        /// Validates the specified candidate by the specification object that is created by a
        /// specified specification factory.
        /// </summary>
        /// <typeparam name="T">   The validated specification type. </typeparam>
        /// <param name="factory">     The specification factory. </param>
        /// <param name="candidate">   The candidate to be validated. </param>
        /// <returns>
        /// The hybrid object of <see cref="Result{TSuccess, TError}"/> type. Since <see cref="Result{TSuccess, TError}"/>
        /// does not support Unit as TError and the <see cref="IValidationState"/> is also a Unit-like type, we have to
        /// make hybrid: The <see cref="Result{TSuccess, TError}.IsSuccess"/> and <see cref="Result{TSuccess, TError}.IsFailure"/>
        /// properties correspond to resulting state and <see cref="Result{TSuccess, TError}.Error"/> is never initialized.
        /// </returns>
        public static Result<Unit, IValidationState> IsSatisfiedBy<T>(
            this ISpecificationFactory factory,
            T candidate)
        {
            if (factory == null)
            {
                throw new ArgumentNullException(nameof(factory));
            }

            // When the factory yields no specification, the candidate counts as satisfied.
            var spec = factory.CreateSpecification<T>();
            try
            {
                return spec != null
                    ? spec.IsSatisfiedBy(candidate)
                    : ValidationStateBuilder.Pure();
            }
            finally
            {
                // Runs even when the factory returned null, so ReleaseSpecification must accept
                // null.
                factory.ReleaseSpecification(spec);
            }
        }

        /// <summary>
        /// Validates the specified candidate by the specification object that is created by a
        /// specified specification factory.
        /// </summary>
        /// <typeparam name="T">   The validated specification type. </typeparam>
        /// <param name="factory">     The specification factory. </param>
        /// <param name="candidate">   The candidate to be validated. </param>
        /// <returns>
        /// The candidate itself combined with the hybrid object of <see cref="Result{TSuccess, TError}"/> type.
        /// Since <see cref="Result{TSuccess, TError}"/>
        /// does not support Unit as TError and the <see cref="IValidationState"/> is also a Unit-like type, we have to
        /// make hybrid: The <see cref="Result{TSuccess, TError}.IsSuccess"/> and <see cref="Result{TSuccess, TError}.IsFailure"/>
        /// properties correspond to resulting state and <see cref="Result{TSuccess, TError}.Error"/> returns the candidate.
        /// </returns>
        public static Result<T, IValidationState> IsSatisfiedByWithResult<T>(
            this ISpecificationFactory factory,
            T candidate)
        {
            if (factory == null)
            {
                throw new ArgumentNullException(nameof(factory));
            }

            var spec = factory.CreateSpecification<T>();
            try
            {
                // As in IsSatisfiedBy, a null spec counts as satisfied.
                return ValidationStateBuilder
                    .Pure(candidate)
                    .AppendErrors(c => spec != null
                        ? spec.IsSatisfiedBy(c)
                        : ValidationStateBuilder.Pure());
            }
            finally
            {
                factory.ReleaseSpecification(spec);
            }
        }

        /// <summary>
        /// Validates the specified candidate by the specification object that is created by a
        /// specified specification factory.
        /// </summary>
        /// <typeparam name="TTarget">     The validated specification type. </typeparam>
        /// <typeparam name="TCandidate">  The candidate that is validated relative to target. </typeparam>
        /// <param name="factory">         The specification factory. </param>
        /// <param name="target">          Target object. </param>
        /// <param name="candidate">       The candidate to be validated. </param>
        /// <returns>
        /// The hybrid object of <see cref="Result{TSuccess, TError}"/> type. Since <see cref="Result{TSuccess, TError}"/>
        /// does not support Unit as TError and the <see cref="IValidationState"/> is also a Unit-like type, we have to
        /// make hybrid: The <see cref="Result{TSuccess, TError}.IsSuccess"/> and <see cref="Result{TSuccess, TError}.IsFailure"/>
        /// properties correspond to resulting state and <see cref="Result{TSuccess, TError}.Error"/> is never initialized.
        /// </returns>
        public static Result<Unit, IValidationState> IsSatisfiedBy<TTarget, TCandidate>(
            this ISpecificationFactory factory,
            TTarget target,
            TCandidate candidate)
        {
            if (factory == null)
            {
                throw new ArgumentNullException(nameof(factory));
            }

            // A null specification means success for this type pair.
            var spec = factory.CreateSpecification<TTarget, TCandidate>();
            try
            {
                return spec != null
                    ? spec.IsSatisfiedBy(target, candidate)
                    : ValidationStateBuilder.Pure();
            }
            finally
            {
                // Release happens on every path, including exceptions thrown by the spec.
                factory.ReleaseSpecification(spec);
            }
        }

        /// <summary>
        /// Validates the specified candidate by the specification object that is created by a
        /// specified specification factory.
        /// </summary>
        /// <typeparam name="TTarget">     The validated specification type. </typeparam>
        /// <typeparam name="TCandidate">  The candidate that is validated relative to target. </typeparam>
        /// <param name="factory">         The specification factory. </param>
        /// <param name="target">          Target object. </param>
        /// <param name="candidate">       The candidate to be validated. </param>
        /// <returns>
        /// The candidate itself combined with the hybrid object of <see cref="Result{TSuccess, TError}"/> type.
        /// Since <see cref="Result{TSuccess, TError}"/> does not support Unit as TError and
        /// <see cref="IValidationState"/> is also a Unit-like type, we have to
        /// make hybrid: The <see cref="Result{TSuccess, TError}.IsSuccess"/> and <see cref="Result{TSuccess, TError}.IsFailure"/>
        /// properties correspond to resulting state and <see cref="Result{TSuccess, TError}.Error"/> returns the candidate.
        /// </returns>
        public static Result<TCandidate, IValidationState> IsSatisfiedByWithCandidateResult<TTarget, TCandidate>(
            this ISpecificationFactory factory,
            TTarget target,
            TCandidate candidate)
        {
            if (factory == null)
            {
                throw new ArgumentNullException(nameof(factory));
            }

            var spec = factory.CreateSpecification<TTarget, TCandidate>();
            try
            {
                // Success keeps the candidate as its value; spec errors are added to the state.
                return ValidationStateBuilder
                    .Pure(candidate)
                    .AppendErrors(c => spec != null
                        ? spec.IsSatisfiedBy(target, c)
                        : ValidationStateBuilder.Pure());
            }
            finally
            {
                factory.ReleaseSpecification(spec);
            }
        }

        /// <summary>
        /// Validates the specified candidate by the specification object that is created by a
        /// specified specification factory.
        /// </summary>
        /// <typeparam name="TTarget">     The validated specification type. </typeparam>
        /// <typeparam name="TCandidate">  The candidate that is validated relative to target. </typeparam>
        /// <param name="factory">         The specification factory. </param>
        /// <param name="target">          Target object. </param>
        /// <param name="candidate">       The candidate to be validated. </param>
        /// <returns>
        /// The target object itself combined with the hybrid object of <see cref="Result{TSuccess, TError}"/> type.
        /// Since <see cref="Result{TSuccess, TError}"/>
        /// does not support Unit as TError and the <see cref="IValidationState"/> is also a Unit-like type, we have to
        /// make hybrid: The <see cref="Result{TSuccess, TError}.IsSuccess"/> and <see cref="Result{TSuccess, TError}.IsFailure"/>
        /// properties correspond to resulting state and <see cref="Result{TSuccess, TError}.Error"/> returns the target object.
        /// </returns>
        public static Result<TTarget, IValidationState> IsSatisfiedByWithTargetResult<TTarget, TCandidate>(
            this ISpecificationFactory factory,
            TTarget target,
            TCandidate candidate)
        {
            if (factory == null)
            {
                throw new ArgumentNullException(nameof(factory));
            }

            var spec = factory.CreateSpecification<TTarget, TCandidate>();
            try
            {
                // Here the target is the value carried through, and the candidate is held fixed in
                // the closure.
                return ValidationStateBuilder
                    .Pure(target)
                    .AppendErrors(t => spec != null
                        ? spec.IsSatisfiedBy(t, candidate)
                        : ValidationStateBuilder.Pure());
            }
            finally
            {
                factory.ReleaseSpecification(spec);
            }
        }

        /// <summary>
        /// Validates the candidate relative to the target with the specification object specified by the name
        /// using the specification factory and async specification context.
        /// </summary>
        /// <typeparam name="T">   The candidate type that is validated by the specification object. </typeparam>
        /// <param name="factory">         Specification factory. </param>
        /// <param name="name">            Name of context or specification object,
        ///                                depending on a factory, whose validation specification should be used instead default one. </param>
        /// <param name="candidate">       The candidate to be validated. </param>
        /// <returns>
        /// The hybrid object of <see cref="Result{TSuccess, TError}"/> type. Since <see cref="Result{TSuccess, TError}"/>
        /// does not support Unit as TError and the <see cref="IValidationState"/> is also a Unit-like type, we have to
        /// make hybrid: The <see cref="Result{TSuccess, TError}.IsSuccess"/> and <see cref="Result{TSuccess, TError}.IsFailure"/>
        /// properties correspond to resulting state and <see cref="Result{TSuccess, TError}.Error"/> is never initialized.
        /// </returns>
        public static Result<Unit, IValidationState> IsSatisfiedBy<T>(
            this ISpecificationFactory factory,
            string name,
            T candidate)
        {
            if (factory == null)
            {
                throw new ArgumentNullException(nameof(factory));
            }

            // The name picks a context or a named spec; if nothing matches and null comes back,
            // the result is success.
            var spec = factory.CreateSpecification<T>(name);
            try
            {
                return spec != null
                    ? spec.IsSatisfiedBy(candidate)
                    : ValidationStateBuilder.Pure();
            }
            finally
            {
                factory.ReleaseSpecification(spec);
            }
        }

        /// <summary>
        /// Validates the candidate relative to the target with the specification object specified by the name
        /// using the specification factory and async specification context.
        /// </summary>
        /// <typeparam name="T">           The candidate type that is validated by the specification object. </typeparam>
        /// <param name="factory">         Specification factory. </param>
        /// <param name="name">            Name of context or specification object,
        ///                                depending on a factory, whose validation specification should be used instead default one. </param>
        /// <param name="candidate">       The candidate to be validated. </param>
        /// <returns>
        /// The candidate itself combined with the hybrid object of <see cref="Result{TSuccess, TError}"/> type.
        /// Since <see cref="Result{TSuccess, TError}"/>
        /// does not support Unit as TError and <see cref="IValidationState"/> is also a Unit-like type, we have to
        /// make hybrid: The <see cref="Result{TSuccess, TError}.IsSuccess"/> and <see cref="Result{TSuccess, TError}.IsFailure"/>
        /// properties correspond to resulting state and <see cref="Result{TSuccess, TError}.Error"/> returns the candidate.
        /// </returns>
        public static Result<T, IValidationState> IsSatisfiedByWithResult<T>(
            this ISpecificationFactory factory,
            string name,
            T candidate)
        {
            if (factory == null)
            {
                throw new ArgumentNullException(nameof(factory));
            }

            var spec = factory.CreateSpecification<T>(name);
            try
            {
                // As in the unnamed overload, a null spec counts as satisfied.
                return ValidationStateBuilder
                    .Pure(candidate)
                    .AppendErrors(c => spec != null
                        ? spec.IsSatisfiedBy(c)
                        : ValidationStateBuilder.Pure());
            }
            finally
            {
                factory.ReleaseSpecification(spec);
            }
        }

        /// <summary>
        /// Validates the candidate relative to the target with the async specification object specified by the name
        /// using the specification factory and async specification context.
        /// </summary>
        /// <typeparam name="TTarget">     The validated specification type. </typeparam>
        /// <typeparam name="TCandidate">  The candidate that is validated relative to target. </typeparam>
        /// <param name="factory">         Specification factory. </param>
        /// <param name="name">            Name of context or specification object,
        ///                                depending on a factory, whose validation specification should be used instead default one. </param>
        /// <param name="target">          Target object. </param>
        /// <param name="candidate">       The candidate to be validated. </param>
        /// <returns>
        /// The hybrid object of <see cref="Result{TSuccess, TError}"/> type. Since <see cref="Result{TSuccess, TError}"/>
        /// does not support Unit as TError and the <see cref="IValidationState"/> is also a Unit-like type, we have to
        /// make hybrid: The <see cref="Result{TSuccess, TError}.IsSuccess"/> and <see cref="Result{TSuccess, TError}.IsFailure"/>
        /// properties correspond to resulting state and <see cref="Result{TSuccess, TError}.Error"/> is never initialized.
        /// </returns>
        public static Result<Unit, IValidationState> IsSatisfiedBy<TTarget, TCandidate>(
            this ISpecificationFactory factory,
            string name,
            TTarget target,
            TCandidate candidate)
        {
            if (factory == null)
            {
                throw new ArgumentNullException(nameof(factory));
            }

            // Named variant of the two-type check; null spec means pass.
            var spec = factory.CreateSpecification<TTarget, TCandidate>(name);
            try
            {
                return spec != null
                    ? spec.IsSatisfiedBy(target, candidate)
                    : ValidationStateBuilder.Pure();
            }
            finally
            {
                factory.ReleaseSpecification(spec);
            }
        }

        /// <summary>
        /// Validates the candidate relative to the target with the async specification object specified by the name
        /// using the specification factory and async specification context.
        /// </summary>
        /// <typeparam name="TTarget">     The validated specification type. </typeparam>
        /// <typeparam name="TCandidate">  The candidate that is validated relative to target. </typeparam>
        /// <param name="factory">         Specification factory. </param>
        /// <param name="name">            Name of context or specification object,
        ///                                depending on a factory, whose validation specification should be used instead default one. </param>
        /// <param name="target">          Target object. </param>
        /// <param name="candidate">       The candidate to be validated. </param>
        /// <returns>
        /// The candidate itself combined with the hybrid object of <see cref="Result{TSuccess, TError}"/> type.
        /// Since <see cref="Result{TSuccess, TError}"/>
        /// does not support Unit as TError and the <see cref="IValidationState"/> is also a Unit-like type, we have to
        /// make hybrid: The <see cref="Result{TSuccess, TError}.IsSuccess"/> and <see cref="Result{TSuccess, TError}.IsFailure"/>
        /// properties correspond to resulting state and <see cref="Result{TSuccess, TError}.Error"/> returns the candidate.
        /// </returns>
        public static Result<TCandidate, IValidationState> IsSatisfiedByWithCandidateResult<TTarget, TCandidate>(
            this ISpecificationFactory factory,
            string name,
            TTarget target,
            TCandidate candidate)
        {
            if (factory == null)
            {
                throw new ArgumentNullException(nameof(factory));
            }

            var spec = factory.CreateSpecification<TTarget, TCandidate>(name);
            try
            {
                // The candidate is the carried value; the target is captured.
                return ValidationStateBuilder
                    .Pure(candidate)
                    .AppendErrors(c => spec != null
                        ? spec.IsSatisfiedBy(target, c)
                        : ValidationStateBuilder.Pure());
            }
            finally
            {
                factory.ReleaseSpecification(spec);
            }
        }

        /// <summary>
        /// Validates the candidate relative to the target with the async specification object specified by the name
        /// using the specification factory and async specification context.
        /// </summary>
        /// <typeparam name="TTarget">     The validated specification type. </typeparam>
        /// <typeparam name="TCandidate">  The candidate that is validated relative to target. </typeparam>
        /// <param name="factory">         Specification factory. </param>
        /// <param name="name">            Name of context or specification object,
        ///                                depending on a factory, whose validation specification should be used instead default one. </param>
        /// <param name="target">          Target object. </param>
        /// <param name="candidate">       The candidate to be validated. </param>
        /// <returns>
        /// The target object itself combined with the hybrid object of <see cref="Result{TSuccess, TError}"/> type.
        /// Since <see cref="Result{TSuccess, TError}"/>
        /// does not support Unit as TError and the <see cref="IValidationState"/> is also a Unit-like type, we have to
        /// make hybrid: The <see cref="Result{TSuccess, TError}.IsSuccess"/> and <see cref="Result{TSuccess, TError}.IsFailure"/>
        /// properties correspond to resulting state and <see cref="Result{TSuccess, TError}.Error"/> returns the target object.
        /// </returns>
        public static Result<TTarget, IValidationState> IsSatisfiedByWithTargetResult<TTarget, TCandidate>(
            this ISpecificationFactory factory,
            string name,
            TTarget target,
            TCandidate candidate)
        {
            if (factory == null)
            {
                throw new ArgumentNullException(nameof(factory));
            }

            var spec = factory.CreateSpecification<TTarget, TCandidate>(name);
            try
            {
                // The target is the carried value; the candidate is captured.
                return ValidationStateBuilder
                    .Pure(target)
                    .AppendErrors(t => spec != null
                        ? spec.IsSatisfiedBy(t, candidate)
                        : ValidationStateBuilder.Pure());
            }
            finally
            {
                factory.ReleaseSpecification(spec);
            }
        }
    }
}
