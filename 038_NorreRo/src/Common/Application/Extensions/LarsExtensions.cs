/*
 * Extension methods that read typed values from LARS TCC Parameter entries and Record parameter
 * lists. Each single-parameter converter first checks the Parameter's Type name case-insensitively
 * and throws ArgumentNullException when the parameter is default or the type does not match; the
 * list helpers find a parameter by case-insensitive name and then hand it to those converters, so
 * a missing name ends in the same exception.
 */
using System;
using System.Linq;
using PRIRONOR.LARS.Contracts.DataContracts.DirectConnect.TestOrders.TCC;

namespace NorreRo.Common.Application.Extensions;

public static class LarsExtensions
{
    public static decimal ToDecimal(this Parameter param)
    {
        if (param == default ||
            !param.Type.Equals("decfloat", StringComparison.OrdinalIgnoreCase) &&
            !param.Type.Equals("float", StringComparison.OrdinalIgnoreCase) &&
            !param.Type.Equals("long", StringComparison.OrdinalIgnoreCase))
        {
            throw new ArgumentNullException(nameof(param));
        }

        // NumberStyles.Any with invariant culture accepts signs, exponents and thousands
        // separators, so "1,234.5" parses to 1234.5 and "1e3" to 1000; text that still does not
        // parse throws FormatException.
        return decimal.Parse(param.Value, System.Globalization.NumberStyles.Any,
            System.Globalization.CultureInfo.InvariantCulture);
    }

    public static DateTimeOffset ToDateTime(this Parameter param)
    {
        if (param == default || !param.Type.Equals("datetime", StringComparison.OrdinalIgnoreCase))
        {
            throw new ArgumentNullException(nameof(param));
        }

        return DateTimeOffset.Parse(param.Value, System.Globalization.CultureInfo.InvariantCulture);
    }

    public static bool ToBoolean(this Parameter param)
    {
        if (param == default || !param.Type.Equals("boolean", StringComparison.OrdinalIgnoreCase))
        {
            throw new ArgumentNullException(nameof(param));
        }

        // A value that does not parse yields false rather than throwing.
        return bool.TryParse(param.Value, out var result) && result;
    }

    public static int ToLong(this Parameter param)
    {
        if (param == default || !param.Type.Equals("long", StringComparison.OrdinalIgnoreCase))
        {
            throw new ArgumentNullException(nameof(param));
        }

        // Parses as int; text that is not an int or exceeds int range, e.g. "3000000000", yields
        // 0.
        return int.TryParse(param.Value, out var result) ? result : 0;
    }

    public static long ToLong(this System.Collections.Generic.IEnumerable<Parameter> parameters, string name)
    {
        if (parameters == null)
        {
            throw new ArgumentNullException(nameof(parameters));
        }

        var param = parameters.FirstOrDefault(p => p.Name.Equals(name, StringComparison.OrdinalIgnoreCase));
        // The result is discarded; the call only throws when no parameter matched or its Type is
        // not long, before long.TryParse reads Value.
        param.ToLong();
        return long.TryParse(param.Value, out var result) ? result : 0;
    }

    public static decimal ToDecimal(
        this System.Collections.Generic.IEnumerable<Parameter> parameters,
        string name)
    {
        if (parameters == null)
        {
            throw new ArgumentNullException(nameof(parameters));
        }

        return parameters.FirstOrDefault(p => p.Name.Equals(name, StringComparison.OrdinalIgnoreCase))
                         .ToDecimal();
    }

    public static DateTimeOffset GetFinishDateTime(this Record record)
    {
        if (record is null)
        {
            throw new ArgumentNullException(nameof(record));
        }

        // Single throws InvalidOperationException unless exactly one finished_date_time parameter
        // exists.
        return record.Parameters.Collection.Single(e => e.Name.Equals(
            "finished_date_time",
            StringComparison.OrdinalIgnoreCase)).ToDateTime();
    }

    public static string GetParameterValue(this Record record, string name)
    {
        if (record is null)
        {
            throw new ArgumentNullException(nameof(record));
        }

        // Same exactly-one rule as above; the raw string is returned without conversion.
        return record.Parameters.Collection.Single(e => e.Name.Equals(name, StringComparison.OrdinalIgnoreCase))
                     .Value;
    }
}
