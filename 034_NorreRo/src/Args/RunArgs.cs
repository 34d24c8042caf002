/*
 * Base of every verb: requires an auth token and reports which action to run.
 */
using CommandLine;

namespace NorreRo.Args
{
    public abstract class RunArgs
    {
        [Option("auth", Required = true)]
        public string AuthorizationToken { get; set; }

        public abstract RunAction RunAction { get; }
    }
}
