/*
 * Holds a view model's own validation messages (errors, warnings and infos, each tagged Custom or
 * FluentValidation) and merges them with messages that subclasses supply through GetChildMessages.
 * The read-side properties (Messages, MessagesVisibility, ShowControl and the counts) recompute
 * from that merged set on every get, so each mutation raises PropertyChanged for them to make
 * bindings read them again. The Show* flags read and write application settings but only filter
 * while the management panel is shown; otherwise every message passes. UpdateErrors and
 * UpdateMessages sync this instance's messages, by key, with those held by other view models.
 * Dispose removes the translation subscription the constructor adds.
 */
using CSharpFunctionalExtensions;
using NorreRo.Core.Common;
using NorreRo.Core.Models;
using NorreRo.Core.Properties;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using static NorreRo.Core.Models.Message;
using System.Runtime.CompilerServices;

namespace NorreRo.Core.ViewModels
{
    [Serializable]
    public abstract class BaseValidatingViewModel : ISFS.WPF.Core.ViewModels.BaseViewModel, IDisposable
    {
        #region Fields [Private]

        /// <summary>
        /// Messages added to this instance itself, and the only collection that the Add*, Clear*
        /// and Remove* methods change; AddMessage skips a key already present, comparing
        /// case-insensitively.
        /// </summary>
        private ObservableCollection<Message> localMessages;
        private bool showMessageManagementPanel;
        /// <summary>
        /// One instance reused as the Messages binding target; it is refilled on every get, not
        /// replaced.
        /// </summary>
        private ObservableCollection<Message> messages;

        #endregion

        #region Methods [Abstract] [Public]

        public abstract void UpdateParentErrors();

        public abstract void UpdateParentMessages();

        /// <summary>
        /// Unioned with localMessages on each read of Messages, MessagesVisibility, ShowControl and
        /// the counts, so it is called on every one of those reads.
        /// </summary>
        public abstract IEnumerable<Message> GetChildMessages();

        #endregion

        #region Constructors [Protected]

        protected BaseValidatingViewModel()
        {
            NavigationDirection = NavigationDirection.None;

            localMessages = new ObservableCollection<Message>();
            messages = new ObservableCollection<Message>();

            // A subscription to a static event keeps a reference to this instance until Dispose
            // removes it.
            ScreenEventManager.TranslationsChanged += TranslationsChanged;
        }

        #endregion

        #region Methods [Protected] [Virtual]

        protected virtual void TranslationsChanged(PRIRONOR.Certificates.Common.Utils.ObservableDictionary<string, string> translations)
        {
            // Raising Messages makes bindings run its getter again, which rebuilds the list.
            RaisePropertyChanged(() => Messages);
        }

        #endregion

        #region Properties [Public]

        public NavigationDirection NavigationDirection { get; set; }

        public bool ShowMessageManagementPanel
        {
            get { return showMessageManagementPanel; }
            set
            {
                showMessageManagementPanel = value;

                RaisePropertyChanged(() => ShowMessageManagementPanel);
                // ShowControl, the Show* getters and the filtered messages are raised too, since
                // the Show* getters depend on this flag.
                RaisePropertyChanged(() => ShowControl);
                RaisePropertyChanged(() => ShowErrors);
                RaisePropertyChanged(() => ShowWarnings);
                RaisePropertyChanged(() => ShowInfos);
                RaisePropertyChanged(() => Messages);
                RaisePropertyChanged(() => MessagesVisibility);
            }
        }

        public bool ShowErrors
        {
            // With the panel hidden this returns true whatever the setting holds, so a stored
            // false only hides errors while the panel is shown.
            get { return Settings.Default.ShowErrors || !ShowMessageManagementPanel; }
            set
            {
                // Changes the setting in memory only; Save persists it.
                Settings.Default.ShowErrors = value;
                RaisePropertyChanged(() => ShowErrors);
                RaisePropertyChanged(() => Messages);
                RaisePropertyChanged(() => MessagesVisibility);
            }
        }

        public bool ShowWarnings
        {
            get { return Settings.Default.ShowWarnings || !ShowMessageManagementPanel; }
            set
            {
                Settings.Default.ShowWarnings = value;
                RaisePropertyChanged(() => ShowWarnings);
                RaisePropertyChanged(() => Messages);
                RaisePropertyChanged(() => MessagesVisibility);
            }
        }

        public bool ShowInfos
        {
            get { return Settings.Default.ShowInfos || !ShowMessageManagementPanel; }
            set
            {
                Settings.Default.ShowInfos = value;
                RaisePropertyChanged(() => ShowInfos);
                RaisePropertyChanged(() => Messages);
                RaisePropertyChanged(() => MessagesVisibility);
            }
        }

        public ObservableCollection<Message> Messages
        {
            get
            {
                // Clearing and refilling the same collection lets bound views keep one reference
                // while each read rebuilds it from the filtered local and child messages.
                messages.Clear();

                foreach (var message in FilterMessages(GetLocalAndChildMessages()))
                {
                    messages.Add(message);
                }

                return messages;
            }
        }

        public Visibility MessagesVisibility
        {
            get
            {
                var showMessages = FilterMessages(GetLocalAndChildMessages());

                // Visible only if at least one message passes the current filter; for example,
                // with the panel shown, ShowErrors false and only errors present, this gives
                // Collapsed.
                if (showMessages != null && showMessages.Count() > 0)
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Collapsed;
                }
            }
        }

        public bool ShowControl
        {
            get
            {
                // Counts unfiltered messages, unlike MessagesVisibility, so this can be true while
                // every message is filtered out.
                var localAndChildMessages = GetLocalAndChildMessages();

                var messagesCount = localAndChildMessages.Count();

                return messagesCount > 0;
            }
        }

        public int ErrorsCount
        {
            get
            {
                // Counts the union of local and child messages with no Show* filtering.
                return GetLocalAndChildMessages().Count(x => x.Type == MessageType.Error);
            }
        }

        public int WarningsCount
        {
            get
            {
                return GetLocalAndChildMessages().Count(x => x.Type == MessageType.Warning);
            }
        }

        public int InfosCount
        {
            get
            {
                return GetLocalAndChildMessages().Count(x => x.Type == MessageType.Info);
            }
        }

        #endregion

        #region Methods [Public]

        public void RemoveMessage(string messageKey)
        {
            // Matches the key case-sensitively, unlike AddMessage, removes only the first match
            // and raises no change notifications itself.
            var message = localMessages.FirstOrDefault(x => x.Key == messageKey);

            if (message != null)
            {
                localMessages.Remove(message);
            }
        }

        public void ClearErrors()
        {
            // ToList takes a snapshot first, because removing from localMessages while enumerating
            // a query over it would throw.
            localMessages.Where(x => x.Type == MessageType.Error).ToList().ForEach(x => localMessages.Remove(x));

            RaisePropertyChanged(() => MessagesVisibility);
            RaisePropertyChanged(() => ShowControl);
            RaisePropertyChanged(() => Messages);
            RaisePropertyChanged(() => ErrorsCount);
            RaisePropertyChanged(() => WarningsCount);
            RaisePropertyChanged(() => InfosCount);
        }

        public void ClearNonErrors()
        {
            // The same snapshot is needed here; infos and warnings go, errors stay.
            localMessages.Where(x => x.Type != MessageType.Error).ToList().ForEach(x => localMessages.Remove(x));

            RaisePropertyChanged(() => MessagesVisibility);
            RaisePropertyChanged(() => ShowControl);
            RaisePropertyChanged(() => Messages);
            RaisePropertyChanged(() => ErrorsCount);
            RaisePropertyChanged(() => WarningsCount);
            RaisePropertyChanged(() => InfosCount);
        }

        public void ClearMessages()
        {
            // Only local messages are cleared; child messages from GetChildMessages still show.
            localMessages.Clear();

            RaisePropertyChanged(() => MessagesVisibility);
            RaisePropertyChanged(() => ShowControl);
            RaisePropertyChanged(() => Messages);
            RaisePropertyChanged(() => ErrorsCount);
            RaisePropertyChanged(() => WarningsCount);
            RaisePropertyChanged(() => InfosCount);
        }

        public void ClearCustomMessages()
        {
            // Removes every Custom message, whatever its message type.
            RemoveMessages(ValidationType.Custom);
        }

        public void ClearValidationMessages()
        {
            RemoveMessages(ValidationType.FluentValidation);
        }

        public void AddError(string messageKey)
        {
            AddMessage(MessageType.Error, messageKey, ValidationType.Custom);
        }

        public void AddWarning(string messageKey)
        {
            AddMessage(MessageType.Warning, messageKey, ValidationType.Custom);
        }

        public void AddInfo(string messageKey)
        {
            AddMessage(MessageType.Info, messageKey, ValidationType.Custom);
        }

        public void AddValidationError(string messageKey)
        {
            AddMessage(MessageType.Error, messageKey, ValidationType.FluentValidation);
        }

        public void AddValidationWarning(string messageKey)
        {
            AddMessage(MessageType.Warning, messageKey, ValidationType.FluentValidation);
        }

        public void AddValidationInfo(string messageKey)
        {
            AddMessage(MessageType.Info, messageKey, ValidationType.FluentValidation);
        }

        public virtual void UpdateErrors(List<BaseValidatingViewModel> validatingViews)
        {
            // Syncs only errors; UpdateMessages syncs everything else.
            UpdateMessageList(validatingViews, x => x.Type == MessageType.Error);
        }

        public virtual void UpdateMessages(List<BaseValidatingViewModel> validatingViews)
        {
            UpdateMessageList(validatingViews, x => x.Type != MessageType.Error);
        }

        #endregion

        #region Methods [Protected] [Virtual]

        protected virtual void Save()
        {
            // Persists the Show* flags written to Settings.Default.
            Settings.Default.Save();
        }

        /// <summary>
        /// Syncs the local messages matching condition against the matching local messages of the
        /// given view models, by key. For example, old keys {A, B} and new keys {B, C} remove A,
        /// add C and leave B untouched. Keys are compared case-sensitively here.
        /// </summary>
        protected virtual void UpdateMessageList(List<BaseValidatingViewModel> validatingViews, Func<Message, bool> condition)
        {
            var old = localMessages.Where(condition).ToList();

            // Reads only the given view models' localMessages, not their child messages; if the
            // list includes this instance, its own matching messages count as new and are kept.
            var @new = validatingViews.SelectMany(x => x.localMessages).Where(condition).ToList();

            foreach (var item in old.Where(x => @new.All(n => n.Key != x.Key)))
            {
                RemoveMessage(item.Key);
            }

            foreach (var item in @new.Where(x => old.All(o => o.Key != x.Key)))
            {
                // A fresh message is built from the item's type, key and validation type;
                // AddMessage skips a key already present, so repeated keys in the new list are
                // added once.
                AddMessage(item.Type, item.Key, item.ValidationType);
            }
        }

        #endregion

        #region Methods [Private]

        private void RemoveMessages(ValidationType validationType)
        {
            // This query is lazy and is evaluated again on each loop pass, so every pass removes
            // the current first match until none are left.
            var messages = localMessages.Where(m => m.ValidationType == validationType);

            while (messages.Count() > 0)
            {
                localMessages.Remove(messages.First());
            }

            RaisePropertyChanged(() => ErrorsCount);
            RaisePropertyChanged(() => WarningsCount);
            RaisePropertyChanged(() => InfosCount);
            RaisePropertyChanged(() => MessagesVisibility);
            RaisePropertyChanged(() => ShowControl);
            RaisePropertyChanged(() => Messages);
        }

        private void AddMessage(MessageType type, string messageKey, ValidationType validationType)
        {
            // A duplicate key, compared ignoring case, is not added, but the notifications below
            // are still raised.
            if (!localMessages.Any(x => x.Key.Equals(messageKey, StringComparison.InvariantCultureIgnoreCase)))
            {
                switch (validationType)
                {
                    case ValidationType.Custom:
                        localMessages.Add(CreateCustomMessage(type, messageKey));
                        break;
                    case ValidationType.FluentValidation:
                        localMessages.Add(CreateValidationMessage(type, messageKey));
                        break;
                    default:
                        // Any other validation type throws before anything is added.
                        throw new ArgumentException(string.Format("Validation type of '{0}' is not known", validationType.ToString()));
                }
            }

            // Only the count for this message's type is raised; the other two counts keep their
            // old values.
            switch (type)
            {
                case MessageType.Error:
                    RaisePropertyChanged(() => ErrorsCount);
                    break;
                case MessageType.Warning:
                    RaisePropertyChanged(() => WarningsCount);
                    break;
                case MessageType.Info:
                    RaisePropertyChanged(() => InfosCount);
                    break;
            }

            RaisePropertyChanged(() => MessagesVisibility);
            RaisePropertyChanged(() => ShowControl);
            RaisePropertyChanged(() => Messages);
        }

        protected override void NotifyIsValidUpdated(object sender, EventArgs e)
        {
            base.NotifyIsValidUpdated(sender, e);

            RaisePropertyChanged(() => MessagesVisibility);
            RaisePropertyChanged(() => ShowControl);
            RaisePropertyChanged(() => Messages);
            RaisePropertyChanged(() => ErrorsCount);
            RaisePropertyChanged(() => WarningsCount);
            RaisePropertyChanged(() => InfosCount);
        }

        public virtual void RefreshMessages()
        {
            RaisePropertyChanged(() => MessagesVisibility);
            RaisePropertyChanged(() => ShowControl);
            RaisePropertyChanged(() => Messages);
        }

        protected override string TryTranslateMessage(string message)
        {
            // A key missing from the static table comes back unchanged.
            if (!MiraCalBaseViewModel.StaticTranslations.ContainsKey(message))
            {
                return message;
            }

            return MiraCalBaseViewModel.StaticTranslations[message];
        }

        private IEnumerable<Message> GetLocalAndChildMessages()
        {
            // Union drops duplicates by Message's equality and yields local messages before child
            // messages.
            return localMessages.Union(GetChildMessages());
        }

        private IEnumerable<Message> FilterMessages(IEnumerable<Message> localAndChildMessages)
        {
            // Distinct runs again on the cloned items before filtering.
            return localAndChildMessages.Select(x => x.Clone() as Message).Distinct().Where(x =>
            {
                if (ShowMessageManagementPanel)
                {
                    // For example, with the panel shown and ShowWarnings false, warnings are
                    // dropped while errors and infos pass if their own flags are true.
                    if ((x.Type == MessageType.Error && ShowErrors) || (x.Type == MessageType.Warning && ShowWarnings) || (x.Type == MessageType.Info && ShowInfos))
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return true;
                }
            });
        }
        #endregion

        protected virtual void Dispose(bool isDisposing)
        {
            // All cleanup is managed, so a call with false does nothing.
            if (!isDisposing) return;

            ScreenEventManager.TranslationsChanged -= TranslationsChanged;

            localMessages?.Clear();
            messages?.Clear();
        }

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Returns false and raises nothing when the values are equal by the default comparer;
        /// otherwise it stores the value and raises PropertyChanged for the calling member's name.
        /// </summary>
        protected bool Set<T>(ref T oldValue, T value, [CallerMemberName] string name = null)
        {
            if (EqualityComparer<T>.Default.Equals(oldValue, value))
            {
                return false;
            }

            oldValue = value;
            RaisePropertyChanged(name ?? string.Empty);
            return true;
        }
    }
}
