/*
 * A header model whose content is also available in typed form T.
 */
namespace NorreRo.Engine.ViewModels.Wizard
{
    public interface IHeaderModel<T> : IHeaderModel
    {
        T Content { get; }
        void SetContent(T content);
    }
}
