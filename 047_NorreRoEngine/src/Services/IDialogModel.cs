/*
 * A dialog model that raises DialogEnded with arguments typed by its result.
 */
using System;

namespace NorreRo.Engine.Services
{ 
    public interface IDialogModel<T>
    {
        event EventHandler<DialogEndedEventArgs<T>> DialogEnded;
    }
}
