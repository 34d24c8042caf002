/*
 * Contract for something refreshed on demand or after registered changeable sources change. The
 * params forms return the instance so that calls can be chained.
 */
namespace PRIRONOR.WPF.MVVM
{
    public interface IRefreshable
    {
        void Refresh();

        void AddRefreshTriggerSource(IChangeable changeable);

        void RemoveRefreshTriggerSource(IChangeable changeable);

        IRefreshable RefreshAfterChangeOf(params IChangeable[] changeables);

        IRefreshable RemoveRefreshAfterChangeOf(params IChangeable[] changeables);

        bool HasRefreshTriggerSource(IChangeable changeable);
    }
}
