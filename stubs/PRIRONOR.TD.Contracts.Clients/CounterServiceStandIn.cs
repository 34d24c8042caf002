// Stand-in for the counter server (not available here): counters are kept in the data folder, one
// file per counter under counters/ holding "minimum maximum current"; a lease takes the next value
// and writes it back only when accepted.
using System;
using System.IO;
using System.Linq;
using PRIRONOR.TD.Contracts.Counters;

namespace PRIRONOR.TD.Contracts.Clients.StandIns
{
    public class CounterServiceStandIn : ICounterManager
    {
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
        }

        private sealed class CounterLease : ICounterLease
        {
            private readonly CounterInfo _info;

            public CounterLease(CounterInfo info, int value) { _info = info; Value = value; }

            public int Value { get; }

            public void Accept() => _info.SetValue(Value, "lease accepted");

            public void Dispose() { }
        }
    }
}
