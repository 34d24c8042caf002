/*
 * Declares a text description lookup for an enum value, with TEnum contravariant.
 */
namespace PRIRONOR.ValueMap.EnumConverting
{
    public interface IEnumDescriptionReader<in TEnum> where TEnum : struct
    {
        string GetDescription(TEnum value);
    }
}
