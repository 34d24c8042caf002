/*
 * An observer notified asynchronously, with a cancellation token, that the indication with the
 * given id changed.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace NorreRo.AWICC.Screens.CorrectionFactors
{
    public interface ICorrectionFactorIndicationObserver
    {
        Task IndicationChanged(Guid id, CancellationToken cancellationToken);
    }
}
