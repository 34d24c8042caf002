/*
 * Creates load-article confirmation view models without arguments and takes each one back through
 * Release.
 */
using NorreRo.AWICC.Screens.DynamicTests.DynamicTestLoadDefinition.ViewModel;

namespace NorreRo.AWICC.Screens.DynamicTests.DynamicTestLoadDefinition
{
    public interface ILoadArticleConfirmationFactory
    {
        LoadArticleConfirmationViewModel Create();

        void Release(LoadArticleConfirmationViewModel item);
    }
}
