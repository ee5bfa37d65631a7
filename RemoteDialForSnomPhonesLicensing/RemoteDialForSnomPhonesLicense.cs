/*
 * Sets an RSA public key, as Base64 exponent and modulus strings, in the fields inherited from
 * SoftwareLicenseBase. The constructors are internal, so only code in this assembly, such as the
 * provider, can create instances.
 */
using Brinovia.Licensing;

namespace RemoteDialForSnomPhonesLicensing
{
   public sealed class RemoteDialForSnomPhonesLicense : SoftwareLicenseBase
   {
      internal RemoteDialForSnomPhonesLicense()
         : base()
      {
      }

      internal RemoteDialForSnomPhonesLicense(string filename)
         : base(filename)
      {
      }

      protected override void SetRSAPublicKey()
      {
         // Exponent:  65537 (24 bit)
         _rsaExponentBase64String = @"AQAB";

         _rsaModulusBase64String = @"rqA8pVToHroIZtCFfE/O3HG44M5S+OrbFjHpLyRno/4ma6XF079UKX21WVhAvhhhKSwTYd1JFsxAItq1PE5sS8q+HaJQQllmykjSKSj7qFoijj79vdBa1zrEsbVJ8d/KayIQCeS7PAC6ryxKzgbiAyXiIFjlHrSMTyTHrFS6Ut8=";

      }
   }
}
