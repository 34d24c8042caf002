/*
 * Turns an import opinion about an ACC certificate into an OpinionMessage for the screen. The
 * opinion's runtime type picks one ImportAccTranslations property, which is wrapped as a
 * changeable string bound to that translation object. The opinion's own severity is carried over
 * unchanged.
 */
using System;
using NorreRo.CommonUi.ScreenElements.ImportCertificate.Mappers;
using NorreRo.CommonUi.Services;
using PRIRONOR.Certificates.DDD.Core.Opinions;
using PRIRONOR.Certificates.EP.Opinions.AccImport;
using PRIRONOR.WPF.MVVM;

namespace NorreRo.EP.Screens.ImportAcc
{
   /// <summary>
   /// Implements two interfaces with the same simple name; the second is fully qualified to tell it
   /// apart from the unqualified one.
   /// </summary>
   public class ImportCertificateOpinionMapper : ICertificateOpinionMapper, NorreRo.CommonUi.ScreenElements.ImportCertificate.Mappers.ICertificateOpinionMapper
   {
      private readonly ImportAccTranslations _translation;

      public ImportCertificateOpinionMapper(ImportAccTranslations translation)
      {
         _translation = translation;
      }

      public OpinionMessage MapOpinionAboutCertificate(Opinion opinion)
      {
         IChangeableString text;
         switch (opinion)
         {
            case CertificateDataMissingOpinion _:
               text = ChangeableString.Create(_translation, x => x.CertificateDataMissing);
               break;
            case IncorrectDataOpinion _:
               text = ChangeableString.Create(_translation, x => x.IncorrectData);
               break;
            case InvalidWeightSetsOpinion _:
               text = ChangeableString.Create(_translation, x => x.InvalidWeightSets);
               break;
            case NoValidTestsOpinion _:
               text = ChangeableString.Create(_translation, x => x.NoValidTests);
               break;
            // A null opinion matches no type pattern and lands here, as does any unlisted opinion
            // type, so each new opinion type needs its own case.
            default:
               throw new NotSupportedException();
         }

         return new OpinionMessage(text, opinion.Severity);
      }
   }
}
