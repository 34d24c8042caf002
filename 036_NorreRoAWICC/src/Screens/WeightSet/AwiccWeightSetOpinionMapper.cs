/*
 * Turns weight-set opinions into messages for the user by matching the concrete opinion type to a
 * translated text and a severity. A near calibration date is only a caution, and every other known
 * opinion requires action. Each text is given to ChangeableString.Create as a selector over the
 * injected translations object. An opinion type with no case here throws.
 */
using NorreRo.CommonUi.Screens.SelectWeightSets.ViewModel;
using NorreRo.CommonUi.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Opinions.WeightsetOpinions;
using PRIRONOR.Certificates.DDD.Core.Opinions;
using PRIRONOR.WPF.MVVM;
using System;
using System.Globalization;

namespace NorreRo.AWICC.Screens.WeightSet
{
    public class AwiccWeightSetOpinionMapper : IOpinionMapper
    {
        private readonly WeightSetOpinionTranslations _translation;

        public AwiccWeightSetOpinionMapper(WeightSetOpinionTranslations translation)
        {
            _translation = translation;
        }

        public OpinionMessage MapOpinion(Opinion opinion)
        {
            switch (opinion)
            {
                case CalibrationDateNearOpinion _:
                    return new OpinionMessage(ChangeableString.Create(_translation, x => x.CalibrationDueDate), OpinionSeverity.Caution);
                case MixedWeightSystemOpinion _:
                    return new OpinionMessage(ChangeableString.Create(_translation, x => x.MixedWeightSystem), OpinionSeverity.RequiresAction);
                // The overdue text is the translation's format filled in with the current culture.
                // For example, 12 days past calibration gives "Test equipment is 12 days overdue"
                // with the default English format.
                case OutOfCalibrationDateOpinion o:
                    return new OpinionMessage(ChangeableString.Create(_translation, x => string.Format(CultureInfo.CurrentCulture, x.OverdueFormat, o.DaysPastCalibration)), OpinionSeverity.RequiresAction);
                case F1WithNoCmvOpinion _:
                    return new OpinionMessage(ChangeableString.Create(_translation, x => x.NoCmv), OpinionSeverity.RequiresAction);
                case FRNationalWeightOpinion _:
                    return new OpinionMessage(ChangeableString.Create(_translation, x => x.FRNationalWeight), OpinionSeverity.RequiresAction);
                // Any other subtype falls through to here. So does a null opinion, because type
                // patterns never match null.
                default:
                    throw new NotSupportedException();
            }
        }
    }
}
