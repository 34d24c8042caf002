/*
 * Code-behind for the non-truck eccentricity test; it loads XAML on a contexted required-focus
 * base.
 */
using NorreRo.Core.Common;

namespace NorreRo.FLV.Views.Tests
{
	public partial class EccentricityNonTruckTest : ContextedRequiredFocusControl
	{
		public EccentricityNonTruckTest()
		{
			this.InitializeComponent();
		}
	}
}
