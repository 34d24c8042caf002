/*
 * A borderless, transparent WPF window that hosts an IWorkspaceModel: it sets the model as
 * DataContext, keeps the window title in step with the model's title, initializes the model
 * asynchronously once loaded, and closes itself when the model raises Closing. Its style's
 * template supplies named parts. OnApplyTemplate wires the header for dragging and double-click
 * maximize, the caption buttons for maximize, minimize and restore, and the content host, whose
 * Loaded handler locks the window to fixed-size content. F11 toggles a full-screen mode whose
 * prior settings are kept in _savedMode. ShowDialog marks the window modal so that a model close
 * can set DialogResult.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using Castle.Core.Logging;
using NorreRo.Engine.ViewModels;
using PRIRONOR.WPF.MVVM;
using Control = System.Windows.Forms.Control;

namespace NorreRo.UI.Windows
{
  public class WorkspaceWindow : Window
  {
    #region Fields

    private readonly ILogger _logger;

    private const string PartCloseButtonName = "PART_CloseButton";
    /// <summary>
    /// Set once by the constructor; OnApplyTemplate reads it to collapse the close button, which is
    /// otherwise left as the template draws it.
    /// </summary>
    private bool _closeButtonVisible;

    private const string PartMaximizeButtonName = @"PART_MaximizeButton";
    private ButtonBase _maximizeButton;

    private const string PartMinimizeButtonName = @"PART_MinimizeButton";
    private ButtonBase _minimizeButton;

    private const string PartRestoreButtonName = @"PART_RestoreButton";
    private ButtonBase _restoreButton;

    private const string PartHeaderName = "PART_WindowHeader";
    private UIElement _headerElement;

    private const string PartContentControlName = "PART_ContentControl";
    private ContentControl _ccElement;

    /// <summary>
    /// Only this class holds the key, so only the private setter can write the value, while
    /// template bindings can read it.
    /// </summary>
    private static readonly DependencyPropertyKey WorkspaceModelKey =
      DependencyProperty.RegisterReadOnly("WorkspaceModel", typeof (IWorkspaceModel), typeof (WorkspaceWindow),
        new FrameworkPropertyMetadata(null));

    public static readonly DependencyProperty WorkspaceModelProperty = WorkspaceModelKey.DependencyProperty;

    /// <summary>
    /// Defaults to false and can be written only through the private ModelBusy setter.
    /// </summary>
    private static readonly DependencyPropertyKey ModelBusyKey =
      DependencyProperty.RegisterReadOnly("ModelBusy", typeof (bool), typeof (WorkspaceWindow),
        new FrameworkPropertyMetadata(false));

    public static readonly DependencyProperty ModelBusyProperty = ModelBusyKey.DependencyProperty;

    #endregion

    #region Props

    /// <summary>
    /// Each setter moves its handler from the old element to the new one, so a re-applied template
    /// does not leave handlers on discarded parts.
    /// </summary>
    private ButtonBase MaximizeButton
    {
      get { return _maximizeButton; }
      set
      {
        if (_maximizeButton != null)
        {
          _maximizeButton.Click -= MaximizeButtonOnClick;
        }

        _maximizeButton = value;
        _maximizeButton.Click += MaximizeButtonOnClick;
      }
    }

    private ButtonBase MinimizeButton
    {
      get { return _minimizeButton; }
      set
      {
        if (_minimizeButton != null)
        {
          _minimizeButton.Click -= MinimizeButtonOnClick;
        }

        _minimizeButton = value;
        _minimizeButton.Click += MinimizeButtonOnClick;
      }
    }

    private ButtonBase RestoreButton
    {
      get { return _restoreButton; }
      set
      {
        if (_restoreButton != null)
        {
          _restoreButton.Click -= RestoreButtonOnClick;
        }

        _restoreButton = value;
        _restoreButton.Click += RestoreButtonOnClick;
      }
    }

    private UIElement HeaderElement
    {
      get { return _headerElement; }
      set
      {
        if (_headerElement != null)
        {
          _headerElement.MouseDown -= HeaderMouseDown;
          _headerElement.MouseMove -= HeaderMouseMove;
        }

        _headerElement = value;
        _headerElement.MouseDown += HeaderMouseDown;
        _headerElement.MouseMove += HeaderMouseMove;
      }
    }

    private ContentControl ContentControl
    {
      get { return _ccElement; }
      set
      {
        if (_ccElement != null)
        {
          _ccElement.Loaded -= CcElementOnLoaded;
        }

        _ccElement = value;
        _ccElement.Loaded += CcElementOnLoaded;
      }
    }

    /// <summary>
    /// Walks from the content control to its first visual child, expected to be a ContentPresenter,
    /// and then to that presenter's first child. If that element declares an explicit Width or
    /// Height, the window sizes to content, stops resizing, hides the caption buttons and centres
    /// itself on its owner.
    /// </summary>
    private void CcElementOnLoaded(object sender, RoutedEventArgs routedEventArgs)
    {
      var cc = sender as ContentControl;
      if (cc == null)
        return;

      if (VisualTreeHelper.GetChildrenCount(cc) > 0)
      {
        var presenter = VisualTreeHelper.GetChild(cc, 0);
        if (presenter is ContentPresenter && VisualTreeHelper.GetChildrenCount(presenter) > 0)
        {
          var child = VisualTreeHelper.GetChild(presenter, 0) as FrameworkElement;
          if (child != null)
          {
            // Either dimension is enough: Width=400 with Height unset (NaN) still locks the
            // window.
            if (!double.IsNaN(child.Width) || !double.IsNaN(child.Height))
            {
              SizeToContent = SizeToContent.WidthAndHeight;
              // NoResize also makes ChangeMaximizationState return early, so neither double-click
              // nor drag can change the window state.
              ResizeMode = ResizeMode.NoResize;
              if (MaximizeButton != null)
              {
                MaximizeButton.Visibility = Visibility.Collapsed;
              }

              if (MinimizeButton != null)
              {
                MinimizeButton.Visibility = Visibility.Collapsed;
              }

              if (RestoreButton != null)
              {
                RestoreButton.Visibility = Visibility.Collapsed;
              }

              if (Owner != null)
              {
                // Example: owner Left 100 and Width 1000 with ActualWidth 400 give Left = 100 +
                // (1000 - 400) / 2 = 400.
                Left = Owner.Left + (Owner.Width - this.ActualWidth) / 2;
                Top = Owner.Top + (Owner.Height - this.ActualHeight) / 2;
              }
            }
          }
        }
      }
    }

    public IWorkspaceModel WorkspaceModel
    {
      get
      {
        return (IWorkspaceModel) GetValue(WorkspaceModelProperty);
      }
      private set
      {
        SetValue(WorkspaceModelKey, value);
      }
    }

    public bool ModelBusy
    {
      get
      {
        return (bool)GetValue(ModelBusyProperty);
      }
      private set
      {
        SetValue(ModelBusyKey, value);
      }
    }

    /// <summary>
    /// Becomes true only through this class's ShowDialog; WorkspaceModelOnClosing uses it to decide
    /// whether to set DialogResult.
    /// </summary>
    public bool IsModal { get; private set; }
    #endregion

    static WorkspaceWindow()
    {
      // Makes the window use the style keyed by its own type, whose template holds the PART_
      // elements looked up in OnApplyTemplate.
      DefaultStyleKeyProperty.OverrideMetadata(typeof (WorkspaceWindow),
        new FrameworkPropertyMetadata(typeof (WorkspaceWindow)));
    }

    #region Overrides of UIElement

    /// <summary>
    /// Item1 marks full screen as active; Items 2 to 4 hold the style, state and resize mode to
    /// restore on the next F11.
    /// </summary>
    private (bool, WindowStyle, WindowState, ResizeMode) _savedMode;
    protected override void OnKeyUp(KeyEventArgs e)
    {
      if (e.Key == Key.F11)
      {
        // A second F11 restores the saved values and shows the header again; the first F11 saves
        // the current values before going borderless, maximized and fixed.
        if (_savedMode.Item1)
        {
          WindowStyle = _savedMode.Item2;
          WindowState = _savedMode.Item3;
          ResizeMode = _savedMode.Item4;
          HeaderElement.Visibility = Visibility.Visible;
          _savedMode.Item1 = false;
        }
        else
        {
          _savedMode.Item2 = WindowStyle;
          _savedMode.Item3 = WindowState;
          _savedMode.Item4 = ResizeMode;

          WindowStyle = WindowStyle.None;
          WindowState = WindowState.Maximized;
          ResizeMode = ResizeMode.NoResize;
          HeaderElement.Visibility = Visibility.Collapsed;
          _savedMode.Item1 = true;
        }
      }

      // The base call lets the rest of the KeyUp handling run for every key, F11 included.
      base.OnKeyUp(e);
    }

    #endregion

    #region Methods

    /// <summary>
    /// Detaches the handlers from the previous model, stores the new model in both DataContext and
    /// WorkspaceModel, and then attaches the Closing and title handlers. A null model leaves the
    /// window with no model and no handlers.
    /// </summary>
    public void ChangeWorkspace(IWorkspaceModel workspaceModel)
    {
      var oldWorkspaceModel = DataContext as IWorkspaceModel;
      if (oldWorkspaceModel != null)
      {
        oldWorkspaceModel.Closing -= WorkspaceModelOnClosing;
        // WorkspaceModel still refers to the old model here, because it is reassigned only below.
        if (WorkspaceModel.Title != null)
        {
          WorkspaceModel.Title.AfterChange -= TitleOnAfterChange;
        }
      }

      DataContext = WorkspaceModel = workspaceModel;

      if (WorkspaceModel == null)
        return;

      WorkspaceModel.Closing += WorkspaceModelOnClosing;

      if (WorkspaceModel.Title != null)
      {
        // The title is copied now and then kept in sync by TitleOnAfterChange.
        Title = workspaceModel.Title.Value;
        WorkspaceModel.Title.AfterChange += TitleOnAfterChange;
      }

      // Before the window loads, the Loaded handler initializes; after that, the new model is
      // initialized here without blocking the UI thread.
      if (IsLoaded)
      {
        InitializeLoadedWorkspace();
      }
    }

    /// <summary>
    /// This async void wrapper lets ChangeWorkspace start initialization without awaiting it;
    /// ConfigureAwait(true) resumes on the UI thread.
    /// </summary>
    private async void InitializeLoadedWorkspace()
    {
      await InitializeWorkspace().ConfigureAwait(true);
    }

    public WorkspaceWindow(IWorkspaceModel workspaceModel, ILogger logger, WindowState initialState,
      bool closeButtonVisible = true)
    {
      _logger = logger;

      _closeButtonVisible = closeButtonVisible;

      // WPF accepts AllowsTransparency only together with WindowStyle None, and both must be set
      // before the window is shown.
      AllowsTransparency = true;
      WindowStyle        = WindowStyle.None;
      WindowState        = initialState;

      WindowStartupLocation = WindowStartupLocation.CenterOwner;


      // The constructor requires a model, although later ChangeWorkspace calls may pass null.
      ChangeWorkspace(workspaceModel ?? throw new ArgumentNullException("workspaceModel"));

      // Initializes whatever model is current at load time, which covers the model set before
      // IsLoaded became true.
      Loaded += async (_, _) => { await InitializeWorkspace().ConfigureAwait(true); };
    }

    /// <summary>
    /// Awaits the model's Initialize with no cancellation and then activates the window. A
    /// cancellation is only logged at debug level; any other failure is logged with the model's
    /// type and rethrown.
    /// </summary>
    private async Task InitializeWorkspace()
    {
      if (WorkspaceModel != null)
      {
        try
        {
          await WorkspaceModel.Initialize(System.Threading.CancellationToken.None);

          Activate();
        }
        catch (OperationCanceledException e)
        {
          _logger.Debug(e.Message, e);
        }
        catch (Exception e)
        {
          _logger.Error(string.Format("Error initializing workspace {0}", WorkspaceModel.GetType()), e);
          throw;
        }
      }
    }

    private void TitleOnAfterChange(object sender, EventArgs e)
    {
      // With a null Title the window title becomes null instead of throwing.
      Title = WorkspaceModel.Title?.Value;
    }

    /// <summary>
    /// Unsubscribes first so that a repeated Closing event does not close the window again; for a
    /// modal window the model's Result becomes the value returned from ShowDialog.
    /// </summary>
    private void WorkspaceModelOnClosing(object sender, ClosingEventArgs eventArgs)
    {
      WorkspaceModel.Closing -= WorkspaceModelOnClosing;

      if (IsModal)
      {
        DialogResult = eventArgs.Result;
      }

      Close();
    }

    /// <summary>
    /// Looks up the template parts by name; assigning them through the properties attaches their
    /// event handlers.
    /// </summary>
    public override void OnApplyTemplate()
    {
      base.OnApplyTemplate();

      MaximizeButton = GetTemplateChild(PartMaximizeButtonName) as ButtonBase;
      MinimizeButton = GetTemplateChild(PartMinimizeButtonName) as ButtonBase;
      RestoreButton  = GetTemplateChild(PartRestoreButtonName) as ButtonBase;

      ButtonBase closeButton = GetTemplateChild(PartCloseButtonName) as ButtonBase;
      if (closeButton != null)
      {
        // The close button is only ever collapsed here, never made visible.
        if (!_closeButtonVisible)
        {
          closeButton.Visibility = Visibility.Collapsed;
        }
      }

      HeaderElement  = GetTemplateChild(PartHeaderName) as UIElement;
      ContentControl = GetTemplateChild(PartContentControlName) as ContentControl;
    }

    #endregion

    #region Event Handlers
    /// <summary>
    /// While the left button is held, a window that is not Normal goes through
    /// ChangeMaximizationState first and is moved under the cursor; DragMove then hands the drag to
    /// the system.
    /// </summary>
    private void HeaderMouseMove(object sender, MouseEventArgs e)
    {
      if (e.LeftButton == MouseButtonState.Pressed)
      {
        if (WindowState != WindowState.Normal)
        {
          ChangeMaximizationState();
          // Control.MousePosition is in screen coordinates; with the cursor at Y 200 and a header
          // height of 40, Top becomes 180, centring the header on the cursor.
          Top = Control.MousePosition.Y - HeaderElement.RenderSize.Height*0.5d;
        }

        DragMove();
      }
    }

    private void HeaderMouseDown(object sender, MouseButtonEventArgs mouseButtonEventArgs)
    {
      if (mouseButtonEventArgs.ChangedButton == MouseButton.Left)
      {
        // A double-click with the left button toggles maximization.
        if (mouseButtonEventArgs.ClickCount == 2)
        {
          ChangeMaximizationState();
        }
      }
    }

    private void MaximizeButtonOnClick(object sender, RoutedEventArgs routedEventArgs)
    {
      ChangeMaximizationState();
    }

    /// <summary>
    /// Toggles between Normal and Maximized and swaps the visibility of the Maximize and Restore
    /// buttons. It does nothing while resizing is disabled (fixed-size content or full screen) or
    /// while the window is minimized.
    /// </summary>
    private void ChangeMaximizationState()
    {
      if (ResizeMode == ResizeMode.NoResize)
      {
        return;
      }

      switch (WindowState)
      {
        case WindowState.Normal:
          WindowState = WindowState.Maximized;

          if (RestoreButton != null)
          {
            RestoreButton.Visibility = Visibility.Visible;
          }
          MaximizeButton.Visibility = Visibility.Collapsed;
          break;
        case WindowState.Maximized:
          WindowState = WindowState.Normal;
          if (MaximizeButton != null)
          {
            MaximizeButton.Visibility = Visibility.Visible;
          }
          RestoreButton.Visibility = Visibility.Collapsed;
          break;
        case WindowState.Minimized:
          break;
        default:
          // Reached only for WindowState values outside the three named members.
          throw new ArgumentOutOfRangeException();
      }
    }

    private void MinimizeButtonOnClick(object sender, RoutedEventArgs routedEventArgs)
    {
      WindowState = WindowState.Minimized;
    }

    private void RestoreButtonOnClick(object sender, RoutedEventArgs routedEventArgs)
    {
      ChangeMaximizationState();
    }

    #endregion

    /// <summary>
    /// This method hides the base ShowDialog instead of overriding it, so a call through a Window
    /// reference skips it and leaves IsModal false.
    /// </summary>
    public bool? ShowDialog()
    {
      IsModal = true;
      return base.ShowDialog();
    }
  }
}
