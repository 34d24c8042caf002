using NorreRo.Core.Service.Clients;
using NorreRo.Core.Service.Clients.Impl;
using PRIRONOR.TD.Contracts.EventLog;
using Xunit;

namespace Core.Tests
{
    public class EventLoggingFacadeTests
    {
        private class RecordingLog : IEventLogService
        {
            public EventLogRequest Last;
            public void Log(EventLogRequest request) => Last = request;
        }

        [Fact]
        public void Event_data_is_sent_as_json_and_no_data_as_null()
        {
            var log = new RecordingLog();
            var facade = new EventLoggingFacade(log);

            facade.Log(EventTypes.StickerPrinting, new { Counter = 7 });
            Assert.Equal("STICKER-PRINT", log.Last.Type);
            Assert.Equal("{\"Counter\":7}", log.Last.EventData);

            facade.Log(EventTypes.CounterSetting);
            Assert.Null(log.Last.EventData);
        }
    }
}
