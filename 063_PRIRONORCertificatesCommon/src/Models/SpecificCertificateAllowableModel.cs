/*
 * Decides whether a device model name is allowed by a setting whose ModelName may carry a leading
 * or trailing asterisk as a wildcard.
 */
namespace PRIRONOR.Certificates.Common.Models
{
    using System;
    using System.Xml.Serialization;
    using System.Diagnostics;

    [Serializable]
    [XmlType("specificCertificateAllowableModel")]
    [XmlRoot("specificCertificateAllowableModel", Namespace = "", IsNullable = false)]
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class SpecificCertificateAllowableModel : Setting
    {
        [XmlIgnore]
        private string DebuggerDisplay => ModelName ?? "";

        [XmlAttribute]
        public string ModelName { get; set; }

        /// <summary>
        /// A blank ModelName accepts every name. "AB*" matches "AB12" by prefix and "*12" matches
        /// it by suffix, both case-sensitive. Every asterisk is removed before comparing, and the
        /// trailing check runs first, so "*AB*" becomes a prefix test for "AB". Without an
        /// asterisk, the names must match exactly, ignoring case.
        /// </summary>
        public bool IsModelNameMatch(string modelName)
        {
            if (string.IsNullOrWhiteSpace(ModelName))
            {
                return true;
            }

            if (ModelName.EndsWith("*"))
            {
                return modelName.StartsWith(ModelName.Replace("*", ""));
            }

            if (ModelName.StartsWith("*"))
            {
                return modelName.EndsWith(ModelName.Replace("*", ""));
            }

            return ModelName.Equals(modelName, StringComparison.InvariantCultureIgnoreCase);
        }
    }
}
