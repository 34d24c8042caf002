/*
 * Edit state of a view model: unchanged, created, modified, deleted or uncreated.
 */
namespace NorreRo.Engine.ViewModels
{
    public enum ViewModelState
    {
        Unchanged,
        Created,
        Modified,
        Deleted,
        Uncreated
    }
}
