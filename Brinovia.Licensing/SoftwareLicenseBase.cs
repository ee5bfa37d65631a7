/*
 * Holds one license as a deserialized LicenseFileData tree and checks it against a requesting
 * type. SetRSAPublicKey, which both constructors call last, is where a derived class fills
 * _rsaModulusBase64String and _rsaExponentBase64String; these are the only key material
 * ValidateSignature reads. Validate serializes the current objects back to XML, verifies the
 * embedded XML signature with that key, then checks the component list, the expiry date and any
 * derived-class rule in that order, recording the first failure in Status and StatusMessage. The
 * ReadXml and WriteXml overloads move the data to and from files, readers and streams with
 * XmlSerializer, and the remaining properties read or write single fields of the loaded license in
 * place.
 */
using System;
using System.Text;
using System.ComponentModel;
using System.Security.Cryptography;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Security.Cryptography.Xml;
using Brinovia.Licensing.Properties;

namespace Brinovia.Licensing
{
    /// <summary>
    /// Base-Class for managing a software license.
    /// </summary>
    public abstract class SoftwareLicenseBase : License
    {
        /// <summary>
        /// Created on the first read of the Logging property, so an instance that never logs never
        /// constructs one.
        /// </summary>
        private Logging _logging = null;

        /// <summary>
        /// Logging
        /// </summary>
        public Logging Logging
        {
            get
            {
                if (_logging == null)
                {
                    _logging = new Logging();
                }

                return _logging;
            }
        }

        /// <summary>
        /// Set only after ReadXml(string) or WriteXml(string) completes. ResetStatus clears it, so
        /// loading from a reader or stream leaves it empty.
        /// </summary>
        protected string _fileName = String.Empty;

        /// <summary>
        /// Reprents the license-data
        /// </summary>
        protected LicenseFileData _licenseFileData;

        /// <summary>
        /// Starts at -1, meaning not yet validated. Validate sets 0 on success, or 1003, 100, 1001
        /// or 1005 for the check that failed, and 1010 when a check throws.
        /// </summary>
        protected int _status = -1;
        protected string _statusMessage = String.Empty;

        /// <summary>
        /// ValidateSignature decodes both strings with Convert.FromBase64String on every call.
        /// Malformed text throws FormatException there, which Validate catches and records as
        /// status 1010.
        /// </summary>
        protected string _rsaModulusBase64String = String.Empty;
        protected string _rsaExponentBase64String = String.Empty;

        /// <summary>
        /// Overridable method that sets the RSA public key used to validate the license signature
        /// </summary>
        protected abstract void SetRSAPublicKey();

        /// <summary>
        /// Default Constructor that creates a new-empty license at design-time
        /// </summary>
        protected SoftwareLicenseBase()
        {
            // Design-time path. It builds a fresh license with a new GUID as LicenseID, the
            // current time as issue date, a count of 1 and no upgrade or expiry date. Components
            // and Signature stay null.
            _licenseFileData = new LicenseFileData();

            LicenseData license = new LicenseData();

            license.IssueDate = DateTime.Now;
            license.IssuerID = "0";
            license.LicenseCount = 1;
            license.LicenseID = Guid.NewGuid().ToString();
            license.UpgradeUntilSpecified = false;
            license.ValidUntilSpecified = false;

            _licenseFileData.License = license;

            // SetRSAPublicKey is a virtual call made from the base constructor. A derived override
            // therefore runs before the derived constructor body, and it can rely only on fields
            // set by initializers.
            ResetStatus();
            SetRSAPublicKey();
        }

        /// <summary>
        /// Constructor that loads the license from a license file
        /// </summary>
        /// <param name="fileName">Filename</param>
        protected SoftwareLicenseBase(string fileName)
        {
            // ReadXml(string) rethrows, so a missing file or XML that does not fit LicenseFileData
            // throws out of this constructor before SetRSAPublicKey runs.
            ResetStatus();
            ReadXml(fileName);
            SetRSAPublicKey();
        }

        /// <summary>
        /// Resets the state variables for validation
        /// </summary>
        protected void ResetStatus()
        {
            // The file name is cleared as well, so every ReadXml overload forgets where an earlier
            // license came from until ReadXml(string) sets it again.
            _fileName = String.Empty;
            _status = -1;
            _statusMessage = Resources.MSG_LICENSE_NOT_VALIDATED;
        }        

        /// <summary>
        /// validates the signature of the license
        /// </summary>
        public bool ValidateSignature()
        {
            // Verification runs on XML freshly serialized from the in-memory objects, not on the
            // bytes of the original file. It passes only if that serialization yields the content
            // the signature covers, so editing a covered value through the setters makes it fail.
            XmlDocument xmlDoc = GetXmlDocument();
            Logging.WriteLine(xmlDoc.OuterXml);
            
            Logging.WriteLine("_rsaModulusBase64String: " + _rsaModulusBase64String);      
            Logging.WriteLine("_rsaExponentBase64String: " + _rsaExponentBase64String);

            // UseMachineKeyStore makes the provider use the machine key store instead of the
            // current user's profile store.
            CspParameters cspParams = new CspParameters();
            cspParams.Flags = CspProviderFlags.UseMachineKeyStore;

            using (RSACryptoServiceProvider rsaKey = new RSACryptoServiceProvider(cspParams))
            {
                RSAParameters rsaParams = new RSAParameters();
                rsaParams.Modulus = Convert.FromBase64String(_rsaModulusBase64String);
                rsaParams.Exponent = Convert.FromBase64String(_rsaExponentBase64String);
                // Only the public modulus and exponent are imported, so this key can verify
                // signatures but not create them.
                rsaKey.ImportParameters(rsaParams);

                SignedXml signedXml = new SignedXml(xmlDoc);

                try
                {
                    // If the document has no Signature element in the XML-DSig namespace, the
                    // indexer yields null and LoadXml throws. A license without a signature, such
                    // as one from the default constructor, therefore returns false here instead of
                    // throwing.
                    XmlNode signature = xmlDoc.GetElementsByTagName("Signature", SignedXml.XmlDsigNamespaceUrl)[0];
                    signedXml.LoadXml((XmlElement)signature);
                }
                catch (Exception ex)
                {
                    Logging.WriteLine(ex.ToString());
                    return false;
                }

                // CheckSignature verifies the reference digests over the signed content as well as
                // the signature value against rsaKey.
                return signedXml.CheckSignature(rsaKey);
            }
        }

        /// <summary>
        /// validates the component that is licensed
        /// </summary>
        /// <param name="assemblyName">assembly  name of the licensed component</param>
        /// <param name="typeFullName">type that is licensed</param>
        /// <param name="majorVersion">major version of the licensed product</param>
        /// <param name="minorVersion">minor version of the licensed product</param>
        /// <returns>true, if the component is licensed, otherwise false</returns>
        private bool ValidateProductComponent(string assemblyName, string typeFullName, int majorVersion, int minorVersion)
        {
            // A component matches when both names are equal and its licensed version is at least
            // the requested one. Example: a licensed 2.1 accepts requested 1.9, 2.0 and 2.1 (major
            // 2 > 1, or major equal and minor 1 >= 0 or 1), but rejects 2.2 (1 < 2) and 3.0 (2 <
            // 3).
            bool valid = false;

            // A null Components array makes foreach throw NullReferenceException, which Validate
            // records as 1010. An empty array simply yields false.
            foreach (ComponentData component in _licenseFileData.License.Components)
            {
                Logging.WriteLine("component.AsseblyName: " + component.AssemblyName);
                Logging.WriteLine("component.TypeFullName: " + component.TypeFullName);
                Logging.WriteLine("component.MajorVersion: " + component.MajorVersion.ToString());
                Logging.WriteLine("component.MinorVersion: " + component.MinorVersion.ToString());

                // String == is an ordinal, case-sensitive comparison, so the type and assembly
                // names must match exactly.
                if (component.TypeFullName == typeFullName)
                {
                    if (component.AssemblyName == assemblyName)
                    {
                        if (component.MajorVersion > majorVersion ||
                            (
                                component.MajorVersion == majorVersion &&
                                component.MinorVersion >= minorVersion
                            ))
                        {
                            valid = true;
                            // Stops at the first matching entry, so the remaining components are
                            // neither logged nor checked.
                            break;
                        }
                    }
                }
            }

            return valid;
        }


        /// <summary>
        /// validates the expiration date of the license
        /// </summary>
        /// <returns>true, if the licesne is still valid, otherwise false</returns>
        private bool ValidateValidUntilDate()
        {
            // Without a ValidUntil element the license never expires. Otherwise the stored value
            // is compared inclusively with the local DateTime.Now, so a ValidUntil equal to the
            // current instant still passes. DateTime comparison uses ticks only and ignores Kind.
            Logging.WriteLine("_licenseFileData.License.ValidUntilSpecified: " + _licenseFileData.License.ValidUntilSpecified.ToString());
            if (_licenseFileData.License.ValidUntilSpecified)
                Logging.WriteLine("_licenseFileData.License.ValidUntil: " + _licenseFileData.License.ValidUntil.ToString());

            return 
                !_licenseFileData.License.ValidUntilSpecified ||
                _licenseFileData.License.ValidUntil >= DateTime.Now;
        }


        /// <summary>
        /// Overridable method that validates additional conditions
        /// </summary>
        protected virtual bool ValidateContents()
        {
            // Extension point that runs last, only after signature, component and expiry checks
            // have passed. A derived override returning false yields status 1005.
            return true;
        }

        /// <summary>
        /// validates the license
        /// </summary>
        /// <param name="assemblyName">assembly name of the licensed component</param>
        /// <param name="typeFullName">type that is licensed</param>
        /// <param name="majorVersion">major version of the licensed product</param>
        /// <param name="minorVersion">minor version of the licensed product</param>
        /// <returns>true, if the license is valid, otherwise false</returns>
        public bool Validate(string assemblyName, string typeFullName, int majorVersion, int minorVersion)
        {
            // Checks run in a fixed order and stop at the first failure, so Status names only that
            // one. Any exception from a check, such as bad Base64 key text or a null Components
            // array, is caught below and becomes 1010.
            Logging.WriteLine("asseblyName: " + assemblyName);
            Logging.WriteLine("typeFullName: " + typeFullName);
            Logging.WriteLine("majorVersion: " + majorVersion.ToString());
            Logging.WriteLine("minorVersion: " + minorVersion.ToString());

            bool valid = true;

            try
            {
                // The signature is checked first, so the later checks never act on data whose
                // signature failed.
                valid = valid && this.ValidateSignature();
                Logging.WriteLine("ValidateSignature(): " + valid.ToString());

                if (!valid)
                {
                    _status = 1003;
                    _statusMessage = Resources.MSG_LICENSE_SIGNATURE_INVALID;
                    return valid;
                }

                valid = valid && this.ValidateProductComponent(assemblyName, typeFullName, majorVersion, minorVersion);
                Logging.WriteLine("ValidateProductComponent(): " + valid.ToString());

                if (!valid)
                {
                    _status = 100;
                    // The message is the type's full name, a space, then the resource text.
                    _statusMessage = typeFullName + " " + Resources.MSG_LICENSE_COMPONENT_NOT_IN_LIST;
                    return valid;
                }

                valid = valid && this.ValidateValidUntilDate();
                Logging.WriteLine("ValidateValidUntilDate(): " + valid.ToString());

                if (!valid)
                {
                    _status = 1001;
                    _statusMessage = Resources.MSG_LICENSE_EXPIRED;
                    return valid;
                }

                valid = valid && this.ValidateContents();
                Logging.WriteLine("ValidateContents(): " + valid.ToString());

                if (!valid)
                {
                    _statusMessage = Resources.MSG_LICENSE_INVALID;
                    _status = 1005;
                    return valid;
                }

                _statusMessage = Resources.MSG_LICENSE_VALID;             
                _status = 0;
            }
            catch (Exception ex)
            {
                // The exception is logged rather than rethrown, so callers see only false and
                // status 1010.
                valid = false;

                _status = 1010;
                _statusMessage = Resources.MSG_LICENSE_INVALID;

                Logging.WriteLine(ex.ToString());
            }
            Logging.WriteLine("Validate(): " + valid.ToString());
            return valid;
        }

        /// <summary>
        /// validates the license
        /// </summary>
        /// <param name="type">type to validate</param>
        /// <returns>true, if the license is valid, otherwise false</returns>
        public bool Validate(Type type)
        {
            System.Reflection.AssemblyName assemblyInfo = type.Assembly.GetName();

            return Validate(
                        assemblyInfo.Name,
                        type.FullName,
                        assemblyInfo.Version.Major,
                        assemblyInfo.Version.Minor);
        }

        /// <summary>
        /// Gets the Xml representation as string
        /// </summary>
        /// <returns>Xml as string</returns>
        public string GetXml()
        {
            // Serializes on every call; nothing is cached, so the result always reflects the
            // current property values.
            return GetXmlDocument().OuterXml;
        }

        /// <summary>
        /// Gets the Xml representation as XmlDocument
        /// </summary>
        public XmlDocument GetXmlDocument()
        {
            // The text is built in a StringBuilder through a writer created with Encoding.UTF8,
            // then parsed back into a new document.
            XmlDocument document = new XmlDocument();
            StringBuilder builder = new StringBuilder();

            // The using block must end before LoadXml, so the writer is disposed and all output is
            // in builder first.
            using (StringWriterWithEncoding writer = new StringWriterWithEncoding(builder, Encoding.UTF8))
            {
                WriteXml(writer);
            }

            document.LoadXml(builder.ToString());

            return document;
        }

        /// <summary>
        /// Loads a license from a file
        /// </summary>
        /// <param name="fileName">xml file name</param>
        public void ReadXml(string fileName)
        {
            // FileMode.Open with read-only access throws if the file is missing. The catch only
            // rethrows, so the stack trace is kept. The FileStream is passed to the Stream
            // overload.
            try
            {
                using (FileStream reader = new FileStream(fileName, FileMode.Open, FileAccess.Read))
                {
                    this.ReadXml(reader);
                    // Assigned after the Stream overload's ResetStatus and only after parsing
                    // succeeds.
                    _fileName = fileName;
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Loads a license from a XmlReader
        /// </summary>
        /// <param name="reader">XmlReader that holds Xml</param>
        public void ReadXml(XmlReader reader)
        {
            // Each overload resets status first. If Deserialize then throws, _licenseFileData
            // still holds the previous license while Status is already back to -1.
            ResetStatus();
            
            XmlSerializer serializer =  new XmlSerializer(typeof(LicenseFileData));
            _licenseFileData = (LicenseFileData)serializer.Deserialize(reader);
        }

        /// <summary>
        /// Loads a license from a TextReader
        /// </summary>
        /// <param name="reader">TextReader that holds Xml</param>
        public void ReadXml(TextReader reader)
        {
            ResetStatus();

            XmlSerializer serializer = new XmlSerializer(typeof(LicenseFileData));
            _licenseFileData = (LicenseFileData)serializer.Deserialize(reader);
        }

        /// <summary>
        /// Loads a license from a Stream
        /// </summary>
        /// <param name="stream">Stream that holds Xml</param>
        public void ReadXml(Stream stream)
        {
            ResetStatus();

            XmlSerializer serializer = new XmlSerializer(typeof(LicenseFileData));
            _licenseFileData = (LicenseFileData)serializer.Deserialize(stream);
        }

        /// <summary>
        /// Writes the software license into a license file
        /// </summary>
        /// <param name="fileName">xml Xml File</param>
        public void WriteXml(string fileName)
        {
            try
            {
                // With a null encoding, XmlTextWriter writes UTF-8 and creates or overwrites the
                // file. _fileName changes only if writing completes.
                using (XmlTextWriter writer = new XmlTextWriter(fileName, null))
                {
                    writer.Formatting = Formatting.Indented;
                    WriteXml(writer);
                }

                _fileName = fileName;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Writes the software license into a XmlWriter
        /// </summary>
        /// <param name="writer">XmlWriter to write on</param>
        public void WriteXml(XmlWriter writer)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(LicenseFileData));
            // The Signature element is written exactly as stored in _licenseFileData. Nothing here
            // signs, so a license edited through the setters keeps its old signature.
            serializer.Serialize(writer, _licenseFileData);
        }

        /// <summary>
        /// Writes the software license into a TextWriter
        /// </summary>
        /// <param name="writer">TextWriter to write on</param>
        public void WriteXml(TextWriter writer)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(LicenseFileData));
            serializer.Serialize(writer, _licenseFileData);
        }

        /// <summary>
        /// Writes the software license into a Stream
        /// </summary>
        /// <param name="stream">Stream to write on</param>
        public void WriteXml(Stream stream)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(LicenseFileData));
            // The caller keeps ownership of the stream and must dispose it.
            serializer.Serialize(stream, _licenseFileData);
        }

        /// <summary>
        /// calls the overloaded Dispose(bool disposing)
        /// </summary>
        public override void Dispose()
        {
            // After disposal _licenseFileData is null, so every accessor below that reaches into
            // it throws NullReferenceException.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// performs some cleanup
        /// </summary>
        /// <param name="disposing">pass true to invoke cleanup</param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_licenseFileData != null)
                {
                    _licenseFileData = null;
                }
            }
        }

        /// <summary>
        /// Overriden <see cref="License"/>
        /// </summary>
        public override string LicenseKey
        {
            get
            {
                // Returns the whole serialized license, signature included, rather than a short
                // key string. It is rebuilt on every read.
                return this.GetXml();
            }
        }

        /// <summary>
        /// These accessors read and write the loaded LicenseData in place without checks. Because
        /// ValidateSignature serializes these same objects, changing a signed value makes the next
        /// Validate report status 1003.
        /// </summary>
        public string Product
        {
            get
            {
                return _licenseFileData.License.Product;
            }
            set
            {
                _licenseFileData.License.Product = value;
            }
        }

        public string Version
        {
            get
            {
                return _licenseFileData.License.ProductVersion;
            }
            set
            {
                _licenseFileData.License.ProductVersion = value;
            }
        }

        /// <summary>
        /// Read-only here; the value comes from the default constructor's GUID or from the loaded
        /// file.
        /// </summary>
        public string LicenseId
        {
            get
            {
                return _licenseFileData.License.LicenseID;
            }
        }

        public string LicenseType
        {
            get
            {
                return _licenseFileData.License.LicenseType;
            }
            set
            {
                _licenseFileData.License.LicenseType = value;
            }
        }

        public int Count
        {
            get
            {
                return _licenseFileData.License.LicenseCount;
            }
            set
            {
                _licenseFileData.License.LicenseCount = value;
            }
        }

        public string MachineIdentification
        {
            get
            {
                return _licenseFileData.License.MachineIdentification;
            }
            set
            {
                _licenseFileData.License.MachineIdentification = value;
            }
        }

        public string LicenseeName
        {
            get
            {
                return _licenseFileData.License.LicenseeName;
            }
            set
            {
                _licenseFileData.License.LicenseeName = value;
            }
        }

        public string LicenseeAddress
        {
            get
            {
                return _licenseFileData.License.LicenseeAddress;
            }
            set
            {
                _licenseFileData.License.LicenseeAddress = value;
            }
        }

        public string LicenseeCity
        {
            get
            {
                return _licenseFileData.License.LicenseeCity;
            }
            set
            {
                _licenseFileData.License.LicenseeCity = value;
            }
        }

        public string LicenseeZip
        {
            get
            {
                return _licenseFileData.License.LicenseeZip;
            }
            set
            {
                _licenseFileData.License.LicenseeZip = value;
            }
        }

        public string LicenseeState
        {
            get
            {
                return _licenseFileData.License.LicenseeState;
            }
            set
            {
                _licenseFileData.License.LicenseeState = value;
            }
        }

        public string LicenseeCountry
        {
            get
            {
                return _licenseFileData.License.LicenseeCountry;
            }
            set
            {
                _licenseFileData.License.LicenseeCountry = value;
            }
        }

        public string LicenseeEmail
        {
            get
            {
                return _licenseFileData.License.LicenseeEmail;
            }
            set
            {
                _licenseFileData.License.LicenseeEmail = value;
            }
        }

        /// <summary>
        /// Wraps IssuerName; IssueID below wraps IssuerID.
        /// </summary>
        public string IssueName
        {
            get
            {
                return _licenseFileData.License.IssuerName;
            }
            set
            {
                _licenseFileData.License.IssuerName = value;
            }
        }

        public string IssueID
        {
            get
            {
                return _licenseFileData.License.IssuerID;
            }
            set
            {
                _licenseFileData.License.IssuerID = value;
            }
        }

        public DateTime IssueDate
        {
            get
            {
                return _licenseFileData.License.IssueDate;
            }
            set
            {
                _licenseFileData.License.IssueDate = value;
            }
        }

        /// <summary>
        /// XmlSerializer writes UpgradeUntil only while this is true. Setting it false hides a
        /// stored date without clearing it.
        /// </summary>
        public bool UpgradeUntilSpecified
        {
            get
            {
                return _licenseFileData.License.UpgradeUntilSpecified;
            }

            set
            {
                _licenseFileData.License.UpgradeUntilSpecified = value;
            }
        }

        public DateTime UpgradeUntil
        {
            get
            {
                return _licenseFileData.License.UpgradeUntil;
            }
            set
            {
                _licenseFileData.License.UpgradeUntil = value;
                // Setting the date always marks it present, so it is written on the next WriteXml.
                _licenseFileData.License.UpgradeUntilSpecified = true;
            }
        }

        public bool SupportUntilSpecified
        {
            get
            {
                return _licenseFileData.License.SupportUntilSpecified;
            }

            set
            {
                _licenseFileData.License.SupportUntilSpecified = value;
            }
        }

        public DateTime SupportUntil
        {
            get
            {
                return _licenseFileData.License.SupportUntil;
            }
            set
            {
                _licenseFileData.License.SupportUntil = value;
                _licenseFileData.License.SupportUntilSpecified = true;
            }
        }

        /// <summary>
        /// When this is false, ValidateValidUntilDate accepts the license at any time, even if a
        /// past ValidUntil is stored.
        /// </summary>
        public bool ValidUntilSpecified
        {
            get
            {
                return _licenseFileData.License.ValidUntilSpecified;
            }
            set
            {
                _licenseFileData.License.ValidUntilSpecified = value;
            }
        }

        public DateTime ValidUntil
        {
            get
            {
                return _licenseFileData.License.ValidUntil;
            }
            set
            {
                _licenseFileData.License.ValidUntil = value;
                _licenseFileData.License.ValidUntilSpecified = true;
            }
        }

        /// <summary>
        /// Returns the same array the component check iterates, so changing its elements changes
        /// later validation results.
        /// </summary>
        public ComponentData[] Components
        {
            get
            {
                return _licenseFileData.License.Components;
            }
        }

        /// <summary>
        /// Validation state after calling one of the Validate(...) - methods
        /// </summary>
        public int Status
        {
            get
            {
                // Stays -1 until Validate runs and again after any reload. GetLicense in
                // SoftwareLicenseProviderBase maps these codes to exception types.
                return _status;
            }
        }

        /// <summary>
        /// Validation message
        /// </summary>
        public string StatusMessage
        {
            get
            {
                return _statusMessage;
            }
        }
    }
}
