/*
 * Implements the component-model license lookup for any SoftwareLicenseBase subclass. At design
 * time it returns an empty license from CreateEmptyLicense without reading a file. At run time
 * LoadLicense takes the path from the LicenseFile app setting, and GetLicense validates the result
 * against the requesting type. A missing or failed license is disposed and replaced by null, and
 * the recorded status code then decides which exception is thrown when allowExceptions is set.
 */
using System;
using System.Configuration;
using System.IO;
using System.ComponentModel;
using Brinovia.Licensing.Properties;

namespace Brinovia.Licensing
{
    /// <summary>
    /// Base-Class for a SoftwareLicenseProvider. All of the LicenseProvider logic is independant from any specific software license-implementation
    /// </summary>
    public abstract class SoftwareLicenseProviderBase : LicenseProvider
    {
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
        /// overridden to create an empty License Object to use in design-time
        /// </summary>
        protected abstract SoftwareLicenseBase CreateEmptyLicense(Type type);

        /// <summary>
        /// Default-Constructor
        /// </summary>
        protected SoftwareLicenseProviderBase()
        {
       
        }

        /// <summary>
        /// Load a SoftwareLicenseBase from a license file
        /// </summary>
        protected virtual SoftwareLicenseBase LoadLicense(Type type)
        {
            Logging.WriteLine("Type: " + type.FullName);

            SoftwareLicenseBase license = null;

            string licenseFile = ConfigurationManager.AppSettings["LicenseFile"];
            Logging.WriteLine("licenseFile: " + licenseFile);

            // Placeholder substitution runs before the existence check, so File.Exists sees the
            // final path.
            licenseFile = SettingsHelper.ReplacePathPlaceholder(licenseFile);
            Logging.WriteLine("licenseFile: " + licenseFile);

            if (File.Exists(licenseFile))
            {
                // The empty license only supplies the concrete type; ReadXml then replaces its
                // data with the file contents.
                license = CreateEmptyLicense(type);
                license.ReadXml(licenseFile);         
            }

            return license;
        }

        /// <summary>
        /// Overridden <see cref="LicenseProvider"/>
        /// </summary>
        public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
        {
            SoftwareLicenseBase license = null;
            string message = null;
            int status = 0;

            // Design time skips loading and validation entirely.
            if (context.UsageMode == LicenseUsageMode.Designtime)
            {
                license = this.CreateEmptyLicense(type);
            }
            else
            {
                try
                {
                    license = LoadLicense(type);

                    if (license != null)
                    {
                        Logging.WriteLine("License loaded: " + license.StatusMessage);
                        // Validate reports check failures through Status and StatusMessage rather
                        // than by throwing. Both are read before Dispose clears the data.
                        bool valid = license.Validate(type);

                        if (!valid)
                        {
                            message = license.StatusMessage;
                            status = license.Status;

                            license.Dispose();
                            license = null;                           
                        }
                    }
                    else
                    {
                        message = Resources.MSG_LICENSE_NOT_FOUND;
                        status = 1000;

                        Logging.WriteLine("Error: " + message);
                    }
                }
                catch (Exception ex)
                {
                    // Failures while loading, such as an unreadable file or XML that does not fit
                    // LicenseFileData, all end up as status 1010.
                    if (license != null)
                    {
                        license.Dispose();
                        license = null;
                    }

                    status = 1010;
                    message = Resources.MSG_LICENSE_INVALID;

                    Logging.WriteLine(ex.ToString());
                }
            }

            // An expired license leaves status 1001 and throws LicenseExpiredException. Status
            // 1003, 1005 or 1010 throws LicenseInvalidException. A missing component leaves 100,
            // which is below 1001, so it falls through to a plain LicenseException carrying the
            // message. Without allowExceptions the caller just receives null.
            if (allowExceptions && license == null)
            {
                if (status == 1000)
                {
                    throw new LicenseNotFoundException(type, instance, message);
                }
                else if (status == 1001)
                {
                    throw new LicenseExpiredException(type, instance, message);
                }
                else if (status > 1001)
                {
                    throw new LicenseInvalidException(type, instance, message);
                }
                else if (message == null)
                {
                    // Reached only when no failure was recorded yet license is null, for example
                    // when CreateEmptyLicense returned null.
                    throw new LicenseException(type);
                }
                else
                {
                    throw new LicenseException(type, instance, message);
                }
            }

            return license;
        }
    }
}
