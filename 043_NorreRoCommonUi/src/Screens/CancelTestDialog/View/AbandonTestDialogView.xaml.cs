namespace NorreRo.CommonUi.Screens.CancelTestDialog.View
{
    /// <summary>
    /// AbandonTestDialogView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class AbandonTestDialogView
    {
        #region 생성자

        public AbandonTestDialogView()
        {
            // Loads the XAML layout; child elements exist only after this returns.
            InitializeComponent();
        }

        #endregion
    }
}
