/*
 * Shows workspace models in WPF windows and keeps, for each open window, a stack of workspaces
 * with one completion source per workspace. CreateWindow either opens a new window or pushes onto
 * an existing non-modal one, and PushWorkspace makes the pushed workspace the one displayed.
 * Closing a window pops its top workspace and cancels the close while an earlier workspace
 * remains, so closing steps back through the stack. The Closed handler then drains whatever is
 * left and drops the window's entry. Tasks from ShowWorkspace complete when their workspace is
 * popped, while ShowModalWorkspace blocks in ShowDialog and completes the modal window's source
 * itself.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Castle.Core.Logging;
using NorreRo.Engine;
using NorreRo.Engine.Services;
using NorreRo.Engine.ViewModels;
using NorreRo.UI.Windows;

namespace NorreRo.Services
{
    public class VisualizationService : IVisualizationService
    {
        public bool ShowModalWorkspace(IWorkspaceModel workspaceModel,
            Func<IWorkspaceModel, Task> onLoaded = null,
            bool closeButtonVisible = true,
            Window owner = null)
        {
            if (workspaceModel == null)
            {
                throw new ArgumentNullException(nameof(workspaceModel));
            }

            try
            {
                var windowEnvironment = CreateWindow(workspaceModel, true, false, closeButtonVisible, owner);
                // onLoaded runs at once if the window is already loaded, otherwise from its Loaded
                // event, so the callback always sees a loaded window.
                if (windowEnvironment.Window.IsLoaded)
                {
                    onLoaded?.Invoke(workspaceModel);
                }
                else
                {
                    windowEnvironment.Window.Loaded += (sender, args) =>
                    {
                        onLoaded?.Invoke(workspaceModel);
                    };
                }

                // ShowDialog blocks until the window closes; only an explicit true result counts
                // as accepted, and false or null both return false.
                var result = windowEnvironment.Window.ShowDialog();
                // This is the only place the modal window's last completion source is set, because
                // PopWorkspace skips it for a modal window whose stack becomes empty; completing
                // it twice would throw.
                windowEnvironment.TaskCompletionSource.SetResult(result);
                
                return result == true;
            }
            catch (Exception ex)
            {
                Logger.Error("Error showing modal window for workspace " + ex.GetType().Name, ex);
                throw;
            }
        }
        
        /// <summary>
        /// One entry per open window, in opening order: the window, its workspace stack with the
        /// shown workspace on top, and whether it was opened modally. CreateWindow treats the last
        /// entry as the current window.
        /// </summary>
        private readonly List<(WorkspaceWindow Window, Stack<(IWorkspaceModel WorkspaceModel, TaskCompletionSource<object> TaskCompletionSource)> Workspaces, bool Modal)>
            _windowsList = new List<(WorkspaceWindow Window, Stack<(IWorkspaceModel WorkspaceModel, TaskCompletionSource<object> TaskCompletionSource)> Workspaces, bool Modal)>();

        public ILogger Logger { get; set; } = NullLogger.Instance;
        
        private TaskCompletionSource<object> PushWorkspace((WorkspaceWindow Window, Stack<(IWorkspaceModel WorkspaceModel, TaskCompletionSource<object> TaskCompletionSource)> Workspaces, bool Modal) windowEnvironment,
            IWorkspaceModel workspaceModel, 
            TaskCompletionSource<object> taskSource = null)
        {
            if (workspaceModel == null)
            {
                throw new ArgumentNullException(nameof(workspaceModel));
            }

            // A caller-supplied completion source is reused; otherwise a fresh one is created and
            // returned so the caller can await this workspace.
            var workspaceToPush = (workspaceModel, taskSource ?? new TaskCompletionSource<object>());
            
            windowEnvironment.Workspaces.Push(workspaceToPush);
            windowEnvironment.Window.ChangeWorkspace(workspaceToPush.Item1);
            
            return workspaceToPush.Item2;
        }
        
        private IWorkspaceModel PopWorkspace((WorkspaceWindow Window, Stack<(IWorkspaceModel WorkspaceModel, TaskCompletionSource<object> TaskCompletionSource)> Workspaces, bool Modal) windowEnvironment)
        {
            if (windowEnvironment.Workspaces.Count == 0)
            {
                throw new Exception("Workspace stack is empty");
            }

            var poppedWorkspace = windowEnvironment.Workspaces.Pop();
            // The popped workspace's task is completed unless this is the final workspace of a
            // modal window, whose source ShowModalWorkspace sets from the dialog result.
            if (!windowEnvironment.Modal || windowEnvironment.Workspaces.Count > 0)
            {
                poppedWorkspace.TaskCompletionSource.SetResult(null);
            }

            // The workspace now on top is displayed and returned; a null return tells callers the
            // stack is empty and the window shows nothing.
            if (windowEnvironment.Workspaces.Count > 0)
            {
                var nextWorkspace = windowEnvironment.Workspaces.Peek();
                windowEnvironment.Window.ChangeWorkspace(nextWorkspace.WorkspaceModel);
                return nextWorkspace.WorkspaceModel;
            }
            
            windowEnvironment.Window.ChangeWorkspace(null);
            return null;
        }

        public Task ShowWorkspace(IWorkspaceModel workspaceModel, bool useSingleWindow = true)
        {
            if (workspaceModel == null)
            {
                throw new ArgumentNullException(nameof(workspaceModel));
            }

            try
            {
                // The workspace is non-modal with a visible close button and, by default, shares
                // the current non-modal window.
                var windowEnvironment = CreateWindow(workspaceModel, false, useSingleWindow, true);

                // A reused window is already loaded and shown, so only the new workspace's task is
                // returned; a new window is shown without blocking. The local Closed handler only
                // unsubscribes itself.
                if (!windowEnvironment.Window.IsLoaded)
                {
                    void WindowEnvironmentOnClosed(object o, EventArgs eventArgs)
                    {
                        windowEnvironment.Window.Closed -= WindowEnvironmentOnClosed;
                    }
                    windowEnvironment.Window.Closed += WindowEnvironmentOnClosed;
                    
                    windowEnvironment.Window.Show();
                    return windowEnvironment.TaskCompletionSource.Task;
                }

                return windowEnvironment.TaskCompletionSource.Task;
            }
            catch (Exception ex)
            {
                Logger.Error("Error showing window for workspace " + ex.GetType().Name, ex);
                throw;
            }
        }

        public Task HideWorkspace(IWorkspaceModel workspaceModel)
        {
            // The whole window that contains the workspace is collapsed, even when that workspace
            // is not on top; an unknown workspace is a no-op.
            var workspaceWindow = GetWorkspaceWindow(workspaceModel);
            if (workspaceWindow == null)
            {
                return Task.CompletedTask;
            }
            
            workspaceWindow.Visibility = Visibility.Collapsed;
            return Task.CompletedTask;
        }

        public Task UnhideWorkspace(IWorkspaceModel workspaceModel)
        {
            var workspaceWindow = GetWorkspaceWindow(workspaceModel);
            if (workspaceWindow == null)
            {
                return Task.CompletedTask;
            }
            
            workspaceWindow.Visibility = Visibility.Visible;
            return Task.CompletedTask;
        }

        private WorkspaceWindow GetWorkspaceWindow(IWorkspaceModel workspaceModel)
        {
            foreach (var windowEntry in _windowsList)
            {
                // Interfaces cannot overload ==, so this is a reference comparison; the first
                // window in list order that holds the workspace anywhere in its stack wins.
                if (windowEntry.Workspaces.Any(x => x.WorkspaceModel == workspaceModel))
                {
                    return windowEntry.Window;
                }
            }

            return null;
        }
        
        private (WorkspaceWindow Window, TaskCompletionSource<object> TaskCompletionSource) CreateWindow(
            IWorkspaceModel workspaceModel, bool modal, bool useSingleWindow, bool closeButtonVisible = true, Window owner = null)
        {
            if (workspaceModel == null)
            {
                throw new ArgumentNullException(nameof(workspaceModel));
            }

            WorkspaceWindow resultWindow = null;
            TaskCompletionSource<object> resultTaskSource = null;
            
            // The first window opens maximized unless an owner is given, in which case it opens in
            // normal state.
            if (_windowsList.Count == 0)
            {
                resultWindow = CreateNewWindow(workspaceModel, owner != null ? WindowState.Normal : WindowState.Maximized, owner, closeButtonVisible);
                var windowEnvironment = (resultWindow, new Stack<(IWorkspaceModel WorkspaceModel, TaskCompletionSource<object> TaskCompletionSource)>(), modal);

                _windowsList.Add(windowEnvironment);
                resultTaskSource = PushWorkspace(windowEnvironment, workspaceModel);
            }
            else
            {
                var windowEnvironment = _windowsList.Last();
                
                // Single-window, non-modal requests push onto the last window, or onto the first
                // non-modal entry when the last one is modal; First throws
                // InvalidOperationException when every entry is modal.
                if (useSingleWindow && !modal)
                {
                    if (windowEnvironment.Modal)
                    {
                        windowEnvironment = _windowsList.First(w => !w.Modal);
                    }
                    
                    resultWindow = windowEnvironment.Window;
                    resultTaskSource = PushWorkspace(windowEnvironment, workspaceModel);
                }
                else
                {
                    // Modal or separate-window requests get a new normal-state window owned by the
                    // given owner, or by the current last window when none is given.
                    resultWindow = CreateNewWindow(workspaceModel, WindowState.Normal, owner ?? windowEnvironment.Window, closeButtonVisible);
                    windowEnvironment = (resultWindow, new Stack<(IWorkspaceModel WorkspaceModel, TaskCompletionSource<object> TaskCompletionSource)>(), modal);
                    
                    _windowsList.Add(windowEnvironment);
                    resultTaskSource = PushWorkspace(windowEnvironment, workspaceModel);
                }
            }

            return (resultWindow, resultTaskSource);
        }

        private WorkspaceWindow CreateNewWindow(IWorkspaceModel workspaceModel, WindowState initialState, Window parentWnd = null, bool closeButtonVisible = true)
        {
            if (workspaceModel == null)
            {
                throw new ArgumentNullException(nameof(workspaceModel));
            }

            var wnd = new WorkspaceWindow(workspaceModel, Logger, initialState, closeButtonVisible)
            {
                Owner = parentWnd
            };

            // Both handlers keep the window stack in step with the UI; OnWindowClosed removes them
            // again.
            wnd.Closing += OnWindowClosing;
            wnd.Closed += OnWindowClosed;

            return wnd;
        }
        
        private void OnWindowClosing(object sender, CancelEventArgs e)
        {
            try
            {
                var wnd = (Window)sender;
                
                if (_windowsList.Count > 0)
                {
                    // For a window that is not in the list, FirstOrDefault on a tuple list yields
                    // a default tuple whose Window is null, so the next check skips it.
                    var workspaceEntry = _windowsList.FirstOrDefault(we => we.Window == wnd);
                    
                    if (workspaceEntry.Window == wnd)
                    {
                        IWorkspaceModel prevWorkspace;
                        // Pops the top and keeps popping while the revealed workspace reports
                        // WasClosed. E.g. stack A, B, C with B closed: C is popped, B is shown but
                        // closed and is popped too, A stays, and the close is cancelled.
                        do
                        {
                            prevWorkspace = PopWorkspace(workspaceEntry);
                        }
                        while (prevWorkspace != null && prevWorkspace.WasClosed);
                        
                        // The window stays open while a workspace remains, so closing steps back
                        // to the previous workspace instead of shutting the window.
                        e.Cancel = prevWorkspace != null;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Error while closing window", ex);
                throw;
            }
        }

        private void OnWindowClosed(object sender, EventArgs e)
        {
            try
            {
                var wnd = (Window)sender;
                
                // Unsubscribing lets the closed window be released without the service's handlers
                // still attached to it.
                wnd.Closing -= OnWindowClosing;
                wnd.Closed -= OnWindowClosed;
                
                if (_windowsList.Count > 0)
                {
                    var workspaceEntry = _windowsList.FirstOrDefault(we => we.Window == wnd);
                    
                    if (workspaceEntry.Window == wnd)
                    {
                        // Drains the remaining workspaces so each pending task completes; the loop
                        // stops when PopWorkspace returns null for an empty stack.
                        while (workspaceEntry.Workspaces.Count > 0 && PopWorkspace(workspaceEntry) != null)
                        {
                        }
                        
                        // The entry is dropped so later CreateWindow and GetWorkspaceWindow calls
                        // no longer see this window.
                        _windowsList.Remove(workspaceEntry);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Error while closing window", ex);
                throw;
            }
        }
    }
}
