/*
 * Header content that can be initialized and that has a title holder, whose text is set from a
 * changeable string.
 */
using NorreRo.Engine.Workflow.Screen;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;

namespace NorreRo.TCC.Master.ViewModels
{
    public interface IHeaderContent : IInitializable
    {
        IHeaderContentTitle ContentTitle { get; }
    }

    public interface IHeaderContentTitle
    {
        void SetTitle(IChangeableString title);        
    }
}
