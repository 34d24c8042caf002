/*
 * Turns each domain opinion raised about a weight set into a display message with the opinion's
 * severity. MapOpinion uses the opinion's runtime type to pick a text from
 * WeightSetOpinionTranslations. Opinion types it does not list fall back to the opinion's own
 * debug message. The translations object is given once at construction and shared by every
 * mapping.
 */
using System.Globalization;
using NorreRo.CommonUi.Screens.SelectWeightSets.ViewModel;
using NorreRo.CommonUi.Services;
using PRIRONOR.Certificates.BTR.Domain.Context.Tests.WeightSets.Opinions.WeightSets;
using PRIRONOR.Certificates.DDD.Core.Opinions;
using PRIRONOR.WPF.MVVM;

namespace NorreRo.BTR.Screens.WeightSet
{
    public class BtrWeightSetOpinionMapper : IOpinionMapper
    {
        private readonly WeightSetOpinionTranslations _translation;

        public BtrWeightSetOpinionMapper(WeightSetOpinionTranslations translation)
        {
            _translation = translation;
        }

        /// <summary>
        /// A type pattern switch takes the first case that matches. Each known case passes a
        /// selector over the translation object, not a fixed string, so the text is read through
        /// ChangeableString.
        /// </summary>
        public OpinionMessage MapOpinion(Opinion opinion)
        {
            IChangeableString message;
            switch (opinion)
            {
                case AccurateDevicesOpinion _:
                    message = ChangeableString.Create(_translation, x => x.AccurateDevices);
                    break;
                case CalibrationDateNearOpinion _:
                    message = ChangeableString.Create(_translation, x => x.CalibrationDueDate);
                    break;
                case DeviceWeightSystemOpinion _:
                    message = ChangeableString.Create(_translation, x => x.DeviceWeightSystem);
                    break;
                case EmptyWeightSetOpinion _:
                    message = ChangeableString.Create(_translation, x => x.EmptyWeightSet);
                    break;
                case FnwDisallowedOpinion _:
                    message = ChangeableString.Create(_translation, x => x.FnwDisallowed);
                    break;
                case MixedWeightStandardsOpinion _:
                    message = ChangeableString.Create(_translation, x => x.MixedWeightStandards);
                    break;
                case MixedWeightSystemOpinion _:
                    message = ChangeableString.Create(_translation, x => x.MixedWeightSystem);
                    break;
                case MostAccurateDevicesOpinion _:
                    message = ChangeableString.Create(_translation, x => x.MostAccurateDevices);
                    break;
                // Only this case needs data from the opinion. For example, DaysPastCalibration 5
                // turns OverdueFormat into "Test equipment is 5 days overdue", formatted with the
                // current culture.
                case OutOfCalibrationDateOpinion overdueOpinion:
                    message = ChangeableString.Create(_translation,
                        x => string.Format(CultureInfo.CurrentCulture, x.OverdueFormat, overdueOpinion.DaysPastCalibration));
                    break;
                // This covers any opinion type not listed above. Its DebugMessage is wrapped as a
                // plain string, so it is not translated.
                default:
                    message = ChangeableString.Create(opinion.DebugMessage);
                    break;
            }

            // The severity is copied from the opinion whichever message branch was taken.
            return new OpinionMessage(message, opinion.Severity);
        }
    }
}
