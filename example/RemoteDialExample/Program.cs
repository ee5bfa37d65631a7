/*
 * Runs the licensed product once and, when its licence is refused, opens the licence request
 * wizard and tries once more if the wizard ends with OK. The exit code is 0 when either attempt
 * gets a licence and 1 otherwise, and each outcome is printed to the console.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Brinovia.Licensing;
using Brinovia.Licensing.UI;
using RemoteDialForSnomPhonesLicensing;

namespace RemoteDialExample
{
    /// <summary>
    /// The licensed product: creating it validates its licence through the product's provider.
    /// </summary>
    [LicenseProvider(typeof(RemoteDialForSnomPhonesLicenseProvider))]
    public class RemoteDial : IDisposable
    {
        private readonly SoftwareLicenseBase _license;

        public RemoteDial()
        {
            // LicenseManager asks the provider named in the class attribute; a refused licence
            // comes out of this constructor as a LicenseException, so no object is created.
            _license = (SoftwareLicenseBase)LicenseManager.Validate(typeof(RemoteDial), this);
        }

        public string Licensee
        {
            get { return _license.LicenseeName; }
        }

        public void Dispose()
        {
            _license.Dispose();
        }
    }

    static class Program
    {
        [STAThread]
        static int Main()
        {
            Application.EnableVisualStyles();
            if (Start())
                return 0;

            // A refused licence opens the wizard; a licence it saves is validated again.
            using (LicenseRequestForm form = new LicenseRequestForm())
            {
                if (form.ShowDialog() != DialogResult.OK)
                {
                    Console.WriteLine("No license was saved.");
                    return 1;
                }
            }
            Console.WriteLine("License saved; validating it again.");
            return Start() ? 0 : 1;
        }

        static bool Start()
        {
            try
            {
                // The product is disposed as soon as the licensee is printed; only the check
                // matters here.
                using (RemoteDial product = new RemoteDial())
                {
                    Console.WriteLine("Licensed to " + product.Licensee + ".");
                    return true;
                }
            }
            catch (LicenseException ex)
            {
                Console.WriteLine(ex.GetType().Name + ": " + ex.Message);
                return false;
            }
        }
    }
}
