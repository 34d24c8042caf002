/*
 * A workspace model with a changeable title, two close commands, a Closing event, a WasClosed flag
 * and cancellable async initialization.
 */
using PRIRONOR.Certificates.Shared;
using PRIRONOR.WPF.MVVM;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;

namespace NorreRo.Engine.ViewModels
{
	public interface IWorkspaceModel
	{
		IChangeableString Title { get; }
		event EventHandler<ClosingEventArgs> Closing;
		bool WasClosed { get; }
		ICommand CloseCommand { get; }
		ICommand CloseXCommand { get; }
		Task Initialize(CancellationToken cancellationToken);
	}
}
