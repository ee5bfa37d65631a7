using System;
using System.Text;
using System.Management;
using System.Security.Cryptography;

namespace Brinovia.Licensing
{
  /// <summary>
  /// Represents a device (normally a PC) and can generate the machine id, a unique identifier for that device.
  /// </summary>
    public class MachineId : IComparable
    {
        #region methods

        /// <summary>
        /// To generate the unique machine id.
        /// </summary>
        /// <returns>A new <see cref="MachineId"/> object that contains the unique machine id1.</returns>
        public static MachineId Generate()
        {
            // Same as Generate(Identities.WindowsSerialNumber), so the id depends on the OS serial
            // number alone.
            MachineId machineId = new MachineId();
            machineId.GenerateMachineId();

            return machineId;
        }

        /// <summary>
        /// To generate the unique machine id. The identities are combined to create one unique machine id.
        /// Combining all identities results in the most unique machine id, but can also cause errors when using a different OS installation, different hardware or network adapter.
        /// </summary>
        /// <param name="useIndentities"></param>
        /// <returns>A new <see cref="MachineId"/> object that contains the unique machine id1.</returns>
        public static MachineId Generate(MachineId.Identities useIndentities)
        {
            // The id changes whenever any chosen source changes, so the same flags must be used
            // when an id is created and when it is checked.
            MachineId machineId = new MachineId();
            machineId.GenerateMachineId(useIndentities);

            return machineId;
        }
        #endregion

        #region fields

        // new empty machine id instance
        public static MachineId Empty = new MachineId();

        private byte[] _machineId;

        #endregion

        #region properties

        /// <summary>
        /// get the logging object
        /// </summary>
        public Logging Logging
        {
            get
            {
                // Created on first use, which is when the log settings are read from the app
                // configuration.
                if (_logging == null)
                    _logging = new Logging();

                return _logging;
            }
        }
        private Logging _logging = null;
        #endregion

        /// <summary>
        /// default ctor
        /// </summary>
        internal MachineId()
        {
            // 16 bytes is the MD5 hash size, so an id that is built here, parsed or generated
            // always has 128 bits.
            _machineId = new byte[16]; // 128-bit machine-id
        }

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="b"></param>
        public MachineId(byte[] b)
        {
            // Check the arguments.
            if (b == null)
                throw new ArgumentException("parameter cannot be null", "b");
            // Keeps the 16-byte rule that ToString, Equals and GetHashCode rely on.
            if (b.Length != 16)
                throw new ArgumentException("machine id must be 16 bytes", "b");

            _machineId = b;
        }

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="hex"></param>
        public MachineId(string hex)
        {
            // Check the arguments.
            if (string.IsNullOrEmpty(hex))
                throw new ArgumentException("hex cannot be null or empty", "hex");
            // 32 hex digits make 16 bytes, one byte per pair.
            if (hex.Length != 32)
                throw new ArgumentException("hex string must have length of 32", "hex");

            _machineId = new byte[hex.Length / 2];

            for (int i = 0; i < hex.Length; i += 2)
            {
                // Each pair is read as hex in either case, e.g. "0a" or "0A" gives 10; any other
                // character throws FormatException.
                _machineId[i / 2] = byte.Parse(hex.Substring(i, 2), System.Globalization.NumberStyles.AllowHexSpecifier);
            }
        }

        /// <summary>
        /// ToString
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            StringBuilder result = new StringBuilder("");

            // iterate over the bytes in the array
            foreach (byte b in _machineId)
            {
                // X2 always writes two upper-case digits, e.g. 10 becomes "0A", so the string has
                // exactly 32 characters and parses back to the same bytes.
                result.Append(b.ToString("X2")); // convert to hex string
            }

            return result.ToString();
        }

        /// <summary>
        /// To convert the MachineId to a byte array.
        /// </summary>
        public byte[] ToByteArray()
        {
            return _machineId;
        }

        /// <summary>
        /// CompareTo
        /// </summary>
        /// <param name="machineId"></param>
        /// <returns></returns>
        public int CompareTo(MachineId machineId)
        {
            // compare the string value lexographically
            return this.ToString().CompareTo(machineId.ToString());
        }

        /// <summary>
        /// CompareTo
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public int CompareTo(object obj)
        {
            // Ordering uses a culture-aware comparison of the hex strings, not of the bytes; a
            // null argument is not a MachineId and also throws.
            if (obj is MachineId)
            {
                // compare the string value lexographically
                return this.ToString().CompareTo((obj as MachineId).ToString());
            }

            // invalid object type
            throw new ArgumentException("object is not a MachineId");
        }

        /// <summary>
        /// Equals
        /// </summary>
        /// <param name="machineId"></param>
        /// <returns></returns>
        public bool Equals(MachineId machineId)
        {
            // ToString is always upper case, so ignoring case changes nothing here; two ids are
            // equal exactly when their 16 bytes match.
            return string.Equals(machineId.ToString(), this.ToString(), System.StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Equals
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            // Null or any other type is unequal.
            if (obj is MachineId)
                return string.Equals((obj as MachineId).ToString(), this.ToString(), System.StringComparison.OrdinalIgnoreCase);
            else
                return false;
        }

        /// <summary>
        /// GetHashCode
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // Hashes the same upper-case string that Equals compares, so equal ids give equal hash
            // codes.
            return this.ToString().GetHashCode();
        }

        /// <summary>
        /// To perform the actual generation of the unique machine id.
        /// Generates the machine id based on the serial number of the OS installation. Newer Windows versions will create the same unique ID. Windows XP will create different IDs on different machines. Windows 2000 and Windows NT4.0 will only created unique ids, if a serial number was provided during the setup routine.
        /// </summary>
        internal void GenerateMachineId()
        {
            // The parameterless form uses the OS serial number only.
            this.GenerateMachineId(Identities.WindowsSerialNumber);
        }

        /// <summary>
        /// To perform the actual generation of the unique machine id.
        /// The identities are combined to create one unique machine id. Combining all identities results in the most unique machine id, but can also cause errors when using a different OS installation, different hardware or network adapter.
        /// </summary>
        /// <param name="useIdentities"></param>
        internal void GenerateMachineId(Identities useIdentities)
        {
            this.Logging.WriteLine("useIdentities: " + useIdentities.ToString());

            // a string containing all identities to generate the machine id from
            string uniqueString = string.Empty;

            // Sources are always joined in this order, serial;cpu;mac, with ";" only after
            // something non-empty, e.g. cpu "C" and mac "M" give "C;M". Changing the order,
            // separator or encoding changes every id already issued.
            if ((useIdentities & Identities.WindowsSerialNumber) == Identities.WindowsSerialNumber)
                uniqueString += this.GetWindowsSerialNumber();

            if ((useIdentities & Identities.CpuId) == Identities.CpuId)
            {
                // An empty first value adds no separator, but an empty middle value does: serial
                // "S", an empty cpu and mac "M" give "S;;M".
                if (!string.IsNullOrEmpty(uniqueString))
                    uniqueString += ";";
                uniqueString += this.GetCpuId();
            }

            if ((useIdentities & Identities.MacAddress) == Identities.MacAddress)
            {
                if (!string.IsNullOrEmpty(uniqueString))
                    uniqueString += ";";
                uniqueString += this.GetMacAddress();
            }

            // If no flag is set, or every lookup returns nothing, the input is empty and all such
            // machines get the same id.
            this.Logging.WriteLine("uniqueString: " + uniqueString);

            // convert the string to set of bytes
            byte[] bytes = Encoding.UTF8.GetBytes(uniqueString);

            // get the hash of the bytes
            MD5 md5 = MD5.Create();
            try
            {
                // MD5 yields 16 bytes, which fills the 128-bit id; a hash of another length would
                // break the 16-byte rule of the constructors.
                _machineId = md5.ComputeHash(bytes);
            }
            finally
            {
                if (md5 != null)
                    md5.Dispose();
            }

            this.Logging.WriteLine("machineId: " + this.ToString());
        }

        /// <summary>
        /// Gets the MAC address of the first enabled network adapter.
        /// </summary>
        /// <returns></returns>
        private string GetMacAddress()
        {
            // Takes the first adapter that has IPEnabled set and a non-empty MAC, in the order WMI
            // returns them, so enabling or adding an adapter can change the id.
            string mac = string.Empty;

            try
            {
                using (ManagementClass mc = new ManagementClass("Win32_NetworkAdapterConfiguration"))
                {
                    ManagementObjectCollection moc = mc.GetInstances();

                    foreach (ManagementObject mo in moc)
                    {
                        if ((bool)mo["IPEnabled"] == true)
                        {
                            // The value may be null; if no later adapter qualifies, null is
                            // returned, and string concatenation treats it as empty.
                            mac = (string)mo["MACAddress"];

                            if (!string.IsNullOrEmpty(mac))
                            {
                                // Colons are dropped, e.g. "AA:BB:CC:DD:EE:FF" becomes
                                // "AABBCCDDEEFF".
                                mac = mac.Replace(":", "");
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any WMI or cast failure is logged, and the value found so far is returned
                // instead of an exception.
                this.Logging.WriteLine(ex.ToString());
            }

            return mac;
        }

        /// <summary>
        /// Gets the identification of the CPU.
        /// </summary>
        /// <returns></returns>
        private string GetCpuId()
        {
            // On machines with several processors, only the first non-empty ProcessorId is used.
            string cpuId = string.Empty;

            try
            {
                using (ManagementClass mc = new ManagementClass("Win32_Processor"))
                {
                    ManagementObjectCollection moc = mc.GetInstances();

                    foreach (ManagementObject mo in moc)
                    {
                        // A null ProcessorId throws here; the catch below logs it and ends the
                        // search.
                        cpuId = mo.Properties["ProcessorId"].Value.ToString();

                        if (!string.IsNullOrEmpty(cpuId))
                        {
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                this.Logging.WriteLine(ex.ToString());
            }

            return cpuId;
        }

        /// <summary>
        /// Gets the serial number of the OS installation.
        /// </summary>
        /// <returns></returns>
        private string GetWindowsSerialNumber()
        {
            // The first non-empty SerialNumber among the returned OS instances is used; a null
            // value throws and is logged like any other failure.
            string serialNumber = string.Empty;

            try
            {
                using (ManagementClass mc = 
                    new ManagementClass("Win32_OperatingSystem"))
                {
                    ManagementObjectCollection moc = mc.GetInstances();

                    foreach (ManagementObject mo in moc)
                    {
                        serialNumber = 
                            mo.Properties["SerialNumber"].Value.ToString();

                        if (!string.IsNullOrEmpty(serialNumber))
                        {
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                this.Logging.WriteLine(ex.ToString());
            }

            return serialNumber;
        }

        #region nested types

        /// <summary>
        /// Used as parameter for the '<see cref="MachineId.GenerateMachineId(MachineId.Identities)"/>'-method.
        /// The identities are combined to create one unique machine id. Combining all identities results in the most unique machine id, but can also cause errors when using a different OS installation, different hardware or network adapter.
        /// </summary>
        /// <param name="WindowsSerialNumber">Generates the machine id based on the serial number of the OS installation. Newer Windows versions will create the same unique ID. Windows XP will create different IDs on different machines. Windows 2000 and Windows NT4.0 will only created unique ids, if a serial number was provided during the setup routine.</param>
        /// <param name="CpuId">Generates the machine id based on the CPU identification number that is part of all modern CPUs. This identification number is somewhat unique.</param>
        /// <param name="MacAddress">Generates the machine id based on the MAC address (Media Access Control) of the first enabled network adapter.</param>
        [Flags]
        public enum Identities
        {
            /// <summary>
            /// Generates the machine id based on the serial number of the OS installation. Newer Windows versions will create the same unique ID. Windows XP will create different IDs on different machines. Windows 2000 and Windows NT4.0 will only created unique ids, if a serial number was provided during the setup routine.
            /// </summary>
            WindowsSerialNumber = 0x1,
            /// <summary>
            /// Generates the machine id based on the CPU identification number that is part of all modern CPUs. This identification number is somewhat unique.
            /// </summary>
            CpuId = 0x2,
            /// <summary>
            /// Generates the machine id based on the MAC address (Media Access Control) of the first enabled network adapter.
            /// </summary>
            MacAddress = 0x4
        }

        #endregion

    }
}
