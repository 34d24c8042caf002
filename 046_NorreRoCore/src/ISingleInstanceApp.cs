/*
 * Receives forwarded command-line arguments and returns a boolean result.
 */
using System.Collections.Generic;

namespace NorreRo.Core
{
    public interface ISingleInstanceApp
    {
        bool SignalExternalCommandLineArgs(IList<string> args);
    }
}
