// Stand-in for the validation token server (not available here): tokens.txt in the data folder
// lists "<tool> <token>" per line; a listed token is valid for ten minutes from its last extension,
// which is kept in tokenTimes.txt. No token is built in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PRIRONOR.TD.Contracts.Tokens;

namespace PRIRONOR.TD.Contracts.Clients.StandIns
{
    public class ValidationTokenStandIn : IValidationTokenService, IValidationTokenFactory
    {
        private static readonly TimeSpan Lifetime = TimeSpan.FromMinutes(10);
        private readonly DataFolder _folder;

        public ValidationTokenStandIn() : this(DataFolder.FromSettings()) { }

        public ValidationTokenStandIn(DataFolder folder)
        {
            _folder = folder ?? throw new ArgumentNullException(nameof(folder));
        }

        private bool IsListed(string token) =>
            File.Exists(_folder.File("tokens.txt")) && File.ReadAllLines(_folder.File("tokens.txt"))
                .Select(l => l.Split((char[]) null, StringSplitOptions.RemoveEmptyEntries)).Any(p => p.Length == 2 && p[1] == token);

        private Dictionary<string, DateTime> Times() =>
            File.Exists(_folder.File("tokenTimes.txt"))
                ? File.ReadAllLines(_folder.File("tokenTimes.txt")).Select(l => l.Split('\t'))
                    .ToDictionary(p => p[0], p => DateTime.Parse(p[1], null, System.Globalization.DateTimeStyles.RoundtripKind))
                : new Dictionary<string, DateTime>();

        public DateTime CheckTokenValidTime(string token)
        {
            if (!IsListed(token)) throw new InvalidOperationException("The token is not listed.");
            return Times().TryGetValue(token, out var extended) ? extended.Add(Lifetime) : DateTime.MinValue;
        }

        public void ExtendToken(string token)
        {
            if (!IsListed(token)) throw new InvalidOperationException("The token is not listed.");
            var times = Times();
            times[token] = DateTime.UtcNow;
            File.WriteAllLines(_folder.File("tokenTimes.txt"), times.Select(t => $"{t.Key}\t{t.Value:o}"));
        }

        public IValidationToken CreateToken(string token) => new ValidationToken(token);

        private sealed class ValidationToken : IValidationToken
        {
            public ValidationToken(string value) { Value = value; }
            public string Value { get; }
        }
    }

    /// <summary>Holds the current token for all clients of this process.</summary>
    public class ResourceSnapshot<T> : IResourceSnapshot<T>
    {
        private T _resource;
        public T Retrieve() => _resource;
        public void Register(T resource) => _resource = resource;
    }
}
