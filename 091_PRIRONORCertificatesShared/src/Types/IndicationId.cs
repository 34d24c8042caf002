/*
 * Identifier that pairs a Guid with a positive indication number. Both factories run Validate and
 * construct an instance only on success; the one-argument Create first generates a fresh Guid.
 * Equality and hashing come from the ValueObject components (Id, then IndicationNo). Ordering
 * compares Id first and breaks ties by the number.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using System;
using System.Collections.Generic;

namespace PRIRONOR.Certificates.Shared.Types
{
    public class IndicationId : ValueObject, IEquatable<IndicationId>, IComparable<IndicationId>
    {
        public int IndicationNo { get; }

        public Guid Id { get; }

        private IndicationId(int indicationNo, Guid id)
        {
            IndicationNo = indicationNo;
            Id = id;
        }

        public override string ToString()
        {
            return $"IndId:({Id}, {IndicationNo})";
        }


        /// <summary>
        /// The new Guid is checked with the same rules as in the explicit overload and then becomes
        /// the Id of the result.
        /// </summary>
        public static Result<IndicationId, IValidationState> Create(int indicationNo)
        {
            return ValidationStateBuilder.Pure(Guid.NewGuid())
                .Combine(id => Validate(indicationNo, id), ValidationStateBuilder.Fst<Guid, Unit>)
                .Map(id => new IndicationId(indicationNo,id));
        }
        
        public static Result<IndicationId, IValidationState> Create(int indicationNo, Guid id)
        {
            return Validate(indicationNo, id)
                .Map(() => new IndicationId(indicationNo, id));
        }


        /// <summary>
        /// Both checks run and append their errors to one state, so an empty Guid and a
        /// non-positive number are reported together.
        /// </summary>
        public static Result<Unit, IValidationState> Validate(int readingNo, Guid id)
        {
            return ValidationStateBuilder.Pure()
                .AppendErrors(id.AutoRequireArgument().MustNot(x => x == Guid.Empty, "Indication Id must not be empty").Errors)
                .AppendErrors(readingNo.AutoRequireArgument().GreaterThan(0).Errors);
        }

        /// <summary>
        /// Null sorts before any instance. Example: equal Ids with numbers 2 and 5 compare
        /// negative, while different Ids decide the order regardless of the numbers.
        /// </summary>
        public int CompareTo(IndicationId other)
        {
            if (other is null) return 1;
            var byId = Id.CompareTo(other.Id);
            return byId != 0 ? byId : IndicationNo.CompareTo(other.IndicationNo);
        }

        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return Id;
            yield return IndicationNo;
        }

        public override bool Equals(object obj)
        {
            if (obj is IndicationId other)
            {
                return Equals(other);
            }

            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Delegates to the ValueObject comparison of components, so the typed, untyped and
        /// operator forms all agree.
        /// </summary>
        public bool Equals(IndicationId other)
        {
            return base.Equals((object) other);
        }

        public static bool operator ==(IndicationId left, IndicationId right)
        {
            // The static object.Equals handles null on either side before it calls the instance
            // Equals.
            return Equals(left, right);
        }

        public static bool operator !=(IndicationId left, IndicationId right)
        {
            return !Equals(left, right);
        }
    }
}
