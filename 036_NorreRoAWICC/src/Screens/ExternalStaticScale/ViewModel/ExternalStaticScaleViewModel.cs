/*
 * Wizard step that composes the scale info and weights thumbnail view models, initializes them in
 * sequence, saves the scale info on accept, and disposes both with itself.
 */
namespace NorreRo.AWICC.Screens.ExternalStaticScale.ViewModel
{
    using System.Threading;
    using System.Threading.Tasks;

    using Castle.Core.Logging;

    using NorreRo.CommonUi.ScreenElements.WeightsThumbnail.ViewModel;
    using NorreRo.Engine.ViewModels.Wizard;

    public class ExternalStaticScaleViewModel : HubValidableWizardViewModel
    {
        private bool _isDisposed;

        public ExternalStaticScaleViewModel(ILogger logger, ExternalScaleInfoViewModel scaleInfo, WeightsThumbnailViewModel weightsThumbnail)
            : base(logger, null, null)
        {
            ScaleInfo = scaleInfo;
            WeightsThumbnail = weightsThumbnail;
        }

        public ExternalScaleInfoViewModel ScaleInfo { get; }

        public WeightsThumbnailViewModel WeightsThumbnail { get; }

        /// <summary>
        /// Scale info is fully loaded before the thumbnail starts, and an exception from either one
        /// stops Init.
        /// </summary>
        protected override async Task Init(CancellationToken cancellationToken)
        {
            await ScaleInfo.Initialize(cancellationToken).ConfigureAwait(true);
            await WeightsThumbnail.Initialize(cancellationToken).ConfigureAwait(true);
        }

        protected override async Task<bool> Accept(CancellationToken cancellationToken)
        {
            // Save throws on an invalid model, and that exception leaves Accept without returning
            // true.
            await ScaleInfo.Save(cancellationToken).ConfigureAwait(true);

            return true;
        }

        /// <summary>
        /// The flag makes child disposal happen only once even if Dispose runs again, while
        /// base.Dispose is still called on every call.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    ScaleInfo.Dispose();
                    WeightsThumbnail.Dispose();
                }

                _isDisposed = true;
            }

            base.Dispose(disposing);
        }

    }
}
