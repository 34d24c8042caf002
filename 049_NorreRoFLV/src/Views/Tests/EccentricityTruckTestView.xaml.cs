/*
 * Code-behind for the truck eccentricity test; it loads XAML on a required-focus base.
 */
using NorreRo.Core.Common;

namespace NorreRo.FLV.Views.Tests
{
	public partial class EccentricityTruckTest : RequiredFocusControl
	{
		public EccentricityTruckTest()
		{
			this.InitializeComponent();
		}
	}
}
