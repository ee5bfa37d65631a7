// STAND-IN: not WMI. Windows Management Instrumentation is a Windows service that Mono does not
// implement (every System.Management call throws NotImplementedException there). This assembly
// (ManagementStandIn, deliberately not named System.Management) gives MachineId the members it
// calls and answers its three classes from the same facts on a Linux system:
//   Win32_OperatingSystem.SerialNumber            the installation's id, /etc/machine-id
//   Win32_Processor.ProcessorId                   each processor's identification in /proc/cpuinfo
//   Win32_NetworkAdapterConfiguration.MACAddress  /sys/class/net/NAME/address, IPEnabled when the
//                                                 adapter's operstate is "up"
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace System.Management
{
    public class ManagementClass : IDisposable
    {
        private readonly string _path;

        public ManagementClass(string path)
        {
            _path = path;
        }

        public ManagementObjectCollection GetInstances()
        {
            // Class names are matched exactly and case-sensitively here, whereas WMI accepts them
            // in any case.
            switch (_path)
            {
                case "Win32_OperatingSystem":
                    return new ManagementObjectCollection(new[] { OperatingSystem() });
                case "Win32_Processor":
                    return new ManagementObjectCollection(Processors());
                case "Win32_NetworkAdapterConfiguration":
                    return new ManagementObjectCollection(NetworkAdapters());
            }
            throw new ManagementException("Invalid class " + _path);
        }

        /// <summary>
        /// Releases nothing because the stub holds nothing; the real class frees its WMI object
        /// here.
        /// </summary>
        public void Dispose()
        {
        }

        private static ManagementObject OperatingSystem()
        {
            ManagementObject os = new ManagementObject();
            os.Properties.Set("SerialNumber", File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : null);
            return os;
        }

        // One instance per "processor" block; its id joins the values that name the model, like
        // the CPUID signature that Windows reports (x86: vendor, family, model, stepping).
        private static IEnumerable<ManagementObject> Processors()
        {
            string[] keys = { "vendor_id", "cpu family", "model", "stepping", "CPU implementer", "CPU architecture", "CPU variant", "CPU part", "CPU revision" };
            string text = File.Exists("/proc/cpuinfo") ? File.ReadAllText("/proc/cpuinfo") : string.Empty;
            foreach (string block in text.Split(new[] { "\n\n" }, StringSplitOptions.RemoveEmptyEntries))
            {
                List<string> values = new List<string>();
                foreach (string line in block.Split('\n'))
                {
                    int colon = line.IndexOf(':');
                    if (colon > 0 && keys.Contains(line.Substring(0, colon).Trim()))
                        values.Add(line.Substring(colon + 1).Trim());
                }
                ManagementObject processor = new ManagementObject();
                // The values are joined with dashes as text, so the id does not have the
                // hexadecimal form that Windows reports.
                processor.Properties.Set("ProcessorId", string.Join("-", values));
                yield return processor;
            }
        }

        private static IEnumerable<ManagementObject> NetworkAdapters()
        {
            if (!Directory.Exists("/sys/class/net"))
                yield break;
            foreach (string adapter in Directory.GetDirectories("/sys/class/net").OrderBy(name => name, StringComparer.Ordinal))
            {
                ManagementObject configuration = new ManagementObject();
                configuration.Properties.Set("MACAddress", ReadOrNull(Path.Combine(adapter, "address"))?.ToUpperInvariant());
                configuration.Properties.Set("IPEnabled", ReadOrNull(Path.Combine(adapter, "operstate")) == "up");
                yield return configuration;
            }
        }

        private static string ReadOrNull(string file)
        {
            try
            {
                return File.ReadAllText(file).Trim();
            }
            catch (IOException)
            {
                return null;
            }
        }
    }

    public class ManagementObjectCollection : IEnumerable
    {
        private readonly List<ManagementObject> _objects;

        /// <summary>
        /// The instances are read into a list at once; the real collection also offers Count,
        /// CopyTo and Dispose, which this one lacks.
        /// </summary>
        internal ManagementObjectCollection(IEnumerable<ManagementObject> objects)
        {
            _objects = objects.ToList();
        }

        public IEnumerator GetEnumerator()
        {
            return _objects.GetEnumerator();
        }
    }

    public class ManagementObject
    {
        private readonly PropertyDataCollection _properties = new PropertyDataCollection();

        public PropertyDataCollection Properties
        {
            get { return _properties; }
        }

        public object this[string propertyName]
        {
            get { return _properties[propertyName].Value; }
        }
    }

    public class PropertyDataCollection
    {
        private readonly Dictionary<string, PropertyData> _properties = new Dictionary<string, PropertyData>();

        public PropertyData this[string propertyName]
        {
            get
            {
                PropertyData property;
                if (!_properties.TryGetValue(propertyName, out property))
                    throw new ManagementException("Not found " + propertyName);
                return property;
            }
        }

        internal void Set(string name, object value)
        {
            _properties[name] = new PropertyData(value);
        }
    }

    public class PropertyData
    {
        private readonly object _value;

        internal PropertyData(object value)
        {
            _value = value;
        }

        public object Value
        {
            get { return _value; }
        }
    }

    public class ManagementException : Exception
    {
        public ManagementException(string message)
            : base(message)
        {
        }
    }
}
