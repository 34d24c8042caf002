/*
 * A wizard screen that adds no loading and no accept logic. Init completes at once, Accept always
 * yields false, and validation behaviour comes from HubValidableWizardViewModel.
 */
namespace NorreRo.AWICC.Master.ViewModel
{
    using Castle.Core.Logging;
    using NorreRo.Engine.ViewModels.Wizard;
    using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
    using System.Threading;
    using System.Threading.Tasks;

    internal sealed class AwiccValidationViewModel : HubValidableWizardViewModel
    {
        private bool _disposed;

        public AwiccValidationViewModel(ILogger logger, MasterValidationTranslations validationTranslations)
            : base(logger, validationTranslations)
        {
        }

        protected override Task Init(CancellationToken cancellationToken)
        {
            return Task.CompletedTask;
        }

        protected override Task<bool> Accept(CancellationToken cancellationToken)
        {
            return Task.FromResult(false);
        }

        /// <summary>
        /// Only a disposed flag is kept here; all cleanup is left to the base class, which is
        /// called on every Dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                _disposed = true;
            }

            base.Dispose(disposing);
        }
    }
}
