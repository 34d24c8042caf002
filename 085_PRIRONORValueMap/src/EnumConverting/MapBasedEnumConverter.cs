/*
 * Base class for enum-to-string converters that store a one-to-one Map from enum values to string
 * wrappers carrying a case mode. A subclass must call SetMap exactly once before any conversion
 * method is used. Lookups by enum read the forward side and unwrap the string, and lookups by
 * string wrap the input with the same case mode and read the reverse side. The throwing methods
 * turn a failed Try into an ArgumentException.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PRIRONOR.ValueMap.EnumConverting
{
    public abstract class MapBasedEnumConverter<TEnum> : IEnumConverter<TEnum> where TEnum : struct
    {
        private Map<TEnum, HashcodeStringWrapper> _map;
        private StringCase _stringCase;
        
        protected void SetMap(StringCase stringCase, IDictionary<TEnum, string> map)
        {
            // A second call throws, so the table is fixed once it is set.
            if (_map != null)
            {
                throw new InvalidOperationException($"Can't set map more than once!");
            }

            _map = new Map<TEnum, HashcodeStringWrapper>(
                map.ToDictionary(x => x.Key, x => new HashcodeStringWrapper(x.Value, stringCase)));

            // Kept so that TryConvertToEnum can wrap incoming strings with the same case mode the
            // stored values were wrapped with.
            _stringCase = stringCase;
        }

        public string ConvertToString(TEnum value)
        {
            if (!TryConvertToString(value, out var result))
            {
                throw new ArgumentException($"Unable to map {value} to string");
            }

            return result;
        }

        public bool TryConvertToString(TEnum value, out string result)
        {
            if (_map == null)
            {
                // Every public method here checks for a missing map, so a subclass that never
                // calls SetMap fails on first use rather than with a null reference.
                throw new InvalidOperationException("Map is not defined. Call SetMap() first.");
            }
            
            var r = _map.Forward.TryGet(value, out var s);
            result = s.Value;
            return r;
        }

        public TEnum ConvertToEnum(string value)
        {
            if (!TryConvertToEnum(value, out var result))
            {
                throw new ArgumentException($"Unable to map value {value} to enum {typeof(TEnum)}");
            }

            return result;

        }

        public bool TryConvertToEnum(string value, out TEnum result)
        {
            if (_map == null)
            {
                throw new InvalidOperationException("Map not set");
            }

            return _map.Reverse.TryGet(new HashcodeStringWrapper(value, _stringCase), out result);
        }

        public IEnumerable<Tuple<TEnum, string>> GetAllElements()
        {
            if (_map == null)
            {
                throw new InvalidOperationException("Map not set");
            }

            // Pairs come from the forward side, and each wrapper is unwrapped back to its plain
            // string.
            return _map.Forward.GetAllMaps().Select(x => new Tuple<TEnum, string>(x.Item1, x.Item2.Value));
        }
    }
}
