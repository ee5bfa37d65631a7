/*
 * Declares another LicenseException subtype that only forwards to the base constructors. Because
 * it is a separate type, a catch block can tell this failure apart from the other license
 * exceptions.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Brinovia.Licensing
{
  [Serializable]
  public class LicenseNotFoundException : LicenseException
  {
    #region Constructors

    public LicenseNotFoundException(Type type, object instance, string message, Exception innerException)
      : base(type, instance, message, innerException)
    {
    }

    public LicenseNotFoundException(Type type, object instance, string message)
      : base(type, instance, message)
    {
    }

    public LicenseNotFoundException(Type type, object instance)
      : base(type, instance)
    {
    }

    public LicenseNotFoundException(Type type)
      : base(type)
    {
    }

    /// <summary>
    /// Lets a serialized instance be turned back into this type rather than into the plain base
    /// exception.
    /// </summary>
    protected LicenseNotFoundException(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
    }
    #endregion
  }
}
