/*
 * A dialog context carries a default result and a suppress flag. The factory creates or gets a
 * context and has a SuppressDialogs switch, while the resolver only creates contexts.
 */
namespace NorreRo.Engine.Services
{
    public interface IDialogContextFactory
    {
        bool SuppressDialogs { get; set; }
        IDialogContext<TResult> CreateOrGetContext<TResult>();
    }

    public interface IDialogContextResolver
    {
        IDialogContext<TResult> CreateContext<TResult>();
    }

    public interface IDialogContext<TResult>
    {
        TResult DefaultResult { get; set; }
        bool SuppressDialog { get; set; }
    }
}
