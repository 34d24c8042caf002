namespace PRIRONOR.Certificates.EP.Services.AccImport.Impl.DataXml
{
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    public enum CertPhase
    {
        
        AsFound,
        
        AsLeft,
    }
}
