/*
 * Creates article certificate remarks view models without arguments and releases them again.
 */
namespace NorreRo.AWICC.Screens.DynamicTests.DynamicTestLoadDefinition.ViewModel
{
    public interface IArticleCertificateRemarksWorkspaceFactory
    {
        ArticleCertificateRemarksViewModel Create();

        void Release(ArticleCertificateRemarksViewModel model);
    }
}
