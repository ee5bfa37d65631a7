using System;
using System.IO;
using System.Security;
using System.ComponentModel;
using System.ComponentModel.Design;
using Brinovia.Licensing;
using RemoteDialForSnomPhonesLicensing;

/// <summary>
/// The product type that the tests license, as a program carrying the product's provider would.
/// </summary>
[LicenseProvider(typeof(RemoteDialForSnomPhonesLicenseProvider))]
public class LicensedProduct
{
}

static class Settings
{
    public static string Data(string name)
    {
        return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", name);
    }

    /// <summary>
    /// The licence object the product's provider hands out at design time.
    /// </summary>
    public static SoftwareLicenseBase EmptyLicense()
    {
        return (SoftwareLicenseBase)new RemoteDialForSnomPhonesLicenseProvider().GetLicense(new DesigntimeLicenseContext(), typeof(LicensedProduct), null, true);
    }

    /// <summary>
    /// Runs the callback in an application domain whose App.config holds the given key/value
    /// pairs, as the program's own App.config would.
    /// </summary>
    public static AppDomain Run(CrossAppDomainDelegate callback, params string[] keysAndValues)
    {
        string config = Path.GetTempFileName();
        string adds = string.Empty;
        for (int i = 0; i < keysAndValues.Length; i += 2)
            adds += "<add key=\"" + keysAndValues[i] + "\" value=\"" + SecurityElement.Escape(keysAndValues[i + 1]) + "\"/>";
        File.WriteAllText(config, "<configuration><appSettings>" + adds + "</appSettings></configuration>");
        AppDomainSetup setup = new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = config };
        AppDomain domain = AppDomain.CreateDomain("settings", null, setup);
        domain.DoCallBack(callback);
        return domain;
    }
}
