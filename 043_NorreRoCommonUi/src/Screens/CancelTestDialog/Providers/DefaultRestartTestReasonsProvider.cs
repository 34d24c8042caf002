/*
 * Supplies the restart dialog's reason options, pairing three ValueChangeReason values with labels
 * from CancelTestDialogTranslations.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NorreRo.Engine;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.WPF.MVVM;

namespace NorreRo.CommonUi.Screens.CancelTestDialog.Providers
{
    public class DefaultRestartTestReasonsProvider : IRestartTestReasonsProvider
    {
        private readonly CancelTestDialogTranslations _translations;

        public DefaultRestartTestReasonsProvider(
            CancelTestDialogTranslations translations)
        {
            this._translations = translations ?? throw new ArgumentNullException(nameof(translations));
        }

        /// <summary>
        /// Builds a new list on each call and maps each key and label to an option item. The labels
        /// are ChangeableString.Create wrappers over the translation properties, not copied
        /// strings. The indexer-style initializer assigns rather than adds, so a repeated key would
        /// silently replace the earlier entry instead of throwing.
        /// </summary>
        public IReadOnlyCollection<ChangeableOptionItem<ValueChangeReason>> GetReasons()
        {
            return new Dictionary<ValueChangeReason, IChangeableString>
            {
                [ValueChangeReason.CancelInterrupted] = ChangeableString.Create(this._translations, t => t.TestInterrupted),
                [ValueChangeReason.CancelTechnicalSoftwareDeviceMalfunction] = ChangeableString.Create(this._translations, t => t.TechnicalMalfunction),
                [ValueChangeReason.CancelIncorrectTestSetupParams] = ChangeableString.Create(this._translations, t => t.IncorrectTestSetupParams),
            }.Select(x => new ChangeableOptionItem<ValueChangeReason>(x.Key, x.Value)).ToList();
        }
    }
}
