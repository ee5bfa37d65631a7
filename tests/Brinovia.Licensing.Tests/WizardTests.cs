/*
 * Exercises the licence request wizard page by page: which ways are offered on the first page,
 * when Next is enabled on the trial page, importing and saving a licence file, the manual download
 * link and the purchase link. Each case configures the form's properties before it is shown and
 * reads the result through the form's private controls.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Brinovia.Licensing.UI;
using Xunit;

public class WizardTests
{
    [Fact]
    public void ChoosePage_HidesEachDisabledWayAndChecksTheFirstLeft()
    {
        // With the trial way disabled its radio button is removed from the page and the next
        // remaining way, the full licence, is checked.
        using (Wizard wizard = new Wizard(f => f.LicensingModeInetDemoDisabled = true))
        {
            Assert.Equal("_tabMode", wizard.Page);
            Assert.Null(wizard.Get<RadioButton>("_rdbDemo").Parent);
            Assert.True(wizard.Get<RadioButton>("_rdbFull").Checked);
            Assert.True(wizard.Get<Button>("_btnNext").Enabled);
            Assert.True(wizard.Get<Button>("_btnCancel").Enabled);
            Assert.False(wizard.Get<Button>("_btnBack").Enabled);

            wizard.Next();
            Assert.Equal("_tabCode", wizard.Page);
            // With no code typed yet, Next is disabled on the code page, and Cancel is disabled
            // there too.
            Assert.False(wizard.Get<Button>("_btnNext").Enabled);
            Assert.False(wizard.Get<Button>("_btnCancel").Enabled);
            wizard.Click("_btnBack");
            Assert.Equal("_tabMode", wizard.Page);
        }
        // With only the trial way left, Next leads straight to the trial page.
        using (Wizard wizard = new Wizard(f => { f.LicensingModeInetFullDisabled = true; f.LicensingModeLocalDisabled = true; }))
        {
            Assert.Null(wizard.Get<RadioButton>("_rdbFull").Parent);
            Assert.Null(wizard.Get<RadioButton>("_rbLocalFull").Parent);
            wizard.Next();
            Assert.Equal("_tabDemo", wizard.Page);
        }
        using (Wizard wizard = new Wizard(f => f.BeginAt = LicenseRequestForm.LicenseRequestState.ImportLocal))
        {
            Assert.Equal("_tabLocal", wizard.Page);
        }
    }

    [Fact]
    public void TrialPage_EnablesNextOnlyWithNamesAndAWellFormedEmail()
    {
        using (Wizard wizard = new Wizard(f => f.BeginAt = LicenseRequestForm.LicenseRequestState.RequestDemo))
        {
            ComboBox countries = wizard.Get<ComboBox>("_ddlCountry");
            // The drop-down is filled from the country list, 250 entries, and starts on the "N/A"
            // value.
            Assert.Equal(250, countries.Items.Count);
            Assert.Equal("N/A", countries.SelectedValue);
            countries.SelectedValue = "DE";
            // Values are the two-letter codes and the text is the country name, so "DE" shows
            // "Germany".
            Assert.Equal("Germany", countries.Text);

            wizard.Type("_txtFirstname", "Jane");
            wizard.Type("_txtEmail", "jane@example.org");
            // Names and email are required: with the last name still empty Next stays disabled,
            // while city and country are not needed.
            Assert.False(wizard.Get<Button>("_btnNext").Enabled);
            wizard.Type("_txtLastname", "Tester");
            Assert.True(wizard.Get<Button>("_btnNext").Enabled);
            wizard.Type("_txtEmail", "jane at example.org");
            Assert.False(wizard.Get<Button>("_btnNext").Enabled);
        }
    }

    [Fact]
    public void ImportPage_ShowsTheLicenceAndSavesItWithABackupOfTheOldFile()
    {
        string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        Directory.CreateDirectory(folder);
        string licenseFile = Path.Combine(folder, "License.xml");
        File.WriteAllText(licenseFile, "old");
        using (Wizard wizard = new Wizard(f => { f.BeginAt = LicenseRequestForm.LicenseRequestState.ImportLocal; f.LicenseFile = licenseFile; }))
        {
            // A file that is not a licence gives one message and keeps the wizard on the import
            // page.
            wizard.Type("_txtLocalLicensePath", Settings.Data("NotALicense.xml"));
            wizard.Next();
            Assert.Single(wizard.Messages);
            Assert.Equal("_tabLocal", wizard.Page);

            wizard.Type("_txtLocalLicensePath", Settings.Data("BadSignature.xml"));
            // The import accepts a licence whose signature fails and shows its fields on the
            // finish page, so importing does not check the signature.
            wizard.Next();
            Assert.Equal("_tabFinish", wizard.Page);
            Assert.Equal("RemoteDial for snom phones", wizard.Get<TextBox>("_txtProduct").Text);
            Assert.Equal("5b0e7c1e-3f4a-4c57-9d1b-2a8f6e0c9d41", wizard.Get<TextBox>("_txtLicenseID").Text);
            Assert.Equal("Jane Tester", wizard.Get<TextBox>("_txtYourName").Text);
            Assert.Equal(new DateTime(2030, 6, 30).ToShortDateString(), wizard.Get<TextBox>("_txtValidUntil").Text);
            Assert.Equal("LicensedProduct 1.0", wizard.Get<ListBox>("listBox1").Items.Cast<string>().Single());

            // Cancelling the Save As dialog leaves the wizard open and writes nothing.
            wizard.Form.ShowLicenseSaveAsDialog = true;
            wizard.Next();
            // The Wizard helper closes the dialog at once, which counts as a cancel, and records
            // its title.
            Assert.Equal("Save the license", wizard.Messages.Last());
            Assert.Equal("_tabFinish", wizard.Page);
            Assert.Equal("old", File.ReadAllText(licenseFile));

            wizard.Form.ShowLicenseSaveAsDialog = false;
            // Saving without the dialog writes to LicenseFile and closes the wizard with OK; no
            // further message appears, so the count stays at two.
            wizard.Next();
            Assert.Equal(DialogResult.OK, wizard.Form.DialogResult);
            Assert.Equal(2, wizard.Messages.Count);
        }
        Assert.Contains("5b0e7c1e-3f4a-4c57-9d1b-2a8f6e0c9d41", File.ReadAllText(licenseFile));
        // The previous file is kept beside the new one under a name starting "License-".
        string backup = Directory.GetFiles(folder, "License-*.xml").Single();
        Assert.Equal("old", File.ReadAllText(backup));
    }

    [Fact]
    public void ImportPage_ManualDownloadLinkCarriesTheMachineIdAndCopies()
    {
        string url = "http://127.0.0.1:1/LicenseDownload.aspx?product=P";
        using (Wizard wizard = new Wizard(f => { f.BeginAt = LicenseRequestForm.LicenseRequestState.ImportLocal; f.ManualDownloadUrl = url; f.UseMachineId = Brinovia.Licensing.MachineId.Identities.WindowsSerialNumber; }))
        {
            // The machine id is appended as an "mid" parameter after the URL's own query.
            string expected = url + "&mid=" + Brinovia.Licensing.MachineId.Generate().ToString();
            Assert.Equal(expected, wizard.Get<TextBox>("_txtLicenseDownloadUrl").Text);
            // A LinkLabel shows "&&" as a single "&", so the doubled text displays the URL
            // unchanged.
            Assert.Equal(expected.Replace("&", "&&"), wizard.Get<LinkLabel>("_llLicenseDownload").Text);

            Clipboard.Clear();
            wizard.Get<ToolStripMenuItem>("_ctxLicenseDownloadCopyItem").PerformClick();
            // The context menu item copies the plain URL, not the doubled one.
            Assert.Equal(expected, Clipboard.GetText());
        }
        using (Wizard wizard = new Wizard(f => { f.ManualDownloadUrl = url; f.UseMachineId = 0; }))
        {
            Assert.Equal(url, wizard.Get<TextBox>("_txtLicenseDownloadUrl").Text);
        }
    }

    [Fact]
    public void CodePage_PurchaseLinkIsShownOnlyWithAPurchaseUrl()
    {
        Func<string, bool> shown = purchaseUrl =>
        {
            using (Wizard wizard = new Wizard(f => { f.BeginAt = LicenseRequestForm.LicenseRequestState.RequestFull; f.PurchaseUrl = purchaseUrl; }))
                return wizard.Get<LinkLabel>("_llblPurchase").Visible;
        };
        Assert.True(shown("http://127.0.0.1:1/Purchase.aspx"));
        Assert.False(shown(""));
    }
}
