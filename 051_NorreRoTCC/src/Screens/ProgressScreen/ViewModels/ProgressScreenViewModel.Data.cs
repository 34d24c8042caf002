namespace NorreRo.TCC.Screens.ProgressScreen.ViewModels
{
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.TCC.Application.TestProgress.Commands;

public partial class ProgressScreenViewModel
{
    /// <summary>
    /// Stores the test progress as the screen is accepted.
    /// </summary>
    protected Task<Result<Unit, IValidationState>> CreateData(CancellationToken cancellationToken)
    {
        return this._courier.Send(new SaveProgressCommand(), cancellationToken);
    }
}
}
