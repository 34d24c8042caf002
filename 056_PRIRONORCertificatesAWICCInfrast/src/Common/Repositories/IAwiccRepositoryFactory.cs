namespace PRIRONOR.Certificates.AWICC.Infrastructure.Common.Repositories
{
    using PRIRONOR.Certificates.AWICC.Persistence.Models.Certificate;
    using PRIRONOR.Certificates.Shared.Repositories.Impl;

    /// <summary>
    /// Repository factory over the AWICC certificate data model, the one the AWICC repository bases
    /// take.
    /// </summary>
    public interface IAwiccRepositoryFactory<TDomainModel, TDataModel> : IRepositoryFactory<CertificateDataModel, TDomainModel, TDataModel>
        where TDomainModel : class
        where TDataModel : class
    {
    }
}
