/*
 * Pairs a value of any type with a property name, both set by the constructor and mutable
 * afterwards.
 */
namespace PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValidationMessages
{
    public class ValidationErrorAttribute<T>
    {
        public ValidationErrorAttribute(T value, string propertyName)
        {
            Value = value;
            PropertyName = propertyName;
        }

        public T Value { get; set; }

        public string PropertyName { get; set; }
    }
}
