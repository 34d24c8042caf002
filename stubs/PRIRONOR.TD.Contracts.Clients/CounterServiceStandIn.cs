// Stand-in for the counter server (not available here): counters are kept in the data folder, one
// file per counter under counters/ holding "minimum maximum current"; a lease takes the next value
// and writes it back only when accepted. A lease holds its value for LeaseTime; it can be renewed
// while it runs and nothing has used the value up, and a cancelled lease gives the value back.
using System;
using System.IO;
using System.Linq;
using PRIRONOR.TD.Contracts.Counters;

namespace PRIRONOR.TD.Contracts.Clients.StandIns
{
    public class CounterServiceStandIn : ICounterManager
    {
        private static readonly TimeSpan LeaseTime = TimeSpan.FromMinutes(30);
        private readonly DataFolder _folder;

        public CounterServiceStandIn() : this(DataFolder.FromSettings()) { }

        public CounterServiceStandIn(DataFolder folder)
        {
            _folder = folder ?? throw new ArgumentNullException(nameof(folder));
        }

        private string FileOf(string appName, string counterName, bool isGlobal) =>
            Path.Combine(_folder.Path, "counters", $"{appName}.{(isGlobal ? "global" : Environment.UserName)}.{counterName}.txt");

        public bool IsCounterRegistered(string appName, string counterName, bool isGlobal) => File.Exists(FileOf(appName, counterName, isGlobal));

        public ICounterInfo GetInfo(string appName, string counterName, bool isGlobal)
        {
            var file = FileOf(appName, counterName, isGlobal);
            if (!File.Exists(file))
                throw new InvalidOperationException($"Counter {counterName} of {appName} is not registered.");
            var v = File.ReadAllText(file).Split((char[]) null, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToArray();
            return new CounterInfo(file, counterName, v[0], v[1], v[2]);
        }

        public ICounterInfo RegisterCounter(CounterRegisterRequest request)
        {
            var file = FileOf(request.AppName, request.CounterName, request.IsGlobal);
            if (!File.Exists(file))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                File.WriteAllText(file, $"{request.MinimumValue} {request.MaximumValue} {request.MinimumValue}");
            }
            return GetInfo(request.AppName, request.CounterName, request.IsGlobal);
        }

        public ICounterLease LeaseCounter(string appName, string counterName, bool isGlobal)
        {
            var info = (CounterInfo) GetInfo(appName, counterName, isGlobal);
            if (info.CurrentValue + 1 > info.MaximumValue)
                throw new InvalidOperationException($"Counter {counterName} of {appName} has reached its maximum.");
            return new CounterLease(info, info.CurrentValue + 1);
        }

        private sealed class CounterInfo : ICounterInfo
        {
            private readonly string _file;

            public CounterInfo(string file, string name, int min, int max, int current)
            {
                _file = file; CounterName = name; MinimumValue = min; MaximumValue = max; CurrentValue = current;
            }

            public string CounterName { get; }
            public int CurrentValue { get; private set; }
            public int MinimumValue { get; }
            public int MaximumValue { get; }

            public void SetValue(int value, string reason)
            {
                if (value < MinimumValue || value > MaximumValue)
                    throw new ArgumentOutOfRangeException(nameof(value));
                File.WriteAllText(_file, $"{MinimumValue} {MaximumValue} {value}");
                CurrentValue = value;
            }

            /// <summary>The current value as the counter's file holds it now.</summary>
            public int StoredValue() => int.Parse(File.ReadAllText(_file).Split((char[]) null, StringSplitOptions.RemoveEmptyEntries)[2]);
        }

        private sealed class CounterLease : ICounterLease
        {
            private readonly CounterInfo _info;
            private bool _cancelled;

            public CounterLease(CounterInfo info, int value) { _info = info; Value = value; LeaseUntil = DateTime.UtcNow + LeaseTime; }

            public int Value { get; }

            public DateTime LeaseUntil { get; private set; }

            public void Accept()
            {
                if (_cancelled)
                    throw new InvalidOperationException($"The lease of {_info.CounterName} value {Value} was cancelled.");
                _info.SetValue(Value, "lease accepted");
            }

            public bool Renew()
            {
                if (_cancelled || LeaseUntil <= DateTime.UtcNow || _info.StoredValue() >= Value)
                    return false;
                LeaseUntil = DateTime.UtcNow + LeaseTime;
                return true;
            }

            public void Cancel()
            {
                _cancelled = true;
                LeaseUntil = DateTime.UtcNow;
            }

            public void Dispose() { }
        }
    }
}
