/*
 * Holds a dialog's default result and a flag to suppress the dialog.
 */
namespace NorreRo.Engine.Services
{
    public class DialogContext<TResult> : IDialogContext<TResult>
    {
        public TResult DefaultResult { get; set; }

        public bool SuppressDialog { get; set; }
    }
}
