namespace NorreRo.Common.Application.EnumConverters;

/// <summary>
/// Converts a value of one enum to another through whichever enum mapper is registered for the
/// pair.
/// </summary>
public interface IEnumMapper
{
    TOut Convert<TIn, TOut>(TIn value)
        where TIn : struct
        where TOut : struct;

    bool TryConvert<TIn, TOut>(TIn value, out TOut result)
        where TIn : struct
        where TOut : struct;
}
