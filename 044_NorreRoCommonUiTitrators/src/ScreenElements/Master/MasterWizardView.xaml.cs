/*
 * Code-behind for a WPF user control; everything it shows comes from its XAML, loaded in the
 * constructor.
 */
using System.Windows.Controls;

namespace NorreRo.CommonUi.Titrators.ScreenElements.Master
{
	/// <summary>
	/// Interaktionslogik für MasterWizardView.xaml
	/// </summary>
	public partial class MasterWizardView : UserControl
	{
		public MasterWizardView()
		{
			this.InitializeComponent();
		}
	}
}
