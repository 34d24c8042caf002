using System;

namespace NorreRo.CLV.Models
{
    /// <summary>
    /// The resource class the CLV enum descriptions are keyed in (LocalizedDescription and
    /// ExtraDescription name it). No translated texts ship with this part,
    /// so a description shows its key.
    /// </summary>
    internal class LanguageResources
    {
    }

    /// <summary>Links a device subtype to the device type it belongs to.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class ClassAttribute : Attribute
    {
        public ClassAttribute(DeviceType deviceType)
        {
            DeviceType = deviceType;
        }

        public DeviceType DeviceType { get; }
    }

    /// <summary>
    /// A further description of an option: its resource key and class, kept apart from the
    /// DescriptionAttribute so that its own lookup reads it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class ExtraDescriptionAttribute : Attribute
    {
        public ExtraDescriptionAttribute(string resourceKey, Type resourceType)
        {
            ResourceKey = resourceKey;
            ResourceType = resourceType;
        }

        public string ResourceKey { get; }
        public Type ResourceType { get; }
    }

    /// <summary>The product type, subtype and code a product type code stands for.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class ProductSubTypeAttribute : Attribute
    {
        public ProductSubTypeAttribute(int productType, int subType, int code)
        {
            ProductType = productType;
            SubType = subType;
            Code = code;
        }

        public int ProductType { get; }
        public int SubType { get; }
        public int Code { get; }
    }

    /// <summary>A product's factor with the running index of its entry.</summary>
    public abstract class ProductFactorAttribute : Attribute
    {
        protected ProductFactorAttribute(double factor, int index)
        {
            Factor = factor;
            Index = index;
        }

        public double Factor { get; }
        public int Index { get; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class GasFactorKgAttribute : ProductFactorAttribute
    {
        public GasFactorKgAttribute(double factor, int index) : base(factor, index) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class VolumeFactorAttribute : ProductFactorAttribute
    {
        public VolumeFactorAttribute(double factor, int index) : base(factor, index) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class MassFactorAttribute : ProductFactorAttribute
    {
        public MassFactorAttribute(double factor, int index) : base(factor, index) { }
    }
}
