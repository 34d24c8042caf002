namespace PRIRONOR.Certificates.TCC.Infrastructure.Persistence.Contexts.System.Extensions
{
    using NorreRo.Common.Domain.Titrators.Common.ValueObjects;
    using PRIRONOR.Certificates.TCC.Persistence.Models.Devices;
    using global::System;

    /// <summary>
    /// Extensions for system device mapping
    /// </summary>
    public static class SystemDataModelMapExtensions
    {
        /// <summary>
        /// Converts <see cref="ComponentType"/> to <see cref="ComponentTypeDataModel"/>.
        /// </summary>
        /// <param name="componentType">The component type.</param>
        /// <returns>The data model component type</returns>
        /// <exception cref="System.ArgumentException">Invalid component type: {componentType}</exception>
        public static ComponentTypeDataModel ToDataModel(this ComponentType componentType)
        {
            // Each domain type has a matching stored value; Buret is the stored name for
            // BuretteDrive.
            switch (componentType)
            {
                case ComponentType.BuretteDrive:
                    return ComponentTypeDataModel.Buret;
                case ComponentType.DSens:
                    return ComponentTypeDataModel.DSens;
                case ComponentType.CoulometerBoard:
                    return ComponentTypeDataModel.CoulometerBoard;
                case ComponentType.Pc:
                    return ComponentTypeDataModel.Pc;
                case ComponentType.Unknown:
                    return ComponentTypeDataModel.Unknown;
                // The certified device (a certificate's EVA titrator) is stored as the titrator.
                case ComponentType.Eva:
                    return ComponentTypeDataModel.Titrator;
                // Reached only for values outside the declared members, such as an integer cast to
                // the enum.
                default:
                    throw new ArgumentException($"Invalid component type: {componentType}");
            }
        }

        /// <summary>
        /// Froms the data model.
        /// </summary>
        /// <param name="componentTypeDataModel">The component type data model.</param>
        /// <returns>The component type</returns>
        /// <exception cref="System.ArgumentException"></exception>
        public static ComponentType FromDataModel(this ComponentTypeDataModel componentTypeDataModel)
        {
            // Exact inverse of ToDataModel, so a type written and read back returns unchanged.
            switch (componentTypeDataModel)
            {
                case ComponentTypeDataModel.Buret:
                    return ComponentType.BuretteDrive;
                case ComponentTypeDataModel.DSens:
                    return ComponentType.DSens;
                case ComponentTypeDataModel.CoulometerBoard:
                    return ComponentType.CoulometerBoard;
                case ComponentTypeDataModel.Pc:
                    return ComponentType.Pc;
                case ComponentTypeDataModel.Unknown:
                    return ComponentType.Unknown;
                // Reached only for stored values outside the declared members, such as an
                // unexpected integer in saved data.
                default:
                    throw new ArgumentException($"Invalid component type: {componentTypeDataModel}");
            }
        }
    }
}
