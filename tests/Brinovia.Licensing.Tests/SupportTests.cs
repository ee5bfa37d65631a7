using System;
using System.IO;
using Brinovia.Licensing;
using Xunit;

public class SupportTests
{
    [Fact]
    public void ReplacePathPlaceholder_ExpandsOnlyALeadingPlaceholder()
    {
        string appData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
        // "|ApplicationData|/License.xml" becomes the application data folder followed by
        // "/License.xml"; the same token later in a path stays as it is.
        Assert.Equal(appData + "/License.xml", SettingsHelper.ReplacePathPlaceholder("|ApplicationData|/License.xml"));
        Assert.Equal("/opt/|ApplicationData|/License.xml", SettingsHelper.ReplacePathPlaceholder("/opt/|ApplicationData|/License.xml"));
    }

    static void WriteLogLine()
    {
        new Logging().WriteLine("licence checked");
    }

    [Fact]
    public void Logging_AppendsToTheLogFileOnlyWhenEnabled()
    {
        string log = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".log");
        // Each run is a new application domain, so each reads its own LicenseLogEnabled and
        // LicenseLogFile.
        Settings.Run(WriteLogLine, "LicenseLogEnabled", "false", "LicenseLogFile", log);
        Assert.False(File.Exists(log));

        Settings.Run(WriteLogLine, "LicenseLogEnabled", "true", "LicenseLogFile", log);
        Settings.Run(WriteLogLine, "LicenseLogEnabled", "true", "LicenseLogFile", log);
        // The disabled run created nothing and the two enabled runs each appended one line.
        string[] lines = File.ReadAllLines(log);
        Assert.Equal(2, lines.Length);
        Assert.EndsWith("licence checked", lines[1]);
    }

    [Fact]
    public void MachineId_HasA32DigitHexFormAndRefusesAnyOther()
    {
        MachineId id = new MachineId("00112233445566778899aabbccddeeff");
        // Sixteen bytes give 32 hex digits, printed in upper case whatever the input case.
        Assert.Equal("00112233445566778899AABBCCDDEEFF", id.ToString());
        Assert.Equal(id, new MachineId(id.ToByteArray()));
        Assert.Equal(0, id.CompareTo((object)new MachineId(id.ToString())));

        Assert.Throws<ArgumentException>(() => new MachineId(""));
        Assert.Throws<ArgumentException>(() => new MachineId("0011"));
        Assert.Throws<FormatException>(() => new MachineId("zz112233445566778899aabbccddeeff"));
        Assert.Throws<ArgumentException>(() => new MachineId(new byte[15]));
        // CompareTo accepts only another MachineId, not its string form.
        Assert.Throws<ArgumentException>(() => id.CompareTo("00112233445566778899AABBCCDDEEFF"));
    }

    [Fact]
    public void MachineId_Generate_ReadsThisMachineThroughTheStandIn()
    {
        const string EmptyStringHash = "D41D8CD98F00B204E9800998ECF8427E";
        MachineId serial = MachineId.Generate();
        // Not matching the value named EmptyStringHash shows each identity read something from
        // this machine.
        Assert.NotEqual(EmptyStringHash, serial.ToString());
        // With no argument Generate uses the Windows serial number alone.
        Assert.Equal(serial, MachineId.Generate(MachineId.Identities.WindowsSerialNumber));

        MachineId cpu = MachineId.Generate(MachineId.Identities.CpuId);
        MachineId both = MachineId.Generate(MachineId.Identities.WindowsSerialNumber | MachineId.Identities.CpuId);
        Assert.NotEqual(EmptyStringHash, cpu.ToString());
        Assert.NotEqual(serial, cpu);
        Assert.NotEqual(serial, both);
        Assert.NotEqual(cpu, both);
    }
}
