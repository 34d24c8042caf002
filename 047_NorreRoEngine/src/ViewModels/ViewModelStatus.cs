/*
 * Interaction status of a view model: available, busy or locked.
 */
namespace NorreRo.Engine.ViewModels
{
    public enum ViewModelStatus
    {
        Available,
        Busy,
        Locked
    }
}
