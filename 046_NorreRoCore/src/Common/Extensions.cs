/*
 * Extension methods and WPF types for walking and building the visual tree, truncating text, and
 * testing by hit test whether another element covers an element's corners. The file also holds a
 * flags-to-Visibility converter, a ComboBox that copies its keyboard focus state into a bindable
 * property, and a TextBlock that puts a format string on its Text binding. The attached properties
 * in FocusBehavior move keyboard focus to the first focusable element under a control on Loaded,
 * on DataContextChanged, or when a watched IChangeableElement raises ElementChanged. For that last
 * case a static dictionary of weak references pairs each watched element with the control to
 * focus. Entries leave the dictionary when either side is collected, or after the first focus when
 * OneTimeFocus is true. The hit-test path runs IsElementClickable, then GetAbsolutePlacement, then
 * IsPointClickable for each corner, which calls HitTest.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

using PRIRONOR.WPF.MVVM;

namespace NorreRo.Core.Common
{
    public static class Extensions
    {
        #region Dependency Objects
        /// <summary>
        /// Climbs visual parents one at a time through GetParent and looks only at locally set
        /// values. The first local value found is cast to T and returned. For example, if the
        /// property is set on the grandparent but not on obj or its parent, the loop checks obj,
        /// then the parent, then returns the grandparent's value. If no level sets it, the result
        /// is default(T), so inherited values and defaults are never returned.
        /// </summary>
        public static T GetAnyLevelDependencyValue<T>(this DependencyObject obj, DependencyProperty property)
        {
            var current = obj;

            // recurse into the visual tree, starting with the 
            // DependencyObject which called this sample
            while (current != null)
            {
                // try and get the value on the current node
                // note: we want to check if it's set rather than asking
                // for it, so we can ignore the inherited value. 
                if (HasPropertySet(current, property))
                {
                    // if the value was set at the current level,
                    // return it
                    return (T)current.GetValue(property);
                }

                current = GetParent(current);
            }

            // the value hasn't been set on this node or 
            // any of its parents, so return the default value
            return default(T);
        }

        /// <summary>
        /// ReadLocalValue returns the DependencyProperty.UnsetValue singleton when there is no
        /// local value, so inherited and default values count as unset.
        /// </summary>
        public static bool HasPropertySet(this DependencyObject obj, DependencyProperty property)
        {
            var currentValue = obj.ReadLocalValue(property);
            return !(currentValue == DependencyProperty.UnsetValue);
        }

        public static DependencyObject GetParent(this DependencyObject obj)
        {
            return GetParent<DependencyObject>(obj);
        }

        /// <summary>
        /// Recursively returns the nearest visual ancestor that is a T or a subclass of T; obj
        /// itself is never tested. Returns null once the root is passed.
        /// </summary>
        public static T GetParent<T>(this DependencyObject obj)
            where T : DependencyObject
        {
            var parent = VisualTreeHelper.GetParent(obj);
            if (parent == null)
                return default;

            if (parent is T t)
                return t;

            return GetParent<T>(parent);
        }

        /// <summary>
        /// Climbs like GetParent, but an ancestor matches when its runtime type equals any entry in
        /// types or derives from one. obj itself is never tested. The result is null for an empty
        /// types array or when no ancestor matches.
        /// </summary>
        public static DependencyObject GetParentOfAnyOfTypes(this DependencyObject obj, params Type[] types)
        {
            // If none, just bail right away
            if (!types.Any())
                return null;

            var parent = VisualTreeHelper.GetParent(obj);
            if (parent == null)
                return null;

            Type parentType = null;

            // Every type is checked even after a match; only whether parentType ends up non-null
            // matters.
            foreach (var type in types)
            {
                var depObjectType = parent.GetType();
                if (depObjectType == type ||
                        depObjectType.IsSubclassOf(type))
                    parentType = type;
            }

            if (parentType != null)
                return parent;

            return GetParentOfAnyOfTypes(parent, types);
        }

        /// <summary>
        /// Depth-first search that returns the first descendant of type T; obj itself is not
        /// tested. Each child's whole subtree is searched before its next sibling. For example, a
        /// panel holding a Border with a TextBox, followed by a TextBox, returns the TextBox inside
        /// the Border. Returns null if no descendant matches.
        /// </summary>
        public static T GetChild<T>(this DependencyObject obj)
            where T : DependencyObject
        {
            T submenu = default;

            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);

                if (child is T t)
                {
                    return t;
                }
                else
                {
                    // Stops at the first match found in this subtree; otherwise goes on to the
                    // next sibling.
                    submenu = GetChild<T>(child);
                    if (submenu != null)
                        break;
                }
            }

            return submenu;
        }

        /// <summary>
        /// Lazy iterator that yields every descendant of type T, depth first, parent before
        /// children. It keeps descending below matches too. The tree is read while the sequence is
        /// enumerated, and a null start yields nothing.
        /// </summary>
        public static IEnumerable<T> FindChildren<T>(this DependencyObject depObj)
            where T : DependencyObject
        {
            if (depObj != null)
            {
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(depObj, i);

                    if (child is T t)
                    {
                        yield return t;
                    }

                    foreach (T childOfChild in FindChildren<T>(child))
                    {
                        yield return childOfChild;
                    }
                }
            }
        }
        #endregion

        #region Building the visual tree
        /// <summary>
        /// Applies each element's template before counting its children, so parts created by
        /// templates exist by the time the recursion reaches them. Children that are not
        /// FrameworkElements are skipped together with their subtrees.
        /// </summary>
        public static void BuildVisualTree(this FrameworkElement obj)
        {
            obj.ApplyTemplate();
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                if (!(VisualTreeHelper.GetChild(obj, i) is FrameworkElement child))
                    continue;

                child.BuildVisualTree();
            }
        }
        #endregion

        #region Displaying text
        /// <summary>
        /// Returns at most maxLength leading characters, and null stays null. For example, "abcdef"
        /// with 3 gives "abc", while "ab" with 3 comes back unchanged.
        /// </summary>
        public static string Left(this string input, int maxLength)
        {
            string displayText = input;
            if (input != null && input.Length > maxLength)
                displayText = input.Substring(0, maxLength);
            return displayText;
        }
        #endregion

        #region Determine if an element is hidden behind another element
        /// <summary>
        /// Probes four points, each one unit inside a corner of the element's rectangle relative to
        /// the container. The first result is true when all four probes reach the element; the
        /// second is true when at least one does. For example, an element at (10,20) sized 100x50
        /// is probed at (11,21), (11,69), (109,21) and (109,69).
        /// </summary>
        public static (bool AreCornersClickable, bool IsPartiallyClickable) IsElementClickable(this UIElement container, UIElement element, Type elementType)
        {
            if (elementType == null)
                throw new ArgumentNullException(nameof(elementType));

            var isPartiallyClickable = false;
            // If either argument is not a FrameworkElement, or the element has no
            // PresentationSource, the placement is an empty Rect at (0,0). The probes then fall at
            // (1,1), (1,-1), (-1,1) and (-1,-1).
            var absolutePos = GetAbsolutePlacement(container as FrameworkElement, element as FrameworkElement);
            var cornerTopLeftClickable = IsPointClickable(new Point(absolutePos.TopLeft.X + 1, absolutePos.TopLeft.Y + 1), container, element, elementType);
            var cornerBottomLeftClickable = IsPointClickable(new Point(absolutePos.BottomLeft.X + 1, absolutePos.BottomLeft.Y - 1), container, element, elementType);
            var cornerTopRightClickable = IsPointClickable(new Point(absolutePos.TopRight.X - 1, absolutePos.TopRight.Y + 1), container, element, elementType);
            var cornerBottomRightClickable = IsPointClickable(new Point(absolutePos.BottomRight.X - 1, absolutePos.BottomRight.Y - 1), container, element, elementType);
            if (cornerTopLeftClickable || cornerBottomLeftClickable || cornerTopRightClickable || cornerBottomRightClickable)
                isPartiallyClickable = true;

            return (cornerTopLeftClickable && cornerBottomLeftClickable && cornerTopRightClickable && cornerBottomRightClickable, isPartiallyClickable);
        }

        /// <summary>
        /// A point counts as clickable when the hit test returns a visual that is the element
        /// itself, or whose visual subtree contains the element.
        /// </summary>
        private static bool IsPointClickable(Point p, UIElement container, UIElement element, Type elementType)
        {
            bool IsChildOf(DependencyObject parent, DependencyObject child)
            {
                // Identity is decided by comparing GetHashCode values, first for the hit itself
                // and then for each of its descendants.
                if (child.GetHashCode() == parent.GetHashCode())
                    return true;

                foreach (var item in parent.FindChildren<DependencyObject>())
                {
                    if (item.GetHashCode() == child.GetHashCode())
                        return true;
                }

                return false;
            }

            var hitTestResult = HitTest(p, container, elementType);

            return hitTestResult != null && IsChildOf(hitTestResult, element);
        }

        /// <summary>
        /// Runs a point hit test over the container and returns a single visual, or null if nothing
        /// qualifies. Whichever callback first records a result and stops decides the answer.
        /// </summary>
        private static DependencyObject HitTest(Point p, UIElement container, Type elementType)
        {
            DependencyObject hitTestResult = null;

            HitTestFilterCallback filterCallback = potentialHitTestTarget =>
            {
                // Matches the exact runtime type only, so subclasses of elementType fall through
                // to Continue. The matching visual is recorded even though it is never handed to
                // the result callback.
                if (potentialHitTestTarget.GetType() == elementType)
                {
                    //result is set here because filter is called 
                    //after result is called in certain conditions
                    //reference --> http://msdn.microsoft.com/en-us/library/system.windows.media.visualtreehelper.hittest.aspx
                    hitTestResult = potentialHitTestTarget;
                    return HitTestFilterBehavior.Stop;
                }
                return HitTestFilterBehavior.Continue;
            };

            HitTestResultCallback resultCallback = result =>
            {
                // Only a UIElement whose own Visibility is Visible is accepted; this does not
                // check the visibility of its ancestors.
                if (result.VisualHit is UIElement elm && 
                    elm.Visibility == Visibility.Visible)
                {
                    hitTestResult = result.VisualHit;
                    return HitTestResultBehavior.Stop;
                }
                return HitTestResultBehavior.Continue;
            };

            PointHitTestParameters hitTestParams = new PointHitTestParameters(p);
            VisualTreeHelper.HitTest(container, filterCallback, resultCallback, hitTestParams);
            return hitTestResult;
        }

        /// <summary>
        /// Returns the element's rectangle in device-independent units, either on screen or offset
        /// from the container's top-left corner. The size is always ActualWidth by ActualHeight.
        /// </summary>
        private static Rect GetAbsolutePlacement(FrameworkElement container, FrameworkElement element, bool relativeToScreen = false)
        {
            if (container is null ||
                element is null)
                return default;

            var src = PresentationSource.FromVisual(element);
            if (src is null)
                return default;

            // PointToScreen gives device pixels, and TransformFromDevice turns them back into
            // device-independent units so they match ActualWidth and ActualHeight.
            var absolutePosElement = element.PointToScreen(new Point(0, 0));
            var transform = src.CompositionTarget.TransformFromDevice;
            absolutePosElement = transform.Transform(absolutePosElement);

            if (relativeToScreen)
                return new Rect(absolutePosElement.X, absolutePosElement.Y, element.ActualWidth, element.ActualHeight);

            var absolutePosContainer = container.PointToScreen(new Point(0, 0));
            transform = src.CompositionTarget.TransformFromDevice;
            absolutePosContainer = transform.Transform(absolutePosContainer);
            // For example, an element at screen (300,200) inside a container at (250,150) ends up
            // at (50,50).
            absolutePosElement = new Point(absolutePosElement.X - absolutePosContainer.X, absolutePosElement.Y - absolutePosContainer.Y);

            return new Rect(absolutePosElement.X, absolutePosElement.Y, element.ActualWidth, element.ActualHeight);
        }

        #endregion
    }

    /// <summary>
    /// Shows TrueValue when every bit set in the converter parameter is also set in the bound
    /// value, and FalseValue otherwise.
    /// </summary>
    public class FlagsEnumToVisibilityConverter : IValueConverter
    {
        public Visibility TrueValue { get; set; } = Visibility.Visible;

        public Visibility FalseValue { get; set; } = Visibility.Collapsed;

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Both value and parameter must be convertible by Convert.ToInt32, for example an enum
            // value or a numeric string. A null parameter becomes 0, which always yields
            // TrueValue.
            int intval = System.Convert.ToInt32(value);
            int flgval = System.Convert.ToInt32(parameter);
            // For example, a value of 6 with a parameter of 2 gives 6&2=2, so TrueValue. With a
            // parameter of 3 it gives 6&3=2, not 3, so FalseValue.
            return ((intval & flgval) == flgval) ? TrueValue : FalseValue;
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// HasFocus follows IsKeyboardFocusWithin, so it stays true while focus is anywhere inside the
    /// ComboBox. Setting HasFocus from a binding does not move focus; its value is overwritten at
    /// the next focus change.
    /// </summary>
    public class FocusableComboBox : ComboBox
    {
        public bool HasFocus
        {
            get => (bool)GetValue(HasFocusDependency);
            set => SetValue(HasFocusDependency, value);
        }

        protected override void OnIsKeyboardFocusWithinChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnIsKeyboardFocusWithinChanged(e);

            HasFocus = (bool)e.NewValue;
        }

        public static readonly DependencyProperty HasFocusDependency =
            DependencyProperty.Register("HasFocus", typeof(bool), typeof(FocusableComboBox), new PropertyMetadata(false));
    }

    public static class FocusBehavior
    {
        /// <summary>
        /// Only a change to true attaches handlers, and only on a Control; a false value attaches
        /// nothing. Each Loaded or DataContextChanged event then focuses the first focusable
        /// element in the control's subtree.
        /// </summary>
        public static readonly DependencyProperty FocusFirstProperty =
            DependencyProperty.RegisterAttached("FocusFirst", typeof(bool), typeof(FocusBehavior), new PropertyMetadata(false, OnFocusFirstPropertyChanged));

        public static bool GetFocusFirst(UIElement control)
        {
            return (bool)control.GetValue(FocusFirstProperty);
        }
        public static void SetFocusFirst(UIElement control, bool value)
        {
            control.SetValue(FocusFirstProperty, value);
        }

        static void OnFocusFirstPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            if (!(obj is Control control))
                return;

            if (!(args.NewValue is bool))
                return;

            if ((bool)args.NewValue)
            {
                control.Loaded += HandleFirstAvailableControlFocus;
                control.DataContextChanged += HandleFirstAvailableControlFocus;
            }
        }

        /// <summary>
        /// Overload for DataContextChanged. It detaches itself only when OneTimeFocus is true on
        /// the element, so with OneTimeFocus false it focuses on every change of DataContext.
        /// </summary>
        public static void HandleFirstAvailableControlFocus(object element, DependencyPropertyChangedEventArgs args)
        {
            if (!(element is Control control))
                return;

            FocusOnFirstAvailableControl((UIElement)element, out var continueHandling);
            if (continueHandling)
                return;

            control.DataContextChanged -= HandleFirstAvailableControlFocus;
        }

        /// <summary>
        /// Overload for Loaded, with the same one-time rule. C# picks the overload from the
        /// delegate type at += and -=.
        /// </summary>
        public static void HandleFirstAvailableControlFocus(object element, RoutedEventArgs args)
        {
            if (!(element is Control control))
                return;

            FocusOnFirstAvailableControl((UIElement)element, out var continueHandling);
            if (continueHandling)
                return;

            control.Loaded -= HandleFirstAvailableControlFocus;
        }

        /// <summary>
        /// continueHandling is computed before the search. With OneTimeFocus true, the handlers
        /// detach even when nothing focusable was found.
        /// </summary>
        static void FocusOnFirstAvailableControl(UIElement element, out bool continueHandling)
        {
            continueHandling = !(bool)element.GetValue(OneTimeFocusProperty);

            var firstFocusable = GetFirstFocusable(element);
            if (firstFocusable != null)
            {
                firstFocusable.Focus();
            }
        }

        /// <summary>
        /// Depth-first search that includes element itself. A candidate must be Focusable, enabled
        /// and visible, and a Control must also be a tab stop. For example, a Grid holding a Label
        /// and then a TextBox returns the TextBox, because Grid and Label are not focusable by
        /// default.
        /// </summary>
        static UIElement GetFirstFocusable(UIElement element)
        {
            // A DoubleUpDown is replaced by the first TextBox in its visual tree. If it has none,
            // the result is null.
            if (element is Microsoft.Windows.Controls.DoubleUpDown)
                element = element.GetChild<TextBox>();

            if (element == null) return null;

            if (element.Focusable && element.IsEnabled && element.IsVisible)
            {
                if ((!(element is Control control) || control.IsTabStop))
                    return element;
            }

            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(element); i++)
            {
                var child = VisualTreeHelper.GetChild(element, i) as UIElement;
                if (child == null) continue;
                var focusable = GetFirstFocusable(child);
                if (focusable != null)
                    return focusable;
            }

            return null;
        }

        /// <summary>
        /// Focuses the control itself on every Loaded event. On DataContextChanged it focuses the
        /// first focusable element in the control's subtree, which can be the control itself.
        /// OneTimeFocus affects only the DataContextChanged handler.
        /// </summary>
        public static readonly DependencyProperty FocusHereProperty =
            DependencyProperty.RegisterAttached("FocusHere", typeof(bool), typeof(FocusBehavior), new PropertyMetadata(false, OnFocusHerePropertyChanged));

        public static bool GetFocusHere(Control control)
        {
            return (bool)control.GetValue(FocusHereProperty);
        }
        public static void SetFocusHere(Control control, bool value)
        {
            control.SetValue(FocusHereProperty, value);
        }

        static void OnFocusHerePropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            if (!(obj is Control control))
                return;

            if (!(args.NewValue is bool))
                return;

            if ((bool)args.NewValue)
            {
                control.Loaded += (sender, e) => control.Focus();

                control.DataContextChanged += HandleFirstAvailableControlFocus;
            }
        }

        /// <summary>
        /// When the bound IChangeableElement raises ElementChanged, focus moves to the first
        /// focusable element under the control this property is set on.
        /// </summary>
        public static readonly DependencyProperty FocusHereOnChangeOfProperty =
            DependencyProperty.RegisterAttached("FocusHereOnChangeOf", typeof(IChangeableElement), typeof(FocusBehavior), new PropertyMetadata(null, OnFocusHereOnChangeOfPropertyChanged));

        /// <summary>
        /// Shared by every control. Weak references on both sides mean the dictionary keeps neither
        /// the watched element nor the control alive. Each AddTargetHandling call adds a new key,
        /// so lookups scan the keys in GetChangeableTargetEntry rather than hashing a target.
        /// </summary>
        static readonly Dictionary<WeakReference<IChangeableElement>, WeakReference<DependencyObject>> _targetChangeFocusPairs = new Dictionary<WeakReference<IChangeableElement>, WeakReference<DependencyObject>>();

        public static IChangeableElement GetFocusHereOnChangeOf(DependencyObject dp)
        {
            return (IChangeableElement)dp.GetValue(FocusHereOnChangeOfProperty);
        }
        public static void SetFocusHereOnChangeOf(DependencyObject dp, IChangeableElement value)
        {
            dp.SetValue(FocusHereOnChangeOfProperty, value);
        }

        /// <summary>
        /// Serves both FocusHereOnChangeOf and FocusHereOnChangeOfAny, so old and new values may be
        /// a single element or a sequence. Old targets are released even on non-Control objects,
        /// but new targets are added only for Controls. Dead entries are pruned last.
        /// </summary>
        static void OnFocusHereOnChangeOfPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            void RemoveOldTargetHandling()
            {
                if (args.OldValue is IChangeableElement target)
                {
                    RemoveTargetHandling(target);
                }
                else if (args.OldValue is IEnumerable<IChangeableElement> targets)
                {
                    // A sequence is enumerated only here, so items added to it later are not
                    // watched.
                    foreach (var item in targets)
                    {
                        RemoveTargetHandling(item);
                    }
                }
            }

            void AddNewTargetHandling()
            {
                if (args.NewValue is IChangeableElement target)
                {
                    AddTargetHandling(target);
                }
                else if (args.NewValue is IEnumerable<IChangeableElement> targets)
                {
                    foreach (var item in targets)
                    {
                        AddTargetHandling(item);
                    }
                }
            }

            void RemoveTargetHandling(IChangeableElement target)
            {
                // The entry is found by target alone, so it is the first entry for that target,
                // whichever control it was paired with.
                var targetRef = GetChangeableTargetEntry(target);
                if (targetRef != null)
                {
                    targetRef.TryGetTarget(out var t);
                    t.ElementChanged -= HandleFocusHereOnTargetChanged;
                    _targetChangeFocusPairs.Remove(targetRef);
                }
            }

            void AddTargetHandling(IChangeableElement target)
            {
                target.ElementChanged += HandleFocusHereOnTargetChanged;
                _targetChangeFocusPairs[new WeakReference<IChangeableElement>(target)] = new WeakReference<DependencyObject>(obj);
            }

            RemoveOldTargetHandling();
            if (!(obj is Control))
                return;

            AddNewTargetHandling();

            CleanupTargetlessFocuses();
        }

        /// <summary>
        /// Looks up the control paired with the sender. If there is no entry or the control has
        /// been collected, it prunes the dictionary and returns. Otherwise it focuses the control
        /// on the dispatcher.
        /// </summary>
        private static void HandleFocusHereOnTargetChanged(object sender, ElementChangedEventArgs e)
        {
            var targetRef = GetChangeableTargetEntry(sender);
            if (targetRef == null)
            {
                CleanupTargetlessFocuses();
                return;
            }

            targetRef.TryGetTarget(out var target);
            _targetChangeFocusPairs[targetRef].TryGetTarget(out var dp);
            if (dp == null)
            {
                CleanupTargetlessFocuses();
                return;
            }

            // Loaded priority runs the focus after work queued at higher priorities such as
            // DataBind and Render. Nothing runs when there is no current Application.
            Application.Current?.Dispatcher?.BeginInvoke(new System.Action(() =>
            {
                FocusOnFirstAvailableControl((UIElement)dp, out var continueHandling);
                if (!continueHandling)
                {
                    // With OneTimeFocus true on the control, the target stops being watched after
                    // this first focus.
                    target.ElementChanged -= HandleFocusHereOnTargetChanged;
                    _targetChangeFocusPairs.Remove(targetRef);
                }
            }), System.Windows.Threading.DispatcherPriority.Loaded);
        }

        /// <summary>
        /// Linear scan; == compares references because sender is typed object. Returns null when no
        /// live key holds the sender.
        /// </summary>
        private static WeakReference<IChangeableElement> GetChangeableTargetEntry(object sender)
        {
            return _targetChangeFocusPairs.Keys.FirstOrDefault(x => x.TryGetTarget(out var target) && target != null && target == sender);
        }

        private static void CleanupTargetlessFocuses()
        {
            // The keys are copied with ToList so that entries can be removed during the loop. An
            // entry goes when either its watched element or its control has been collected.
            _targetChangeFocusPairs.Keys.ToList().ForEach(wr =>
            {
                if (!wr.TryGetTarget(out _) || !_targetChangeFocusPairs[wr].TryGetTarget(out _))
                    _targetChangeFocusPairs.Remove(wr);
            });
        }

        /// <summary>
        /// Sequence form of FocusHereOnChangeOf. It shares the same change callback, so every item
        /// in the sequence is watched.
        /// </summary>
        public static readonly DependencyProperty FocusHereOnChangeOfAnyProperty =
            DependencyProperty.RegisterAttached("FocusHereOnChangeOfAny", typeof(IEnumerable<IChangeableElement>), typeof(FocusBehavior), new PropertyMetadata(null, OnFocusHereOnChangeOfPropertyChanged));

        public static IEnumerable<IChangeableElement> GetFocusHereOnChangeOfAny(DependencyObject dp)
        {
            return (IEnumerable<IChangeableElement>)dp.GetValue(FocusHereOnChangeOfAnyProperty);
        }
        public static void SetFocusHereOnChangeOfAny(DependencyObject dp, IEnumerable<IChangeableElement> value)
        {
            dp.SetValue(FocusHereOnChangeOfAnyProperty, value);
        }


        /// <summary>
        /// Read from the focused element at each event and never watched for changes, so it takes
        /// effect only if it is set before the event fires. When true, each handler detaches after
        /// its first run.
        /// </summary>
        public static readonly DependencyProperty OneTimeFocusProperty =
                    DependencyProperty.RegisterAttached("OneTimeFocus",
                        typeof(bool), typeof(FocusBehavior), new UIPropertyMetadata(false));

        public static bool GetOneTimeFocus(Control control)
        {
            return (bool)control.GetValue(OneTimeFocusProperty);
        }
        public static void SetOneTimeFocus(Control control, bool value)
        {
            control.SetValue(OneTimeFocusProperty, value);
        }
    }

    /// <summary>
    /// When TextFormat changes, the existing Text binding is rebuilt with that StringFormat. A Text
    /// binding set after TextFormat is not reformatted, and a null or empty TextFormat leaves the
    /// current binding in place.
    /// </summary>
    public class FormattingTextBlock : TextBlock
    {
        static readonly DependencyProperty TextFormatProperty =
            DependencyProperty.Register("TextFormat", typeof(string),
                typeof(FormattingTextBlock),
                new UIPropertyMetadata(null, OnTextFormatChanged));

        public string TextFormat
        {
            get => (string)GetValue(TextFormatProperty);
            set => SetValue(TextFormatProperty, value);
        }

        static void OnTextFormatChanged(
            DependencyObject dependencyObject,
            DependencyPropertyChangedEventArgs args)
        {
            if (dependencyObject is FormattingTextBlock instance)
            {
                // GetBinding returns null unless Text holds a plain Binding.
                var binding = BindingOperations.GetBinding(instance, TextProperty);
                if (binding != null &&
                    !string.IsNullOrEmpty(instance.TextFormat))
                {
                    // A Binding cannot be changed once it is in use, so a copy carries the new
                    // StringFormat and replaces the original.
                    var clone = CloneBinding(binding);
                    clone.StringFormat = instance.TextFormat;
                    BindingOperations.SetBinding(instance, TextProperty, clone);
                }

                // Force an update on the TextBlock.
                instance.UpdateLayout();
            }
        }

        /// <summary>
        /// Copies the settable Binding properties one by one. The StringFormat copied here is
        /// overwritten by the caller.
        /// </summary>
        static Binding CloneBinding(Binding original)
        {
            Binding retVal = new Binding()
                {
                    Path = original.Path,
                    XPath = original.XPath,
                    Mode = original.Mode,
                    Converter = original.Converter,
                    ConverterCulture = original.ConverterCulture,
                    ConverterParameter = original.ConverterParameter,
                    FallbackValue = original.FallbackValue,
                    TargetNullValue = original.TargetNullValue,
                    NotifyOnSourceUpdated = original.NotifyOnSourceUpdated,
                    NotifyOnTargetUpdated = original.NotifyOnTargetUpdated,
                    NotifyOnValidationError = original.NotifyOnValidationError,
                    UpdateSourceExceptionFilter = original.UpdateSourceExceptionFilter,
                    UpdateSourceTrigger = original.UpdateSourceTrigger,
                    ValidatesOnDataErrors = original.ValidatesOnDataErrors,
                    ValidatesOnExceptions = original.ValidatesOnExceptions,
                    BindingGroupName = original.BindingGroupName,
                    BindsDirectlyToSource = original.BindsDirectlyToSource,
                    AsyncState = original.AsyncState,
                    IsAsync = original.IsAsync,
                    StringFormat = original.StringFormat,
                };

            // Source, RelativeSource and ElementName are each set only when non-null, because a
            // Binding throws if more than one source kind is assigned, even as null.
            if (original.Source != null)
                retVal.Source = original.Source;
            if (original.RelativeSource != null)
                retVal.RelativeSource = original.RelativeSource;
            if (original.ElementName != null)
                retVal.ElementName = original.ElementName;

            // The copy shares the same validation rule objects rather than new ones.
            foreach (ValidationRule rule in original.ValidationRules)
                retVal.ValidationRules.Add(rule);

            return retVal;
        }
    }
}
