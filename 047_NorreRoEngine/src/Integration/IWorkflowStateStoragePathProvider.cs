/*
 * Supplies the storage path for workflow state as a cancellable task.
 */
using System.Threading;
using System.Threading.Tasks;

namespace NorreRo.Engine.Integration
{

	public interface IWorkflowStateStoragePathProvider
	{
		Task<string> GetStoragePath(CancellationToken cancellationToken);
	}
}
