using NorreRo.AppFlows.Auth;
using NorreRo.Args;

namespace NorreRo
{
    public partial class Startup
    {
        /// <summary>
        /// Builds the container, lets the run go on only with a token the sign-in check accepts,
        /// and runs the application until it shuts down.
        /// </summary>
        private static void RunApp(RunArgs runArgs)
        {
            using (var bootstrap = new Bootstrap())
            {
                var tokenValidator = bootstrap.Resolve<IAuthTokenValidator>();
                try
                {
                    if (!tokenValidator.IsAuthTokenValid(runArgs.AuthorizationToken))
                    {
                        ShowError("The authorization token is not valid.");
                        return;
                    }
                }
                finally
                {
                    bootstrap.Release(tokenValidator);
                }

                new App(bootstrap, runArgs).Run();
            }
        }
    }
}
