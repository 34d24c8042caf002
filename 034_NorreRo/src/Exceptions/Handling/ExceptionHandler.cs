/*
 * Central error reporting. Register hooks the WPF dispatcher's unhandled-exception event and
 * treats those exceptions as fatal; HandleException can also be called directly. Every exception
 * is logged, and entity validation failures are first wrapped so their message lists each invalid
 * property. The user then sees either the translated text of a DisplayableException or a generic
 * message. When closing is requested, the process exits through IExceptionActions, and after a
 * closing call has started, later exceptions are only logged.
 */
using System;
using System.Data.Entity.Validation;
using System.Windows;
using System.Windows.Threading;
using Castle.Core.Logging;
using NorreRo.Core;
using NorreRo.Core.Common;
using NorreRo.Core.Common.Exceptions;

namespace NorreRo.Exceptions.Handling
{
    public class ExceptionHandler : IExceptionHandler
    {
        private readonly ITranslationsSourceProvider _translationsSourceProvider;
        private readonly ILogger _logger;
        private readonly IExceptionActions _exceptionActions;
        private readonly GlobalExceptionTranslations _translations;
        /// <summary>
        /// Set by the first call that asks to close the application; from then on exceptions are
        /// logged but not shown.
        /// </summary>
        private bool _closingApplication;

        public ExceptionHandler(ITranslationsSourceProvider mainContextProvider,
            GlobalExceptionTranslations translations, ILogger logger, IExceptionActions exceptionActions)
        {
            _translationsSourceProvider = mainContextProvider;
            _translations = translations;
            _logger = logger;
            _exceptionActions = exceptionActions;
        }

        public void Register()
        {
            // Without a running WPF Application there is nothing to hook, so registration does
            // nothing.
            if (Application.Current != null)
                Application.Current.DispatcherUnhandledException += Current_DispatcherUnhandledException;
        }

        public void Unregister()
        {
            if (Application.Current != null)
                Application.Current.DispatcherUnhandledException -= Current_DispatcherUnhandledException;
        }

        private void Current_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            // Passes true, so any unhandled dispatcher exception ends the process once the error
            // has been shown.
            HandleException(e.Exception, true);
        }

        public void HandleException(Exception exception, bool closeApplication = false)
        {
            // The wrapper replaces the exception for both logging and display, so the log lists
            // entity, state, property and value for each error.
            var dbEntityValidationException = exception as DbEntityValidationException;
            if (dbEntityValidationException != null)
                //Entity validation on db save
                exception = new FormattedDbEntityValidationException(dbEntityValidationException);

            _logger.Error(_translations.ErrorOccurredLogMessage, exception);
            // Logging comes before this check, so exceptions that arrive during shutdown are still
            // recorded.
            if (_closingApplication) return;

            // Set before the popup opens, so a second exception that reaches this method after a
            // closing call is only logged and not shown again.
            _closingApplication = closeApplication;

            if (exception is DisplayableException)
                HandleDisplayableException(exception as DisplayableException);
            else
                ShowError(_translations.ErrorOccurredMessage);

            if (closeApplication)
                _exceptionActions.CloseProcess();
        }

        private void HandleDisplayableException(DisplayableException exception)
        {
            try
            {
                // Translations come from the current translations source; a failure in lookup or
                // translation falls to the catches below, and each of them shows a fallback
                // message.
                var message = exception.GetTranslatedMessage(_translationsSourceProvider.Get().Translations);
                ShowError(message);
                _logger.Error(message);
            }
            catch (TranslationsNotFoundException ex)
            {
                // Missing translations get their own message and title from the global
                // translations instead of the generic error.
                ShowError(_translations.TranslationsNotFoundMessage, _translations.TranslationsNotFoundTitle);
                _logger.Error(_translations.ErrorOccurredLogMessage, ex);
            }
            catch (MissingTranslationsRegistrationException ex)
            {
                ShowError(_translations.ErrorOccurredMessage);
                _logger.Error(ex.Message, ex);
            }
            catch (Exception ex)
            {
                ShowError(_translations.ErrorOccurredMessage);
                _logger.Error(_translations.ErrorOccurredLogMessage, ex);
            }
        }

        private void ShowError(string message)
        {
            ShowError(message, _translations.Error);
        }

        private void ShowError(string message, string title)
        {
            // A failure while showing the popup is only logged, so it does not throw back into
            // HandleException.
            try
            {
                _exceptionActions.Show(message, title);
            }
            catch (Exception ex)
            {
                _logger.Error(_translations.ErrorOccurredLogMessage, ex);
            }
        }
    }
}
