/*
 * Internal check of one imported test against the AccTests structure for a certificate stage,
 * returning true or false.
 */
using PRIRONOR.Certificates.EP.Services.AccImport.Impl.DataXml;
using PRIRONOR.Certificates.Shared.Enums;

namespace PRIRONOR.Certificates.EP.Services.AccImport.Impl.Validation
{
    internal interface IAccTestImportValidator<TTest>
    {
        bool Validate(TTest importedTest,  AccTests accTestsStructure, CertificateStage stage);
    }
}
