using System.Windows;
using System.Windows.Controls;

namespace NorreRo.CommonUi.ScreenElements.ImportCertificate.Views
{
	public partial class ImportCertificateView : UserControl
	{
		/// <summary>
		/// Dependency property so a hosting screen can set or bind it in XAML.
		/// </summary>
		public static readonly DependencyProperty ShowSelectedCertificateProperty =
			DependencyProperty.Register(
				nameof(ShowSelectedCertificate),
				typeof(bool),
				typeof(ImportCertificateView),
				new PropertyMetadata(DefaultShowSelectedCertificate));

		public static readonly DependencyProperty ShowFilterProperty =
			DependencyProperty.Register(
				nameof(ShowFilter),
				typeof(bool),
				typeof(ImportCertificateView),
				new PropertyMetadata(DefaultShowFilter));
		
		/// <summary>
		/// Both areas show unless a host turns them off; as constants, declaring them after the
		/// registrations is fine.
		/// </summary>
		private const bool DefaultShowSelectedCertificate = true;
		private const bool DefaultShowFilter = true;
		
		public ImportCertificateView()
		{
			InitializeComponent();
		}

		public bool ShowSelectedCertificate
		{
			get => (bool)GetValue(ShowSelectedCertificateProperty);
			set => SetValue(ShowSelectedCertificateProperty, value);
		}
		
		public bool ShowFilter
		{
			get => (bool)GetValue(ShowFilterProperty);
			set => SetValue(ShowFilterProperty, value);
		}
	}
}
