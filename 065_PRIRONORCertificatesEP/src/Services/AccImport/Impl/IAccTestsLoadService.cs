/*
 * Extracts the AccTests structure from a main XML file given by its path.
 */
using PRIRONOR.Certificates.EP.Services.AccImport.Impl.DataXml;

namespace PRIRONOR.Certificates.EP.Services.AccImport.Impl
{
    public interface IAccTestsLoadService
    {
        AccTests ExtractAccTests(string mainXmlPath);
    }
}
