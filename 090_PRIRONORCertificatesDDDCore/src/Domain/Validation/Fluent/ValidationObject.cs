/*
 * Holds one value under validation with its argument name, caller label and a list of recorded
 * errors, warnings and infos that the fluent extension methods append to. Value is the single
 * gate: when ThrowExceptions is set and any entry has been recorded, every read throws
 * SemanticValidationException with all entries, so a chain stops at the first check after a
 * failure and the implicit conversion to T fails the same way.
 */
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.Certificates.DDD.Core.Domain.Exceptions;

namespace PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent
{
    public class ValidationObject<T>
    {
        private readonly T _value;

        public T Value
        {
            get
            {
                // The count covers every entry, so a single AddWarning or AddInfo also makes a
                // throwing object throw.
                if (ThrowExceptions && ErrorsInternal.Count > 0)
                {
                    throw new SemanticValidationException(ErrorsInternal.ToArray());
                }

                return _value;
            }
        }

        public string ArgName { get; }

        public string Caller { get; }

        public bool ThrowExceptions { get; }

        /// <summary>
        /// A read-only view over the live list, readable without triggering the throw.
        /// </summary>
        public IReadOnlyCollection<ValidationError> Errors => ErrorsInternal.AsReadOnly();

        private List<ValidationError> ErrorsInternal { get; } = new List<ValidationError>();

        public ValidationObject(T value, string argName, string caller, bool throwExceptions)
        {
            _value = value;
            ArgName = argName;
            Caller = caller;
            ThrowExceptions = throwExceptions;
        }

        public ValidationObject<T> AddError(ValidationError error)
        {
            ErrorsInternal.Add(error);
            return this;
        }

        public ValidationObject<T> AddErrors(IEnumerable<ValidationError> error)
        {
            ErrorsInternal.AddRange(error);
            return this;
        }

        public ValidationObject<T> AddError(string errorMessage, string errorKey, params object[] attributes)
        {
            ErrorsInternal.Add(ValidationError.Error(ArgName, errorMessage, errorKey, attributes));
            return this;
        }

        public ValidationObject<T> AddWarning(string errorMessage, string errorKey, params object[] attributes)
        {
            ErrorsInternal.Add(ValidationError.Warning(ArgName, errorMessage, errorKey, attributes));
            return this;
        }

        public ValidationObject<T> AddInfo(string errorMessage, string errorKey, params object[] attributes)
        {
            ErrorsInternal.Add(ValidationError.Info(ArgName, errorMessage, errorKey, attributes));
            return this;
        }

        public static implicit operator T(ValidationObject<T> d)
        {
            // A null object converts to default(T) rather than throwing.
            if (d == null) return default(T);
            
            return d.Value;
        }

        public T ToT()
        {
            return (T)this;
        }
    }
}
