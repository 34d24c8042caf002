// Stand-in for the PRIRONOR.LARS.Contracts library (direct-connect data contracts between the
// service tool and a connected device), not served by any registry: the messages and replies the
// program sends and reads.
using System.IO;

namespace PRIRONOR.LARS.Contracts.DataContracts.DirectConnect
{
    /// <summary>A message or reply that names the device it belongs to.</summary>
    public interface IDeviceHashCode
    {
        string DeviceHashcode { get; }
    }

    public class SingleStringParam
    {
        public SingleStringParam()
        {
        }

        public SingleStringParam(string value)
        {
            Value = value;
        }

        public string Value { get; set; }
    }

    /// <summary>Asks the connected device for one of its configuration files.</summary>
    public class MiracalConfigParam
    {
        public MiracalConfigParam(string deviceHashcode)
        {
            DeviceHashcode = deviceHashcode;
        }

        public string DeviceHashcode { get; }
    }

    /// <summary>Asks the connected device for the result file of a certificate's test.</summary>
    public class MiracalTestResultMessageInput
    {
        public MiracalTestResultMessageInput(string deviceHashcode, string certificateId)
        {
            DeviceHashcode = deviceHashcode;
            CertificateId = certificateId;
        }

        public string DeviceHashcode { get; }
        public string CertificateId { get; }
    }

    public class MiracalMessageHeader
    {
        public string DeviceHashcode { get; set; }
    }

    /// <summary>A file from the device: the header names the device, the stream holds the XML.</summary>
    public class MiracalMessageReply
    {
        public MiracalMessageHeader Header { get; set; }
        public Stream DataStream { get; set; }
    }

    /// <summary>A test order file sent to the device.</summary>
    public class TestOrderMessage
    {
        public TestOrderMessage(string deviceHashcode, Stream dataStream)
        {
            DeviceHashcode = deviceHashcode;
            DataStream = dataStream;
        }

        public string DeviceHashcode { get; }
        public Stream DataStream { get; }
    }

    public class TestOrderHeaderEx
    {
        public string TestName { get; set; }
        public string DeviceHashcode { get; set; }
    }

    /// <summary>A test order file sent to the device for a named test.</summary>
    public class TestOrderMessageEx
    {
        public TestOrderMessageEx(TestOrderHeaderEx header, Stream dataStream)
        {
            Header = header;
            DataStream = dataStream;
        }

        public TestOrderHeaderEx Header { get; }
        public Stream DataStream { get; }
    }

    public class TestOrderReply : IDeviceHashCode
    {
        public string DeviceHashcode { get; set; }
        public string StatusCode { get; set; }
        public string TimeStamp { get; set; }
    }

    /// <summary>The device's answer to a test order.</summary>
    public class TestOrderMessageReply
    {
        public TestOrderReply ReplyObject { get; set; }
    }

    /// <summary>The current indication of the connected device.</summary>
    public class IndicationObject : IDeviceHashCode
    {
        public string DeviceHashcode { get; set; }
        public decimal? IndicationValue { get; set; }
        public bool StabilityIndicator { get; set; }
    }

    /// <summary>Identity of the device connected to the service tool.</summary>
    public class ConnectedDeviceObject : IDeviceHashCode
    {
        public string DeviceHashcode { get; set; }
        public string SerialNumber { get; set; }
        public string Manufacturer { get; set; }
        public string ModelName { get; set; }
        public string UnitOfMeasure { get; set; }
    }
}
