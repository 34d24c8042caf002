/*
 * Adds helpers for results whose failure side is an IValidationState: folding results into one
 * list, mapping or checking each element of a successful collection, and Ensure overloads taking a
 * ValidationError. The Task overloads await the inner result and hand off to the synchronous
 * versions; a null task throws ArgumentNullException.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using ValidationStateBuilder = PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;

namespace PRIRONOR.Certificates.TCC.Domain.Extensions
{
    public static class ResultExtensions
    {
        public static Result<System.Collections.Generic.List<T>, IValidationState> FoldAsList<T>(this System.Collections.Generic.IEnumerable<Result<T, IValidationState>> self)
        {
            if(self == null)
                throw new ArgumentNullException(nameof(self));

            // Folds from an empty successful list, appending each element's value through Append;
            // how failures among the inputs combine is left to Fold and Append.
            return self.Fold(CollectionFunctionalExtensions.Append, ValidationStateBuilder.Pure<System.Collections.Generic.List<T>>());
        }        

        public static Result<System.Collections.Generic.IEnumerable<TOut>, IValidationState> MapEach<TIn, TOut>(
            this Result<System.Collections.Generic.IEnumerable<TIn>, IValidationState> self,
            Func<TIn, TOut> func)
        {
            // Select is lazy, so func runs only when the mapped collection is enumerated, and a
            // failed result passes through untouched.
            return self.Map(collection => collection.Select(func));        
        }

        public static async Task<Result<System.Collections.Generic.IEnumerable<TOut>, IValidationState>> MapEach<TIn, TOut>(
            this Task<Result<System.Collections.Generic.IEnumerable<TIn>, IValidationState>> self, Func<TIn, TOut> func)
        {
            if(self == null)
                throw new ArgumentNullException(nameof(self));

            return (await self.ConfigureAwait(false))
                .MapEach(func);
        }

        public static Result<System.Collections.Generic.IEnumerable<TElement>, IValidationState> CheckEach<TElement>(
            this Result<System.Collections.Generic.IEnumerable<TElement>, IValidationState> self,
            Func<TElement, Result<Unit, IValidationState>> func)
        {
            // Elements are checked in order and the first failure ends the loop, returning a new
            // Zero result carrying only that element's errors; with a, b, c where b fails, c is
            // never checked.
            if(self.IsSuccess)
            {
                foreach (TElement obj in self.Value)
                {
                    Result<TElement, IValidationState> r = ValidationStateBuilder.Pure(obj)
                        .Check(func);
                    if (r.IsFailure)
                        return ValidationStateBuilder.Zero<System.Collections.Generic.IEnumerable<TElement>>()
                            .AppendErrors(r.Error.ToErrors());
                }

            }
            // Reached when the input failed or every element passed; the original collection is
            // returned, not a copy.
            return self;
        }

        public static async Task<Result<System.Collections.Generic.IEnumerable<TElement>, IValidationState>> CheckEach<TElement>(
            this Task<Result<System.Collections.Generic.IEnumerable<TElement>, IValidationState>> self,
            Func<TElement, Result<Unit, IValidationState>> func)
        {
            if(self == null)
                throw new ArgumentNullException(nameof(self));

            return (await self.ConfigureAwait(false))
                .CheckEach(func);
        }

        public static async Task<Result<System.Collections.Generic.IEnumerable<TElement>, IValidationState>> CheckEach<TElement>(
            this Task<Result<System.Collections.Generic.IEnumerable<TElement>, IValidationState>> self,
            Func<TElement, bool> func)
        {
            if (self == null)
                throw new ArgumentNullException(nameof(self));

            // The bool predicate is converted to a unit result through ToUnit before being
            // checked.
            return (await self.ConfigureAwait(false))
                .CheckEach(item => func(item).ToUnit())
                ;
        }

        public static Result<T, IValidationState> Ensure<T>(
            this Result<T, IValidationState> self,
            bool predicateResult,
            ValidationError error)
        {
            // The predicate outcome is computed by the caller before this call, so it is evaluated
            // even when self has already failed.
            return self.Ensure(_ => predicateResult, _ => error.ToValidationState());
        }

        public static Result<T, IValidationState> Ensure<T>(
            this Result<T, IValidationState> self,
            Func<T, bool> predicate,
            ValidationError error)
        {
            return self.Ensure(predicate, _ => error.ToValidationState());
        }

        public static Result<T, IValidationState> Ensure<T>(
            this Result<T, IValidationState> self,
            Func<T, bool> predicate,
            System.Func<T, ValidationError> getError)
        {
            // The error factory receives the value that failed the predicate, so the message can
            // describe it.
            return self.Ensure(predicate, (T obj) => getError(obj).ToValidationState());
        }
    }
}
