/*
 * Builds a counter log request from a counter name, an operation and an integer value, stamps it
 * with the current UTC time and passes it to the counter logging service.
 */
using PRIRONOR.TD.Contracts.Counters.Logging;
using Newtonsoft.Json;
using System;

namespace NorreRo.Core.Service.Clients.Impl
{
    public class CounterLoggingFacade : ICounterLoggingFacade
    {
        private readonly ICounterLoggingService _logService;

        public CounterLoggingFacade(ICounterLoggingService logService)
        {
            _logService = logService;
        }

        public void Log(string counterName, string operation, int value, object eventData = null)
        {
            // The value is sent as text, so 42 becomes "42". Event data is serialized to JSON with
            // Json.NET only when present, so a null stays null rather than becoming the text
            // "null".
            _logService.Log(new CounterLogRequest
            {
                CounterName = counterName,
                Operation = operation,
                Value = value.ToString(),
                UtcDateStamp = DateTime.UtcNow,
                EventData = eventData == null ? null : JsonConvert.SerializeObject(eventData)
            });
        }
    }
}
