namespace NorreRo.Engine.Modules
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using DotNet.Globbing;

    /// <summary>A glob-style pattern file search.</summary>
    /// <example> Find all CS files: **.cs </example>
    public static class GlobFileSearch
    {
        //https://docs.microsoft.com/en-us/aspnet/core/fundamentals/file-providers?view=aspnetcore-2.1#globbing-patterns
        /// <summary> Enumerate files under a root folder, that match a glob pattern </summary>
        public static IEnumerable<string> FindFiles(string globPattern, string rootFolder = ".")
        {
            // Empty strings are rejected with ArgumentNullException as well as nulls.
            if (string.IsNullOrEmpty(globPattern))
                throw new ArgumentNullException(nameof(globPattern));
            if (string.IsNullOrEmpty(rootFolder))
                throw new ArgumentNullException(nameof(rootFolder));

            var glob = Glob.Parse(globPattern);

            // Every file under the root is enumerated, then filtered; the glob is matched against
            // the full path as EnumerateFiles returns it, so the pattern must fit that form.
            return Directory.EnumerateFiles(rootFolder, "*.*", SearchOption.AllDirectories)
                .Where(path => glob.IsMatch(path));
        }
    }
}
