using System.Windows;
using System.Windows.Controls;
using NorreRo.FLV.ViewModels;

namespace NorreRo.FLV.Views
{
	/// <summary>
	/// Interaction logic for StickerPrintingResultView.xaml
	/// </summary>
	public partial class StickerPrintingResultView
	{
		/// <summary>
		/// Only initializes the content defined in the matching XAML.
		/// </summary>
		public StickerPrintingResultView()
		{
			InitializeComponent();
		}
	}
}
