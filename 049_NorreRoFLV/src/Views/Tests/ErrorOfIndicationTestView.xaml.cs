/*
 * Code-behind for the error of indication test; it loads XAML on a contexted required-focus base.
 */
using NorreRo.Core.Common;

namespace NorreRo.FLV.Views.Tests
{
	public partial class ErrorOfIndicationTestView : ContextedRequiredFocusControl
	{
		public ErrorOfIndicationTestView()
		{
			this.InitializeComponent();
		}
	}
}
