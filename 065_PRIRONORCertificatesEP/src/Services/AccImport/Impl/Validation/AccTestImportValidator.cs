/*
 * Holds the import rule shared by test kinds: a test passes only when the certificate is neither a
 * substitution nor a changeover, and null arguments throw. Overrides call it first and then add
 * their own rules.
 */
using System;

namespace PRIRONOR.Certificates.EP.Services.AccImport.Impl.Validation
{
    internal class AccTestImportValidator<TTest> : IAccTestImportValidator<TTest>
    {
        public virtual bool Validate(TTest importedTest, DataXml.AccTests accTestsStructure,
            Shared.Enums.CertificateStage stage)
        {
            if (importedTest == null)
            {
                throw new ArgumentNullException(nameof(importedTest));
            }

            if (accTestsStructure == null)
            {
                throw new ArgumentNullException(nameof(accTestsStructure));
            }

            return !accTestsStructure.Substitution && !accTestsStructure.Changeover;
        }
    }
}
