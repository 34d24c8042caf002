/*
 * Screen kinds marked XmlEnum, so XML uses each member name exactly as written.
 */
using NorreRo.Core.Common;

namespace NorreRo.Core
{
    public enum ScreenType
    {
        [System.Xml.Serialization.XmlEnum]Setup,
        [System.Xml.Serialization.XmlEnum]Test,
        [System.Xml.Serialization.XmlEnum]Final,
        [System.Xml.Serialization.XmlEnum]Decision,
    }
}
