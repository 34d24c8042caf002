using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace NorreRo.Engine.Services
{
    /// <summary>
    /// Shows a dialog model of type TDialog with callbacks keyed by result, an optional async
    /// initializer and an optional cleanup; Dialog exposes a dialog object.
    /// </summary>
    public interface IOverlayDialogBroker
    {
        object Dialog { get; }
        void ShowDialog<TDialog, TResult>(IDictionary<TResult, Action<TDialog>> resultCallbacks, Func<TDialog, Task> initFunc = null, Action<TDialog> cleanUp = null)
            where TDialog : IDialogModel<TResult>;
	}
}
