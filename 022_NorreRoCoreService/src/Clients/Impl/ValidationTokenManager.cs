/*
 * Keeps the validation token alive on demand. KeepTokenAlive reads the current token from the
 * snapshot, asks the token service until when it stays valid and extends it when that time falls
 * within two minutes of now. When the server reports the token invalid, not found or duplicated, a
 * new token is generated through the utilities service, registered in the snapshot and checked
 * once more. ValidationTokenInterceptor recovers from the same faults in the same way for
 * intercepted client calls.
 */
using System;
using System.ServiceModel;
using Castle.Core.Logging;
using PRIRONOR.Certificates.Common.UtilitiesService;
using PRIRONOR.TD.Contracts.Tokens;
using PRIRONOR.TD.Contracts.Tokens.Faults;

namespace NorreRo.Core.Service.Clients.Impl
{
    public class ValidationTokenManager : IValidationTokenManager
    {
        private readonly IValidationTokenService _tokenService;
        private readonly IUtilitiesService _utilitiesService;
        private readonly IResourceSnapshot<IValidationToken> _snapshot;
        private readonly IValidationTokenFactory _tokenFactory;

        /// <summary>
        /// Margin before expiry within which CheckToken asks for an extension.
        /// </summary>
        private static TimeSpan ExpirationThreshold = TimeSpan.FromMinutes(2);

        public ILogger Logger { get; set; } = NullLogger.Instance;

        public ValidationTokenManager(IValidationTokenService tokenService, IUtilitiesService utilitiesService, IResourceSnapshot<IValidationToken> snapshot, IValidationTokenFactory tokenFactory)
        {
            _tokenService = tokenService ?? throw new ArgumentNullException(nameof(tokenService));
            _utilitiesService = utilitiesService ?? throw new ArgumentNullException(nameof(utilitiesService));
            _snapshot = snapshot ?? throw new ArgumentNullException(nameof(snapshot));
            _tokenFactory = tokenFactory ?? throw new ArgumentNullException(nameof(tokenFactory));
        }

        public void KeepTokenAlive()
        {
            try
            {
                CheckToken();
            }
            catch (FaultException<InvalidTokenFault> e)
            {
                Logger.Warn($"Invalid validation token {e.Detail?.Token} information received from the server");
                RegisterToken();
                // Exceptions thrown by registration or by this second check are not caught by the
                // sibling handlers below, so they reach the caller.
                CheckToken();
            }
            catch (FaultException<ValidationTokenNotFoundFault> e)
            {
                Logger.Warn($"Validation token {e.Detail?.Token} not found information received from the server");
                RegisterToken();
                CheckToken();
            }
            catch (FaultException<DuplicateValidationTokenFoundFault>)
            {
                Logger.Warn("Validation token duplicate found information received from the server");
                RegisterToken();
                CheckToken();
            }
            catch (Exception e)
            {
                // Any other failure of the first check is only logged, so KeepTokenAlive returns
                // normally.
                Logger.Warn("Exception occurred while checking validation token", e);
            }
        }

        private void CheckToken()
        {
            var tokenString = _snapshot.Retrieve().Value;

            var tokenValidTime = _tokenService.CheckTokenValidTime(tokenString);

            // Checked at 12:00 UTC, a token valid until 12:01 falls before 12:02 and is extended;
            // one valid until 12:05 is left as it is.
            if (tokenValidTime < DateTime.UtcNow.Add(ExpirationThreshold))
            {
                _tokenService.ExtendToken(tokenString);
            }
        }

        private void RegisterToken()
        {
            var newTokenString = _utilitiesService.GenerateTokenFor(ServiceTools.MiraCal.ToString());
            _snapshot.Register(_tokenFactory.CreateToken(newTokenString));
        }
    }
}
