using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using ISFS.WPF.Core;

namespace NorreRo.Core.Common
{
    /// <summary>
    /// A User Control wrapper for an associated adorner grouping
    /// </summary>
    public class RequiredFocusControl : UserControl
    {
        #region Public And Protected Attached Static Dependency Properties

        /// <summary>
        ///     A required focus control containing a child ViewModel will have
        ///     a IsValid property set to false when one of the child controls requires
        ///     data but is not filled.  This resets when all child controls are filled/valid
        /// </summary>
        public static readonly DependencyProperty IsValidProperty =
            DependencyProperty.Register(
                "IsValid",
                typeof(bool),
                typeof(RequiredFocusControl),
                new FrameworkPropertyMetadata(false) { BindsTwoWayByDefault = true }
            );

        /// <summary>
        ///     Dependency property gets/sets a control's RequiresFocus property status.
        /// </summary>
        public static readonly DependencyProperty RequiresFocusProperty =
            DependencyProperty.RegisterAttached(
                "RequiresFocus",
                typeof(bool),
                typeof(RequiredFocusControl),
                new UIPropertyMetadata(false));

        /// <summary>
        ///     Dependency Property with whether gotfocus for this control needs to be called once, or
        ///     if the state of the control influences whether the control needs to get focus
        ///     The default value is true to mimic the legacy functionality of the control
        /// </summary>
        public static readonly DependencyProperty OneTimeNotifyProperty =
            DependencyProperty.RegisterAttached(
                "OneTimeNotify",
                typeof(bool),
                typeof(RequiredFocusControl),
                new UIPropertyMetadata(true)
            );

        /// <summary>
        ///     Dependency Property with reference to the sender's reset focus name
        /// </summary>
        public static readonly DependencyProperty ResetFocusPropertyName =
            DependencyProperty.RegisterAttached(
                "ResetFocusName",
                typeof(string),
                typeof(RequiredFocusControl),
                new UIPropertyMetadata(null, ResetFocusNameChanged));

        /// <summary>
        ///     The reaction when called from an associated viewmodel focus entry is that
        ///     on our gotfocus (and the appropriate visual display set up), we will check
        ///     our isvalid state and display a validation border and text as desired. The desired
        ///     display is the error message source with its associated error  string
        /// </summary>
        public static readonly DependencyProperty ValueGotFocusProperty =
            DependencyProperty.RegisterAttached("ValueGotFocus",
                typeof(bool?),
                typeof(RequiredFocusControl),
                new UIPropertyMetadata(null));

        /// <summary>
        /// Dependency Property With Registration of the associated collection we are
        /// interested in checking for changes to handle any reset behaviour
        /// </summary>
        public static readonly DependencyProperty AssociatedChangingCollectionProperty = DependencyProperty.Register(
            "AssociatedChangingCollection", 
            typeof(object), 
            typeof(RequiredFocusControl), 
            new PropertyMetadata(AssociatedChangingCollectionChanged));

        /// <summary>
        /// Dependency Property For the control's handling of focus events
        /// Default is GotFocus
        /// </summary>
        public static readonly DependencyProperty FocusHandlingOnProperty = DependencyProperty.Register(
            "FocusHandlingOn", 
            typeof(FocusHandlingEvent), 
            typeof(RequiredFocusControl), 
            new PropertyMetadata(FocusHandlingEvent.GotFocus, FocusHandlingEventChanged));

        #endregion

        #region Protected Property

        /// <summary>
        /// Each key maps to its focus status. False means the control has not yet been visited. In
        /// OneTimeNotify mode, a visited entry is removed instead of set to true.
        /// </summary>
        protected OrderedDictionary FocusRequiredControlsEntries { get; } = new OrderedDictionary();
        
        #endregion

        #region Constructor And Dependency Property Initialization Behaviour

        public RequiredFocusControl()
        {
            // The first rebuild of the entries happens on Loaded, once the visual tree below this
            // control exists.
            Loaded += OnLoaded;
            //Remarks: Kind of hacky, but I gotta do this so we can bind the command to a ViewModel thingamajig that doesn't
            //         know about this particular control
            DataContextChanged += OnDataContextChanged;
        }

        #region Primitive Property Declarations

        public bool IsValid
        {
            get { return (bool)GetValue(IsValidProperty); }
            set { SetValue(IsValidProperty, value); }
        }

        /// <summary>
        ///     Gets the requires focus reference property associated with a particular dependency object.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <returns></returns>
        public static bool GetAnyRequiresFocus(DependencyObject obj)
        {
            return obj.GetAnyLevelDependencyValue<bool>(RequiresFocusProperty);
        }

        /// <summary>
        ///     Gets the requires focus reference property associated with a particular dependency object.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <returns></returns>
        public static bool GetRequiresFocus(DependencyObject obj)
        {
            return (bool)obj.GetValue(RequiresFocusProperty);
        }

        /// <summary>
        ///     Sets the requires focus status of the particular object.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <param name="value">if set to <c>true</c> [value].</param>
        public static void SetRequiresFocus(DependencyObject obj, bool value)
        {
            obj.SetValue(RequiresFocusProperty, value);
        }

        /// <summary>
        ///     Gets/Sets whether focus is to be handled on first focus only, or if the state dictates
        ///     whether the control has done OK enough
        ///     attached to that particular control
        /// </summary>
        /// <value>
        ///     One time notify.
        /// </value>
        public bool OneTimeNotify
        {
            get { return (bool)GetValue(OneTimeNotifyProperty); }
            set { SetValue(OneTimeNotifyProperty, value); }
        }

        /// <summary>
        ///     Gets/Sets a reference to the name of the command property bound to the associated viewmodel
        /// </summary>
        public string ResetFocusName
        {
            get { return (string)GetValue(ResetFocusPropertyName); }
            set { SetValue(ResetFocusPropertyName, value); }
        }

        /// <summary>
        ///     Sets an item's associted element to focused, or if it was previously focusd already.
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="value"></param>
        public static void SetValueGotFocus(DependencyObject obj, bool? value)
        {
            obj.SetValue(ValueGotFocusProperty, value);
        }

        /// <summary>
        ///     Gets whether an item's associated element was focused, or was focused at least once
        ///     in situations where it has been said to be focused once.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static bool? GetValueGotFocus(DependencyObject obj)
        {
            return (bool?)obj.GetValue(ValueGotFocusProperty);
        }

        public object AssociatedChangingCollection
        {
            get { return GetValue(AssociatedChangingCollectionProperty); }
            set { SetValue(AssociatedChangingCollectionProperty, value); }
        }
        
        public FocusHandlingEvent FocusHandlingOn
        {
            get { return (FocusHandlingEvent)GetValue(FocusHandlingOnProperty); }
            set { SetValue(FocusHandlingOnProperty, value); }
        }

        #endregion

        static void ResetFocusNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var controlInstance = d as RequiredFocusControl;

            // Whenever the name changes, the command is injected again into the current
            // DataContext.
            controlInstance?.BindResetRequiredCommand(controlInstance.DataContext);
        }

        static void AssociatedChangingCollectionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var controlInstance = d as RequiredFocusControl;

            controlInstance?.SetupAssociatedChangingCollection(e.OldValue, e.NewValue);
        }

        static void FocusHandlingEventChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var controlInstance = d as RequiredFocusControl;

            if (controlInstance == null || e.NewValue == null)
            {
                return;
            }

            controlInstance.ReinitializeFocusHandlingWith((FocusHandlingEvent)e.NewValue);
        }

        #region Event Handlers For Dependency Property Changes

        private void SetupAssociatedChangingCollection(object oldValue, object newValue)
        {
            var oldCollection = oldValue as INotifyCollectionChanged;

            if (oldCollection != null)
            {
                oldCollection.CollectionChanged -= CollectionChangedHandler;
            }
            
            var newCollection = newValue as INotifyCollectionChanged;

            if (newCollection != null)
            {
                newCollection.CollectionChanged += CollectionChangedHandler;
            }

            //If there's an old value, lets make sure that we haven't got a new collection we're observing
            if (oldValue != null && newValue is IEnumerable)
            {
                ResetRequiredControls();
            }
        }

        private void CollectionChangedHandler(object sender, NotifyCollectionChangedEventArgs e)
        {
            // A Move only reorders items, so no controls appear or vanish. If a reset is already
            // queued, another dispatcher post is not needed.
            if (e.Action == NotifyCollectionChangedAction.Move || RequiresReset)
            {
                return;
            }

            ResetRequiredControls();
        }

        private void EnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            VisualStateChangedHandling(sender, e);
        }

        private void VisualStateChangedHandling(object sender, DependencyPropertyChangedEventArgs e)
        {
            var element = sender as UIElement;

            // Only bool transitions, such as IsEnabledChanged, are acted on.
            if (element != null && e.OldValue is bool && e.NewValue is bool && VisualStateChangedHandlingAllowed(element, (bool)e.OldValue, (bool)e.NewValue))
            {
                HandleVisualStateChanged(element);
            }
        }

        private void HandleVisualStateChanged(UIElement element)
        { 
            RegisterFocusRequiredControl(element);

            // CheckIsValid only ever ORs into IsValid, so IsValid must be cleared first or an
            // already valid form would never be rechecked.
            IsValid = false;
            CheckIsValid();
        }

        protected virtual bool VisualStateChangedHandlingAllowed(UIElement element, bool oldValue, bool newValue)
        {
            return newValue != oldValue;
        }

        void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // This stays true until the deferred ResetDataContext callback runs at ContextIdle.
            IsDataContextSwitch = true;

            BindResetRequiredCommand(e.NewValue);
            ResetDataContext();
        }

        void BindResetRequiredCommand(object dataContext)
        {
            if (dataContext == null || string.IsNullOrEmpty(ResetFocusName))
            {
                return;
            }

            // Reflection finds a public property with this name on the view model. If none exists,
            // nothing happens. If the property's type cannot hold an ICommand, SetValue throws.
            var commandSetProperty = dataContext.GetType().GetProperty(ResetFocusName);

            //Let's just set the property to the command if this thing found the property
            commandSetProperty?.SetValue(dataContext, ResetRequiredCommand, null);
        }
        #endregion
        
        #endregion
        
        #region Private Properties

        protected IEnumerable<FocusRequiredEntryKey> FocusRequiredEntriesKeys
        {
            get { return FocusRequiredControlsEntries.Keys.OfType<FocusRequiredEntryKey>(); }
        }

        protected FocusRequiredEntryKey GetFocusRequiredEntryKey(UIElement item) 
        {
            // A derived provider that returns null fails here instead of inserting a null key into
            // the dictionary.
            return FocusRequiredEntryKeyProvider(item) 
                ?? throw new InvalidOperationException("Non-nullable key must be provided for the focus required control entries");
        }

        protected virtual FocusRequiredEntryKey FocusRequiredEntryKeyProvider(UIElement item)
        {
            return new FocusRequiredEntryKey(item);
        }

        /// <summary>
        ///     First time load gets the validation borders of all associated required focus
        ///     controls so that we can remove them
        /// </summary>
        void OnLoaded(object sender, EventArgs eventArgs)
        {
            // This clears the error template on this control itself, so no validation border is
            // drawn around the whole group.
            SetValue(Validation.ErrorTemplateProperty, null);

            //If the valid property isn't set, there's no Viewmodel to set its value
            //Lets try to see whether there's an existing state from the prior control init
            //Otherwise, we might as well try to set it ourselves
            if (!IsValid)
            {
                ResetRequiredControls();
            }
        }
         
        #endregion

        #region Dependency Property Extension

        private static readonly object LockObject = new object();

        #endregion

        #region Private Properties

        ICommand _resetRequiredCommand;

        ICommand ResetRequiredCommand
        {
            get
            {
                if (_resetRequiredCommand == null)
                {
                    // The command is created once, so every DataContext it is injected into gets
                    // the same instance.
                    _resetRequiredCommand = new DelegateCommand(ResetRequiredControls);
                }

                return _resetRequiredCommand;
            }
        }

        bool RequiresReset { get; set; }

        /// <summary>
        ///     A marker property to indicate whether we've set our datacontext changed.
        ///     Necessary if, for example, we are a datagridViewmodel where the viewmodel we need
        ///     to reference changes due to binding issue
        /// </summary>
        protected bool IsDataContextSwitch { get; set; }

        #endregion

        #region Private Methods

        void ResetRequiredControls()
        {
            // The flag is set at once, so repeated calls before the callback runs lead to a single
            // rebuild.
            RequiresReset = true;

            // The rebuild waits until ContextIdle, when layout and bindings have settled and the
            // child controls are in the visual tree.
            Dispatcher.BeginInvoke(new Action(OnLayoutUpdated), DispatcherPriority.ContextIdle);
        }

        void ResetDataContext()
        {
            Dispatcher.BeginInvoke(new Action(() =>
                {
                    IsDataContextSwitch = false;

                    OnLayoutUpdatedAndResetDataContext();
                }), 
                DispatcherPriority.ContextIdle);
        }

        #endregion

        #region Event Registration And Deregistration

        private void ReinitializeFocusHandlingWith(FocusHandlingEvent handlingEvent)
        {
            if (FocusRequiredControlsEntries.Count == 0)
            {
                // With nothing registered, there is nothing to rewire. New registrations read
                // FocusHandlingOn directly.
                return;
            }

            foreach (var element in from x in FocusRequiredEntriesKeys select x.Item)
            {
                ReinitializeControlFocusHandlers(handlingEvent, element);
            }
        }
        
        #endregion

        #region Event Handlers

        void OnLayoutUpdatedAndResetDataContext()
        {
            // After a DataContext switch, the entries are rebuilt only if the form is not already
            // valid.
            if (!IsValid)
            {
                RequiresReset = true;
                OnLayoutUpdated();
            }
        }
        
        void OnLayoutUpdated()
        {
            if (!RequiresReset)
            {
                return;
            }

            // The lock is static and shared by every instance. The flag is checked again inside it
            // so that only one caller does the rebuild.
            lock (LockObject)
            {
                //This might end up resetting whenever the scope is outside the properties of the FocusRequired item
                //(i.e. DataContext and/or a control property or useful item is outside the scope it needs to take effect).
                //The general assumption is that within a same visual draw cycle and across forms, 
                //property changes will only result in one round of layoutupdated handling
                if (!RequiresReset)
                {
                    return;
                }

                // The order matters. IsValid is cleared so CheckIsValid computes from the new
                // entries alone. The old entries are cleared so their handlers are detached before
                // registration adds handlers again. The flag is cleared last.
                IsValid = false;

                LayoutUpdatedFocusRequiredControlsClear();

                RegisterAvailableFocusRequiredControls();

                CheckIsValid();

                RequiresReset = false;
            }
        }

        protected virtual void LayoutUpdatedFocusRequiredControlsClear()
        {
            foreach (var item in FocusRequiredControlsEntries)
            {
                // An entry that does not unpack as a key and bool is skipped here, but the Clear
                // below still drops it.
                if (!((DictionaryEntry)item).TryGetTypedEntryValues(out (FocusRequiredEntryKey ElementInfo, bool FocusStatus) entryValues))
                {
                    continue;
                }

                var (elementInfo, focusStatus) = entryValues;
                var element = elementInfo.Item;
                
                RemoveControlFocusHandlers(element);

                // A control that was recorded as visited and has since been disabled is enabled
                // again before its entry is dropped.
                if (focusStatus && !element.IsEnabled)
                {
                    element.IsEnabled = true;
                }
            }

            FocusRequiredControlsEntries.Clear();
        }

        private void RegisterAvailableFocusRequiredControls()
        {
            foreach (DependencyObject element in GetRequiredControls(this))
            {
                if (element is UIElement uIElement)
                {
                    RegisterFocusRequiredControl(uIElement);
                }
            }
        }
        
        #endregion

        #region Required Focus Coordination

        protected virtual void RemoveControlFocusHandlers(UIElement element)
        {
            RemoveFocusHandling(element);
            element.IsEnabledChanged -= EnabledChanged;
        }
        #region Event Handling Methods

        private void RegisterFocusRequiredControl(UIElement element)
        {
            if (element == null)
            {
                return;
            }

            var key = GetFocusRequiredEntryKey(element);

            // Duplicate keys are skipped, which matters because OrderedDictionary.Add throws on a
            // duplicate. A control that holds focus at registration time is not tracked, so it
            // counts as visited.
            if (FocusRequiredControlsEntries.Contains(key) ||
                element.IsKeyboardFocusWithin ||
                element.IsFocused ||
                element.IsKeyboardFocused)
            {
                return;
            }

            FocusRequiredControlsEntries.Add(key, false);
            RegisterFocusEventHandling(element);
            // False marks the control as not yet visited.
            SetValueGotFocus(element, false);
        }

        

        protected virtual void ReinitializeControlFocusHandlers(FocusHandlingEvent handlingEvent, UIElement control)
        {
            // Both handlers are detached before one is attached, so a control never ends up
            // subscribed twice.
            RemoveFocusHandling(control);
            AddFocusHandling(control, handlingEvent);
        }

        protected virtual void RegisterFocusEventHandling(UIElement element)
        {
            AddFocusHandling(element, FocusHandlingOn);
            element.IsEnabledChanged += EnabledChanged;
        }

        void AddFocusHandling(UIElement element, FocusHandlingEvent handlingEvent)
        {
            switch (handlingEvent)
            {
                case FocusHandlingEvent.GotFocus:
                    element.GotFocus += ElementFocusChanged;
                    break;
                case FocusHandlingEvent.LostFocus:
                    element.LostFocus += ElementFocusChanged;
                    break;
            }
        }

        void RemoveFocusHandling(UIElement element)
        {
            // Removing a handler that was never added has no effect, so both handlers are detached
            // whichever mode was in use.
            element.GotFocus -= ElementFocusChanged;
            element.LostFocus -= ElementFocusChanged;
        }

        void ElementFocusChanged(object sender, RoutedEventArgs routedEventArgs)
        {
            UpdateFocus(sender as UIElement);
        }

        #endregion
        #region Helper Methods

        void UpdateFocus(UIElement element)
        {
            if (IsUpdateFocusHandlingAllowed(element))
            {
                UpdateFocusHandling(element);
            }
        }

        protected virtual void UpdateFocusHandling(UIElement element)
        {
            var key = GetFocusRequiredEntryKey(element);

            // In one-time mode, a visited control is dropped and no longer listened to. Otherwise
            // it stays tracked and is marked true.
            if (OneTimeNotify)
            {
                RemoveControlFocusHandlers(element);
                FocusRequiredControlsEntries.Remove(key);
            }
            else
            {
                FocusRequiredControlsEntries[key] = true;
            }

            CheckIsValid();

            // This is set after validity is updated, so anything reacting to the flag sees the new
            // IsValid.
            SetValueGotFocus(element, true);
        }

        protected virtual bool IsUpdateFocusHandlingAllowed(UIElement element)
        {
            // Only tracked controls are handled. In one-time mode, a control already visited is no
            // longer present here.
            return FocusRequiredControlsEntries.Contains(GetFocusRequiredEntryKey(element));
        }

        void CheckIsValid()
        {
            // IsValid latches: once true, it stays true until a rebuild or an IsEnabled change
            // clears it.
            IsValid = IsValid || GetAllControlsValid();
        }

        protected virtual bool IsAllEntriesFocusValid()
        {
            // An empty set of values counts as all true.
            return FocusRequiredControlsEntries.Values.OfType<bool>().All(x => x);
        }

        protected virtual bool IsFocusEntryFocusedOrIgnored(DictionaryEntry entry, out UIElement element)
        {
            element = null;

            if (!entry.TryGetTypedEntryValues(out (FocusRequiredEntryKey Key, bool FocusStatus) entryValues))
            {
                //If this is due to creation/destruction races, it's ok to return true
                return true;
            }

            var (key, focusStatus) = entryValues;

            element = key.Item;

            if (!focusStatus)
            {
                return false;
            }

            return true;
        }

        bool GetAllControlsValid()
        {
            //If it's a NA case, return false, otherwise, loop though and find any false keys, all the while ignoring the not visible ones.
            //Lets check also infer if all keys are true.  This way, we'll avoid checks enumerations in that case
            if (FocusRequiredControlsEntries.Count == 0 || IsAllEntriesFocusValid())
            {
                return true;
            }

            var requiresFocusResult = true;
            
            foreach (DictionaryEntry entry in FocusRequiredControlsEntries)
            {
                if (IsFocusEntryFocusedOrIgnored(entry, out UIElement element))
                {
                    continue;
                }

                // Controls that are null, disabled or hidden do not block completion.
                if (element == null || !element.IsEnabled || !element.IsVisible)
                {
                    continue;
                }
                
                // A read-only TextBox cannot be filled in, so it is not required.
                if (element is TextBox tb && tb.IsReadOnly)
                {
                    continue;
                }

                requiresFocusResult = false;
            }

            return requiresFocusResult;
        }

        private static IEnumerable<DependencyObject> GetRequiredControls(DependencyObject parent)
        {
            var elements = new List<DependencyObject>();

            var amtChildren = VisualTreeHelper.GetChildrenCount(parent);
            
            // The starting element itself is included when it is flagged, including this control
            // on the top-level call.
            if (GetRequiresFocus(parent))
            {
                elements.Add(parent);
            }

            // For each child a recursive function is called to see if the requireshandler property
            // is set to true.  If the control is an element type, it gets added to the 
            // collection
            for (var i = 0; i < amtChildren; i++)
            {
                // A child that is not a UIElement is skipped together with all of its descendants.
                if (!(VisualTreeHelper.GetChild(parent, i) is UIElement element))
                {
                    continue;
                }

                //Don't read us since we're probably getting buried within a bunch of other focus hanlding forms
                if (element is RequiredFocusControl)
                {
                    // A nested RequiredFocusControl and its whole subtree are left to that
                    // control's own tracking.
                    continue;
                }

                elements.AddRange(GetRequiredControls(element));
            }

            return elements;
        }
        
        #endregion
    }
    #endregion
}
