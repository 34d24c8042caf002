/*
 * Code-behind for a WPF user control whose only work is loading its XAML layout on construction.
 */
using System.Windows.Controls;

namespace NorreRo.CommonUi.Titrators.ScreenElements.Master
{
	/// <summary>
	/// Interaktionslogik für FooterView.xaml
	/// </summary>
	public partial class FooterView : UserControl
	{
		public FooterView()
		{
			this.InitializeComponent();
		}
	}
}
