/*
 * Presents one barcode reader as an editable, validating view model and converts it back to a
 * BarcodeReader model with ToModel. The static factories build it from a stored reader, from a
 * detected device, or empty, with a chosen ASCII number. The enum values passed in are matched to
 * items of the selectable type and position lists. Accepted barcode positions are kept as an
 * enum-to-flag dictionary, and adding an entry triggers validation. Equality and hashing use the
 * identity fields, the text fields, the position and the selected positions joined into a string.
 */
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using NorreRo.Barcode.Model;
using NorreRo.Core.Models;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.DataModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;

namespace NorreRo.Barcode.ViewModel.BarcodeReaderDetails
{
    [Serializable]
    public partial class BarcodeReaderViewModel : BaseValidatingViewModel, ICloneable
    {
        /// <summary>
        /// Callback run by UpdateParentErrors; when it is null, that method does nothing.
        /// </summary>
        private readonly Action updateParentErrors;
        /// <summary>
        /// Callback run by UpdateParentMessages; when it is null, that method does nothing.
        /// </summary>
        private readonly Action updateParentMessages;
        private string manufacturer;
        private Guid id;
        private ObservableCollection<string> _manufacturers;

        private string model;
        private string serialNumber;
        private string customBarcodeType;
        private EnumListItem<BarcodeType> barcodeType;
        private EnumListItem<Position> position;
        /// <summary>
        /// Shows the reader number as the character whose code is NumberAsciiValue, so 65 is shown
        /// as "A".
        /// </summary>
        public string Number { get { return ((char)NumberAsciiValue).ToString(); } }
        public int NumberAsciiValue { get; set; }

        /// <summary>
        /// Factory behind Translations; each read of Translations calls it and gets a new
        /// TranslationDictionary.
        /// </summary>
        private readonly Func<TranslationDictionary> translations = () => new TranslationDictionary();

        /// <summary>
        /// Factor applied to every field hash in GetHashCode.
        /// </summary>
        private int multiplier;

        public TranslationDictionary Translations { get { return translations(); } }

        #region UI elements

        /// <summary>
        /// One entry per BarcodePosition enum value; the flag says whether this reader accepts that
        /// position.
        /// </summary>
        public ObservableDictionary<BarcodePosition, bool> BarcodePositionsDictionary { get; set; }

        public string Manufacturer
        {
            get => manufacturer;
            set
            {
                manufacturer = value;
                RaisePropertyChanged(nameof(Manufacturer));
            }
        }

        public string Model
        {
            get => model;
            set
            {
                model = value;
                RaisePropertyChanged(nameof(Model));
            }
        }

        public string SerialNumber
        {
            get => serialNumber;
            set
            {
                serialNumber = value;
                RaisePropertyChanged(nameof(SerialNumber));
            }
        }

        public ObservableCollection<EnumListItem<BarcodeType>> BarcodeTypesCollection { get; set; }

        public EnumListItem<BarcodeType> BarcodeType
        {
            get => barcodeType;
            set
            {
                barcodeType = value;
                RaisePropertyChanged(nameof(BarcodeType));
            }
        }

        public string CustomBarcodeType
        {
            get => customBarcodeType;
            set
            {
                customBarcodeType = value;
                RaisePropertyChanged(nameof(BarcodeType));
            }
        }

        public ObservableCollection<EnumListItem<Position>> PositionsCollection { get; set; }

        public EnumListItem<Position> Position
        {
            get => position;
            set
            {
                position = value;
                RaisePropertyChanged(nameof(Position));
            }
        }

        public ObservableCollection<string> Manufacturers
        {
            get => _manufacturers;
            set => _manufacturers = value;
        }
        #endregion

        /// <summary>
        /// Looks up the translation under the selected item's ToString text; with no type selected
        /// it gives an empty string.
        /// </summary>
        public string BarcodeTypeTranslation => BarcodeType == null ? string.Empty : Translations[BarcodeType.ToString()];

        /// <summary>
        /// Same lookup as BarcodeTypeTranslation, but for the selected position.
        /// </summary>
        public string PositionTranslation => Position == null ? string.Empty : Translations[Position.ToString()];

        /// <summary>
        /// Identifikátor barcode readeru.
        /// </summary>
        public Guid Id => id;

        public bool FromDevice { get; set; }

        #region Konstruktory

        /// <summary>
        /// Konstruktor.
        /// </summary>
        /// <param name="parentViewModel">Rodičovský model.</param>
        /// <param name="id">Identifikátor barcode readeru.</param>
        /// <param name="numberAsciiValue">Číslo readeru.</param>
        /// <param name="manufacturer">Výrobce barcode readeru.</param>
        /// <param name="model">Model barcode readeru.</param>
        /// <param name="serialNumber">Serial Number barcode readeru.</param>
        /// <param name="customBarcodeType">Vlastní Typ barcode readeru.</param>
        /// <param name="barcodeType">Typ barcode readeru.</param>
        /// <param name="position">Pozice barcode readeru.</param>
        /// <param name="barcodePositions">Pozice akceptované barcode readerem.</param>
        protected BarcodeReaderViewModel(BarcodeBaseViewModel parentViewModel, Guid id, int numberAsciiValue, string manufacturer, string model, string serialNumber, string customBarcodeType, BarcodeType? barcodeType, Position position, IEnumerable<BarcodePosition> barcodePositions, bool fromDevice)
            : this(parentViewModel, id, numberAsciiValue, manufacturer, model, serialNumber, customBarcodeType, null, null, barcodePositions, fromDevice)
        {
            // A null type leaves BarcodeType as the chained constructor set it; otherwise the list
            // item with the same enum value is selected.
            if (barcodeType != null)
                BarcodeType = BarcodeTypesCollection.FirstOrDefault(x => x.Value == barcodeType);

            // Selects the list item whose Value equals the given position; if none matches,
            // Position becomes null.
            Position = PositionsCollection.FirstOrDefault(x => x.Value == position);
        }

        /// <summary>
        /// Prázdný konstruktor pro klonování existujícího modelu.
        /// </summary>
        /// <param name="other">Model, který má být naklonován.</param>
        protected BarcodeReaderViewModel(BarcodeReaderViewModel other)
            : this(null, other.Id, other.NumberAsciiValue, other.Manufacturer, other.Model, other.SerialNumber, other.CustomBarcodeType, other.BarcodeType, other.Position, other.GetSelectedBarcodePositions(), other.FromDevice)
        { }
        /// <summary>
        /// New reader with a fresh Guid, empty text fields, no type or position, no accepted
        /// positions, and FromDevice false.
        /// </summary>
        public static BarcodeReaderViewModel CreateEmptyBarcodeReader(BarcodeBaseViewModel parentViewModel, int asciiValue) =>
            new BarcodeReaderViewModel(parentViewModel, Guid.NewGuid(), asciiValue, string.Empty, string.Empty, string.Empty, string.Empty, null, null, new List<BarcodePosition>(), false);
        /// <summary>
        /// Rebuilds the view model from a stored reader, unwrapping its list items to plain enum
        /// values; the reader's Position must not be null.
        /// </summary>
        public static BarcodeReaderViewModel CreateBarcodeReader(BarcodeBaseViewModel parentViewModel, Model.BarcodeReader barcodeReader) =>
            new BarcodeReaderViewModel(parentViewModel, barcodeReader.Id, barcodeReader.NumberAsciiValue, barcodeReader.ReaderManufacturer, barcodeReader.ReaderModel, barcodeReader.SerialNumber, barcodeReader.CustomBarcodeType, barcodeReader.BarcodeType?.Value, barcodeReader.Position.Value, barcodeReader.BarcodePositions.Select(x => x.Value).ToList(), barcodeReader.FromDevice);

        /// <summary>
        /// Keeps the stored reader's id, number, type, position and accepted positions, but takes
        /// manufacturer, model and serial number from the device.
        /// </summary>
        public static BarcodeReaderViewModel CreateBarcodeReaderFromDevice(BarcodeBaseViewModel parentViewModel, BarcodeReader barcodeReader, BarcodeDevice device) =>
            new BarcodeReaderViewModel(parentViewModel, barcodeReader.Id, barcodeReader.NumberAsciiValue, device.Manufacturer, device.Model, device.SerialNumber, barcodeReader.CustomBarcodeType, barcodeReader.BarcodeType?.Value, barcodeReader.Position.Value, barcodeReader.BarcodePositions.Select(x => x.Value).ToList(), barcodeReader.FromDevice);

        /// <summary>
        /// New reader for a detected device: fresh Guid, device identity fields, nothing selected,
        /// and FromDevice true.
        /// </summary>
        public static BarcodeReaderViewModel CreateBarcodeReaderFromDevice(BarcodeBaseViewModel parentViewModel, BarcodeDevice device, int asciiValue) =>
            new BarcodeReaderViewModel(parentViewModel, Guid.NewGuid(), asciiValue, device.Manufacturer, device.Model, device.SerialNumber, string.Empty, null, null, new List<BarcodePosition>(), true);
        #endregion

        /// <summary>
        /// Inicializace konstruktoru BarcodeReaderViewModel.
        /// </summary>
        /// <param name="barcodePositions">Pozice akceptované barcode readerem.</param>
        private void InitializeConstructor(IEnumerable<BarcodePosition> barcodePositions)
        {
            // Builds the selectable items from the enum's key/string pairs, casting each key back
            // to the enum.
            BarcodeTypesCollection = new ObservableCollection<EnumListItem<BarcodeType>>(Extensions.GetEnumStringValues(typeof(BarcodeType)).Select(x => new EnumListItem<BarcodeType>((BarcodeType)x.Key, x.Value)).ToList());
            PositionsCollection = new ObservableCollection<EnumListItem<Position>>(Extensions.GetEnumStringValues(typeof(Position)).Select(x => new EnumListItem<Position>((Position)x.Key, x.Value)).ToList());

            BarcodePositionsDictionary = new ObservableDictionary<BarcodePosition, bool>();
            // Subscribed before the entries are added, so each Add in the loop below runs
            // validation.
            BarcodePositionsDictionary.CollectionChanged += BarcodePositionsDictionary_CollectionChanged;

            // Enables an entry only when its value is in the supplied positions; an empty sequence
            // leaves every flag false.
            foreach (BarcodePosition barcodePosition in typeof(BarcodePosition).GetEnumValues())
            {
                var enable = barcodePositions.Contains(barcodePosition);
                BarcodePositionsDictionary.Add(barcodePosition, enable);
            }
        }

        private void BarcodePositionsDictionary_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only Add actions run validation; every other action is ignored.
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                ValidateProperty(() => BarcodePositionsDictionary);
            }
        }

        #region Validace

        protected override void TranslationsChanged(ObservableDictionary<string, string> translations)
        {
            base.TranslationsChanged(translations);

            // The translation properties are computed and not stored, so they are re-raised here
            // to refresh bound text after the translations change.
            RaisePropertyChanged(() => BarcodeTypeTranslation);
            RaisePropertyChanged(() => PositionTranslation);
        }
        #endregion
        #region Metody
        /// <summary>
        /// Klonování  modelu
        /// </summary>        
        public object Clone()
        {
            // The cloning constructor passes null as the parent and copies the id and the selected
            // positions.
            return new BarcodeReaderViewModel(this);
        }

        /// <summary>
        /// Validuje vnořené objekty.
        /// </summary>
        /// <returns>Seznam nevalidních parametrů.</returns>
        public override IEnumerable<Message> GetChildMessages()
        {
            // The reader has no nested view models, so it adds no child messages.
            return Enumerable.Empty<Message>();
        }

        /// <summary>
        /// Nastaví nevalidní parametry.
        /// </summary>
        public override void UpdateParentErrors()
        {
            if (updateParentErrors != null)
            {
                updateParentErrors();
            }
        }

        /// <summary>
        /// Nastaví nepovinné parametry.
        /// </summary>
        public override void UpdateParentMessages()
        {
            if (updateParentMessages != null)
            {
                updateParentMessages();
            }
        }

        /// <summary>
        /// BarcodeType may be null and is passed through with ?.; Position must be set, or reading
        /// Position.Value fails.
        /// </summary>
        public BarcodeReader ToModel() => BarcodeReader.CreateBarcodeReader(Id, NumberAsciiValue, Manufacturer, Model, SerialNumber, CustomBarcodeType, BarcodeType?.Value, Position.Value, GetSelectedBarcodePositions(), FromDevice);

        public void ValidateNumber()
        {
            // Raises the change for Number so bindings read it again from NumberAsciiValue, whose
            // own setter raises nothing.
            RaisePropertyChanged(nameof(Number));
        }

        /// <summary>
        /// Keys whose flag is true, in the order the dictionary enumerates them.
        /// </summary>
        public List<BarcodePosition> GetSelectedBarcodePositions() => BarcodePositionsDictionary.Where(x => x.Value).Select(x => x.Key).ToList();
        #endregion

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            // An object of any other type compares unequal instead of throwing.
            BarcodeReaderViewModel o = obj as BarcodeReaderViewModel;
            if (o == null)
            {
                return false;
            }
            return Compare(o);
        }

        public bool Equals(BarcodeReaderViewModel p)
        {
            if (p == null)
            {
                return false;
            }
            return Compare(p);
        }

        /// <summary>
        /// Position is matched by reference to the same list item, not by its enum value; the
        /// selected positions are compared through their joined string.
        /// </summary>
        private bool Compare(BarcodeReaderViewModel p)
        {
            // If object is not null then compare with this instance...
            // Return true if the fields match:
            return   p.id == id 
                  && p.NumberAsciiValue == NumberAsciiValue
                  && p.manufacturer == manufacturer 
                  && p.model == model 
                  && p.serialNumber == serialNumber 
                  && p.customBarcodeType == customBarcodeType 
                  && ReferenceEquals(p.position, position)
                  && p.GetSelectedBarcodePositionString() == GetSelectedBarcodePositionString();
        }

        private string GetSelectedBarcodePositionString()
        {
            // Empty string when no position is selected, so two readers with no selection compare
            // equal on this part.
            var selectedPositionString = "";  
            var selectedBarcodePositions = GetSelectedBarcodePositions();

            // Two selected positions give both enum names separated by a comma, such as "A,B".
            if (selectedBarcodePositions != null && selectedBarcodePositions.Count() > 0)
                selectedPositionString = String.Join(",", selectedBarcodePositions);

            return selectedPositionString;
        }

        public override int GetHashCode()
        {
            // Get hash code for the Barcode fields
            int hashBarcodeManufacturer = manufacturer.GetHashCode();
            int hashBarcodeModel = model.GetHashCode();
            int hashSerialNumber = serialNumber.GetHashCode();
            int hashCustomBarcodeType = customBarcodeType.GetHashCode();
            // A null position adds 0 to the sum instead of throwing.
            var number = position?.GetHashCode();
            int hashPosition = number ?? 0;
            // Uses the same joined string as Compare, so readers that Compare treats as equal on
            // selected positions also hash them the same.
            int hashSelectedBarcodePositions = GetSelectedBarcodePositionString().GetHashCode();

            //Calculate the hash code for the object.
            return id.GetHashCode() * multiplier
                + NumberAsciiValue.GetHashCode() * multiplier
                    + hashBarcodeManufacturer * multiplier
                        + hashBarcodeModel * multiplier
                            + hashSerialNumber * multiplier
                                + hashCustomBarcodeType * multiplier
                                    + hashPosition * multiplier
                                        + hashSelectedBarcodePositions * multiplier;
        }
    }
}
