using Castle.Components.DictionaryAdapter;

namespace NorreRo.Engine.Settings
{
    /// <summary> Provides engine settings. Setting names are prefixed with 'e:'. </summary>
    [KeyPrefix("e:")]
    public interface IEngineSettings
    {
        /// <summary>
        /// Stored keys carry the "e:" prefix, e.g. "e:ModulesManifestsGlobPattern".
        /// </summary>
        [Key(nameof(ModulesManifestsGlobPattern))]
        string ModulesManifestsGlobPattern { get; }

        /// <summary>
        /// Root folder searched with the glob pattern above.
        /// </summary>
        [Key((nameof(ModulesManifestsRootFolder)))]
        string ModulesManifestsRootFolder { get; }
    }
}
