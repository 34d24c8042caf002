/*
 * Code-behind for the accuracy of zero test view; it only loads its XAML.
 */
using System.Windows.Controls;

namespace NorreRo.FLV.Views.Tests
{
	public partial class AccuracyOfZero : UserControl
	{
		public AccuracyOfZero()
		{
			this.InitializeComponent();
		}
	}
}
