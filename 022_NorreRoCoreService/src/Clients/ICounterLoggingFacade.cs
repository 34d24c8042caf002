/*
 * Logs a named counter's operation and integer value, plus optional event data.
 */
namespace NorreRo.Core.Service.Clients
{
    public interface ICounterLoggingFacade
    {
        void Log(string counterName, string operation, int value, object eventData = null);
    }
}
