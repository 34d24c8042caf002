/*
 * An application-wide static event hub that lets view models and views signal screen changes,
 * translations, overlay state, popups, messages and change confirmations without holding
 * references to each other. Each event is paired with a Raise method that invokes it directly on
 * the caller's thread. The static constructor subscribes an empty handler to all fifteen events,
 * so no invocation list is ever empty and the Raise methods need no null check. Because the events
 * are static, subscribers stay reachable until they unsubscribe.
 */
using System;
using PRIRONOR.Certificates.Common.Utils;
using NorreRo.Core.ViewModels;

namespace NorreRo.Core.Common
{
    public static class ScreenEventManager
    {
        /// <summary>
        /// The delegate types fix each event's payload. The confirmation delegates carry callbacks
        /// for the handler to run.
        /// </summary>
        public delegate void ShowPopupDelegate(PopupBaseViewModel popupViewModel);
        public delegate void CancelCertificateDelegate();
        public delegate void CloseDelegate();
        public delegate void ConfirmChangeDelegate(string message, Action onSuccess, Action onNo, bool executeOnDispatcher);
        public delegate void MessageDelegate(string message);
        public delegate void NamedEventDelegate(string eventName);
        public delegate void OverlayVisibilityDelegate(bool visible);
        public delegate void PopupCloseDelegate(TimeSpan popupDurationtime);
        public delegate void RequestScreenDimensionsDelegate();
        public delegate void ScreenEnterDelegate();
        public delegate void ScreenLeaveDelegate();
        public delegate void ScreenMovedDelegate(double x, double y, double h, double w);
        public delegate void TranslationsChangedDelegate(ObservableDictionary<string, string> translations);
        public delegate void VerifyChangeDelegate(string message, Action onSuccess, Action onNo, bool executeOnDispatcher);

        /// <summary>
        /// These anonymous handlers are not stored anywhere, so outside code cannot remove them and
        /// the events stay non-null.
        /// </summary>
        static ScreenEventManager()
        {
            ScreenLeave += () => { };
            ScreenEnter += () => { };
            RequestScreenDimensions += () => { };
            ScreenMoved += (x, y, h, w) => { };
            TranslationsChanged += translations => { };
            OverlayVisibility += visible => { };
            VerifyChange += (message, onSuccess, onNo, executeOnDispatcher) => { };
            ConfirmChange += (message, onSuccess, onNo, executeOnDispatcher) => { };
            Message += message => { };
            Close += () => { };
            PopupClose += popupDurationtime => { };
            ShowPopup += popupViewModel => { };
            CancelCertificate += () => { };
            Warning += message => { };
            NamedEvent += eventName => { };
        }

        public static event ScreenLeaveDelegate ScreenLeave;

        public static void RaiseScreenLeave()
        {
            // Handlers run synchronously in subscription order. An exception in one handler stops
            // the later ones and reaches the caller.
            ScreenLeave();
        }

        public static event TranslationsChangedDelegate TranslationsChanged;

        //translation events
        public static void RaiseTranslationsChanged(TranslationDictionary translations)
        {
            // The TranslationDictionary argument is passed on as the ObservableDictionary that the
            // delegate declares.
            TranslationsChanged(translations);
        }

        public static event ScreenEnterDelegate ScreenEnter;

        public static void RaiseScreenEnter()
        {
            ScreenEnter();
        }

        public static event RequestScreenDimensionsDelegate RequestScreenDimensions;

        public static void RaiseRequestScreenDimensions()
        {
            RequestScreenDimensions();
        }

        public static event ScreenMovedDelegate ScreenMoved;

        public static void RaiseScreenMoved(double x, double y, double h, double w)
        {
            // The arguments are forwarded in the order x, y, h, w, matching the delegate.
            ScreenMoved(x, y, h, w);
        }

        public static event OverlayVisibilityDelegate OverlayVisibility;

        public static void RaiseOverlayVisibility(bool visible)
        {
            OverlayVisibility(visible);
        }

        public static event CancelCertificateDelegate CancelCertificate;

        public static void RaiseCancelCertificate()
        {
            CancelCertificate();
        }

        public static event CloseDelegate Close;

        public static void RaiseClose()
        {
            Close();
        }

        public static event VerifyChangeDelegate VerifyChange;

        public static void RaiseVerifyChange(string message, Action onSuccess, Action onNo = null, bool executeOnDispatcher = false)
        {
            // onNo defaults to null and executeOnDispatcher to false. The hub calls neither
            // callback itself, so handlers decide when to run onSuccess or onNo and must allow a
            // null onNo.
            VerifyChange(message, onSuccess, onNo, executeOnDispatcher);
        }

        public static event ConfirmChangeDelegate ConfirmChange;

        public static void RaiseConfirmChange(string message, Action onSuccess, Action onNo = null, bool executeOnDispatcher = false)
        {
            // Same contract as RaiseVerifyChange, but on a separate event with its own
            // subscribers.
            ConfirmChange(message, onSuccess, onNo, executeOnDispatcher);
        }

        public static event MessageDelegate Message;
        /// <summary>
        /// Warning shares MessageDelegate with Message but is a distinct event with its own
        /// subscribers.
        /// </summary>
        public static event MessageDelegate Warning;

        public static void RaiseMessage(string message)
        {
            Message(message);
        }

        public static void RaiseWarning(string message)
        {
            Warning(message);
        }

        public static event NamedEventDelegate NamedEvent;

        public static void RaiseNamedEvent(string eventName)
        {
            // The name is forwarded exactly as given. Subscribers match on the string.
            NamedEvent(eventName);
        }

        public static event ShowPopupDelegate ShowPopup;

        public static void RaiseShowPopup(PopupBaseViewModel popupViewModel)
        {
            // The view model is handed on unchanged. The hub keeps no record of open popups.
            ShowPopup(popupViewModel);
        }

        public static event PopupCloseDelegate PopupClose;

        public static void RaisePopupClose(TimeSpan popupDurationtime)
        {
            // The duration is forwarded unchanged to every subscriber.
            PopupClose(popupDurationtime);
        }
    }
}
