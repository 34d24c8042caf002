/*
 * Walks an object graph by reflection and collects the reporting items for properties marked with
 * attribute T. Each public property of a non-enumerable object is checked unless it has
 * OmitDataCollectionDrillAttribute. A marked property becomes an item through CreateReportingItem
 * and is not searched further. An enumerable value has each element searched, and other class or
 * interface values are searched recursively. Null items are dropped from the result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using PRIRONOR.Certificates.Common.Models.Reporting;
using IReportable = NorreRo.Core.Reporting.IReportable;
using ReportingItemDefinition = NorreRo.Core.Reporting.ReportingItemDefinition;

namespace NorreRo.Core.Common
{
    public static partial class DataCollector
    {
        public static IEnumerable<TK> FindAllElementsWithAttribute<T, TK>(object toBeInvestigated)
            where T : Attribute, IReportable
            where TK : ReportingItemDefinition
        {
            if (toBeInvestigated == null)
                return Enumerable.Empty<TK>();

            List<TK> items = new List<TK>();
            // A collection passed at the top level is walked element by element instead of through
            // its properties.
            if (toBeInvestigated is IEnumerable)
            {
                items.AddRange(ExtractFromProperty<T, TK>(toBeInvestigated));
            }
            else
            {
                var properties = toBeInvestigated.GetType().GetProperties();
                foreach (PropertyInfo property in properties)
                {
                    // Marked properties are skipped entirely, with neither their own attribute nor
                    // their value examined.
                    if (Attribute.IsDefined(property, typeof(OmitDataCollectionDrillAttribute)))
                        continue;
                    items.AddRange(DecomposeObject<T, TK>(property, toBeInvestigated));
                }
            }
            // Filtering is deferred, so it runs when the caller enumerates the result.
            return items.Where(x => x != null);
        }

        private static IEnumerable<TK> DecomposeObject<T, TK>(PropertyInfo property, object propertyContainer) where T : Attribute, IReportable where TK : ReportingItemDefinition
        {
            if (propertyContainer == null)
                return Enumerable.Empty<TK>();

            object propertyValue = GetPropertyValue(property, propertyContainer);

            List<TK> items = new List<TK>();
            Type propertyType = property.PropertyType;
            // The attribute check comes before the value checks, so a marked collection or object
            // gives one item and is not opened.
            if (Attribute.IsDefined(property, typeof(T)))
            {
                items.Add(CreateReportingItem<T, TK>(property, propertyContainer));
            }
            else if (propertyValue is IEnumerable)
            {
                items.AddRange(ExtractFromProperty<T, TK>(propertyValue));
            }
            else if (propertyType.IsClass || propertyType.IsInterface)
            {
                items.AddRange(FindAllElementsWithAttribute<T, TK>(propertyValue));
            }

            return items;
        }

        private static IEnumerable<TK> ExtractFromProperty<T, TK>(object enumerableObject) where T : Attribute, IReportable where TK : ReportingItemDefinition
        {
            if (!(enumerableObject is IEnumerable))
                return Enumerable.Empty<TK>();

            List<TK> items = new List<TK>();
            foreach (object item in enumerableObject as IEnumerable)
            {
                items.AddRange(FindAllElementsWithAttribute<T, TK>(item));
            }
            return items;
        }

        private static object GetPropertyValue(PropertyInfo property, object propertyContainer)
        {
            if (propertyContainer == null)
                return null;

            try
            {
                return property.GetValue(propertyContainer, null);
            }
            catch (TargetInvocationException ex)
            {
                // A getter that throws NullReferenceException counts as a null value; any other
                // exception thrown by a getter is rethrown unwrapped.
                if (ex.InnerException is NullReferenceException)
                {
                    return null;
                }
                throw ex.InnerException;
            }
        }

        /// <summary>
        /// True for an enum and for a nullable enum, whose underlying type is checked.
        /// </summary>
        private static bool IsEnum(Type type)
        {
            if (type.IsEnum) return true;
            Type underlying = Nullable.GetUnderlyingType(type);
            return underlying != null && underlying.IsEnum;
        }
    }
}
