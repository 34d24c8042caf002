/*
 * Turns each weight-set opinion into an OpinionMessage for display. It checks the opinion's
 * runtime type, and each supported type selects one text from WeightSetOpinionTranslations through
 * ChangeableString.Create. The opinion's severity is carried over unchanged. Any other opinion
 * type is rejected with an exception.
 */
using PRIRONOR.Certificates.DDD.Core.Opinions;
using PRIRONOR.Certificates.EP.Opinions.WeightSets;
using PRIRONOR.Translations;
using System;
using System.Globalization;
using NorreRo.CommonUi.Screens.SelectWeightSets.ViewModel;
using NorreRo.CommonUi.Services;
using PRIRONOR.WPF.MVVM;

namespace NorreRo.EP.Screens.WeightSet
{
    public class EpWeightSetOpinionMapper : IOpinionMapper
    {
        private readonly WeightSetOpinionTranslations _translation;

        public EpWeightSetOpinionMapper(WeightSetOpinionTranslations translation)
        {
            _translation = translation;
        }

        /// <summary>
        /// The message is built from a selector over the translation object, not from a fixed
        /// string, so the text is read from _translation whenever the selector runs.
        /// </summary>
        public OpinionMessage MapOpinion(Opinion opinion)
        {
            IChangeableString message;
            
            // Cases are tested from top to bottom and the first type match wins. A subtype listed
            // after its base type would therefore never be reached.
            switch (opinion)
            {
                case CalibrationDateNearOpinion _:
                    message = ChangeableString.Create(_translation, x => x.CalibrationDueDate);
                    break;
                case MixedWeightSystemOpinion _:
                    message = ChangeableString.Create(_translation, x => x.MixedWeightSystem);
                    break;
                case MixedWeightStandardsOpinion _:
                    message = ChangeableString.Create(_translation, x => x.MixedWeightStandards);
                    break;
                case MostAccurateDevicesOpinion _:
                    message = ChangeableString.Create(_translation, x => x.MostAccurateDevices);
                    break;
                // Only this case uses data from the opinion itself. With the default format and
                // DaysPastCalibration of 5, it reads "Test equipment is 5 days overdue", formatted
                // with the current culture.
                case OutOfCalibrationDateOpinion outOfCalibrationDateOpinion:
                    message = ChangeableString.Create(_translation, x => string.Format(CultureInfo.CurrentCulture, x.OverdueFormat, outOfCalibrationDateOpinion.DaysPastCalibration));
                    break;
                case EmptyWeightSetOpinion _:
                    message = ChangeableString.Create(_translation, x => x.EmptyWeightSet);
                    break;
                case DeviceWeightSystemOpinion _:
                    message = ChangeableString.Create(_translation, x => x.DeviceWeightSystem);
                    break;
                case AccurateDevicesOpinion _:
                    message = ChangeableString.Create(_translation, x => x.AccurateDevices);
                    break;
                case OimlWeightBascketsDisallowedOpinion _:
                    message = ChangeableString.Create(_translation, x => x.OimlWeightBasketsDisallowed);
                    break;
                case ImportedWeightSetOpinion _:
                    message = ChangeableString.Create(_translation, x => x.ImportedWeightSet);
                    break;
                case NistfWeithSetsDisallowedOpinion _:
                    message = ChangeableString.Create(_translation, x => x.NistfWeightSetsDisallowed);
                    break;
                case FRNationalWeightOpinion _:
                    message = ChangeableString.Create(_translation, x => string.Format(CultureInfo.CurrentCulture, x.FRNationalWeightNotAllowed));
                    break;
                // Type patterns never match null, so a null opinion lands here too and throws
                // NotSupportedException instead of NullReferenceException.
                default:
                    throw new NotSupportedException();
            }
            // Severity comes straight from the opinion, so the mapper decides only the wording,
            // never how serious the message is.
            return new OpinionMessage(message, opinion.Severity);
        }
    }
}
