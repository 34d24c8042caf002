/*
 * Exposes a position and its decimal indication value, and lets an indication observer attach and
 * later detach.
 */
using NorreRo.Engine.ViewModels;

namespace NorreRo.AWICC.Master.Interfaces
{
    public interface IIndicationObservable
    {
        int Position { get; }
        NumericViewModelPropertyEx<decimal> Indication { get; }
        void AttachObserver(IIndicationObserver indicationObserver);
        void DetachObserver();
    }
}
