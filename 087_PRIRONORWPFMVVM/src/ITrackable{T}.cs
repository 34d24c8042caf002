namespace PRIRONOR.WPF.MVVM
{
    /// <summary>
    /// Interface to describe trackable properties on its value
    /// </summary>
    public interface ITrackable<T> : ITrackable
    {
        /// <summary>
        /// initContext is optional and defaults to null.
        /// </summary>
        void Init(T value, object initContext = null);

        T InitialValue { get; }
    }
}
