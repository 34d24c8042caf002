/*
 * Lets a caller replace the header title with an IChangeableString.
 */
using PRIRONOR.WPF.MVVM;

namespace NorreRo.BurCalCert.Master.Header
{
    public interface IHeaderContentTitle
    {
        void SetTitle(IChangeableString title);
    }
}
