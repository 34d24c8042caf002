
/*
 * Declares a factory that creates a data repository typed by a main data model, a domain model and
 * a data model, all reference types.
 */
namespace PRIRONOR.Certificates.Shared.Repositories.Impl
{
    public interface IRepositoryFactory<TMainDataModel, TDomainModel, TDataModel>
        where TMainDataModel : class
        where TDomainModel : class
        where TDataModel : class
    {
        /// <summary>
        /// Создать репозиторий.
        /// </summary>
        IDataRepository<TMainDataModel, TDomainModel, TDataModel> CreateRepository();
    }
}
