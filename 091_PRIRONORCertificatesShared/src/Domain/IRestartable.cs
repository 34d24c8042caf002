/*
 * Contract for restarting an object with a context value of type T.
 */
namespace PRIRONOR.Certificates.Shared.Domain {
	public interface IRestartable<T> {
		void Restart(T context);
	}
}
