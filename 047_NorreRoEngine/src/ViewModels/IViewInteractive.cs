/*
 * Lets a view model be given its interaction broker.
 */
namespace NorreRo.Engine.ViewModels
{
    public interface IViewInteractive
    {
        IViewInteractionBroker ViewInteractionBroker { get; set; }
    }
}
