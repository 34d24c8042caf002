using System;
using System.Linq.Expressions;
using AutoMapper;
using AutoMapper.Internal;

namespace PRIRONOR.Certificates.AWICC.Application.Extensions;

/// <summary>
/// AutoMapper Extensions.
/// </summary>
public static class AutoMapperExtensions
{
    /// <summary>
    /// Maps a record member property to constructor parameter.
    /// </summary>
    /// <typeparam name="TSource">The type of the source.</typeparam>
    /// <typeparam name="TDestination">The type of the destination.</typeparam>
    /// <typeparam name="TMember">The type of the member.</typeparam>
    /// <param name="mappingExpression">The mapping expression.</param>
    /// <param name="destinationMember">The destination member.</param>
    /// <param name="sourceMember">The source member.</param>
    public static IMappingExpression<TSource, TDestination> MapRecordMember<TSource, TDestination, TMember>(
        this IMappingExpression<TSource, TDestination> mappingExpression,
        Expression<Func<TDestination, TMember>> destinationMember,
        Expression<Func<TSource, TMember>> sourceMember)
    {
        // Only the mapping expression is checked; the member expressions are used as passed.
        if (mappingExpression == null)
        {
            throw new ArgumentNullException(nameof(mappingExpression));
        }

        // The destination property name doubles as the constructor parameter name, so both must
        // match by name for records.
        string destinationPropertyName = ReflectionHelper.FindProperty(destinationMember).Name;

        // Maps the member both as a property and as a constructor argument, so records built
        // through their constructor get the source value either way.
        return mappingExpression
            .ForMember(destinationMember, opt => opt.MapFrom(sourceMember))
            .ForCtorParam(destinationPropertyName, opt => { opt.MapFrom(sourceMember); });
    }
}
