/*
 * Maps each user-selectable ValueChangeReason to a translated label and serves it in two ways:
 * GetDescription returns one reason's current text, and GetDescriptions yields every pair.
 * AuditabilityDialogViewModel prefers these pairs over its own fallbacks. The map is built once in
 * the constructor, and each entry is a ChangeableString bound by lambda to a translation property
 * rather than a copied string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NorreRo.CommonUi.Services.Screens;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Services;
using PRIRONOR.WPF.MVVM;

namespace NorreRo.CommonUi.Screens.AuditabilityDialog
{
    public class AuditabilityValueChangeReasonDescription : IValueChangeReasonDescription,
        IReasonDescriptions<ValueChangeReason, IChangeableString>
    {
        
        private readonly  AuditabilityDialogTranslations _translations;
        /// <summary>
        /// Assigned only by InitNames during construction; it holds six entries and is never
        /// changed afterwards.
        /// </summary>
        private Dictionary<ValueChangeReason, IChangeableString> _userInteractiveReasonNames;

        public AuditabilityValueChangeReasonDescription(AuditabilityDialogTranslations translations)
        {
            // The null check runs before InitNames because every entry is created from
            // _translations.
            _translations = translations ?? throw new ArgumentNullException(nameof(translations));
            InitNames();
        }
        
        public string GetDescription(ValueChangeReason reason)
        {
            // A reason outside the six mapped ones does not throw; it falls back to its enum name
            // as text.
            if (!_userInteractiveReasonNames.TryGetValue(reason, out var description))
            {
                return reason.ToString();
            }
            
            // Reads the label's current Value at call time, so the text comes from the translation
            // at that moment.
            return description.Value; 
        }

        /// <summary>
        /// Select is lazy, so each enumeration walks the live dictionary; callers that look pairs
        /// up repeatedly should copy the result first.
        /// </summary>
        public IEnumerable<(ValueChangeReason reason, IChangeableString description)> GetDescriptions()
            => _userInteractiveReasonNames.Select(x => (x.Key, x.Value));

        private void InitNames()
        {
            _userInteractiveReasonNames =
                new Dictionary<ValueChangeReason, IChangeableString>
                {
                    {ValueChangeReason.EnvDisturbance, ChangeableString.Create(_translations, x => x.EnvironmentalDisturbance)},
                    {ValueChangeReason.DeviceNotSettled, ChangeableString.Create(_translations, x => x.DeviceWasNotSettled)},
                    {ValueChangeReason.IncorrectLoadLocation, ChangeableString.Create(_translations, x => x.IncorrectTestLoadLocation)},
                    {ValueChangeReason.IncorrectWeight, ChangeableString.Create(_translations, x => x.IncorrectTestWeight)},
                    {ValueChangeReason.ImproperlyTransposedReadingOrTypo, ChangeableString.Create(_translations, x => x.ImproperlyTransposedReadingOrTypo)},
                    {ValueChangeReason.IncorrectTestConfiguration, ChangeableString.Create(_translations, x => x.IncorrectTestConfiguration)}
                };
        }

    }
}
