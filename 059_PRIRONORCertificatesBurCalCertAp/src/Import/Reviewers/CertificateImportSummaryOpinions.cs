/*
 * Defines the six opinions the import reviewers can raise. Each is a CertImportSummaryOpinion with
 * a fixed number from 1 to 6, High severity and a fixed message, so callers can tell them apart by
 * type or number.
 */
using PRIRONOR.Certificates.DDD.Core.Opinions;
using PRIRONOR.Certificates.Shared.Services.CertificateImport;

namespace PRIRONOR.Certificates.BurCalCert.Application.Import.Reviewers
{
      /// <summary>
      /// Raised by the data availability reviewer when the summary has no certificate data.
      /// </summary>
      public class CertificateDataMissingOpinion : CertImportSummaryOpinion
      {
             public CertificateDataMissingOpinion()
                 : base(1, OpinionSeverity.High, "Certificate data is missing")
             {
             }
      }

      /// <summary>
      /// Raised by the customer reviewer on a customer mismatch or a failed customer lookup.
      /// </summary>
      public class CertificateCustomerDoesNotMatchOpinion : CertImportSummaryOpinion
      {
             public CertificateCustomerDoesNotMatchOpinion()
                : base(2, OpinionSeverity.High, "Certificate customer id does not match")
             {
             }
      }

      /// <summary>
      /// Raised when the stored certificate's device volume differs from the volume built from the
      /// summary's model name.
      /// </summary>
      public class CertificateBuretteVolumeDoesNotMatchOpinion : CertImportSummaryOpinion
      {
             public CertificateBuretteVolumeDoesNotMatchOpinion()
                     : base(3, OpinionSeverity.High, "Burette volume does not match")
             {
             }
      }

      /// <summary>
      /// Raised when device serial numbers differ in count, value or order, or when the device read
      /// fails.
      /// </summary>
      public class CertificateSecondaryDevicesDoNotMatchOpinion : CertImportSummaryOpinion
      {
             public CertificateSecondaryDevicesDoNotMatchOpinion()
                  : base(4, OpinionSeverity.High, "Certificate secondary devices do not match")
             {
             }
      }

      /// <summary>
      /// Raised by the status reviewer when the summary is not marked finished.
      /// </summary>
      public class CertificateStatusIsNotFinishedOpinion : CertImportSummaryOpinion
      {
             public CertificateStatusIsNotFinishedOpinion()
                : base(5, OpinionSeverity.High, "Certificate is not finished")
             {
             }
      }

      /// <summary>
      /// Raised when the reference burette is absent or its id is not positive.
      /// </summary>
      public class CertificateReferenceBuretteIsMissingOpinion : CertImportSummaryOpinion
      {
             public CertificateReferenceBuretteIsMissingOpinion()
                : base(6, OpinionSeverity.High, "Reference burette is missing in certificate data")
             {
             }
      }
}
