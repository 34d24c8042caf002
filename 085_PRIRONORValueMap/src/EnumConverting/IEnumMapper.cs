/*
 * Declares two-way mapping between two value types, with a throwing form and a Try form for each
 * direction, plus a listing of all input and output pairs.
 */
using System;
using System.Collections.Generic;

namespace PRIRONOR.ValueMap.EnumConverting
{
    public interface IEnumMapper<TIn, TOut> where TIn : struct
                                           where TOut : struct 
    {
        TOut Convert(TIn value);
        bool TryConvert(TIn value, out TOut result);

        TIn ConvertBack(TOut value);
        bool TryConvertBack(TOut value, out TIn result);

        IEnumerable<Tuple<TIn, TOut>> GetAllElements();
    }
}
