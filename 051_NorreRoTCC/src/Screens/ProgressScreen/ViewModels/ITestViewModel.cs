/*
 * Progress screen entry for one device test. It identifies the component, reports the test's
 * state, stage and run options, and has a command to open the test. Owners must dispose it, and
 * its asynchronous Initialize can be cancelled.
 */
using NorreRo.Common.Domain.Titrators.Common.ValueObjects;
using NorreRo.Common.Domain.Titrators.TestProgress.ValueObjects;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.WPF.MVVM;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;

namespace NorreRo.TCC.Screens.ProgressScreen.ViewModels
{
    public interface ITestViewModel : IDisposable, INotifiable, IChangeableElement
    {
        ICommand OpenTestCommand { get; }        
        ComponentId ComponentId { get; }
        TestState State { get; }
        TestStage Stage { get; }
        TestRunOptions RunOptions { get; }
        Task Initialize(CancellationToken cancellationToken);
    }
}
