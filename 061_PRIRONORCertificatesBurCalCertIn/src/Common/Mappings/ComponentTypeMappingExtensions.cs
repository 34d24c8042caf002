/*
 * Converts between the domain enum ComponentType and its persistence twin ComponentTypeDataModel.
 * Each direction has one case per member, so for Titrator, BuretteDrive, Certificate and
 * ProductInformation the two methods are exact inverses. Any other value, such as an undefined
 * integer cast to either enum, throws ArgumentException with the value in the message. A member
 * added to either enum needs a case in both methods; otherwise converting it fails at runtime, not
 * at compile time.
 */
using System;
using NorreRo.Common.Domain.Titrators.Common.ValueObjects;
using PRIRONOR.Certificates.BurCalCert.Persistence.Storage;

namespace PRIRONOR.Certificates.BurCalCert.Infrastructure.Common.Mappings
{
    public static class ComponentTypeMappingExtensions
    {
        public static ComponentTypeDataModel ToDataModel(this ComponentType componentType)
        {
            switch (componentType)
            {
                case ComponentType.Titrator:
                    return ComponentTypeDataModel.Titrator;

                case ComponentType.BuretteDrive:
                    return ComponentTypeDataModel.BuretteDrive;

                case ComponentType.Certificate:
                    return ComponentTypeDataModel.Certificate;

                case ComponentType.ProductInformation:
                    return ComponentTypeDataModel.ProductInformation;

                default:
                    // Reached by values outside the four handled members, e.g. (ComponentType)99
                    // gives "Invalid component type: 99".
                    throw new ArgumentException($"Invalid component type: {componentType}");
            }
        }

        public static ComponentType FromDataModel(this ComponentTypeDataModel componentTypeDataModel)
        {
            switch (componentTypeDataModel)
            {
                case ComponentTypeDataModel.Titrator:
                    return ComponentType.Titrator;

                case ComponentTypeDataModel.BuretteDrive:
                    return ComponentType.BuretteDrive;

                case ComponentTypeDataModel.Certificate:
                    return ComponentType.Certificate;

                case ComponentTypeDataModel.ProductInformation:
                    return ComponentType.ProductInformation;

                default:
                    throw new ArgumentException($"Invalid component type: {componentTypeDataModel}");
            }
        }
    }
}
