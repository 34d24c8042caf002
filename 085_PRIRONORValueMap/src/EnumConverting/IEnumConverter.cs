/*
 * Declares two-way conversion between enum values and strings, with a throwing form and a Try form
 * for each direction, plus a listing of every mapped pair.
 */
using System;
using System.Collections.Generic;

namespace PRIRONOR.ValueMap.EnumConverting
{
    public interface IEnumConverter<TEnum> where TEnum : struct
    {
        string ConvertToString(TEnum value);
        bool TryConvertToString(TEnum value, out string result);

        TEnum ConvertToEnum(string value);
        bool TryConvertToEnum(string value, out TEnum result);

        IEnumerable<Tuple<TEnum, string>> GetAllElements();
    }
}
