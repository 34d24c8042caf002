// Stand-in for the PRIRONOR.TD.Contracts library, not served by any registry: the service
// contracts (token, event log, counter) and their data that the program calls. The servers behind
// them are not here; in-process stand-ins implement these interfaces.
using System;

namespace PRIRONOR.TD.Contracts.Tokens
{
    /// <summary>A validation token as the services accept it.</summary>
    public interface IValidationToken
    {
        string Value { get; }
    }

    public interface IValidationTokenFactory
    {
        IValidationToken CreateToken(string token);
    }

    /// <summary>The token service: until when a token is valid, and extending it.</summary>
    public interface IValidationTokenService
    {
        DateTime CheckTokenValidTime(string token);
        void ExtendToken(string token);
    }

    /// <summary>Holds the current instance of a resource (such as the token) for all clients.</summary>
    public interface IResourceSnapshot<T>
    {
        T Retrieve();
        void Register(T resource);
    }
}

namespace PRIRONOR.TD.Contracts.Tokens.Faults
{
    public class InvalidTokenFault
    {
        public string Token { get; set; }
    }

    public class ValidationTokenNotFoundFault
    {
        public string Token { get; set; }
    }

    public class DuplicateValidationTokenFoundFault
    {
    }
}

namespace PRIRONOR.TD.Contracts.EventLog
{
    public interface IEventLogService
    {
        void Log(EventLogRequest request);
    }

    public class EventLogRequest
    {
        public string Type { get; set; }
        public DateTime UtcDateStamp { get; set; }
        public string EventData { get; set; }
    }
}

namespace PRIRONOR.TD.Contracts.Counters.Logging
{
    public interface ICounterLoggingService
    {
        void Log(CounterLogRequest request);
    }

    public class CounterLogRequest
    {
        public string CounterName { get; set; }
        public string Operation { get; set; }
        public string Value { get; set; }
        public DateTime UtcDateStamp { get; set; }
        public string EventData { get; set; }
    }
}

namespace PRIRONOR.TD.Contracts.Counters
{
    /// <summary>
    /// Named counters of an application (global, or per technician), leased one value at a time.
    /// </summary>
    public interface ICounterManager
    {
        bool IsCounterRegistered(string appName, string counterName, bool isGlobal);
        ICounterInfo GetInfo(string appName, string counterName, bool isGlobal);
        ICounterInfo RegisterCounter(CounterRegisterRequest request);
        /// <summary>The next value; it is taken only when the lease is accepted before disposal.</summary>
        ICounterLease LeaseCounter(string appName, string counterName, bool isGlobal);
    }

    public interface ICounterInfo
    {
        string CounterName { get; }
        int CurrentValue { get; }
        int MinimumValue { get; }
        int MaximumValue { get; }
        void SetValue(int value, string reason);
    }

    /// <summary>A leased counter value; disposing without accepting gives the value back.</summary>
    public interface ICounterValueLease : IDisposable
    {
        int Value { get; }
        void Accept();
        /// <summary>Until when (UTC) the value is held for this lease.</summary>
        DateTime LeaseUntil { get; }
        /// <summary>Extends the lease; false when the value is no longer held for it.</summary>
        bool Renew();
        /// <summary>Gives the value back; the lease no longer holds it.</summary>
        void Cancel();
    }

    public interface ICounterLease : ICounterValueLease
    {
    }

    public class CounterRegisterRequest
    {
        public string AppName { get; set; }
        public string CounterName { get; set; }
        public bool IsGlobal { get; set; }
        public int MinimumValue { get; set; }
        public int MaximumValue { get; set; }
    }
}

namespace PRIRONOR.TD.Contracts.Devices.Faults
{
    /// <summary>Fault of the device service: the requested device does not exist.</summary>
    public class DeviceNotFoundFault
    {
        public long DeviceId { get; set; }
    }
}
