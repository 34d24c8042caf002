namespace NorreRo.Core.Reporting
{
    using System;
    using System.Diagnostics;

    using PRIRONOR.Certificates.Common.ArmService;

    /// <summary>
    ///     Area, Group, Reportable field and its value. This is being used for the reporting purpose.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("Area = {Area.Name}, Group = {Group.Name}, Field = {ReportField.Name}, Value = {Value}")]
    public class ReportingItemDefinition
    {
        #region Constructors and Destructors

        /// <summary>
        ///     Prevents a default instance of the <see cref="ReportingItemDefinition" /> class from being created.
        /// </summary>
        private ReportingItemDefinition()
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="ReportingItemDefinition" /> class.
        /// </summary>
        /// <param name="area">The area.</param>
        /// <param name="group">The group.</param>
        /// <param name="reportField">The report field.</param>
        /// <param name="value">The value.</param>
        private ReportingItemDefinition(ReportingDefinition area, ReportingDefinition group,
            ReportingDefinition reportField, string value)
        {
            Group = group;
            Area = area;
            ReportField = reportField;
            Value = value;
        }

        #endregion

        #region Properties

        /// <summary>
        ///     Gets or sets the area.
        /// </summary>
        /// <value>
        ///     The area.
        /// </value>
        public ReportingDefinition Area { get; set; }

        /// <summary>
        ///     Gets or sets the group.
        /// </summary>
        /// <value>
        ///     The group.
        /// </value>
        public ReportingDefinition Group { get; set; }

        /// <summary>
        ///     Gets or sets the report field.
        /// </summary>
        /// <value>
        ///     The report field.
        /// </value>
        public ReportingDefinition ReportField { get; set; }

        /// <summary>
        ///     Gets or sets the value.
        /// </summary>
        /// <value>
        ///     The value.
        /// </value>
        public string Value { get; set; }

        #endregion

        #region Methods

        /// <summary>
        ///     Create new instance of <see cref="ReportingItemDefinition" /> class.
        /// </summary>
        /// <param name="areaCode">The area code.</param>
        /// <param name="areaName">Name of the area.</param>
        /// <param name="groupCode">The group code.</param>
        /// <param name="groupName">Name of the group.</param>
        /// <param name="fieldCode">The field code.</param>
        /// <param name="fieldName">Name of the field.</param>
        /// <param name="value">The value.</param>
        /// <returns>
        ///     Instance of <see cref="ReportingItemDefinition" />
        /// </returns>
        /// <exception cref="System.ArgumentException">
        ///     Field definition cannot be null nor empty - fieldCode
        ///     or
        ///     Field definition cannot be null nor empty - fieldName
        /// </exception>
        public static ReportingItemDefinition CreateReportingItemDefinition(string areaCode, string areaName,
            string groupCode, string groupName, string fieldCode, string fieldName, string value)
        {
            // Area and group come back null when either their code or their name is blank; this is
            // allowed. The field pair is different: it is checked separately below and throws,
            // because every item needs a field.
            var group = ReportingDefinition.CreateReportingDefinition(groupCode, groupName);
            var area = ReportingDefinition.CreateReportingDefinition(areaCode, areaName);

            if (string.IsNullOrWhiteSpace(fieldCode))
            {
                throw new ArgumentException("Field definition cannot be null nor empty", nameof(fieldCode));
            }

            if (string.IsNullOrWhiteSpace(fieldName))
            {
                throw new ArgumentException("Field definition cannot be null nor empty", nameof(fieldName));
            }

            // The checks above make sure this never returns null, so ReportField is always set on
            // items built through this factory.
            var reportingDefinition = ReportingDefinition.CreateReportingDefinition(fieldCode, fieldName);

            // Value is not checked and may be null or empty.
            return new ReportingItemDefinition(area, group, reportingDefinition, value);
        }

        /// <summary>
        ///     To the report element DTO.
        /// </summary>
        /// <param name="certificateId">certificate ID</param>
        /// <returns> instance of <see cref="ReportElementModel" /></returns>
        public virtual ReportElementModel ToReportElementDto(string certificateId)
        {
            // The null checks cover a missing area or group, and also an instance whose properties
            // were set to null afterwards through the public setters. A missing level becomes null
            // code and name in the model, not empty strings.
            return new ReportElementModel
            {
                AreaCode = Area == null ? null : Area.Code,
                AreaName = Area == null ? null : Area.Name,
                GroupCode = Group == null ? null : Group.Code,
                GroupName = Group == null ? null : Group.Name,
                FieldCode = ReportField == null ? null : ReportField.Code,
                FieldName = ReportField == null ? null : ReportField.Name,
                FieldValue = Value,
                FileName = certificateId
            };
        }

        /// <summary>
        ///     Updates the <see cref="Value" />
        /// </summary>
        /// <param name="newValue">The new value.</param>
        public void UpdateValue(string newValue)
        {
            // Only the value changes; the area, group and field definitions stay as they are.
            Value = newValue;
        }

        #endregion
    }
}
