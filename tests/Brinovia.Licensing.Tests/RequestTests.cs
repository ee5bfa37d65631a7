using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using System.Windows.Forms;
using Brinovia.Licensing;
using Brinovia.Licensing.UI;
using Xunit;

/// <summary>
/// The stand-in licence service, started as its own program on a free port of 127.0.0.1.
/// </summary>
sealed class LicenseService : IDisposable
{
    public readonly string Url;
    private readonly Process _process;

    public LicenseService()
    {
        // Port 0 lets the system choose a free port; the listener is stopped again so the service
        // can bind that port.
        TcpListener free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        int port = ((IPEndPoint)free.LocalEndpoint).Port;
        free.Stop();
        Url = "http://127.0.0.1:" + port + "/LicenseService.asmx";
        string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LicenseServiceStandIn.exe");
        // The service runs under mono with the port as its only argument; its output is redirected
        // so ReadLine can read it.
        _process = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\" " + port) { UseShellExecute = false, RedirectStandardOutput = true });
        // Waiting for the first line ensures the service is listening before a test sends it
        // anything.
        Assert.StartsWith("Listening on", ReadLine());
    }

    /// <summary>
    /// The next line the service printed: one a request, with the values it received.
    /// </summary>
    public string ReadLine()
    {
        Task<string> line = _process.StandardOutput.ReadLineAsync();
        // Twenty seconds at most, so a service that never answers fails the test instead of
        // hanging it.
        Assert.True(line.Wait(20000), "the licence service printed nothing");
        return line.Result;
    }

    public void Dispose()
    {
        // The service loops for ever, so it has to be killed.
        _process.Kill();
        _process.Dispose();
    }
}

public class RequestTests
{
    [Fact]
    public void TrialRequest_SendsWhatWasTypedAndShowsTheRefusal()
    {
        using (LicenseService service = new LicenseService())
        using (Wizard wizard = new Wizard(f => { f.BeginAt = LicenseRequestForm.LicenseRequestState.RequestDemo; f.LicenseServiceUrl = service.Url; f.SoftwareProductId = "RDSNOM"; f.UseMachineId = MachineId.Identities.WindowsSerialNumber; }))
        {
            wizard.Type("_txtFirstname", "Jane");
            wizard.Type("_txtLastname", "Tester");
            wizard.Type("_txtEmail", "jane@example.org");
            wizard.Type("_txtCity", "Berlin");
            wizard.Get<ComboBox>("_ddlCountry").SelectedValue = "DE";
            wizard.Next();
            // The refusal comes back as a message box, which the wizard records and closes, so
            // pumping stops once one is recorded.
            wizard.Pump(() => wizard.Messages.Count > 0);

            // Fields left empty are still sent as empty values, and the machine id is the default
            // one, the same as WindowsSerialNumber.
            Assert.Equal("GetDemoLicense productId=RDSNOM firstName=Jane lastName=Tester email=jane@example.org company= address= zip= city=Berlin state= country=DE phone= fax= machineId=" + MachineId.Generate(), service.ReadLine());
            Assert.Equal("No trial license is issued for product 'RDSNOM' to jane@example.org.", wizard.Messages.Single().Trim());
            Assert.Equal("_tabDemo", wizard.Page);
        }
    }

    [Fact]
    public void LicenseCodeRequest_SendsTheCodeAndShowsTheRefusal()
    {
        using (LicenseService service = new LicenseService())
        using (Wizard wizard = new Wizard(f => { f.BeginAt = LicenseRequestForm.LicenseRequestState.RequestFull; f.LicenseServiceUrl = service.Url; f.UseMachineId = 0; }))
        {
            wizard.Type("_txtLicenseCode", "ABCD-1234");
            wizard.Next();
            wizard.Pump(() => wizard.Messages.Count > 0);

            // With UseMachineId set to 0 the request carries an empty machine id.
            Assert.Equal("GetLicense licenseCode=ABCD-1234 machineId=", service.ReadLine());
            Assert.Equal("The license code 'ABCD-1234' is not valid.", wizard.Messages.Single().Trim());
            Assert.Equal("_tabCode", wizard.Page);
        }
    }
}
