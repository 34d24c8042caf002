/*
 * Restores, stores and deletes a certificate workflow state of type T, each as a cancellable task
 * in a plain form and a Try form. The storage Location is exposed as a string.
 */
using System.Threading;
using System.Threading.Tasks;
using NorreRo.Engine.Workflow;

namespace NorreRo.Engine.Integration
{
	public interface IWorkflowStateStorageResolver<T> where T : ICertificateWorkflowState
	{
		Task<T> TryRestore(CancellationToken cancellationToken);
		Task<T> Restore(CancellationToken cancellationToken);
		Task TryStore(T model, CancellationToken cancellationToken);
		Task Store(T model, CancellationToken cancellationToken);
		Task Delete(CancellationToken cancellationToken);
		Task TryDelete(CancellationToken cancellationToken);
		string Location { get; }
	}
}
