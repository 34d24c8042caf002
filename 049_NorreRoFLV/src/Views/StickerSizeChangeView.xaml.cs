/*
 * Code-behind for the sticker size change view; it only loads its XAML.
 */
using System.Windows.Controls;

namespace NorreRo.FLV.Views
{
	public partial class StickerSizeChangeView : UserControl
	{
		public StickerSizeChangeView()
		{
			this.InitializeComponent();
		}
	}
}
