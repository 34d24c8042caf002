/*
 * Base class for mappers between two value types backed by a one-to-one Map. A subclass supplies
 * the pairs once through SetMap. After that, Convert reads the forward side and ConvertBack reads
 * the reverse side. The throwing forms raise ArgumentException when the matching Try form finds no
 * entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PRIRONOR.ValueMap.EnumConverting
{
    public abstract class MapBasedEnumMapper<TIn, TOut> : IEnumMapper<TIn, TOut>
        where TIn : struct
        where TOut : struct
    {
        private Map<TIn, TOut> _map;

        protected void SetMap(IDictionary<TIn, TOut> map)
        {
            // A second call throws, so the pairs cannot be replaced after the first SetMap.
            if (_map != null)
            {
                throw new InvalidOperationException($"Can't set map more than once!");
            }

            // The Map constructor adds each pair to both sides, so two inputs sharing one output
            // value make it throw and SetMap fails.
            _map = new Map<TIn, TOut>(map);
        }

        public TOut Convert(TIn value)
        {
            if (!TryConvert(value, out var result))
            {
                throw new ArgumentException($"Unable to map {value} to {typeof(TOut)}");
            }

            return result;
        }

        public bool TryConvert(TIn value, out TOut result)
        {
            return _map.Forward.TryGet(value, out result);
        }

        public TIn ConvertBack(TOut value)
        {
            if (!TryConvertBack(value, out var result))
            {
                throw new ArgumentException($"Unable to map value {value} to enum {typeof(TIn)}");
            }

            return result;
        }

        public bool TryConvertBack(TOut value, out TIn result)
        {
            return _map.Reverse.TryGet(value, out result);
        }
        
        public IEnumerable<Tuple<TIn, TOut>> GetAllElements()
        {
            return _map.Forward.GetAllMaps().Select(x => new Tuple<TIn, TOut>(x.Item1, x.Item2));
        }
    }
}
