/*
 * Models the substitution points of an eccentricity test at two levels. AsFound and AsLeft hold
 * one SubstitutionPointsReading per point and load type for each pass; MassLoad and SubLoad are
 * SubstitutionSingleLoad summaries that merge one as-found and one as-left reading into a record
 * with paired fields. EccentricityTest.AssignSubstitutionValues picks the MassMax and SUB readings
 * of a pass and fills these summaries through AssignAsFoundValues or AssignAsLeftValues.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.ALROLIA.Models.Eccentricity
{

    [System.Serializable()]
    public class SubstitutionPointsAnalysis
    {

        /// <summary>
        /// IsSUBLoad is set here and neither assign method copies it, so it alone tells the mass
        /// summary from the SUB summary; the lists start empty so lookups in them find nothing
        /// rather than hitting a null list.
        /// </summary>
        public SubstitutionPointsAnalysis()
        {
            MassLoad = new SubstitutionSingleLoad() { IsSUBLoad = false };
            SubLoad = new SubstitutionSingleLoad() { IsSUBLoad = true };
            AsFound = new List<SubstitutionPointsReading>();
            AsLeft = new List<SubstitutionPointsReading>();
        }

        /// <summary>
        /// XmlElement on a list, with no XmlArray, writes each reading as a repeated element of
        /// this name directly inside the parent with no wrapping element; changing the string
        /// changes the stored XML.
        /// </summary>
        [XmlElement("SubstitutionPointsAnalysisResultAsFound")]
        public List<SubstitutionPointsReading> AsFound { get; set; }
        [XmlElement("SubstitutionPointsAnalysisResultAsLeft")]
        public List<SubstitutionPointsReading> AsLeft { get; set; }
      
        /// <summary>
        /// Until an assign method runs these hold the constructor's empty values.
        /// </summary>
        public SubstitutionSingleLoad MassLoad { get; set; }
        public SubstitutionSingleLoad SubLoad { get; set; }
    }

    /// <summary>
    /// One row of a pass: the figures for a single test point and load type, picked out by
    /// SubstitutionLoadType when the summaries are filled.
    /// </summary>
    [System.Serializable()]
    public class SubstitutionPointsReading
    {
        public int PointNumber { get; set; }                                           //test point number
        public string LoadName { get; set; }                                          //Test Weight, Mass, SUB, SUB Mass
        public bool IsSUBLoad { get; set; }                                           //Defines if we are using the above SUB weights
        public string MakeUpLoad { get; set; }                                         //Mass load to apply
        public NumberDisplay DeltaL { get; set; }                                      //Calculated delta L
        public NumberDisplay SubstitutionLoad { get; set; }                            //Substitution value
        public NumberDisplay SubstitutionLoadRounded { get; set; }                     //Rounded substitution value
        public SubstitutionLoadTypes? SubstitutionLoadType { get; set; }         //Substitution Load Type
        public NumberDisplay TestLoad { get; set; }                                   //Working weight
        public NumberDisplay Reading { get; set; }                                   //Reading
        public NumberDisplay Deviation { get; set; }                                  //Calculated E
        public NumberDisplay Tolerance { get; set; }                                  //Calculated tolerance
        public IndicationResult? Result { get; set; }                                 //Pass/Fail
    }

    /// <summary>
    /// Pairs the as-found and as-left figures of one load; the unsuffixed fields are shared by both
    /// passes.
    /// </summary>
    [System.Serializable()]
    public class SubstitutionSingleLoad
    {
        /// <summary>
        /// Every NumberDisplay field except the two TestLoad ones starts as an empty instance and
        /// both results start as NotSet; TestLoadAsFound, TestLoadAsLeft, LoadName and the make-up
        /// loads start null.
        /// </summary>
        public SubstitutionSingleLoad()
        {
            DeltaLAsFound = new NumberDisplay();
            SubstitutionLoadAsFound = new NumberDisplay();
            SubstitutionLoadRoundedAsFound = new NumberDisplay();
            ReadingAsFound = new NumberDisplay();
            DeviationAsFound = new NumberDisplay();
            ToleranceAsFound = new NumberDisplay();
            ResultAsFound = IndicationResult.NotSet;
            DeltaLAsLeft = new NumberDisplay();
            SubstitutionLoadAsLeft = new NumberDisplay();
            SubstitutionLoadRoundedAsLeft = new NumberDisplay();
            ReadingAsLeft = new NumberDisplay();
            DeviationAsLeft = new NumberDisplay();
            ToleranceAsLeft = new NumberDisplay();
            ResultAsLeft = IndicationResult.NotSet;
        }
        public int PointNumber { get; set; }                                           //test point number
        public bool IsSUBLoad { get; set; }                                           //Defines if we are using the above SUB weights
        public string MakeUpLoadAsFound { get; set; }                                  //Mass load to apply as found
        public string MakeUpLoadAsLeft { get; set; }                                   //Mass load to apply as left
        public string LoadName { get; set; }                                          //External Weight, Mass, Mass, SUB, SUB


        public NumberDisplay DeltaLAsFound { get; set; }                               //Calculated delta L
        public NumberDisplay SubstitutionLoadAsFound { get; set; }                     //Substitution value
        public NumberDisplay SubstitutionLoadRoundedAsFound { get; set; }              //Rounded substitution value

        public NumberDisplay TestLoadAsFound { get; set; }                             //As found Working weight
        public NumberDisplay ReadingAsFound { get; set; }                              //As found Reading
        public NumberDisplay DeviationAsFound { get; set; }                            //As found Deviation
        public NumberDisplay ToleranceAsFound { get; set; }                            //As found Tolerance
        /// <summary>
        /// Nullable even though the constructor sets NotSet, because AssignAsFoundValues copies the
        /// reading's Result, which may be null.
        /// </summary>
        public IndicationResult? ResultAsFound { get; set; }

        public NumberDisplay DeltaLAsLeft { get; set; }                                //As Left Calculated delta L
        public NumberDisplay SubstitutionLoadAsLeft { get; set; }                      //As Left Substitution value
        public NumberDisplay SubstitutionLoadRoundedAsLeft { get; set; }               //As Left Rounded substitution value

        public NumberDisplay TestLoadAsLeft { get; set; }                              //As Left Working weight
        public NumberDisplay ReadingAsLeft { get; set; }                               //As Left Reading
        public NumberDisplay DeviationAsLeft { get; set; }                             //As Left Deviation
        public NumberDisplay ToleranceAsLeft { get; set; }                             //As Left Tolerance
        public IndicationResult? ResultAsLeft { get; set; }                            //Pass/Fail

        /// <summary>
        /// Also overwrites the shared LoadName and PointNumber, so the summary carries the as-found
        /// reading's name and number; the argument must be non-null.
        /// </summary>
        internal void AssignAsFoundValues(SubstitutionPointsReading properAsFoundLoad)
        {
            LoadName = properAsFoundLoad.LoadName;
            DeltaLAsFound = properAsFoundLoad.DeltaL;
            SubstitutionLoadAsFound = properAsFoundLoad.SubstitutionLoad;
            SubstitutionLoadRoundedAsFound = properAsFoundLoad.SubstitutionLoadRounded;
            TestLoadAsFound = properAsFoundLoad.TestLoad;
            ReadingAsFound = properAsFoundLoad.Reading;
            DeviationAsFound = properAsFoundLoad.Deviation;
            ToleranceAsFound = properAsFoundLoad.Tolerance;
            ResultAsFound = properAsFoundLoad.Result;
            PointNumber = properAsFoundLoad.PointNumber;
            MakeUpLoadAsFound = properAsFoundLoad.MakeUpLoad;
        }

        /// <summary>
        /// Leaves LoadName and PointNumber untouched, so they keep the as-found values, or null and
        /// 0 if no as-found assign ran.
        /// </summary>
        internal void AssignAsLeftValues(SubstitutionPointsReading properAsLeftLoad)
        {
            DeltaLAsLeft = properAsLeftLoad.DeltaL;
            SubstitutionLoadAsLeft = properAsLeftLoad.SubstitutionLoad;
            SubstitutionLoadRoundedAsLeft = properAsLeftLoad.SubstitutionLoadRounded;
            TestLoadAsLeft = properAsLeftLoad.TestLoad;
            ReadingAsLeft = properAsLeftLoad.Reading;
            DeviationAsLeft = properAsLeftLoad.Deviation;
            ToleranceAsLeft = properAsLeftLoad.Tolerance;
            ResultAsLeft = properAsLeftLoad.Result;
            MakeUpLoadAsLeft = properAsLeftLoad.MakeUpLoad;
        }
    }
}
