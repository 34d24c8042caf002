// Stand-in for the ISFS.WPF.Core library (not served by any registry): only the members this program calls.
using System.Windows;

namespace ISFS.WPF.Core.Common
{
    /// <summary>Base window of the program's screens.</summary>
    public class ISFSWPFWindowBase : Window
    {
    }
}
