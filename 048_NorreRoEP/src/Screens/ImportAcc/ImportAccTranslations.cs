/*
 * Supplies the user-visible texts of the ACC import step. Init assigns English defaults through
 * the property setters. Every property reads through the base Get and writes through the base Set,
 * so callers such as ImportCertificateOpinionMapper pick a text by naming its property.
 */
using PRIRONOR.Translations;

namespace NorreRo.EP.Screens.ImportAcc
{
   [Translation("Ep", "ImportAcc")]
   public class ImportAccTranslations : Translation
   {
      protected override void Init()
      {
         StepHeader = "Import from ACC";
         AccCertificates = "ACC certificates for this device";
         IncompleteCertificateSelected = "The selected ACC certificate is not complete. The remainder of the certificate will be imported when you resume this certificate if the selected certificate is complete at that time.";

         // The next four texts are returned by ImportCertificateOpinionMapper, one for each import
         // opinion type. ErrorInfo is a general failure message.
         CertificateDataMissing = "Could not find certificate data file";
         IncorrectData = "Could not map certificate data";
         InvalidWeightSets = "Invalid weight sets or cmv setup used";
         NoValidTests = "Could not find any valid tests";
         ErrorInfo = "An error occurred during certificate import operation";
      }

      /// <summary>
      /// Every property below follows this pattern: there is no backing field in this class, and
      /// storage is left to the base class.
      /// </summary>
      public string StepHeader
      {
         get => Get();
         set => Set(value);
      }

      public string AccCertificates
      {
         get => Get();
         set => Set(value);
      }

      public string IncompleteCertificateSelected
      {
         get => Get();
         set => Set(value);
      }

      public string CertificateDataMissing
      {
         get => Get();
         set => Set(value);
      }

      public string IncorrectData
      {
         get => Get();
         set => Set(value);
      }

      public string InvalidWeightSets
      {
         get => Get();
         set => Set(value);
      }

      public string NoValidTests
      {
         get => Get();
         set => Set(value);
      }

      public string ErrorInfo
      {
         get => Get();
         set => Set(value);
      }
   }
}
