/*
 * Declares how the header and footer content models for the master layout are created.
 */
using NorreRo.BurCalCert.Master.Footer;
using NorreRo.BurCalCert.Master.Header;

namespace NorreRo.BurCalCert.Master.Factories
{
    public interface IMasterContentModelFactory
    {
        HeaderContentModel CreateHeader();
        FooterContentModel CreateFooter();
    }
}
