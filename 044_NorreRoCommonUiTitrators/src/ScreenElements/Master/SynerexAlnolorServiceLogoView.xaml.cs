/*
 * Code-behind for a WPF user control with no logic of its own beyond loading the layout from its
 * XAML.
 */
using System.Windows.Controls;

namespace NorreRo.CommonUi.Titrators.ScreenElements.Master
{
	/// <summary>
	/// Interaktionslogik für SynerexAlnolorServiceLogoView.xaml
	/// </summary>
	public partial class SynerexAlnolorServiceLogoView : UserControl
	{
		public SynerexAlnolorServiceLogoView()
		{
			this.InitializeComponent();
		}
	}
}
