/*
 * Holds an ordered list of validation errors that no shown member changes after construction; the
 * With methods return a new collection instead, which is what lets the shared Empty instance be
 * reused. Constructors copy the given errors as they are, duplicates included, while the With
 * methods merge through Union and so drop errors that compare equal.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace PRIRONOR.Certificates.DDD.Core.Domain.Validation
{
    public class ValidationErrorCollection : IReadOnlyCollection<ValidationError>
    {
        public static readonly ValidationErrorCollection Empty = new ValidationErrorCollection();

        private readonly List<ValidationError> _errors;

        public ValidationErrorCollection(ValidationError validationError)
            : this()
        {
            _errors.Add(validationError);
        }

        public ValidationErrorCollection(IEnumerable<ValidationError> errors)
            : this()
        {
            _errors.AddRange(errors);
        }

        public ValidationErrorCollection(params ValidationError[] errors)
            : this()
        {
            _errors.AddRange(errors);
        }

        private ValidationErrorCollection()
        {
            _errors = new List<ValidationError>();
        }

        /// <summary>
        /// Union keeps this collection's errors first, then adds new ones not already present, and
        /// it also collapses duplicates already inside this collection. For example, [A] with [A,
        /// B] gives [A, B].
        /// </summary>
        public ValidationErrorCollection WithErrors(IEnumerable<ValidationError> errors)
        {
            return new ValidationErrorCollection(_errors.Union(errors));
        }

        public ValidationErrorCollection WithErrors(params ValidationError[] errors)
        {
            return new ValidationErrorCollection(_errors.Union(errors));
        }

        public ValidationErrorCollection WithError(ValidationError error)
        {
            return WithErrors(error);
        }

        public int Count => _errors.Count;

        public bool HasErrors => Count > 0;

        public IEnumerator<ValidationError> GetEnumerator()
        {
            return _errors.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// These conversions let a single error or an array be returned where a collection is
        /// expected.
        /// </summary>
        public static implicit operator ValidationErrorCollection(ValidationError[] error)
        {
            return new ValidationErrorCollection(error);
        }

        public static implicit operator ValidationErrorCollection(ValidationError error)
        {
            return new ValidationErrorCollection(error);
        }
    }
}
