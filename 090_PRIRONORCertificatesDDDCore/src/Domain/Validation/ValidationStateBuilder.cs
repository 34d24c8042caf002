/*
 * Helpers for CSharpFunctionalExtensions results whose failure side is an IValidationState that
 * collects ValidationError items. Errors are added in place to the state's Errors list, and the
 * same state object is returned. The AppendErrors and AppendError families turn a result into a
 * failure and add errors to it. The Combine overloads merge two results, keeping the errors of
 * both sides when both fail. Fold and Aggregate apply that merging across a sequence. The
 * tuple-spreading Map and Bind overloads, with Flatten, let a chain of Combine calls pass several
 * values forward. The small LinkedList, Func and Action classes supply chaining, argument swapping
 * and Action-to-Func helpers.
 */
namespace PRIRONOR.Certificates.DDD.Core.Domain.Validation
{
    using CSharpFunctionalExtensions;
    using MediatR;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;

    public static class ValidationStateBuilder
    {
        public static Task<Result<Unit, IValidationState>> AsUnit<T>(this Task<Result<T, IValidationState>> self)
        {
            // Uses the library's async Map, so a failed task result keeps its validation state
            // while a success becomes Unit.
            return self.Map(x => Unit.Value);
        }
        /// <summary>
        /// Fst, Snd, Ignore and Flatten match the Func&lt;T1, T2, TRes&gt; argument of Combine; for
        /// example, a.Combine(b, Flatten).Combine(c, Flatten) yields a result holding (a, b, c).
        /// </summary>
        public static T1 Fst<T1, T2>(T1 fst, T2 _) => fst;
        public static T2 Snd<T1, T2>(T1 _, T2 snd) => snd;
        public static Unit Ignore<T>(T _) => Unit.Value;
        public static Unit Ignore<T1, T2>(T1 fst, T2 snd) => Unit.Value;
        public static (T1, T2) Flatten<T1, T2>(T1 fst, T2 snd) => (fst, snd);
        public static (T1, T2, T3) Flatten<T1, T2, T3>((T1, T2) fst, T3 snd) => (fst.Item1, fst.Item2, snd);
        public static (T1, T2, T3, T4) Flatten<T1, T2, T3, T4>((T1, T2, T3) fst, T4 snd)
            => (fst.Item1, fst.Item2, fst.Item3, snd);
        public static (T1, T2, T3, T4, T5) Flatten<T1, T2, T3, T4, T5>((T1, T2, T3, T4) fst, T5 snd)
            => (fst.Item1, fst.Item2, fst.Item3, fst.Item4, snd);
        public static (T1, T2, T3, T4, T5, T6) Flatten<T1, T2, T3, T4, T5, T6>((T1, T2, T3, T4, T5) fst, T6 snd)
            => (fst.Item1, fst.Item2, fst.Item3, fst.Item4, fst.Item5, snd);
        /// <summary>
        /// Mutates and returns self; errorsBuilder's errors are appended after any already present.
        /// </summary>
        public static IValidationState WithErrors(this IValidationState self, IValidationState errorsBuilder)
        {
            if(self == null) { throw new ArgumentNullException(nameof(self)); }

            self.Errors.AddRange(errorsBuilder?.Errors);

            return self;
        }
        public static IValidationState WithErrors(this IValidationState self, IEnumerable<ValidationError> errors)
        {
            if (self == null) { throw new ArgumentNullException(nameof(self)); }

            self.Errors.AddRange(errors);

            return self;
        }
        public static IValidationState WithErrors(this IValidationState self, params ValidationError[] errors)
        {
            if (self == null) { throw new ArgumentNullException(nameof(self)); }

            self.Errors.AddRange(errors);

            return self;
        }
        public static IValidationState WithError(this IValidationState self, ValidationError error)
        {
            if (self == null) { throw new ArgumentNullException(nameof(self)); }

            self.Errors.Add(error);

            return self;
        }

        /// <summary>
        /// A failure with a fresh ValidationState.New, used as the starting point that errors are
        /// attached to.
        /// </summary>
        public static Result<T, IValidationState> Zero<T>()
        {
            return Result.Failure<T, IValidationState>(ValidationState.New);
        }
        public static Result<Unit, IValidationState> Zero() => Zero<Unit>();

        public static Result<T, IValidationState> Pure<T>() where T : new()
        {
            return Result.Success<T, IValidationState>(new T());
        }
        public static Result<T, IValidationState> Pure<T>(T ele)
        {
            return Result.Success<T, IValidationState>(ele);
        }
        public static Result<Unit, IValidationState> Pure()
        {
            return Result.Success<Unit, IValidationState>(Unit.Value);
        }

        /// <summary>
        /// Guarantees a failure to hang errors on: a success is replaced by Zero, so its value is
        /// dropped, and an existing failure is returned as is, so its state is the one that grows.
        /// </summary>
        private static Result<T, IValidationState> AssureError<T>(this Result<T, IValidationState> self)
        {
            return self.IsSuccess ? Zero<T>() : self;
        }
        public static Result<T, IValidationState> AppendErrors<T>(this Result<T, IValidationState> self, Result<Unit, IValidationState> other)
        {
            // When other succeeds, self passes through untouched. Otherwise self becomes or stays
            // a failure, and other's errors are appended to its state object.
            return other.IsSuccess
                ? self
                : self.AssureError().MapError(x => x.WithErrors(other.Error));
        }
        public static Result<T, IValidationState> AppendErrors<T>(this Result<T, IValidationState> self, Func<T, Result<Unit, IValidationState>> errEvaluator)
        {
            // The evaluator runs only when self succeeds; a failed self is returned unchanged.
            // Inside, self is a success, so any error yields a new Zero failure holding just the
            // evaluator's errors.
            return self.Bind(x =>
            {
                var res = errEvaluator(x);

                return res.IsSuccess
                       ? self
                       : self.AssureError().MapError(c => c.WithErrors(res.Error));
            });
        }
        public static Result<T, IValidationState> AppendErrors<T>(this Result<T, IValidationState> self, IEnumerable<ValidationError> errors)
        {
            // A null or empty error sequence leaves self as it was, even when self is a success.
            return errors != null && errors.Any()
                   ? self.AssureError().MapError(x => x.WithErrors(errors))
                   : self;
        }
        public static Result<T, IValidationState> AppendErrors<T>(this Result<T, IValidationState> self, Func<T, IEnumerable<ValidationError>> errBuilder)
        {
            // Runs only on success. If the builder returns no errors, a fresh success with the
            // same value is returned; otherwise a new failure holds only those errors.
            return self.Bind(x =>
            {
                var errs = errBuilder(x);
                return errs.Any()
                       ? AppendErrors(Zero<T>(), errs)
                       : Pure(x);
            });
        }
        public static Result<T, IValidationState> AppendErrorsIf<T>(this Result<T, IValidationState> self, bool condition, IEnumerable<ValidationError> errors)
        {
            return !condition
                   ? self
                   : AppendErrors(self, errors);
        }
        public static Result<T, IValidationState> AppendError<T>(this Result<T, IValidationState> self
                                                               , ValidationError error)
        {
            return error == null
                    ? self
                    : self.AssureError().MapError(x => x.WithError(error));
        }
        public static Result<T, IValidationState> AppendErrorIf<T>(this Result<T, IValidationState> self
                                                                 , bool condition
                                                                 , ValidationError error)
        {
            return !condition
                    ? self
                    : AppendError(self, error);
        }

        /// <summary>
        /// other is evaluated only when self succeeds, so a failed self is returned with only its
        /// own errors. In the success case, the work is delegated to the overload that takes two
        /// results.
        /// </summary>
        public static Result<TRes, IValidationState> Combine<T1, T2, TRes>(this Result<T1, IValidationState> self
                                                                   , Func<T1, Result<T2, IValidationState>> other
                                                                   , Func<T1, T2, TRes> func)
        {
            if (func == null) { throw new ArgumentNullException(nameof(func)); }
            if (other == null) { throw new ArgumentNullException(nameof(other)); }

            return !self.IsSuccess
                 ? Result.Failure<TRes, IValidationState>(self.Error)
                 : self.Combine(other(self.Value), func);
        }
        public static Result<TRes, IValidationState> Combine<T1, T2, TRes>(this Result<T1, IValidationState> self
                                                                  , Func<Result<T2, IValidationState>> other
                                                                  , Func<T1, T2, TRes> func)
        {
            if (func == null) { throw new ArgumentNullException(nameof(func)); }
            if (other == null) { throw new ArgumentNullException(nameof(other)); }

            // Unlike the overload that takes the value, other is always evaluated, so its errors
            // are gathered even when self has failed.
            return self.Combine(other(), func);
        }
        public static Result<TRes, IValidationState> Combine<T1, T2, TRes>(this Result<T1, IValidationState> self
                                                                  , Result<T2, IValidationState> other
                                                                  , Func<T1, T2, TRes> func)
        {
            if (func == null) { throw new ArgumentNullException(nameof(func)); }

            // For the four cases, two successes give func(self.Value, other.Value), and one
            // failure passes that failure's state through. When both fail, other's errors are
            // appended to self's state object, which is mutated and shared by the returned
            // failure.
            return
                self.IsSuccess
              ? other.IsSuccess
                ? Result.Success<TRes, IValidationState>(func(self.Value, other.Value))
                : Result.Failure<TRes, IValidationState>(other.Error)
              : other.IsSuccess
                ? Result.Failure<TRes, IValidationState>(self.Error)
                : Result.Failure<TRes, IValidationState>(self.Error.WithErrors(other.Error));
        }

        /// <summary>
        /// Threads acc through each element with Combine, swapping folder's arguments because the
        /// element is the receiver. For example, with acc Ok 0, a summing folder and elements [Ok
        /// 2, Fail A, Fail B], the steps give Ok 2, then Failure A, then B's state with A's errors
        /// appended. Once the accumulator fails, later successes do not clear it.
        /// </summary>
        public static Result<TAcc, IValidationState> Fold<T, TAcc>(this IEnumerable<Result<T, IValidationState>> self
                                                           , Func<TAcc, T, TAcc> folder
                                                           , Result<TAcc, IValidationState> acc)
        {
            if (self == null) { throw new ArgumentNullException(nameof(self)); }

            var res = acc;
            foreach (var elem in self)
            {
                res = elem.Combine(res, folder.Reverse());
            }

            return res;
        }
        public static Result<IEnumerable<T>, IValidationState> Aggregate<T>(this IEnumerable<Result<T, IValidationState>> self)
        {
            if (self == null) { throw new ArgumentNullException(nameof(self)); }

            // The library's sequence Combine passes the states of the failing results to this
            // lambda. The lambda copies their errors, in order, into one new state, so no input
            // state is mutated. On full success the values are returned as a sequence.
            return self.Combine(states => {
                var state = ValidationState.New;
                foreach (var s in states)
                {
                    state = state.WithErrors(s.Errors);
                }
                return state;
            });
        }

        public static Result<Unit, IValidationState> IIf<T1>(this Result<T1, IValidationState> self
                                                    , Predicate<T1> predicate
                                                    , Action<T1> action)
        {
            // The result is Unit whether or not the action ran, and a failure passes through
            // without calling the predicate.
            return self.Map(x => predicate(x) ? action.AsFunc()(x) : Unit.Value);
        }
        public static Result<T1, IValidationState> IIf<T1>(this Result<T1, IValidationState> self
                                                  , Predicate<T1> predicate
                                                  , Func<T1, T1> func)
        {
            // Replaces the value with func(x) only when the predicate holds; otherwise the value
            // is kept.
            return self.Map(x => predicate(x) ? func(x) : x);
        }
      
        public static Result<Unit, IValidationState> AsUnit<T>(this Result<T, IValidationState> self)
        {
            return self.Map(_ => Unit.Value);
        }
        public static Result<Unit, IValidationState> Ignore<T>(this Result<T, IValidationState> self) => self.AsUnit();

        public static Result<T, IValidationState> Finally<T>(this Result<T, IValidationState> self
                                                     , System.Action finalizer)
        {
            // The library's Finally runs the callback for success and failure alike. Returning x
            // makes the original result come back after finalizer runs.
            return self.Finally(x => { finalizer(); return x; });
        }
        public static Result<T, IValidationState> Finally<T>(this Result<T, IValidationState> self
                                                     , Action<Result<T, IValidationState>> finalizer)
        {
            return self.Finally(x => { finalizer(x); return x; });
        }

        /// <summary>
        /// The Unit value is discarded and mapper supplies the new success value; failures skip
        /// mapper.
        /// </summary>
        public static Result<T, IValidationState> Map<T>(this Result<Unit, IValidationState> self, Func<T> mapper)
        {
            return self.Map(_ => mapper());
        }
        /// <summary>
        /// The tuple overloads of Map and Bind spread the items of a Flatten-built tuple into a
        /// multi-argument mapper.
        /// </summary>
        public static Result<TOut, IValidationState> Map<TOut, T1, T2>(this Result<(T1, T2), IValidationState> self
                                                              , Func<T1, T2, TOut> mapper)
        {
            return self.Map(x => mapper(x.Item1, x.Item2));
        }
        public static Result<TOut, IValidationState> Map<TOut, T1, T2, T3>(this Result<(T1, T2, T3), IValidationState> self
                                                                , Func<T1, T2, T3, TOut> mapper)
        {
            return self.Map(x => mapper(x.Item1, x.Item2, x.Item3));
        }
        public static Result<TOut, IValidationState> Map<TOut, T1, T2, T3, T4>(this Result<(T1, T2, T3, T4), IValidationState> self
                                                                      , Func<T1, T2, T3, T4, TOut> mapper)
        {
            return self.Map(x => mapper(x.Item1, x.Item2, x.Item3, x.Item4));
        }
        public static Result<TOut, IValidationState> Map<TOut, T1, T2, T3, T4, T5>(this Result<(T1, T2, T3, T4, T5), IValidationState> self
                                                                        , Func<T1, T2, T3, T4, T5, TOut> mapper)
        {
            return self.Map(x => mapper(x.Item1, x.Item2, x.Item3, x.Item4, x.Item5));
        }
        public static Result<TOut, IValidationState> Map<TOut, T1, T2, T3, T4, T5, T6>(this Result<(T1, T2, T3, T4, T5, T6), IValidationState> self
                                                                          , Func<T1, T2, T3, T4, T5, T6, TOut> mapper)
        {
            return self.Map(x => mapper(x.Item1, x.Item2, x.Item3, x.Item4, x.Item5, x.Item6));
        }

        /// <summary>
        /// mapper runs only on success, and its result, success or failure, becomes the outcome.
        /// </summary>
        public static Result<T, IValidationState> Bind<T>(this Result<Unit, IValidationState> self, Func<Result<T, IValidationState>> mapper)
        {
            return self.Bind(_ => mapper());
        }
        public static Result<TOut, IValidationState> Bind<TOut, T1, T2>(this Result<(T1, T2), IValidationState> self
                                                               , Func<T1, T2, Result<TOut, IValidationState>> mapper)
        {
            return self.Bind(x => mapper(x.Item1, x.Item2));
        }
        public static Result<TOut, IValidationState> Bind<TOut, T1, T2, T3>(this Result<(T1, T2, T3), IValidationState> self
                                                                 , Func<T1, T2, T3, Result<TOut, IValidationState>> mapper)
        {
            return self.Bind(x => mapper(x.Item1, x.Item2, x.Item3));
        }
        public static Result<TOut, IValidationState> Bind<TOut, T1, T2, T3, T4>(this Result<(T1, T2, T3, T4), IValidationState> self
                                                                       , Func<T1, T2, T3, T4, Result<TOut, IValidationState>> mapper)
        {
            return self.Bind(x => mapper(x.Item1, x.Item2, x.Item3, x.Item4));
        }
        public static Result<TOut, IValidationState> Bind<TOut, T1, T2, T3, T4, T5>(this Result<(T1, T2, T3, T4, T5), IValidationState> self
                                                                         , Func<T1, T2, T3, T4, T5, Result<TOut, IValidationState>> mapper)
        {
            return self.Bind(x => mapper(x.Item1, x.Item2, x.Item3, x.Item4, x.Item5));
        }
        public static Result<TOut, IValidationState> Bind<TOut, T1, T2, T3, T4, T5, T6>(this Result<(T1, T2, T3, T4, T5, T6), IValidationState> self
                                                                           , Func<T1, T2, T3, T4, T5, T6, Result<TOut, IValidationState>> mapper)
        {
            return self.Bind(x => mapper(x.Item1, x.Item2, x.Item3, x.Item4, x.Item5, x.Item6));
        }
    }

    public static class LinkedList
    {
        /// <summary>
        /// Returns the same list after AddLast so appends can be chained.
        /// </summary>
        public static LinkedList<T> Append<T>(this LinkedList<T> self, T ele)
        {
            if (self == null) { throw new ArgumentNullException(nameof(self)); }

            self.AddLast(ele);

            return self;
        }
    }

    public static class Func
    {
        /// <summary>
        /// Swaps the argument order; Fold uses it to fit folder to Combine's (element, accumulator)
        /// order.
        /// </summary>
        public static Func<T2, T1, TRes> Reverse<T1, T2, TRes>(this Func<T1, T2, TRes> func)
            => (x, y) => func(y, x);
    }
    public static class Action
    {
        /// <summary>
        /// Wraps an Action as a function returning Unit, so it can be used inside expression
        /// lambdas such as the first IIf.
        /// </summary>
        public static Func<T1, Unit> AsFunc<T1>(this Action<T1> action)
        {
            return x => { action(x); return Unit.Value; };
        }
    }
}
