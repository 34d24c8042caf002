// Stand-ins for the event log and counter log servers (not available here): each request is
// appended as one line to eventlog.txt or counterlog.txt in the data folder.
using System;
using PRIRONOR.TD.Contracts.Counters.Logging;
using PRIRONOR.TD.Contracts.EventLog;

namespace PRIRONOR.TD.Contracts.Clients.StandIns
{
    public class EventLogStandIn : IEventLogService, ICounterLoggingService
    {
        private readonly DataFolder _folder;

        public EventLogStandIn() : this(DataFolder.FromSettings()) { }

        public EventLogStandIn(DataFolder folder)
        {
            _folder = folder ?? throw new ArgumentNullException(nameof(folder));
        }

        public void Log(EventLogRequest request) =>
            _folder.AppendLine("eventlog.txt", $"{request.UtcDateStamp:o}\t{request.Type}\t{request.EventData}");

        public void Log(CounterLogRequest request) =>
            _folder.AppendLine("counterlog.txt", $"{request.UtcDateStamp:o}\t{request.CounterName}\t{request.Operation}\t{request.Value}\t{request.EventData}");
    }
}
