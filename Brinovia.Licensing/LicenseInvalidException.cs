using System;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.ComponentModel;

namespace Brinovia.Licensing
{
    /// <summary>
    /// The exception that is thrown when a component cannot be granted a license because the license is invalid.
    /// </summary>
    [Serializable]
    public class LicenseInvalidException : LicenseException
    {
        /// <summary>
        /// These constructors only forward to LicenseException, so GetLicense can report invalid
        /// licenses as a type of their own that callers can catch on its own.
        /// </summary>
        public LicenseInvalidException(Type type, Object instance, string message, Exception innerException)
            : base(type, instance, message, innerException)
        {

        }

        public LicenseInvalidException(Type type, Object instance, string message)
            : base(type, instance, message)
        {

        }

        public LicenseInvalidException(Type type, Object instance)
            : base(type, instance)
        {

        }

        public LicenseInvalidException(Type type)
            : base(type)
        {

        }

        /// <summary>
        /// Needed so the [Serializable] exception can be rebuilt when it crosses a serialization
        /// boundary.
        /// </summary>
        protected LicenseInvalidException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {

        }
    }
}
