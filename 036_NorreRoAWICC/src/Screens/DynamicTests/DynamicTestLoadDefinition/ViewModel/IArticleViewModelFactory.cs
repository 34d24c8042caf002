/*
 * Builds an article view model asynchronously from device default settings and an article list
 * item. The view model is available only once the returned Task completes.
 */
using System.Threading.Tasks;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Queries.GetDynamicTestLoadDefinition;

namespace NorreRo.AWICC.Screens.DynamicTests.DynamicTestLoadDefinition.ViewModel
{
    public interface IArticleViewModelFactory
    {
       Task<ArticleViewModel> CreateArticleViewModel(
            DeviceSettingsDto deviceDefaults,
            ArticleListItemDto article);
    }
}
