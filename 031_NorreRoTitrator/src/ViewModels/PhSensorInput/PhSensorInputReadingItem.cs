/*
 * Groups the sensor 1 reading and the optional sensor 2 reading of one pH sensor input test point
 * into a single validating row. Sensor 2 is treated as enabled exactly when a second reading is
 * passed in. That flag decides whether sensor 2's messages count and whether ToModel writes sensor
 * 2 back. Parent error and message updates do nothing here.
 */
using NorreRo.Core.Models;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Titrator.Models;
using System.Collections.Generic;
using System.Linq;

namespace NorreRo.Titrator.ViewModels.PhSensorInput
{
    public class PhSensorInputReadingItem : BaseValidatingViewModel
    {
        /// <summary>
        /// Test point order, used as the position of the rebuilt test point model.
        /// </summary>
        private readonly int _testPosition;

        public PhSensorInputReadingItem(int testPosition,
            PhSensorInputReading sensorInput1, PhSensorInputReading sensorInput2)
        {
            SensorInput2 = sensorInput2;
            _testPosition = testPosition;
            SensorInput1 = sensorInput1;
            Sensor2Enabled = SensorInput2 != null;

        }

        public PhSensorInputReading SensorInput1 { get; set; }
        public PhSensorInputReading SensorInput2 { get; set; }

        public bool Sensor2Enabled { get; private set; }

        public override void UpdateParentErrors() { }

        public override void UpdateParentMessages() { }

        public override IEnumerable<Message> GetChildMessages()
        {
            var readingOneMessages = SensorInput1.Messages;
            var readingTwoMessages = Sensor2Enabled ? SensorInput2.Messages : Enumerable.Empty<Message>();

            //we can only include Sensor2 messages when sensor2 is enabled,
            //otherwise sensor2 messages shouldn't have any influence on the result,
            //because the user can not correct those kind of messages 

            return readingOneMessages.Concat(readingTwoMessages);
        }
        public PhSensorInputTestPoint ToModel()
        {
            // Test value, format and unit come from sensor 1 only. Sensor 2 contributes just its
            // reading model, or null when it is disabled.
            return new PhSensorInputTestPoint(_testPosition, SensorInput1.TestValue,
                SensorInput1.ReadingFormatString,
                SensorInput1.UnitOfMeasure, SensorInput1.ToReadingModel() as PhSensorInputPointReading,
                Sensor2Enabled ? SensorInput2.ToReadingModel() as PhSensorInputPointReading : null);
        }
    }
}
