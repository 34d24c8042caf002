/*
 * Declares a work-summary lane model that validates, tracks changes, interacts with the view,
 * initializes asynchronously and reports whether its static tests are finished.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using NorreRo.AWICC.Screens.WorkSummary.ViewModel.Models;
using NorreRo.Engine.ViewModels;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.WPF.MVVM;

namespace NorreRo.AWICC.Screens.WorkSummary.ViewModel
{
    public interface ILaneModel : IValidable, IChangeableElement, IViewInteractive, IDisposable
    {
        bool StaticTestsFinished { get; }

        Task Initialize(CancellationToken cancellationToken);
    }
}
