/*
 * Defines a LicenseException subtype with no state or behavior of its own, so callers can catch
 * this case apart from other license failures. Each public constructor hands its arguments
 * unchanged to the matching base constructor.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;


namespace Brinovia.Licensing
{
    [Serializable()]
    public class LicenseExpiredException : LicenseException
    {
        #region Constructors

        public LicenseExpiredException(Type type, object instance, string message, Exception innerException)
            : base(type, instance, message, innerException)
        {
        }

        public LicenseExpiredException(Type type, object instance, string message)
            : base(type, instance, message)
        {
        }

        public LicenseExpiredException(Type type, object instance)
            : base(type, instance)
        {
        }

        public LicenseExpiredException(Type type)
            : base(type)
        {
        }

        /// <summary>
        /// Works with the Serializable attribute so that the base class can rebuild the exception,
        /// including its licensed type and message, from serialized data.
        /// </summary>
        protected LicenseExpiredException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
        #endregion
    }
}
