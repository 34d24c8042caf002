/*
 * Wraps intercepted service calls so that a token fault from the server triggers one recovery: a
 * new token is generated through the utilities service, built by the token factory and registered
 * in the snapshot, then the call is made again. Only the three token fault types are handled this
 * way; any other exception, and any fault thrown by the retried call, reaches the caller
 * unchanged. ValidationTokenManager recovers from the same faults in the same way for its periodic
 * check.
 */
using System;
using System.ServiceModel;
using Castle.Core.Logging;
using Castle.DynamicProxy;
using PRIRONOR.Certificates.Common.UtilitiesService;
using PRIRONOR.TD.Contracts.Tokens;
using PRIRONOR.TD.Contracts.Tokens.Faults;

namespace NorreRo.Core.Service.Clients.Impl
{
    public class ValidationTokenInterceptor : IInterceptor
    {
        private readonly IUtilitiesService _utilitiesService;
        private readonly IResourceSnapshot<IValidationToken> _snapshot;
        private readonly IValidationTokenFactory _tokenFactory;

        public ILogger Logger { get; set; } = NullLogger.Instance;

        public ValidationTokenInterceptor(IUtilitiesService utilitiesService, IResourceSnapshot<IValidationToken> snapshot, IValidationTokenFactory tokenFactory)
        {
            _utilitiesService = utilitiesService ?? throw new ArgumentNullException(nameof(utilitiesService));
            _snapshot = snapshot ?? throw new ArgumentNullException(nameof(snapshot));
            _tokenFactory = tokenFactory ?? throw new ArgumentNullException(nameof(tokenFactory));
        }

        public void Intercept(IInvocation invocation)
        {
            // This interceptor should not be used to generate a new token, but in case this happens let it proceed.
            if (invocation.InvocationTarget is IUtilitiesService && invocation.Method.Name == nameof(IUtilitiesService.GenerateTokenFor))
            {
                // Passing straight through means a fault from token generation itself is not
                // answered by generating yet another token.
                invocation.Proceed();
                return;
            }

            try
            {
                invocation.Proceed();
            }
            catch (FaultException<InvalidTokenFault> e)
            {
                Logger.Warn($"Invalid validation token {e.Detail?.Token} information received from the server");
                // The new token is registered before the call is repeated, and the repeat runs
                // only once, outside any handler of this try.
                RegisterToken();
                invocation.Proceed();
            }
            catch (FaultException<ValidationTokenNotFoundFault> e)
            {
                Logger.Warn($"Validation token {e.Detail?.Token} not found information received from the server");
                RegisterToken();
                invocation.Proceed();
            }
            catch (FaultException<DuplicateValidationTokenFoundFault>)
            {
                Logger.Warn("Validation token duplicate found information received from the server");
                RegisterToken();
                invocation.Proceed();
            }
        }

        private void RegisterToken()
        {
            // A failure here leaves the catch block and propagates to the caller, since nothing
            // around it catches it.
            var newTokenString = _utilitiesService.GenerateTokenFor(ServiceTools.MiraCal.ToString());
            _snapshot.Register(_tokenFactory.CreateToken(newTokenString));
        }
    }
}
