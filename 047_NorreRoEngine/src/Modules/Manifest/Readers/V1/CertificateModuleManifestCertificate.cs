namespace NorreRo.Engine.Modules.Manifest.Readers.V1
{
    using System;
    using System.Xml.Serialization;

    /// <summary>
    /// One certificate of a V1 manifest (see CertificateModuleManifest.xsd).
    /// </summary>
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://mt.com/em/mcp/modulemanifest/V1")]
    public class CertificateModuleManifestCertificate
    {
        public string Code { get; set; }

        [XmlArrayItem("Device", IsNullable = false)]
        public CertificateModuleManifestCertificateDevice[] Devices { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://mt.com/em/mcp/modulemanifest/V1")]
    public class CertificateModuleManifestCertificateDevice
    {
        public string Type { get; set; }

        [XmlArrayItem("Model", IsNullable = false)]
        public CertificateModuleManifestCertificateDeviceModel[] Models { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://mt.com/em/mcp/modulemanifest/V1")]
    public class CertificateModuleManifestCertificateDeviceModel
    {
        [XmlAttribute]
        public string name { get; set; }
    }
}
