/*
 * Code-behind for a WPF user control whose constructor only loads the layout declared in XAML.
 */
using System.Windows.Controls;

namespace NorreRo.CommonUi.Titrators.ScreenElements.Master
{
	/// <summary>
	/// Interaktionslogik für TechnicianView.xaml
	/// </summary>
	public partial class TechnicianView : UserControl
	{
		public TechnicianView()
		{
			this.InitializeComponent();
		}
	}
}
