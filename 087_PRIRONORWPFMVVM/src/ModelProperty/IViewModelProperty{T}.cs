/*
 * Typed view-model property whose Value hides the untyped object Value.
 */
namespace PRIRONOR.WPF.MVVM.ModelProperty
{
    public interface IViewModelProperty<T> : IViewModelProperty, IValidable<T>, IChangeable<T>, ITrackable<T>, INotifiable<T>
    {
        new T Value { get; set; }
    }
}
