#region Usings


using Castle.Core.Logging;

using MediatR;
using NorreRo.Common.Domain.Titrators.Extensions;
using NorreRo.Common.Infrastructure.Titrators.Persistence.Mappings;

using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.TCC.Domain.CoulometerBoard.Aggregates;
using PRIRONOR.Certificates.TCC.Domain.CoulometerBoard.Candidates;
using PRIRONOR.Certificates.TCC.Persistence.Models.Certificate;
using PRIRONOR.Certificates.TCC.Persistence.Models.Devices;
using PRIRONOR.Certificates.TCC.Persistence.Models.Tests.CoulometerBoards;

using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.TCC.Domain.ComponentCalibrationDetails.Aggregates;
using Result = CSharpFunctionalExtensions.Result;

#endregion

namespace PRIRONOR.Certificates.TCC.Infrastructure.Persistence.Contexts.CoulometerBoard.Mappings
{
    /// <summary>
    /// Reads coulometer board aggregates from a certificate record; the logger is required at
    /// construction and is rejected when null.
    /// </summary>
    public class CoulometerBoardReadMapper : DataModelReader<CertificateDataModel, CoulometerBoardAggregate>
    {
        private readonly ILogger _logger;

        public CoulometerBoardReadMapper(ILogger logger)
        {
            // A missing logger fails at construction rather than at the first log call.
            _logger = logger.ThrowIfNull(nameof(logger));
        }
    }
}
