/*
 * Expands a placeholder at the start of a configuration value into a real directory path, as
 * Logging does for its log file setting. The placeholders are checked in a fixed order, and only
 * the first one the string starts with is expanded.
 */
using System;
using System.IO;
using System.Reflection;

namespace Brinovia.Licensing
{
  /// <summary>
  /// Helper methods for application settings.
  /// </summary>
  public static class SettingsHelper
  {
    /// <summary>
    /// Replaces all special path place holders in the '<see cref="System.Configuration.AppSettingsSection"/>' with their real location path on the file system.
    /// </summary>
    /// <param name="path">string</param>
    /// <returns></returns>
    public static string ReplacePathPlaceholder(string path)
    {
      // A null path throws at the first StartsWith call, so Logging passes only settings that are
      // not null.
      string result = path;

      // Replace swaps every occurrence of the matched placeholder. For example,
      // '|ExecutablePath|\app.log' becomes the entry assembly's folder followed by '\app.log'.
      if (result.StartsWith("|ExecutablePath|"))
        result = result.Replace("|ExecutablePath|", Path.GetDirectoryName(Assembly.GetEntryAssembly().Location));
      else if (result.StartsWith("|ApplicationData|"))
      {
        result = result.Replace("|ApplicationData|", System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData));
      }
      else if (result.StartsWith("|CommonApplicationData|"))
      {
        result = result.Replace("|CommonApplicationData|", System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData));
      }
      else if (result.StartsWith("|CommonProgramFiles|"))
      {
        result = result.Replace("|CommonProgramFiles|", System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonProgramFiles));
      }
      else if (result.StartsWith("|LocalApplicationData|"))
      {
        result = result.Replace("|LocalApplicationData|", System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData));
      }
      else if (result.StartsWith("|MyDocuments|"))
      {
        // The '|MyDocuments|' placeholder maps to the Personal special folder.
        result = result.Replace("|MyDocuments|", System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal));
      }
      else if (result.StartsWith("|ProgramFiles|"))
      {
        result = result.Replace("|ProgramFiles|", System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFiles));
      }
      else if (result.StartsWith("|System|"))
      {
        result = result.Replace("|System|", System.Environment.GetFolderPath(System.Environment.SpecialFolder.System));
      }
      // A value with no recognized leading placeholder, such as 'C:\logs\a.log', is returned
      // unchanged.
      return result;
    }
  }
}
