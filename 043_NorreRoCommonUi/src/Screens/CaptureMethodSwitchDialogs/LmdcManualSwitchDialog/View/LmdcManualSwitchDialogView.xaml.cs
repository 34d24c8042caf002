namespace NorreRo.CommonUi.Screens.CaptureMethodSwitchDialogs.LmdcManualSwitchDialog.View
{
    /// <summary>
    /// LmdcManualSwitchDialogView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class LmdcManualSwitchDialogView
    {
        #region 생성자

        /// <summary>
        /// Base type UserControl comes from the partial class generated from the XAML.
        /// </summary>
        public LmdcManualSwitchDialogView()
        {
            InitializeComponent();
        }

        #endregion
    }
}
