/*
 * Logs an event of a given type string, with optional event data.
 */
namespace NorreRo.Core.Service.Clients
{
    public interface IEventLoggingFacade
    {
        void Log(string type, object eventData = null);
    }
}
