using System;
using System.Globalization;
using System.Reflection;
using NorreRo.Core.Reporting;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.Core.Common
{
    public static partial class DataCollector
    {
        /// <summary>
        /// The item that the property's T attribute makes of the property's value: an enum by its
        /// string value, anything else in the invariant culture, null as null.
        /// </summary>
        private static TK CreateReportingItem<T, TK>(PropertyInfo property, object propertyContainer)
            where T : Attribute, IReportable where TK : ReportingItemDefinition
        {
            var attribute = (T)Attribute.GetCustomAttribute(property, typeof(T));
            var value = GetPropertyValue(property, propertyContainer);

            string text;
            if (value == null)
                text = null;
            else if (IsEnum(property.PropertyType))
                text = ((Enum)value).GetStringValue();
            else
                text = Convert.ToString(value, CultureInfo.InvariantCulture);

            return attribute.ToReportingItemDefinition(text) as TK;
        }
    }
}
