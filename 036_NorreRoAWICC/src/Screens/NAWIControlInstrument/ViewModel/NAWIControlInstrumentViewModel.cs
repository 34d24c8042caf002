/*
 * Wizard step for the NAWI control instrument, built on the hub-validable wizard base with a
 * logger and the screen's translations. Init loads nothing and Accept always reports success, so
 * this step never holds the wizard back.
 */
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Logging;
using NorreRo.Engine.ViewModels.Wizard;

namespace NorreRo.AWICC.Screens.NAWIControlInstrument.ViewModel
{
    public class NAWIControlInstrumentViewModel : HubValidableWizardViewModel
    {
        #region Constructors

        public NAWIControlInstrumentViewModel(ILogger logger, NAWIControlInstrumentTranslations translations) : base(logger, translations)
        {
        }

        #endregion

        protected override async Task<bool> Accept(CancellationToken cancellationToken)
        {
            // The task is already complete, so the await returns true at once without switching
            // threads.
            return await Task.FromResult(true).ConfigureAwait(false);
        }

        protected override async Task Init(CancellationToken cancellationToken)
        {
            await Task.CompletedTask.ConfigureAwait(false);
        }
    }
}
