/*
 * Settings verb, which takes only the inherited auth token.
 */
using CommandLine;

namespace NorreRo.Args
{
    [Verb("settings")]
    public class SettingsArgs : RunArgs
    {
        public override RunAction RunAction => RunAction.Settings;
    }
}
