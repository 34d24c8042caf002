namespace PRIRONOR.Certificates.Common.Models.Reporting
{
    using System;

    /// <summary>
    ///     Marks a model property whose value is collected into the report elements stored with
    ///     the certificate: its area, group and field codes with their names.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class CollectDataAttribute : Attribute
    {
        public CollectDataAttribute(string areaCode, string areaName, string fieldCode, string fieldName)
            : this(areaCode, areaName, null, null, fieldCode, fieldName)
        {
        }

        public CollectDataAttribute(string areaCode, string areaName, string groupCode, string groupName,
            string fieldCode, string fieldName)
        {
            AreaCode = areaCode;
            AreaName = areaName;
            GroupCode = groupCode;
            GroupName = groupName;
            FieldCode = fieldCode;
            FieldName = fieldName;
        }

        public string AreaCode { get; set; }

        public string AreaName { get; set; }

        public string GroupCode { get; set; }

        public string GroupName { get; set; }

        public string FieldCode { get; set; }

        public string FieldName { get; set; }
    }
}
