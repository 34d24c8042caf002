/*
 * Sends an event of a given type to the event log service. Each event carries the current UTC time
 * and, optionally, event data serialized to JSON.
 */
using PRIRONOR.TD.Contracts.EventLog;
using Newtonsoft.Json;
using System;

namespace NorreRo.Core.Service.Clients.Impl
{
    public class EventLoggingFacade : IEventLoggingFacade
    {
        private readonly IEventLogService _logService;

        public EventLoggingFacade(IEventLogService logService)
        {
            _logService = logService;
        }

        public void Log(string type, object eventData = null)
        {
            // When eventData is null, EventData stays null instead of holding the JSON text
            // "null".
            _logService.Log(new EventLogRequest
            {
                Type = type,
                UtcDateStamp = DateTime.UtcNow,
                EventData = eventData == null ? null : JsonConvert.SerializeObject(eventData)
            });

        }
    }
}
