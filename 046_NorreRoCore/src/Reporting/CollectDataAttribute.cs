namespace NorreRo.Core.Reporting
{
    using System;

    /// <summary>
    ///     Collects information of a given property, to be later stored into the database.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class CollectDataAttribute : Attribute, IReportable
    {
        #region Constructors and Destructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="CollectDataAttribute" /> class.
        /// </summary>
        /// <param name="fieldCode">This is constant field code at CollectDataConfig</param>
        /// <param name="fieldName">Name of the represent field</param>
        public CollectDataAttribute(string fieldCode, string fieldName)
            : this(null, null, null, null, fieldCode, fieldName)
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="CollectDataAttribute" /> class.
        /// </summary>
        /// <param name="areaCode">This is the constant area code at <see cref="Reporting.Definitions.AreaDefinitions"></see> </param>
        /// <param name="areaName">Area name that represents this</param>
        /// <param name="fieldCode">This is constant field code at CollectDataConfig</param>
        /// <param name="fieldName">Name of the represent field</param>
        public CollectDataAttribute(string areaCode, string areaName, string fieldCode, string fieldName)
            : this(areaCode, areaName, null, null, fieldCode, fieldName)
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="CollectDataAttribute" /> class.
        /// </summary>
        /// <param name="areaCode">This is the constant area code at <see cref="Reporting.Definitions.AreaDefinitions"></see> </param>
        /// <param name="areaName">Area name that represents this</param>
        /// <param name="groupCode">This is the constant group code at <see cref="Reporting.Definitions.GroupDefinitions"></see></param>
        /// <param name="groupName">Group name that represents this</param>
        /// <param name="fieldCode">This is constant field code at CollectDataConfig</param>
        /// <param name="fieldName">Name of the represent field</param>
        public CollectDataAttribute(string areaCode, string areaName, string groupCode, string groupName,
            string fieldCode, string fieldName)
        {
            // Codes and names are stored as given, null included; nothing is checked here. A
            // missing or blank field code or field name only fails later, when
            // ToReportingItemDefinition builds the item.
            AreaCode = areaCode;
            AreaName = areaName;
            // The group counts only when both its code and its name are non-blank. If either is
            // null or whitespace, the item gets no group and no exception is raised.
            GroupCode = groupCode;
            GroupName = groupName;
            FieldCode = fieldCode;
            FieldName = fieldName;
        }

        #endregion

        #region Properties

        /// <summary>
        ///     Gets or sets the area code.
        /// </summary>
        /// <value>
        ///     The area code.
        /// </value>
        public string AreaCode { get; set; }

        /// <summary>
        ///     Gets or sets the name of the area.
        /// </summary>
        /// <value>
        ///     The name of the area.
        /// </value>
        public string AreaName { get; set; }

        /// <summary>
        ///     Gets or sets the group code.
        /// </summary>
        /// <value>
        ///     The group code.
        /// </value>
        public string GroupCode { get; set; }

        /// <summary>
        ///     Gets or sets the name of the group.
        /// </summary>
        /// <value>
        ///     The name of the group.
        /// </value>
        public string GroupName { get; set; }

        /// <summary>
        ///     Gets or sets the code of the field that will be reported.
        /// </summary>
        /// <value>
        ///     The code of the field.
        /// </value>
        public string FieldCode { get; set; }

        /// <summary>
        ///     Gets or sets the name of the field that will be reported.
        /// </summary>
        /// <value>
        ///     The name of the field.
        /// </value>
        public string FieldName { get; set; }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        ///     Whole object as <see cref="ReportingItemDefinition" />
        /// </summary>
        /// <param name="value">Value of the property</param>
        /// <returns>
        ///     Whole object as <see cref="ReportingItemDefinition" />
        /// </returns>
        public ReportingItemDefinition ToReportingItemDefinition(string value)
        {
            // Throws ArgumentException when FieldCode or FieldName is null or whitespace. A blank
            // area or group pair is dropped to null, so the shorter constructors, which pass null
            // for area and group, still produce a valid item with only a field. For example,
            // ("Cables", "Cables") gives an item with Area and Group null, ReportField Cables, and
            // the passed value.
            return ReportingItemDefinition.CreateReportingItemDefinition(
                AreaCode, AreaName, GroupCode, GroupName,
                FieldCode, FieldName, value);
        }

        #endregion
    }
}
