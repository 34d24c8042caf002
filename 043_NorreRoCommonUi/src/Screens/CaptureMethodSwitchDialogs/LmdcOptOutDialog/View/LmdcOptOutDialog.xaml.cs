namespace NorreRo.CommonUi.Screens.CaptureMethodSwitchDialogs.LmdcOptOutDialog.View
{
    /// <summary>
    /// LmdcOptOutDialogView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class LmdcOptOutDialogView
    {
        #region 생성자

        public LmdcOptOutDialogView()
        {
            // Builds the XAML tree; ReasonsView stays null until this runs.
            InitializeComponent();
        }

        #endregion
    }
}
