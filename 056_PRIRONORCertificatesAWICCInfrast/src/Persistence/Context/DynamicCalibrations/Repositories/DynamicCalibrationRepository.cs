/*
 * Provides the dynamic calibration repository by specialising the shared data-collection
 * repository base. The specialisation pairs the calibration aggregate with the object model that
 * carries the device type, and keys entries by certificate test id.
 */
using System.Collections.ObjectModel;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicCalibrations.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicCalibrations.Contracts;
using PRIRONOR.Certificates.AWICC.Infrastructure.Common.Repositories;
using PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Context.DynamicCalibrations.DataModels;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Context.DynamicCalibrations.Repositories
{
    #region Using Directives



    #endregion

    internal sealed class DynamicCalibrationRepository :
        AwiccDataCollectionRepositoryBase<DynamicCalibration, DynamicCalibrationObjectModel, CertificateTestId>, IDynamicCalibrationRepository
    {
        /// <summary>
        /// The factory converts between read-only collections of aggregates and of object models,
        /// the same shapes the calibration profile maps to and from the certificate data model.
        /// </summary>
        public DynamicCalibrationRepository(IAwiccRepositoryFactory<ReadOnlyCollection<DynamicCalibration>, ReadOnlyCollection<DynamicCalibrationObjectModel>> repositoryFactory)
            : base(repositoryFactory)
        {
        }
    }
}
