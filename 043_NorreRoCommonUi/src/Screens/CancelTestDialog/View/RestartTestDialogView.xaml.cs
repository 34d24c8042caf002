namespace NorreRo.CommonUi.Screens.CancelTestDialog.View
{
    /// <summary>
    /// RestartTestDialogView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class RestartTestDialogView
    {
        public RestartTestDialogView()
        {
            // Creates the ReasonsView ListBox from XAML; it is null before this call.
            InitializeComponent();
        }
    }
}
