/*
 * Root of the certificates XML document: XmlSerializer maps each unqualified certificate element
 * to one CertificateItem in Items.
 */
using System;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace NorreRo.Core
{
    [Serializable]
    [XmlType(AnonymousType = true)]
    [XmlRoot("certificates", Namespace = "", IsNullable = false)]
    public class Certificates
    {
        [XmlElement("certificate", Form = XmlSchemaForm.Unqualified)]
        public CertificateItem[] Items { get; set; }
    }
}
