/*
 * Wraps a non-null string as a read-only key whose hash is computed once, at construction. Hashing
 * and equality are exact or case-insensitive depending on the chosen StringCase.
 */
using System;

namespace PRIRONOR.ValueMap
{
    public readonly struct HashcodeStringWrapper : IEquatable<HashcodeStringWrapper>
    {    
        private readonly StringCase _stringCase;
        private readonly int _hashCode;

        public HashcodeStringWrapper(string value, StringCase stringCase)
        {
            Value = value ?? throw new ArgumentNullException(nameof(value));
            _stringCase = stringCase;
            // Any StringCase other than Invariant hashes the upper-cased text, so "abc" and "ABC"
            // get the same hash.
            _hashCode = stringCase switch
            {
                StringCase.Invariant => Value?.GetHashCode() ?? 0,
                _ => Value?.ToUpperInvariant().GetHashCode() ?? 0,
            };
        }

        public string Value { get; }


        public override bool Equals(object obj) => obj is HashcodeStringWrapper wrapper && Equals(wrapper);    
        
        /// <summary>
        /// Returns the cached hash, so it is not recomputed on each lookup.
        /// </summary>
        public override int GetHashCode() => _hashCode;

        /// <summary>
        /// Invariant compares ordinally, while other modes ignore case.
        /// </summary>
        public bool Equals(HashcodeStringWrapper other) =>
        _stringCase switch
        {
            StringCase.Invariant => other.Value == Value,
            _ => string.Equals(other.Value, Value, StringComparison.InvariantCultureIgnoreCase),
        };

        public static bool operator ==(HashcodeStringWrapper left, HashcodeStringWrapper right) => left.Equals(right);       
        
        public static bool operator !=(HashcodeStringWrapper left, HashcodeStringWrapper right) => !(left == right);
    }
}
