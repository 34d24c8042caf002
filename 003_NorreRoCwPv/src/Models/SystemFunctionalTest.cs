/*
 * A serializable record of system functional test results. Each check is stored as an enum.
 * Matching TranslatableItem properties build a translatable item from the enum member's name each
 * time they are read. Their setters are empty, so values assigned to them, for example by binding
 * or deserialization, are discarded. The item always reflects the current enum value.
 */
using System;
using PRIRONOR.Certificates.Common.DataModels;

namespace NorreRo.CwPv.Models
{
    /// <summary>
    /// Marked serializable so the record can be stored and restored with the certificate data.
    /// </summary>
    [Serializable]
    public class SystemFunctionalTest
    {
        /// <summary>
        /// A new instance has every SystemCheck at its default value 0, which is PleaseSelect.
        /// </summary>
        public SystemCheck ChangesReceivedByMD { get; set; }
        public SystemCheck ChangesReceivedByXRay { get; set; }
        public SystemCheck LearningProductByMD { get; set; }
        public SystemCheck LearningProductByXRay { get; set; }
        public SystemCheck Feedback { get; set; }
        public SystemCheck MeanValueMonitor { get; set; }
        public SystemCheck AskewDetection { get; set; }
        public SystemCheck LightBarriers { get; set; }
        public SystemCheck ProductLengthCheck { get; set; }
        public SystemCheck Interface { get; set; }
        public SystemCheck AirPressureMonitoring { get; set; }
        public SystemCheck SuccessiveErrorDetection { get; set; }
        public SystemCheck RezeroFaultyOutput { get; set; }
        public SystemCheck Rejection { get; set; }
        /// <summary>
        /// Uses EmptyConfirmationCheck (PleaseSelect, Yes, No) instead of the Passed, Failed and NA
        /// outcomes used by the other checks.
        /// </summary>
        public EmptyConfirmationCheck OtherEquipment { get; set; }
        /// <summary>
        /// A free-text remark.
        /// </summary>
        public string RemarkAndRecommendation { get; set; }

        /// <summary>
        /// Built from the enum name, so NA gives an item created from "NA" and an unset check gives
        /// one from "PleaseSelect".
        /// </summary>
        public TranslatableItem ChangesReceivedByMDTranslatableItem
        {
            get { return TranslatableItem.Create(ChangesReceivedByMD.ToString()); }
            // The empty setter ignores the assigned value, so the item always follows
            // ChangesReceivedByMD. The same holds for every translatable property below.
            set { }
        }

        public TranslatableItem ChangesReceivedByXRayTranslatableItem
        {
            get { return TranslatableItem.Create(ChangesReceivedByXRay.ToString()); }
            set { }
        }

        public TranslatableItem LearningProductByMDTranslatableItem
        {
            get { return TranslatableItem.Create(LearningProductByMD.ToString()); }
            set { }
        }

        public TranslatableItem LearningProductByXRayTranslatableItem
        {
            get { return TranslatableItem.Create(LearningProductByXRay.ToString()); }
            set { }
        }

        public TranslatableItem FeedbackTranslatableItem
        {
            get { return TranslatableItem.Create(Feedback.ToString()); }
            set { }
        }

        public TranslatableItem MeanValueMonitorTranslatableItem
        {
            get { return TranslatableItem.Create(MeanValueMonitor.ToString()); }
            set { }
        }

        public TranslatableItem AskewDetectionTranslatableItem
        {
            get { return TranslatableItem.Create(AskewDetection.ToString()); }
            set { }
        }

        public TranslatableItem LightBarriersTranslatableItem
        {
            get { return TranslatableItem.Create(LightBarriers.ToString()); }
            set { }
        }

        public TranslatableItem ProductLengthCheckTranslatableItem
        {
            get { return TranslatableItem.Create(ProductLengthCheck.ToString()); }
            set { }
        }

        public TranslatableItem InterfaceTranslatableItem
        {
            get { return TranslatableItem.Create(Interface.ToString()); }
            set { }
        }

        public TranslatableItem AirPressureMonitoringTranslatableItem
        {
            get { return TranslatableItem.Create(AirPressureMonitoring.ToString()); }
            set { }
        }

        public TranslatableItem SuccessiveErrorDetectionTranslatableItem
        {
            get { return TranslatableItem.Create(SuccessiveErrorDetection.ToString()); }
            set { }
        }

        public TranslatableItem RezeroFaultyOutputTranslatableItem
        {
            get { return TranslatableItem.Create(RezeroFaultyOutput.ToString()); }
            set { }
        }

        public TranslatableItem RejectionTranslatableItem
        {
            get { return TranslatableItem.Create(Rejection.ToString()); }
            set { }
        }

        /// <summary>
        /// Derived from OtherEquipment, so it yields "PleaseSelect", "Yes" or "No".
        /// </summary>
        public TranslatableItem SystemFunctionalOtherEquipmentTranslatableItem
        {
            get { return TranslatableItem.Create(OtherEquipment.ToString()); }
            set { }
        }
    }

    [Serializable]
    public enum SystemCheck
    {
        PleaseSelect,
        Passed,
        Failed,
        NA
    }

    [Serializable]
    public enum EmptyConfirmationCheck
    {
        PleaseSelect,
        Yes,
        No
    }

    [Serializable]
    public enum ConfirmationCheck
    {
        Yes,
        No
    }
}
