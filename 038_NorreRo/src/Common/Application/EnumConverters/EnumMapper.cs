/*
 * Converts values between two enum types by resolving a typed IEnumMapper from the Windsor
 * container at call time; Convert wraps TryConvert and throws ArgumentException when no mapping
 * succeeds.
 */
using System;
using Castle.Windsor;
using PRIRONOR.ValueMap.EnumConverting;

namespace NorreRo.Common.Application.EnumConverters;

public class EnumMapper : IEnumMapper
{
    private readonly IWindsorContainer _container;

    public EnumMapper(IWindsorContainer container)
    {
        _container = container ?? throw new ArgumentNullException(nameof(container));
    }

    public TOut Convert<TIn, TOut>(TIn value)
        where TIn : struct
        where TOut : struct
    {
        if (!TryConvert<TIn, TOut>(value, out var result))
        {
            throw new ArgumentException($"Unable to map {value} to {typeof(TOut)}");
        }

        return result;
    }

    public bool TryConvert<TIn, TOut>(TIn value, out TOut result)
        where TIn : struct
        where TOut : struct
    {
        result = default;

        // A mapper registered for the exact direction wins; otherwise a mapper for the reverse
        // direction is tried through TryConvertBack, and with neither registered the method
        // returns false with result left at default.
        if (_container.Kernel.HasComponent(typeof(IEnumMapper<TIn, TOut>)))
        {
            return _container.Resolve<IEnumMapper<TIn, TOut>>()
                             .TryConvert(value, out result);
        }

        return _container.Kernel.HasComponent(typeof(IEnumMapper<TOut, TIn>)) 
               && _container.Resolve<IEnumMapper<TOut, TIn>>()
                            .TryConvertBack(value, out result);
    }
}
