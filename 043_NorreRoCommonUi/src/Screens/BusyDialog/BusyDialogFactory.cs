/*
 * Builds busy-dialog view models, either from translations the caller passes in or from a
 * predefined reason, which chooses both the view model type and which of the two translation sets
 * injected at construction it gets.
 */
using System;
using NorreRo.CommonUi.Screens.BusyDialog.ViewModel;

namespace NorreRo.CommonUi.Screens.BusyDialog
{
    public class BusyDialogFactory : IBusyDialogFactory
    {
        private readonly WaitingForDCTranslations _waitingForDCTranslations;
        private readonly BusyDialogTranslations _busyDialogTranslations;

        public BusyDialogFactory(
            WaitingForDCTranslations waitingForDCTranslations,
            BusyDialogTranslations busyDialogTranslations)
        {
            this._waitingForDCTranslations = waitingForDCTranslations ?? throw new ArgumentNullException(nameof(waitingForDCTranslations));
            this._busyDialogTranslations = busyDialogTranslations ?? throw new ArgumentNullException(nameof(busyDialogTranslations));
        }

        /// <summary>
        /// Uses the caller's translations instead of the injected ones, and returns the plain view
        /// model, never the non-cancellable one.
        /// </summary>
        public BusyDialogViewModel Create(BusyDialogTranslations busyDialogTranslations) => new BusyDialogViewModel(busyDialogTranslations);

        public BusyDialogViewModel Create(PredefinedReason reason)
        {
            // WaitingForInstrumentResponse gives the non-cancellable variant with the general busy
            // texts, and WaitingForDirectConnectionResponse gives the plain variant with the
            // dedicated texts; any other value throws NotSupportedException.
            switch (reason)
            {
                case PredefinedReason.WaitingForInstrumentResponse:
                    return new NonCancellableBusyDialogViewModel(this._busyDialogTranslations);
                case PredefinedReason.WaitingForDirectConnectionResponse:
                    return new BusyDialogViewModel(this._waitingForDCTranslations);
                default:
                    throw new NotSupportedException($"Reason {reason} is not supported");
            }
        }
    }
}
