namespace NorreRo.Core.Attributes
{
    using System;

    /// <summary>
    ///     Marks a property that a certificate's import and export carry, at its position (Order).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class MiraCalImportExportAttribute : Attribute
    {
        public int Order { get; set; }

        /// <summary>
        /// Whether the property is carried into the data that is validated, and into the
        /// serialized certificate.
        /// </summary>
        public bool ExportForValidation { get; set; }

        public bool ExportForSerialization { get; set; }
    }
}
