/*
 * Backs one editable peripheral row of a certificate screen. It holds the row's field values,
 * raises change notifications for binding, and fills the certificate-number list and the
 * manufacturer and model defaults from four built-in lookup tables. Choosing a peripheral type
 * rebuilds CertNumbers from the matching table's keys. Choosing a certificate number then looks
 * that number up and copies the first stored manufacturer and model into the row. LoadPeripheral
 * copies a stored Peripheral in and GetPeripheral copies the current values out, while the owning
 * PeripheralsViewModel supplies translations, names the row and gathers its messages.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using NorreRo.Core.Common;
using NorreRo.Core.Models;
using NorreRo.Core.ViewModels;
using NorreRo.FLV.Common;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.FLV.Models;

namespace NorreRo.FLV.ViewModels
{
    /// <summary>
    /// Each instance belongs to the PeripheralsViewModel passed to the constructor, and that owner
    /// is never replaced. Messages raised here, such as the Conform warning, reach the screen
    /// through the parent's GetChildMessages, which reads each row's Messages. They do not pass
    /// through this class's own GetChildMessages, which returns nothing.
    /// </summary>
    public class PeripheralViewModel : BaseValidatingViewModel
    {
        #region Data models

        /// <summary>
        /// Immutable manufacturer-and-model pair offered as defaults for one certificate number;
        /// both values are fixed by the constructor and are only read by SetDefaultType.
        /// </summary>
        private class DefaultValues
        {
            public string Manufacturer { get; }

            public string Model { get; }

            /// <summary>
            /// Argument order is manufacturer first, then model, matching every table entry below;
            /// swapping them in a new entry would put the model text into Manufacturer when
            /// defaults are applied.
            /// </summary>
            public DefaultValues(string manufacturer, string model)
            {
                Model = model;
                Manufacturer = manufacturer;
            }
        }

        #endregion

        #region Var

        /// <summary>
        /// The selected type item. The PeripheralType setter compares it by reference, so assigning
        /// a different item object with the same enum value still counts as a change.
        /// </summary>
        private EnumListItem<PeripheralType> _peripheralType;
        private string _certNumber;
        private bool _checksumAndVersionVerified;
        private string _revisionOfCert;
        private string _manufacturer;
        private string _serialNumber;
        private string _typeModel;
        private string _version;
        private string _checkSum;
        private EnumListItem<YesNo> _conform;
        private string _name;
        /// <summary>
        /// Owning screen, read for its Translations whenever this row builds or retranslates its
        /// option lists.
        /// </summary>
        private readonly PeripheralsViewModel _parent;

        /// <summary>
        /// Default values for computer certificates, keyed by the exact certificate number string;
        /// the keys also become the drop-down entries when the type is Computer. Keys use the
        /// default case-sensitive string comparer, so a number typed with different letter case or
        /// surrounding spaces finds no defaults. The initializer adds entries one by one through
        /// Dictionary.Add, so a repeated key would throw and every construction of this view model
        /// would fail. An entry may hold more than one pair, but only the first is ever applied.
        /// </summary>
        private readonly Dictionary<string, DefaultValues[]> defValuesComputers = new Dictionary<string, DefaultValues[]>
        {
            {"CCE-369188915", new[] { new DefaultValues("Dell", "Optiplex E1910")}},
            {"CCE-244675704", new[] { new DefaultValues("Dell", "Optiplex E1910")}},
            {"CCE-1943120844", new[] { new DefaultValues("Dell", "Optiplex E1910")}},
            {"INFIM 1/2010", new[] { new DefaultValues("Dell", "Optiplex E1910") }},
            {"CCE-1057368311", new[] { new DefaultValues("Dell", "Optiplex E1910") }},
            {"CCE-1946209630", new[] { new DefaultValues("Dell", "Optiplex E1910")}},
            {"CCE-2091281624", new[] { new DefaultValues("Dell", "Inspiron")}},
            {"CCE-440085132", new[] { new DefaultValues("Lenovo", "E1040") }},
            {"CCE-82747311", new[] { new DefaultValues("Dell", "730s") }},
            {"CCE-1240012184", new[] { new DefaultValues("Dell", "730s") }},
            {"CCE-967919220", new[] { new DefaultValues("Acer", "Aspire 1825 PTZ"), new DefaultValues("Dell", "730s") }},
            {"CCE-467866132", new[] { new DefaultValues("Dell", "Optiplex") }},
            {"INFIM 2/2010", new[] { new DefaultValues("Dell", "Optiplex E1910 SFF") }},
            {"CCE-2018640169", new[] { new DefaultValues("Dell", "730s") }},
            {"CCE-1664140357", new[] { new DefaultValues("Lenovo", "Aptop B560") }},
            {"CCE-345029676", new[] { new DefaultValues("Dell", "The Inspiron 1564") }},
            {"CCE-1706412116", new[] { new DefaultValues("Dell", "Optiplex") }},
            {"CCE-1466973374", new[] { new DefaultValues("Wortmann ag", "Terra T-PC522862") }},
            {"CCE-27586495", new[] { new DefaultValues("Lenovo", "IdeaPad P 500") }},
            {"CCE-953253501", new[] { new DefaultValues("Dell", "Optiplex 9010 SFF") }},
            {"CCE-1680769362", new[] { new DefaultValues("Wortmann ag", "Terra T-PC552862") }},
            {"CCE-1513907184", new[] { new DefaultValues("Wortmann ag", "Terra T-PC552862 (DRACO)") }},
            {"CCE-1870473141", new[] { new DefaultValues("Lenovo", "Laptop B570E(B58031…)") }},
            {"CCE-461805360", new[] { new DefaultValues("Lenovo", "ThinkCentre M73 Tiny") }},
            {"CCE-1743119243", new[] { new DefaultValues("Fujitsu", "ESPRIMO K5730") }},
            {"CCE-46805882", new[] {new DefaultValues("Lenovo", "ThinkCentre") }},
            {"CCE-1895416190", new[] { new DefaultValues("Gigabyte","Brix GB-BMCE-1900")}},
            {"CCE-1973092666", new[] { new DefaultValues("Lenovo", "IdeaPad P500")}}
        };

        /// <summary>
        /// Printer defaults, keyed and looked up the same way as the computer table. Some entries
        /// list two manufacturer-and-model pairs. SetDefaultType takes element 0 of the array, so
        /// the pair meant as the default has to come first.
        /// </summary>
        private readonly Dictionary<string, DefaultValues[]> defValuesPrinter = new Dictionary<string, DefaultValues[]>
        {
            {
                "CCE-830619705",
                new[]
                {
                    new DefaultValues("Biurotronic AG", "EVOpos EV-3"),
                    new DefaultValues("Biurotronic", "EV-3-U")
                }
            },
            {"CCE-199030403", new[] {new DefaultValues("Star Micronics", "TSP143IIIU")}},
            {"CCE-1936251511", new[] {new DefaultValues("Biurotronic", "Posprint PR4")}},
            {"CCE-1183809713", new[] {new DefaultValues("Biurotronic", "Posprint PR4")}},
            {"CCE-1149298648", new[] {new DefaultValues("EUT", "EP 500")}},
            {"CCE-1496245295", new[] {new DefaultValues("Biurotronic AG", "Posprint PR3")}},
            {"CCE-167473649", new[] {new DefaultValues("Biurotronic AG", "Posprint PR3")}},
            {"CCE-1747694544", new[] {new DefaultValues("Biurotronic AG", "T 500")}},
            {"CCE-604629749", new[] {new DefaultValues("Miditec", "Miditec TP 200")}},
            {"CCE-1445490012", new[] {new DefaultValues("Biurotronic AG", "EVOpos EV-3")}},
            {"CCE-1603278802", new[] {new DefaultValues("Wincor-Nixdorf", "Panther D")}},
            {"CCE-488015456", new[] {new DefaultValues("Biurotronic AG", "Posprint PR4")}},
            {"CCE-1889043125", new[] {new DefaultValues("Biurotronic AG", "Posprint PR4")}},
            {"CCE-235767996", new[] {new DefaultValues("Biurotronic AG", "Posprint PR4")}},
            {"CCE-200960706", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-187890673", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-188000333", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-85660959", new[] {new DefaultValues("Biurotronic AG", "Posprint PR3")}},
            {"CCE-1338978644", new[] {new DefaultValues("Biurotronic AG", "Posprint PR4")}},
            {"CCE-45418009", new[] {new DefaultValues("EUT", "EP 500")}},
            {"CCE-715080463", new[] {new DefaultValues("Biurotronic AG", "Posprint PR3")}},
            {"CCE-1888988315", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-926357573", new[] {new DefaultValues("Biurotronic AG", "EVO-pos EV-3")}},
            {"CCE-1415465132", new[] {new DefaultValues("Biurotronic AG", "Posprint PR4")}},
            {"CCE-345833147", new[] {new DefaultValues("Biurotronic AG", "Posprint PR4")}},
            {"CCE-1735218975", new[] {new DefaultValues("Biurotronic AG", "EVO-pos EV-3")}},
            {"CCE-862685032", new[] {new DefaultValues("Biurotronic AG", "Posprint PR4")}},
            {"CCE-1531565450", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-573630543", new[] {new DefaultValues("Biurotronic AG", "EVO-pos EV-3")}},
            {"CCE-216245502", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-2089312277", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-535272755", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-999637037", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-697843489", new[] {new DefaultValues("Biurotronic AG", "Posprint PR4")}},
            {"CCE-1026345827", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-408683085", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-950584830", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-123057895", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-126264241", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-2036461394", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-1608493913", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-1712112335", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-1314300253", new[] {new DefaultValues("EUT", "EP500"), new DefaultValues("EUT", "EP800")}},
            {"CCE-1268300043", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-2125071187", new[] {new DefaultValues("EUT", "EP300")}},
            {"CCE-69943513", new[] {new DefaultValues("Biurotronic AG", "Posprint PR4")}},
            {"CCE-1528158579", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-644330712", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-1133974229", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-311844488", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-1334427227", new[] {new DefaultValues("Biurotronic AG", "Posprint PR4")}},
            {"CCE-330175233", new[] {new DefaultValues("Biurotronic AG", "EVO-pos EV-3N")}},
            {"CCE-640516951", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-97614124", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-1540714680", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-1287693612", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-124912954", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-1405893108", new[] {new DefaultValues("Biurotronic AG", "EVOpos EV-3")}},
            {"CCE-1528440323", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-2073129104", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-546203909", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-104889880", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-1763656908", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-882510093", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-99287634", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-1141961273", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-963245831", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-1218598758", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-1002172474", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-101351335", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-1057401970", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-590695171", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-281329560", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-466179807", new[] {new DefaultValues("Biurotronic AG", "Posprint PR4")}},
            {"CCE-7610281603", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-533159727", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-436841878", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-905078294", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-181538247", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-540351796", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-2002970464", new[] {new DefaultValues("EUT", "EP400")}},
            {"CCE-1909228709", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-598756942", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-2073676317", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-177008691", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-1964603169", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-435测032", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-300836720", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-487819010", new[] {new DefaultValues("EUT", "EP 500")}},
            {"CCE-1185370210", new[] {new DefaultValues("Biurotronic AG", "EVOpos EV-3")}},
            {"CCE-254406531", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-1395503025", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-1905484578", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-721857017", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-127886073", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-881247405", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-465238363", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-1978955441", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-87447555", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-2041209185", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-89646549", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-2837 21.06.2017", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-1467314583", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-408609416", new[] {new DefaultValues("Biurotronic AG", "EVOpos EV-3")}},
            {"CCE-407757942", new[] {new DefaultValues("Biurotronic AG", "EVOpos EV-3")}},
            {"CCE-1308219166", new[] {new DefaultValues("Biurotronic AG", "Posprint PR4")}},
            {"CCE-1334985014", new[] {new DefaultValues("Biurotronic AG", "EVOpos EV-3")}},
            {"CCE-131883090", new[] {new DefaultValues("Biurotronic AG", "EVOpos EV-3N")}},
            {"CCE-85596930", new[] {new DefaultValues("Biurotronic AG", "EVOpos EV-3N")}},
            {"CCE-1202422307", new[] {new DefaultValues("Biurotronic AG", "EVOpos EV-3N")}},
            {"CCE-1396788545", new[] {new DefaultValues("Biurotronic AG", "EVOpos EV-3N")}},
            {"CCE-1185780360", new[] {new DefaultValues("Biurotronic AG", "EVOpos EV-3N")}},
            {"CCE-105058004", new[] {new DefaultValues("Biurotronic AG", "EVOpos EV-3N")}},
            {"CCE-358227704", new[] {new DefaultValues("Biurotronic AG", "EVOpos EV-3N")}},
            {"CCE-1750360713", new[] {new DefaultValues("Biurotronic AG", "EVOpos EV-3N")}},
            {"CCE-1002614389", new[] {new DefaultValues("Biurotronic AG", "EVOpos EV-3N")}},
            {"CCE-1122883529", new[] {new DefaultValues("Biurotronic AG", "EVOpos EV-3N")}},
            {"CCE-384107220", new[] {new DefaultValues("Biurotronic AG", "EVOpos EV-3N")}},
            {"CCE-191884993", new[] {new DefaultValues("Biurotronic AG", "EVOpos EV-3N")}},
            {"CCE-232335610", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-1481999746", new[] {new DefaultValues("Epson", "TM-T88V-i")}},
            {"CCE-950301545", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-259776400", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-659884188", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-1131079710", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-1853702190", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-1126524840", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-2061503026", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-771024448", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-598654616", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-1619241304", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-336960647", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-1929340560", new[] {new DefaultValues("Biurotronic AG", "EVOpos EV-3N")}},
            {"CCE-434274308", new[] {new DefaultValues("Biurotronic AG", "EVOpos EV-3N")}},
            {"CCE-1104871125", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-1840504777", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-772344786", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-1108264336", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-904894935", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-1055357709", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-1991291510", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-649701903", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-533458358", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-1454227017", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-212720666", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-1294668010", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-1686365242", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE_1332938056", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-1753870234", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-1092800679", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-840723728", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-1587265260", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-367395041", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-808277049", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-943837120", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-729755902", new[] {new DefaultValues("Star Micronics", "TSP 143 III U")}},
            {"CCE-1684889044", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-1394779551", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-1289618693", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-2122804605", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-907021064", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-1674522875", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-16523699899", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-145120310", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-131726096", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-1908778623", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-1158323299", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-785555072", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-419380296", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-2130637032", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-2022807936", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-1607881581", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-2096251164", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-1170833164", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-1197108436", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-101216889", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-1006324218", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-450944665", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-1934938559", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-151689958", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-1773872677", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-91897559", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-1640250517", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-1825340942", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-847086392", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-1174251465", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-709477251", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-2018163860", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-2113468251", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-304143728", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-556796466", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-1234543027", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-232087880", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-1035676302", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-1396892123", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-897203865", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-833352126", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-1103535145", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-656345145", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-847429242", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-2104771753", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-514275031", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-1050291108", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-361227584", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-256784692", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-1328521530", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-1799292613", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-1115520442", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-364744350", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-1393004884", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-2101991557", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-1651353356", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-508287530", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-1746705574", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-1824560840", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-752042822", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-1275812940", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-957677107", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-779803956", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-500851217", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-357787480", new[] {new DefaultValues("Bixolon", "STP-103")}},
            {"CCE-2132146982", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-506700331", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-1373020619", new[] {new DefaultValues("Star Micronics", "TSP 743IIU")}},
            {"CCE-859460543", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-2090264660", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-2121602243", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-1428955480", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-219427863", new[] {new DefaultValues("EUT", "EP500")}},
            {"CCE-967927178", new[] {new DefaultValues("EUT", "EP500")}}
    };

        /// <summary>
        /// Point-of-sale device defaults, used when the type is PointOfSaleDevice, both for the
        /// certificate list and for the manufacturer and model lookup. Because these tables are
        /// instance fields, every row builds its own copy of all four when it is constructed.
        /// </summary>
        private readonly Dictionary<string, DefaultValues[]> defValuesPointOfSaleDevice =
            new Dictionary<string, DefaultValues[]>
            {
                {"CCE-93508747", new[] {new DefaultValues("Biurotronic AG", "EVOpos EV-3U")}},
                {"CCE-2131214298", new[] {new DefaultValues("Biurotronic AG", "EVOpos EV-5")}},
                {"CCE-1831890402", new[] {new DefaultValues("Biurotronic AG", "EVOpos EV-3U")}},
                {"CCE-1712410120", new[] {new DefaultValues("Biurotronic AG", "EVOpos EV-5")}},
                {"CCE-314507475", new[] {new DefaultValues("Biurotronic AG", "EVOpos EV-3U")}},
                {"CCE-1742011281", new[] {new DefaultValues("Biurotronic AG", "EVOpos EV-3U")}},
                {"CCE-1864333072", new[] {new DefaultValues("Biurotronic AG", "EVOpos EV-3U")}},
                {"CCE-1233489800", new[] {new DefaultValues("Biurotronic AG", "EVOpos EV-5")}},
                {"CCE-1232744561", new[] {new DefaultValues("Biurotronic AG", "EVOpos EV-5")}},
                {"CCE-842128514", new[] {new DefaultValues("Biurotronic AG", "EVOpos EV-5")}},
                {"CCE-920200617", new[] {new DefaultValues("Biurotronic AG", "EVOpos EV-5")}},
                {"CCE-1474546979", new[] {new DefaultValues("Biurotronic AG", "EVOpos EV-3U")}},
                {"CCE-1167249866", new[] {new DefaultValues("Biurotronic AG", "EVOpos EV-3U")}},
                {"CCE-411596333", new[] {new DefaultValues("Biurotronic AG", "EVOpos EV-3U")}},
                {"CCE-1046582883", new[] {new DefaultValues("Biurotronic AG", "EVOpos EV-3U")}},
                {"CCE-122381533", new[] {new DefaultValues("Biurotronic AG", "EVOpos EV-5")}},
                {"CCE-838381303", new[] {new DefaultValues("Biurotronic AG", "EVOpos EV-3U")}},
                {"CCE-88870216", new[] {new DefaultValues("Biurotronic AG", "EVOpos EV-3U")}},
                {"CCE-1063490947", new[] {new DefaultValues("Biurotronic AG", "EVOpos EV-3U")}},
                {"CCE-1701606499", new[] {new DefaultValues("Biurotronic AG", "EVOpos EV-5")}},
                {"CCE-1462628451", new[] {new DefaultValues("Biurotronic AG", "EVOpos EV-3U")}},
                {"CCE-1267725704", new[] {new DefaultValues("Biurotronic AG", "EVOpos EV-3U")}},
                {"CCE-1497585431", new[] {new DefaultValues("Biurotronic AG", "EVOpos EV-3U")}},
                {"CCE-1734283270", new[] {new DefaultValues("Biurotronic AG", "EVOpos EV-3U")}},
                {"CCE-1397278025", new[] {new DefaultValues("Biurotronic AG", "EVOpos EV-3U")}},
                {"CCE-1640277235", new[] {new DefaultValues("Biurotronic AG", "EVOpos EV-3U")}},
                {"CCE-2134119399", new[] {new DefaultValues("Biurotronic AG", "EVOpos EV-3U")}},
                {"CCE-935355176", new[] {new DefaultValues("Biurotronic AG", "EVOpos EV-3U")}},
                {"CCE-1836527473", new[] {new DefaultValues("Biurotronic AG", "EVOpos EV-3U")}},
                {"CCE-540103016", new[] {new DefaultValues("Biurotronic AG", "EVOpos EV-3U")}},
                {"CCE-1683462322", new[] {new DefaultValues("Biurotronic AG", "EVOpos EV-3U")}},
                {"CCE-955318562", new[] {new DefaultValues("Biurotronic AG", "EVOpos EV-3U")}},
                {"CCE-38091939", new[] {new DefaultValues("Biurotronic AG", "EVOpos EV-3U")}},
                {"CCE-1240690908", new[] {new DefaultValues("Biurotronic AG", "EVOpos EV-3U")}},
                {"CCE-913001390", new[] {new DefaultValues("Biurotronic AG", "EVOpos EV-3U")}},
                {"CCE-779219385", new[] {new DefaultValues("Biurotronic AG", "EVOpos EV-3U")}},
                {"CCE-1579756942", new[] {new DefaultValues("Biurotronic AG", "EVOpos EV-3U")}},
                {"CCE-1621344578", new[] {new DefaultValues("Biurotronic AG", "EVOpos EV-3N")}},
                {"CCE-1263289638", new[] {new DefaultValues("Biurotronic AG", "EVOpos EV-3U")}},
                {"CCE-288381049", new[] {new DefaultValues("Biurotronic AG", "EVOpos EV-3U")}},
                {"CCE-1569135673", new[] {new DefaultValues("Biurotronic AG", "EVOpos EV-3U")}},
                {"CCE-1931345160", new[] {new DefaultValues("Biurotronic AG", "EVOpos EV-3U")}},
                {"CCE-941268572", new[] {new DefaultValues("Biurotronic AG", "EVOpos EV-3U")}},
                {"CCE-776391724", new[] {new DefaultValues("Biurotronic AG", "EVOpos EV-3U")}},
                {"CCE-454245257", new[] {new DefaultValues("Biurotronic AG", "EVOpos EV-3U")}},
                {"CCE-822949143", new[] {new DefaultValues("Biurotronic AG", "EVOpos EV-3U")}},
                {"CCE-878762144", new[] {new DefaultValues("Biurotronic AG", "EVOpos EV-3U")}},
                {"CCE-1398826663", new[] {new DefaultValues("Biurotronic AG", "EVOpos EV-3U")}},
                {"CCE-71050582", new[] {new DefaultValues("Biurotronic AG", "EVOpos EV-3U")}},
                {"CCE-1158661630", new[] {new DefaultValues("Biurotronic AG", "EVOpos EV-3U")}},
                {"CCE-447581086", new[] {new DefaultValues("Biurotronic AG", "EVOpos EV-3U")}},
                {"CCE-573800663", new[] {new DefaultValues("Biurotronic AG", "EVOpos EV-3U")}},
                {"CCE-341724944", new[] {new DefaultValues("Biurotronic AG", "EVOpos EV-3U")}},
                {"CCE-394831873", new[] {new DefaultValues("Biurotronic AG", "EVOpos EV-3U")}},
                {"CCE-1255637689", new[] {new DefaultValues("Biurotronic AG", "EVOpos EV-3U")}},
                {"CCE-957812980", new[] {new DefaultValues("Biurotronic AG", "EVOpos EV-3U")}},
                {"CCE-1909200341", new[] {new DefaultValues("Biurotronic AG", "EVOpos EV-3U")}},
                {"CCE-1254604610", new[] {new DefaultValues("Biurotronic AG", "EVOpos EV-3U")}},
                {"CCE-370423867", new[] {new DefaultValues("Biurotronic AG", "EVOpos EV-3U")}},
                {"CCE-470153968", new[] {new DefaultValues("Biurotronic AG", "EVOpos EV-3U")}},
                {"CCE-1121530066", new[] {new DefaultValues("Biurotronic AG", "EVOpos EV-3U")}},
                {"CCE-324013917", new[] {new DefaultValues("Biurotronic AG", "EVOpos EV-3U")}},
                {"CCE-781883583", new[] {new DefaultValues("Biurotronic AG", "EVOpos EV-3U")}},
                {"CCE-1184989854", new[] {new DefaultValues("Biurotronic AG", "EVOpos EV-3U")}}
            };

        /// <summary>
        /// Software defaults. Entries fill the same two slots as the hardware tables, so applying
        /// one writes its first string into Manufacturer and its second into TypeModel.
        /// </summary>
        private readonly Dictionary<string, DefaultValues[]> defValuesSoftware =
            new Dictionary<string, DefaultValues[]>
            {
                {"CCE-690019096", new[] {new DefaultValues("AVT Microsys", "Mapos")}},
                {"CCE-2128544638", new[] {new DefaultValues("AVT Microsys", "Mapos")}},
                {"CCE-1230056577", new[] {new DefaultValues("AVT Microsys", "Mapos")}},
                {"CCE-1799035072", new[] {new DefaultValues("AVT Microsys", "Mapos")}},
                {"CCE-1560303124", new[] {new DefaultValues("AVT Microsys", "Mapos")}},
                {"CCE-822779865", new[] {new DefaultValues("AVT Microsys", "Mapos")}},
                {"CCE-1681736350", new[] {new DefaultValues("AVT Microsys", "Mapos")}},
                {"CCE-1268672764", new[] {new DefaultValues("Acconet", "Fiskalspeicherbox")}},
                {"CCE-2125716881", new[] {new DefaultValues("AVT Microsys", "Mapos")}},
                {"CCE-208748870", new[] {new DefaultValues("AVT Microsys", "Mapos")}},
                {"CCE-1186783032", new[] {new DefaultValues("Acconet", "Fiskalspeicherbox")}},
                {"CCE-681158342", new[] {new DefaultValues("AVT Microsys", "Mapos")}},
                {"CCE-1531526604", new[] {new DefaultValues("AVT Microsys", "Mapos")}},
                {"CCE-526141639", new[] {new DefaultValues("AVT Microsys", "Mapos")}},
                {"CCE-1478335318", new[] {new DefaultValues("AVT Microsys", "Mapos")}},
                {"CCE-744785367", new[] {new DefaultValues("AVT Microsys", "Mapos")}},
                {"CCE-1150685921", new[] {new DefaultValues("AVT Microsys", "Mapos")}},
                {"CCE-889667934", new[] {new DefaultValues("AVT Microsys", "Mapos")}},
                {"CCE-2093094491", new[] {new DefaultValues("AVT Microsys", "Mapos")}},
                {"CCE-2005377267", new[] {new DefaultValues("Biurotronic AG", "EVOpos EV-3N")}},
                {"CCE-674559167", new[] {new DefaultValues("AVT Microsys", "Mapos")}},
                {"CCE-1036909052", new[] {new DefaultValues("AVT Microsys", "Mapos")}},
                {"CCE-839370751", new[] {new DefaultValues("AVT Microsys", "Mapos")}},
                {"CCE_UDAE818A7414", new[] {new DefaultValues("AVT Microsys", "Mapos")}},
                {"CCE_2168221449", new[] {new DefaultValues("AVT Microsys", "Mapos")}},
                {"CCE_146003860", new[] {new DefaultValues("AVT Microsys", "Mapos")}},
                {"CCE_1711204766", new[] {new DefaultValues("AVT Microsys", "Mapos")}},
                {"CCE_2024168976", new[] {new DefaultValues("AVT Microsys", "Mapos")}},
                {"CCE-1494496384", new[] {new DefaultValues("AVT Microsys", "Mapos")}},
                {"CCE-991265922", new[] {new DefaultValues("AVT Microsys", "Mapos")}},
                {"CCE-2137159458", new[] {new DefaultValues("AVT Microsys", "Mapos")}},
                {"CCE-327267009", new[] {new DefaultValues("AVT Microsys", "Mapos")}},
                {"CCE-1689330695", new[] {new DefaultValues("AVT Microsys", "Mapos")}},
                {"CCE-719967229", new[] {new DefaultValues("AVT Microsys", "Mapos")}},
                {"CCE-2026324403", new[] {new DefaultValues("Acconet", "Fiskalspeecherbox SPECTM512")}},
                {"CCE-583870075", new[] {new DefaultValues("AVT Microsys", "Mapos")}},
                {"CCE-901155570", new[] {new DefaultValues("AVT Microsys", "Mapos")}}
            };

        /// <summary>
        /// True only while UpdateTranslationsLocal retranslates the option lists. While it is set,
        /// a change of the PeripheralType reference skips rebuilding CertNumbers, so a translation
        /// pass does not clear and refill the certificate list.
        /// </summary>
        private bool _translationChange;

        #endregion

        #region Properties

        /// <summary>
        /// Maps each of the four types that have tables to its table, and any type missing here
        /// gets no defaults in SetDefaultType. A new outer dictionary is built on every read, but
        /// it holds references to the same four instance tables, so lookups always see their
        /// current entries. GetCurrentCerts switches on the type separately. Adding a type
        /// therefore needs both an entry here and a case there.
        /// </summary>
        private Dictionary<PeripheralType, Dictionary<string, DefaultValues[]>> DefValues => new Dictionary
            <PeripheralType, Dictionary<string, DefaultValues[]>>
        {
            {PRIRONOR.Certificates.FLV.Models.PeripheralType.Computer, defValuesComputers},
            {PRIRONOR.Certificates.FLV.Models.PeripheralType.Printer, defValuesPrinter},
            {PRIRONOR.Certificates.FLV.Models.PeripheralType.PointOfSaleDevice, defValuesPointOfSaleDevice},
            {PRIRONOR.Certificates.FLV.Models.PeripheralType.Software, defValuesSoftware}
        };

        /// <summary>
        /// Translated items for every PeripheralType value, built once in the constructor. The
        /// property has no setter, so retranslation works on this same sequence.
        /// </summary>
        public IEnumerable<EnumListItem<PeripheralType>> PeripheralTypes { get; }

        /// <summary>
        /// Choices for CertNumber, refilled by UpdateCertList whenever the selected type changes.
        /// It is an ObservableCollection, so bound lists see the Clear and each Add. It only offers
        /// table keys and does not restrict CertNumber, whose setter accepts any string.
        /// </summary>
        public ObservableCollection<string> CertNumbers { get; }

        public ObservableCollection<string> Manufacturers { get; }

        public ObservableCollection<OptionItem<string>> NAOptions { get; private set; }

        /// <summary>
        /// Translated Yes/No items backing Conform; LoadPeripheral matches stored values against
        /// these by enum value.
        /// </summary>
        public IEnumerable<EnumListItem<YesNo>> YesNo { get; }

        #endregion

        #region Binding properties

        /// <summary>
        /// Setting the type runs three steps in order. First, a new item reference rebuilds
        /// CertNumbers from that type's table, unless a retranslation is in progress. Next, a
        /// non-null value reapplies defaults for the current CertNumber, which a type change does
        /// not clear: switching to Printer while CertNumber holds a computer key finds nothing in
        /// the printer table and leaves Manufacturer and TypeModel unchanged. Last, every field
        /// notification is raised, since the defaults may have changed two of them.
        /// </summary>
        public EnumListItem<PeripheralType> PeripheralType
        {
            get { return _peripheralType; }
            set
            {
                EnumListItem<PeripheralType> oldValue = _peripheralType;
                _peripheralType = value;

                // Both conditions are needed: an unchanged reference would only refill the same
                // list, and the flag suppresses the rebuild during UpdateTranslationsLocal.
                if (!ReferenceEquals(oldValue, _peripheralType) && !_translationChange)
                {
                    UpdateCertList();
                }

                // When null replaces an item, the rebuild above has already emptied CertNumbers,
                // because GetCurrentCerts returns an empty list for no type, and no defaults are
                // looked up.
                if (value != null)
                {
                    SetDefaultType();
                }

                // This single call is also the only change notification PeripheralType itself
                // raises; it covers all ten bound fields.
                RefreshAllFields();
            }
        }

        /// <summary>
        /// Notifies first, then applies defaults. Any non-null value triggers the lookup, but
        /// SetDefaultType ignores blank or whitespace strings and numbers missing from the selected
        /// type's table. A successful lookup overwrites Manufacturer and TypeModel even if the user
        /// had typed them, while setting CertNumber to null keeps whatever they hold.
        /// </summary>
        public string CertNumber
        {
            get { return _certNumber; }
            set
            {
                _certNumber = value;
                RaisePropertyChanged(() => CertNumber);
                if (value != null)
                {
                    SetDefaultType();
                }
            }
        }

        public string RevisionOfCert
        {
            get { return _revisionOfCert; }
            set
            {
                _revisionOfCert = value;
                RaisePropertyChanged(() => RevisionOfCert);
            }
        }

        public string Manufacturer
        {
            get { return _manufacturer; }
            set
            {
                _manufacturer = value;
                RaisePropertyChanged(() => Manufacturer);
            }
        }

        /// <summary>
        /// Unlike the other text fields, a change here raises notifications for every bound field
        /// through RefreshAllFields rather than for SerialNumber alone.
        /// </summary>
        public string SerialNumber
        {
            get { return _serialNumber; }
            set
            {
                _serialNumber = value;
                RefreshAllFields();
            }
        }

        public string TypeModel
        {
            get { return _typeModel; }
            set
            {
                _typeModel = value;
                RaisePropertyChanged(() => TypeModel);
            }
        }

        public string Version
        {
            get { return _version; }
            set
            {
                _version = value;
                RaisePropertyChanged(() => Version);
            }
        }

        public string Checksum
        {
            get { return _checkSum; }
            set
            {
                _checkSum = value;
                RaisePropertyChanged(() => Checksum);
            }
        }

        /// <summary>
        /// Notifies by a literal property name, so the string must be kept equal to the property
        /// name for bindings to update.
        /// </summary>
        public bool ChecksumAndVersionVerified
        {
            get { return _checksumAndVersionVerified; }
            set
            {
                _checksumAndVersionVerified = value;
                RaisePropertyChanged("ChecksumAndVersionVerified");
            }
        }

        /// <summary>
        /// Yes adds the RuleWarnConform warning, and No or null removes it, so the warning follows
        /// the latest value. The parent's Save treats both null and Yes as non-conforming. A row
        /// left without a choice therefore shows no warning here, yet it still records a failure
        /// when saved.
        /// </summary>
        public EnumListItem<YesNo> Conform
        {
            get { return _conform; }
            set
            {
                _conform = value;
                if (value != null && value.Value == PRIRONOR.Certificates.FLV.Models.YesNo.Yes)
                {
                    AddWarning("RuleWarnConform");
                }
                else
                {
                    RemoveMessage("RuleWarnConform");
                }

                // Raised after the warning is added or removed, so handlers reacting to Conform
                // run once the message change has been made.
                RaisePropertyChanged(() => Conform);
            }
        }

        /// <summary>
        /// Display label that the parent assigns from the translation stored under Peripheral
        /// followed by the row's one-based position; the row at index 2 gets that text plus " 3".
        /// It is not part of the saved Peripheral and is not raised by RefreshAllFields.
        /// </summary>
        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                RaisePropertyChanged(() => Name);
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Reads the parent's Translations immediately to build both translated option lists.
        /// CertNumbers starts empty and stays empty until a type is assigned, and the Manufacturers
        /// collection is created empty here.
        /// </summary>
        public PeripheralViewModel(PeripheralsViewModel peripheralsViewModel)
        {
            _parent = peripheralsViewModel;
            PeripheralTypes = EnumListItems<PeripheralType>.Create(peripheralsViewModel.Translations);
            YesNo = EnumListItems<YesNo>.Create(peripheralsViewModel.Translations);
            CertNumbers = new ObservableCollection<string>();
            Manufacturers = new ObservableCollection<string>();
        }

        /// <summary>
        /// Copies a stored peripheral into the row through the public setters. Each assignment
        /// therefore has the same side effects as user input: notifications, the certificate list
        /// rebuild, the default lookup and the Conform warning.
        /// </summary>
        public void LoadPeripheral(Peripheral peripheral)
        {
            // FirstOrDefault yields null when no item carries the stored value, including when the
            // stored type is null. For a fresh row that leaves the reference unchanged, so no list
            // rebuild happens.
            PeripheralType = PeripheralTypes.FirstOrDefault(x => x.Value == peripheral.PeripheralType);
            // Applies table defaults to Manufacturer and TypeModel when the type and this number
            // match an entry.
            CertNumber = peripheral.CertNumber;
            RevisionOfCert = peripheral.RevisionOfCert;
            // Assigned after CertNumber, so the stored text replaces any table default just
            // applied, and a saved manufacturer that differs from the table survives a reload. If
            // these assignments moved above CertNumber, the defaults would win instead.
            Manufacturer = peripheral.Manufacturer;
            SerialNumber = peripheral.SerialNumber;
            TypeModel = peripheral.TypeModel;
            Version = peripheral.Version;
            ChecksumAndVersionVerified = peripheral.ChecksumAndVersionVerified;
            Checksum = peripheral.Checksum;
            // Null when the stored value has no item in YesNo; the setter still runs and removes
            // the warning.
            Conform = YesNo.FirstOrDefault(x => x.Value == peripheral.Conform);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Runs the base handling first, then retranslates the type and Yes/No items. The guard
        /// checks the parent's Translations rather than the argument, because
        /// UpdateTranslationsLocal reads its texts from the parent.
        /// </summary>
        protected override void TranslationsChanged(ObservableDictionary<string, string> translations)
        {
            base.TranslationsChanged(translations);

            if (_parent.Translations != null)
            {
                UpdateTranslationsLocal();
            }
        }

        /// <summary>
        /// Clears and refills the existing collection instead of assigning a new one, since
        /// CertNumbers has no setter and bindings hold this instance. For a null or unmapped type
        /// the list ends up empty.
        /// </summary>
        private void UpdateCertList()
        {
            CertNumbers.Clear();
            foreach (string cert in GetCurrentCerts())
            {
                CertNumbers.Add(cert);
            }
        }

        /// <summary>
        /// Returns a fresh list of the keys of the table that matches the selected type, in the
        /// dictionary's enumeration order. Because the list is a copy, later changes to CertNumbers
        /// never touch the tables.
        /// </summary>
        private List<string> GetCurrentCerts()
        {
            // No selected item gives a null type, which falls through to the empty list at the
            // end.
            var peripheralType = _peripheralType?.Value;
            if (peripheralType.HasValue)
            {
                switch (peripheralType.Value)
                {
                    case PRIRONOR.Certificates.FLV.Models.PeripheralType.Computer:
                        return defValuesComputers.Keys.ToList();
                    case PRIRONOR.Certificates.FLV.Models.PeripheralType.Printer:
                        return defValuesPrinter.Keys.ToList();
                    case PRIRONOR.Certificates.FLV.Models.PeripheralType.Software:
                        return defValuesSoftware.Keys.ToList();
                    case PRIRONOR.Certificates.FLV.Models.PeripheralType.PointOfSaleDevice:
                        return defValuesPointOfSaleDevice.Keys.ToList();
                    // Reached by any enum value without a table; the row then offers no
                    // certificate numbers.
                    default:
                        return new List<string>();
                }
            }

            return new List<string>();
        }

        /// <summary>
        /// Looks up the current type's table, then the exact CertNumber, and copies the first pair
        /// of the found array into TypeModel and Manufacturer. Each failing step returns without
        /// touching either field. With type Computer and a number whose array holds two pairs, only
        /// element 0 is used. First() depends on every table entry having at least one pair,
        /// because an empty array would make it throw.
        /// </summary>
        private void SetDefaultType()
        {
            // A whitespace-only number is treated the same as no number.
            if (PeripheralType == null || String.IsNullOrWhiteSpace(CertNumber))
            {
                return;
            }

            Dictionary<string, DefaultValues[]> certs;
            // Uses the rebuilt map from DefValues, so a type without an entry there returns here
            // even if GetCurrentCerts lists certificates for it.
            if (!DefValues.TryGetValue(PeripheralType.Value, out certs))
            {
                return;
            }

            DefaultValues[] defValues;
            if (!certs.TryGetValue(CertNumber, out defValues))
            {
                return;
            }

            // TypeModel is assigned before Manufacturer, and each setter raises its own
            // notification.
            DefaultValues item = defValues.First();
            TypeModel = item.Model;
            Manufacturer = item.Manufacturer;
        }

        /// <summary>
        /// Sets the guard around both retranslations, so PeripheralType changes caused meanwhile do
        /// not rebuild CertNumbers. The flag is cleared once both lists are done.
        /// </summary>
        private void UpdateTranslationsLocal()
        {
            _translationChange = true;
            PeripheralTypes.Retranslate(_parent.Translations);
            YesNo.Retranslate(_parent.Translations);
            _translationChange = false;
        }

        /// <summary>
        /// A row with no Conform selected is saved with the default YesNo value.
        /// </summary>
        public Peripheral GetPeripheral()
        {
            // Builds a new Peripheral from the current field values on each call. Name is not
            // copied, and a missing type is stored as null.
            return new Peripheral
            {
                PeripheralType = PeripheralType?.Value,
                CertNumber = CertNumber,
                RevisionOfCert = RevisionOfCert,
                Manufacturer = Manufacturer,
                SerialNumber = SerialNumber,
                TypeModel = TypeModel,
                Version = Version,
                Checksum = Checksum,
                ChecksumAndVersionVerified = ChecksumAndVersionVerified,
                Conform = Conform?.Value ?? default
            };
        }

        /// <summary>
        /// Both parent-update hooks only re-raise Messages, so bindings refresh this row's message
        /// list; the parent collects those messages through its own GetChildMessages.
        /// </summary>
        public override void UpdateParentErrors()
        {
            RaisePropertyChanged(() => Messages);
        }

        public override void UpdateParentMessages()
        {
            RaisePropertyChanged(() => Messages);
        }

        /// <summary>
        /// A row has no child view models of its own, so it contributes no nested messages; its
        /// Messages are read directly by the parent.
        /// </summary>
        public override IEnumerable<Message> GetChildMessages()
        {
            return Enumerable.Empty<Message>();
        }

        private static class TranslationKeys
        {
            public const string Na = "Na";
        }

        /// <summary>
        /// Raises change notifications for the ten bound field names so every binding rereads its
        /// value, with Name left out. The names are literal strings, so renaming a property also
        /// requires updating this list.
        /// </summary>
        private void RefreshAllFields()
        {
            RaisePropertyChanged("PeripheralType");
            RaisePropertyChanged("CertNumber");
            RaisePropertyChanged("RevisionOfCert");
            RaisePropertyChanged("SerialNumber");
            RaisePropertyChanged("TypeModel");
            RaisePropertyChanged("ChecksumAndVersionVerified");
            RaisePropertyChanged("Version");
            RaisePropertyChanged("Checksum");
            RaisePropertyChanged("Conform");
            RaisePropertyChanged("Manufacturer");
        }

        #endregion
    }
}
