using NorreRo.CommonUi.Header.ViewModel;

namespace NorreRo.BTR.Master.ViewModel
{
    /// <summary>
    /// Header of the final screen: the screen's title and the content the workflow gives it.
    /// </summary>
    [PropertyChanged.DoNotNotify]
    public class BtrFinalHeaderViewModel : CertificateHeaderViewModel
    {
    }
}
