/*
 * Pairs a decimal value with any number of formatted display variants of it.
 */
using System;
using System.Collections.ObjectModel;
using System.Xml.Serialization;

namespace PRIRONOR.Certificates.EP.Storage.Models.Common
{
    /// <summary>
    /// XmlInclude lets XmlSerializer write and read an Indication wherever a DecimalDisplay is
    /// declared.
    /// </summary>
    [XmlInclude(typeof(Indication))]
    [Serializable]
    public class DecimalDisplay
    {
        public decimal Value { get; set; }

        /// <summary>
        /// Starts as an empty collection, so callers can add to it without a null check.
        /// </summary>
        public Collection<DisplayValueInfo> Display { get; set; } = new();
    }
}
