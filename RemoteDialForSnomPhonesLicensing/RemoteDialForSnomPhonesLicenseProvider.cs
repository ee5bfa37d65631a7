/*
 * Supplies a license provider that gives the base class an empty license of this product's type.
 */
using Brinovia.Licensing;

namespace RemoteDialForSnomPhonesLicensing
{
   public sealed class RemoteDialForSnomPhonesLicenseProvider : SoftwareLicenseProviderBase
   {

      public RemoteDialForSnomPhonesLicenseProvider()
      {
      }

      /// <summary>
      /// The type argument is ignored: each call returns a new license built with the parameterless
      /// constructor.
      /// </summary>
      protected override SoftwareLicenseBase CreateEmptyLicense(System.Type type)
      {
         return new RemoteDialForSnomPhonesLicense();
      }
   }
}
