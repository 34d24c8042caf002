namespace PRIRONOR.Certificates.EP.Storage.Mapping
{
    using PRIRONOR.ValueMap.EnumConverting;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Maps flag enums based on a predefined dictionary.
    /// The dictionary is filled out in the concrete derivation of this class.
    /// </summary>
    /// <typeparam name="TIn">The input type.</typeparam>
    /// <typeparam name="TOut">The output type.</typeparam>
    public abstract class DictionaryBasedFlagEnumMapper<TIn, TOut> : IEnumMapper<TIn, TOut>
        where TIn : struct, Enum
        where TOut : struct, Enum
    {
        /// <summary>
        /// Contains the map.
        /// The key is the input element while the value is the output element.
        /// </summary>
        private IDictionary<TIn, TOut> _map;

        #region Protected members

        /// <summary>
        /// Sets up the mapping dictionary.
        /// </summary>
        /// <param name="map">The dictionary.</param>
        /// <exception cref="InvalidOperationException">Attempt to set up map more than once.</exception>
        /// <remarks>
        /// This method of a base class can be called only once, otherwise an exception is thrown indicating the problem.
        /// The code should be secured for such case inside the implementing class.
        /// </remarks>
        protected void SetMap(IDictionary<TIn, TOut> map)
        {
            // The map can be set only once; a second call throws even when it passes the same
            // dictionary, so a derived class should call this from one place such as its
            // constructor.
            if (this._map != null)
            {
                throw new InvalidOperationException("Can't set map more than once!");
            }

            // The dictionary is kept by reference, so later changes to it by the caller show up in
            // every conversion.
            this._map = map;
        }

        #endregion

        #region IEnumMapper(TIn, TOut) interface Members

        /// <summary>
        /// Converts input to output.
        /// </summary>
        /// <param name="value">Input element.</param>
        /// <returns>Output element.</returns>
        public TOut Convert(TIn value)
        {
            // TryConvert as written always returns true, so this throw happens only if a derived
            // override can report failure.
            if (!this.TryConvert(value, out TOut result))
            {
                throw new ArgumentException($"Unable to map {value} to {typeof(TOut)}");
            }

            return result;
        }

        /// <summary>
        /// Tries to convert input to output.
        /// </summary>
        /// <param name="value">The input element.</param>
        /// <param name="result">The output element, if the conversion will be successful.</param>
        /// <returns>True if the input element is successfully converted to output one, otherwise false.</returns>
        public bool TryConvert(TIn value, out TOut result)
        {
            //  Since all of Enum types are value types internally, and the actual set of
            // input (and surely output) values consists of values from the set of int range
            // (at least on .NET family of languages), it's more performant to convert it
            // through int rather than handling it as an Enum base type.
            int tmpResult = default(int);
            // Every entry whose input flags are all present in the value adds its output flags.
            // For example, with A->X and B->Y, the input A|B gives X|Y. An input with no matching
            // entry gives zero, so this conversion never reports failure.
            foreach (KeyValuePair<TIn, TOut> kvp in this._map)
            {
                // HasFlag is true for a key of zero on every value, so an entry keyed on zero adds
                // its output to every result.
                if (value.HasFlag(kvp.Key))
                {
                    // ReSharper disable once PossibleNullReferenceException
                    tmpResult |= (int) (object) kvp.Value;
                }
            }

            // Bits that no entry covers are dropped. Because the bits are gathered in an int, both
            // enums must have int as their underlying type, or the casts through object throw
            // InvalidCastException.
            result = (TOut) Enum.ToObject(typeof(TOut), tmpResult);
            return true;
        }

        /// <summary>
        /// Converts output to input.
        /// </summary>
        /// <param name="value">Output element.</param>
        /// <returns>Input element.</returns>
        public TIn ConvertBack(TOut value)
        {
            if (!this.TryConvertBack(value, out TIn result))
            {
                throw new ArgumentException($"Unable to map value {value} to enum {typeof(TIn)}");
            }

            return result;
        }

        /// <summary>
        /// Tries to convert output to input.
        /// </summary>
        /// <param name="value">The output element.</param>
        /// <param name="result">The input element, if the conversion will be successful.</param>
        /// <returns>True if the output element is successfully converted to input one, otherwise false.</returns>
        public bool TryConvertBack(TOut value, out TIn result)
        {
            //  Since all of Enum types are value types internally, and the actual set of
            // input (and surely output) values consists of values from the set of int range
            // (at least on .NET family of languages), it's more performant to convert it
            // through int rather than handling it as an Enum base type.
            int tmpResult = default(int);
            // This mirrors TryConvert with keys and values swapped. When several input flags map
            // to the same output flag, all of those input flags are set on the way back.
            foreach (KeyValuePair<TIn, TOut> kvp in this._map)
            {
                // An entry whose value is zero matches every output value, so its key is always
                // added.
                if (value.HasFlag(kvp.Value))
                {
                    // ReSharper disable once PossibleNullReferenceException
                    tmpResult |= (int) (object) kvp.Key;
                }
            }

            result = (TIn) Enum.ToObject(typeof(TIn), tmpResult);
            return true;
        }

        /// <summary>
        /// Gets all the mapped elements. Key is the input element, while the value is the output one.
        /// </summary>
        /// <returns>Enumerable with all the mapped elements, where each element is a key value pair of input to output values.</returns>
        public IEnumerable<Tuple<TIn, TOut>> GetAllElements()
        {
            // This fails with ArgumentNullException if SetMap has not been called yet. The query
            // is deferred, so it reads the dictionary when the result is enumerated.
            return this._map.Select(kvp => new Tuple<TIn, TOut>(kvp.Key, kvp.Value));
        }

        #endregion
    }
}
