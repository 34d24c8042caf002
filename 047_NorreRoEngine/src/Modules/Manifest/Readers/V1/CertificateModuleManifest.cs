namespace NorreRo.Engine.Modules.Manifest.Readers.V1
{
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Xml.Serialization;

    [Serializable]
    [GeneratedCode("xsd", "4.6.1055.0")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "http://mt.com/em/mcp/modulemanifest/V1")]
    [XmlRoot(Namespace = "http://mt.com/em/mcp/modulemanifest/V1", IsNullable = false)]
    public class CertificateModuleManifest
    {
        private CertificateModuleManifestCertificate[] certificatesField;
        private string entryAssemblyNameField;
        private string moduleNameField;

        [XmlArrayItem("Certificate", IsNullable = false)]
        public CertificateModuleManifestCertificate[] Certificates
        {
            get { return certificatesField; }
            set { certificatesField = value; }
        }

        public string EntryAssemblyName
        {
            get { return entryAssemblyNameField; }
            set { entryAssemblyNameField = value; }
        }

        [XmlAttribute("moduleName")]
        public string ModuleName
        {
            get { return moduleNameField; }
            set { moduleNameField = value; }
        }
    }
}
