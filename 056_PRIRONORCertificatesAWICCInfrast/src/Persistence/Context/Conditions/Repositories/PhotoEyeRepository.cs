/*
 * Gives photo eye collections, keyed by certificate stage, the shared collection repository
 * behaviour, and adds no logic of its own.
 */
using System.Collections.ObjectModel;
using CSharpFunctionalExtensions;
using NorreRo.Common.Domain.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.ReadModels;
using PRIRONOR.Certificates.AWICC.Infrastructure.Common.Repositories;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Conditions;
namespace PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Context.Conditions.Repositories
{
    public class PhotoEyeRepository:AwiccDataCollectionRepositoryBase<PhotoEyes,PhotoEyesDataModel,CertificateStage>,IPhotoEyesRepository
    {
        /// <summary>
        /// Only passes the factory to the base class, which does all storage work for
        /// IPhotoEyesRepository.
        /// </summary>
        public PhotoEyeRepository(
            IAwiccRepositoryFactory<ReadOnlyCollection<PhotoEyes>, ReadOnlyCollection<PhotoEyesDataModel>>
                repositoryFactory)
            : base(repositoryFactory:repositoryFactory)
        {
        }
    }
}
