// Stand-in for WMI (Windows Management Instrumentation), which only Windows has and which Mono's
// own System.Management does not implement. It holds only what PCSystem calls and answers the two
// properties PCSystem reads with values taken from this machine's /etc/machine-id.
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace System.Management
{
    /// <summary>
    /// A WMI class; GetInstances gives this machine's one instance of it.
    /// </summary>
    public class ManagementClass
    {
        private readonly string path;

        public ManagementClass(string path)
        {
            this.path = path;
        }

        public ManagementObjectCollection GetInstances()
        {
            return new ManagementObjectCollection(new[] { new ManagementObject(path) });
        }
    }

    /// <summary>
    /// The instances a ManagementClass gives.
    /// </summary>
    public class ManagementObjectCollection : IEnumerable
    {
        private readonly ManagementObject[] items;

        internal ManagementObjectCollection(ManagementObject[] items)
        {
            this.items = items;
        }

        public IEnumerator GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }

    /// <summary>
    /// One WMI object, named by its class or object path: Win32_Processor answers ProcessorId and
    /// a Win32_LogicalDisk path answers VolumeSerialNumber.
    /// </summary>
    public class ManagementObject
    {
        private readonly string path;

        public ManagementObject(string path)
        {
            this.path = path;
        }

        public void Get()
        {
        }

        public object GetPropertyValue(string propertyName)
        {
            return Properties[propertyName].Value;
        }

        public PropertyDataCollection Properties
        {
            get
            {
                var values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                string machineId = File.ReadAllText("/etc/machine-id").Trim().ToUpperInvariant();
                if (path.StartsWith("win32_processor", StringComparison.OrdinalIgnoreCase))
                    values["ProcessorId"] = machineId.Substring(0, 16);
                else if (path.StartsWith("win32_logicaldisk", StringComparison.OrdinalIgnoreCase))
                    values["VolumeSerialNumber"] = machineId.Substring(16, 8);
                return new PropertyDataCollection(values);
            }
        }
    }

    /// <summary>
    /// The properties of one ManagementObject, by name.
    /// </summary>
    public class PropertyDataCollection
    {
        private readonly Dictionary<string, object> values;

        internal PropertyDataCollection(Dictionary<string, object> values)
        {
            this.values = values;
        }

        public PropertyData this[string propertyName]
        {
            get { return new PropertyData(values[propertyName]); }
        }
    }

    /// <summary>
    /// One property's value.
    /// </summary>
    public class PropertyData
    {
        internal PropertyData(object value)
        {
            Value = value;
        }

        public object Value { get; private set; }
    }
}
