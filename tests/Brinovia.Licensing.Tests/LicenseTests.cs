/*
 * Checks the licence object's XML handling and signature check against stored licence files, each
 * time starting from the empty licence the provider hands out at design time. Reading must give
 * the same fields from every kind of source, writing must keep the signature and key elements
 * unchanged, and a licence whose signature fails must be refused before any other check.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Brinovia.Licensing;
using Xunit;

public class LicenseTests
{
    static readonly XNamespace Dsig = "http://www.w3.org/2000/09/xmldsig#";

    [Fact]
    public void ReadXml_ReadsTheLicenceFromAFileAStreamATextReaderAndAnXmlReader()
    {
        // BadSignature.xml carries fields that read correctly but a signature that does not
        // verify, so it can be read without validating.
        string file = Settings.Data("BadSignature.xml");
        Action<SoftwareLicenseBase>[] reads =
        {
            l => l.ReadXml(file),
            l => { using (Stream s = File.OpenRead(file)) l.ReadXml(s); },
            l => { using (TextReader r = File.OpenText(file)) l.ReadXml(r); },
            l => { using (XmlReader r = XmlReader.Create(file)) l.ReadXml(r); },
        };
        foreach (Action<SoftwareLicenseBase> read in reads)
        {
            // A fresh licence for each source, so a value left by an earlier read cannot make a
            // later one pass.
            SoftwareLicenseBase license = Settings.EmptyLicense();
            read(license);
            Assert.Equal("RemoteDial for snom phones", license.Product);
            Assert.Equal("5b0e7c1e-3f4a-4c57-9d1b-2a8f6e0c9d41", license.LicenseId);
            Assert.Equal("Jane Tester", license.LicenseeName);
            Assert.Equal(new DateTime(2030, 6, 30), license.ValidUntil);
            Assert.True(license.ValidUntilSpecified);
            Assert.False(license.UpgradeUntilSpecified);
            Assert.Equal("LicensedProduct", license.Components.Single().TypeFullName);
            // A read alone does not validate: -1 is the status the last test reports as not yet
            // validated.
            Assert.Equal(-1, license.Status);
        }
    }

    [Fact]
    public void WriteXml_GivesTheLicenceBackWithItsSignatureUnchanged()
    {
        SoftwareLicenseBase license = Settings.EmptyLicense();
        license.ReadXml(Settings.Data("BadSignature.xml"));

        string xml = license.GetXml();
        Assert.StartsWith("<?xml version=\"1.0\" encoding=\"utf-8\"?>", xml);
        // The written XML and LicenseKey hold the same text.
        Assert.Equal(xml, license.LicenseKey);

        XElement original = XDocument.Load(Settings.Data("BadSignature.xml")).Root;
        XElement written = XDocument.Parse(xml).Root;
        Assert.True(XNode.DeepEquals(original.Element(Dsig + "Signature"), written.Element(Dsig + "Signature")), xml);
        Assert.True(XNode.DeepEquals(original.Element("License").Element("RSAKeyValue"), written.Element("License").Element("RSAKeyValue")), xml);

        string copy = Path.GetTempFileName();
        license.WriteXml(copy);
        SoftwareLicenseBase reread = Settings.EmptyLicense();
        reread.ReadXml(copy);
        // Writing to a file and reading that back must give the same XML again.
        Assert.Equal(xml, reread.GetXml());
    }

    [Theory]
    [InlineData("Unsigned.xml")]
    [InlineData("BadSignature.xml")]
    public void Validate_RefusesALicenceWhoseSignatureDoesNotVerifyAgainstTheProductKey(string file)
    {
        SoftwareLicenseBase license = Settings.EmptyLicense();
        license.ReadXml(Settings.Data(file));
        Assert.Equal(-1, license.Status);

        // The component, date and contents would all pass: the signature check comes first.
        Assert.False(license.Validate(typeof(LicensedProduct).Assembly.GetName().Name, "LicensedProduct", 1, 0));
        Assert.Equal(1003, license.Status);
        Assert.Equal("The signature of the license is invalid.", license.StatusMessage);

        // Reading again resets the status and message left by the failed validation.
        license.ReadXml(Settings.Data(file));
        Assert.Equal(-1, license.Status);
        Assert.Equal("The license has not been validated yet.", license.StatusMessage);
    }
}
