/*
 * Validates the product type through LicenseManager in a new application domain per case, so each
 * case gets its own LicenseFile setting and licence context. Because the callback crosses domains
 * and returns nothing, its outcome travels back as a string in the domain's data.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using Brinovia.Licensing;
using Xunit;

public class ProviderTests
{
    /// <summary>
    /// Creates the product as a program would; what LicenseManager answers is kept as the
    /// domain's "result".
    /// </summary>
    static void ValidateProduct()
    {
        string result;
        try
        {
            SoftwareLicenseBase license = (SoftwareLicenseBase)LicenseManager.Validate(typeof(LicensedProduct), new LicensedProduct());
            // For the design-time licence this gives "RemoteDialForSnomPhonesLicense -1 True
            // False": type, status, no components, no end date.
            result = license.GetType().Name + " " + license.Status + " " + (license.Components == null) + " " + license.ValidUntilSpecified;
        }
        catch (LicenseException ex)
        {
            result = ex.GetType().Name + ": " + ex.Message;
        }
        AppDomain.CurrentDomain.SetData("result", result);
    }

    static string Validate(string file)
    {
        return (string)Settings.Run(ValidateProduct, "LicenseFile", Settings.Data(file)).GetData("result");
    }

    [Fact]
    public void Validate_WithoutALicenceFile_ThrowsLicenseNotFound()
    {
        Assert.Equal("LicenseNotFoundException: No license file was found.", Validate("Missing.xml"));
    }

    [Theory]
    [InlineData("Unsigned.xml", "LicenseInvalidException: The signature of the license is invalid.")]
    [InlineData("NotALicense.xml", "LicenseInvalidException: The license is invalid.")]
    public void Validate_RefusesALicenceThatIsNotTheVendorsAsInvalid(string file, string result)
    {
        // Both files are refused as invalid, with a different message for a failing signature and
        // for content that is not a licence.
        Assert.Equal(result, Validate(file));
    }

    static void ValidateAtDesignTime()
    {
        // The context is changed only in the new domain, so other tests still validate at run
        // time.
        LicenseManager.CurrentContext = new DesigntimeLicenseContext();
        ValidateProduct();
    }

    [Fact]
    public void Validate_AtDesignTime_HandsOutAnEmptyProductLicence()
    {
        AppDomain domain = Settings.Run(ValidateAtDesignTime, "LicenseFile", Settings.Data("Missing.xml"));
        Assert.Equal("RemoteDialForSnomPhonesLicense -1 True False", domain.GetData("result"));
    }
}
