/*
 * Creates header models by name and releases them.
 */
namespace NorreRo.Engine.ViewModels.Wizard
{
    public interface IHeaderModelFactory
    {
        IHeaderModel CreateHeaderModel(string modelName);
        void Release(object model);
    }
}
