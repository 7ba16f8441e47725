/*
 * Maps an Office component to its executable name and finds that executable's full path through
 * the Windows App Paths registry entries.
 */
using Microsoft.Win32;

namespace Qualero.LineGene.Commons
{
    public static class MsOfficeHelper
    {
        public static string GetExeFileName(MsOfficeComponents component)
        {
            switch (component)
            {
                case MsOfficeComponents.Word:
                    return "winword.exe";
                case MsOfficeComponents.Excel:
                    return "excel.exe";
                case MsOfficeComponents.PowerPoint:
                    return "powerpnt.exe";
                case MsOfficeComponents.Outlook:
                    return "outlook.exe";
                default:
                    // Components not listed here have no executable name.
                    return null;
            }
        }

        public static string GetExeFilePath(MsOfficeComponents component)
        {
            string subKey = @"Software\Microsoft\Windows\CurrentVersion\App Paths\" + GetExeFileName(component);
            // The per-user entry is checked before the machine-wide one, so a current-user
            // registration wins. Null is returned when neither key exists.
            using (RegistryKey regKey = Registry.CurrentUser.OpenSubKey(subKey))
            {
                if (regKey != null)
                {
                    // The executable path is stored as the key's default value.
                    return regKey.GetValue(string.Empty).ToString();
                }
            }
            using (RegistryKey regKey = Registry.LocalMachine.OpenSubKey(subKey))
            {
                if (regKey != null)
                {
                    return regKey.GetValue(string.Empty).ToString();
                }
            }
            return null;
        }
    }
}
