namespace NorreRo.PCC.LookupFiles
{
    /// <summary>
    /// Kinds of part entry; each name matches the XML element used for it in the lookup files.
    /// </summary>
    public enum PartType
    {
        /// <summary>
        /// Placeholder for the shared base entry, not read from an XML element.
        /// </summary>
        BASE, //base entry

        /// <summary>
        /// Entry to show One Part, with a date.
        ///
        /// <para>Xml Element = PART_DATE2</para>
        /// </summary>
        PART_DATE2, //Part with Date
        /// <summary>
        /// Entry to show Each Part, with Serial Number
        ///
        /// <para>Xml Element = PART_LOT</para>
        /// </summary>
        PART_LOT, //Part with Serial Number
        /// <summary>
        /// Entry to show One Part.
        ///
        /// <para>Xml Element = PART_MAN</para>
        /// </summary>
        PART_MAN, //Part with Manufacturer
        /// <summary>
        /// Entry to show One Part with a Serial Number
        ///
        /// <para>Xml Element = PART_MAN_SERIAL</para>
        /// </summary>
        PART_MAN_SERIAL, //Part with Manufacturer and Serial Number
        /// <summary>
        /// Entry to show One Part with a Date and a Serial Number
        ///
        /// <para>Xml Element = PART_MAN_DATE</para>
        /// </summary>
        PART_MAN_DATE, //Part with Manufacturer with a Serial Number and Date
        /// <summary>
        /// Entry to show One Part with a Date
        ///
        /// <para>Xml Element = PART_MAN_DATE2</para>
        /// </summary>
        PART_MAN_DATE2, //Part with Manufacturer and a Date
        /// <summary>
        /// Entry to show One Part with a Tag
        ///
        /// <para>Xml Element = PART_MAN_TAG</para>
        /// </summary>
        PART_MAN_TAG, //Part with Manufacturer and a Tag
        /// <summary>
        /// Entry to show One Part with a Tag, Units and a Date
        ///
        /// <para>Xml Element = PART_MAN_TAG_UNIT_DATE</para>
        /// </summary>
        PART_MAN_TAG_UNIT_DATE, //Part with Manufacturer and a Tag and Units and a date
        /// <summary>
        /// Entry to show One Part with Units and a Date
        ///
        /// <para>Xml Element = PART_MAN_UNIT_DATE</para>
        /// </summary>
        PART_MAN_UNIT_DATE, //Part with Manufacturer, Units and a date
        /// <summary>
        /// Entry to show One Part with a Revision Tag
        ///
        /// <para>Xml Element = PART_REV_TAG</para>
        /// </summary>
        PART_REV_TAG, //Part with revision tag
        /// <summary>
        /// Entry to show One Part with a Sensor
        ///
        /// <para>Xml Element = PART_SENSOR</para>
        /// </summary>
        PART_SENSOR, //Part with Sensor
        /// <summary>
        /// Entry to show One Part with a Software Tag
        ///
        /// <para>Xml Element = PART_SOFT_TAG</para>
        /// </summary>
        PART_SOFT_TAG, //Part with Software Tag.
        /// <summary>
        /// Entry to show One Part with a Software Tag and Date
        ///
        /// <para>Xml Element = PART_SOFT_TAG_DATE2</para>
        /// </summary>
        PART_SOFT_TAG_DATE2, //Part with Software Tag and Date
        /// <summary>
        /// Entry to show One Part with a Tag and Date
        ///
        /// <para>Xml Element = PART_TAG_DATE2</para>
        /// </summary>
        PART_TAG_DATE2, //Part with Tag and Date
        /// <summary>
        /// Entry to show One Part with a Version Tag and a Date
        /// 
        /// <para>Xml Element = PART_TAG_VER_DATE2</para>
        /// </summary>
        PART_TAG_VER_DATE2, //Part with a Version Tag and a Date
        /// <summary>
        /// Entry to show One Part with a Catalog Number, Lot
        /// Number and Date
        /// 
        /// <para>Xml Element = PART_CAT_LOT_DATE</para>
        /// </summary>
        PART_CAT_LOT_DATE, //Part with a Catalog Number, Lot Number and the Date
        /// <summary>
        /// Entry to show One Part with a Serial Number.
        /// 
        /// <para>Xml Element = PART_PART_SERIAL</para>
        /// </summary>
        PART_PART_SERIAL, //Part with a Serial Number
        /// <summary>
        /// Entry to show One Part with Serial Number, Software Tag and Date.
        /// 
        /// <para>Xml Element = PART_SERIAL_SOFT_TAG_DATE2</para>
        /// </summary>
        PART_SERIAL_SOFT_TAG_DATE2, //Part with Serial Number, Software tag and Date.
        /// <summary>
        /// Entry to show One Part with a Manufacturer Specific Catalog
        /// 
        /// <para>Xml Element = PART_MAN_PART_DATE</para>
        /// </summary>
        PART_MAN_PART_DATE //Part with Manufacturer Specific Catalog
    }
    /// <summary>
    /// The Work Type of PartType
    /// </summary>
    public enum ReadingPartType
    {
        /// <summary>
        /// Placeholder for the shared base reading entry.
        /// </summary>
        BASE, //Base entry

        /// <summary>
        /// Entry to show One Reading, Including one Value Per Channel
        ///
        /// <para>Xml Element = PART_MEASUREUNIT_MODEL</para>
        /// </summary>
        PART_MEASUREUNIT_MODEL, //Reading with a Model Number and a Reading per Channel
        /// <summary>
        /// Entry to show One Reading of a Units Type
        /// 
        /// <para>Xml Element = PART_MEASUREUNIT_READING</para>
        /// </summary>
        PART_MEASUREUNIT_READING, //Reading with a Units Type
        
    }
}
