/*
 * Detects Outlook 2013 and 2016 profiles in the current user's registry, saves the matching
 * Outlook key tree to a .reg file, and lists the paths named under each version's search catalog
 * key together with that file. OutlookHasAccountInfo checks each version's key for a
 * DefaultProfile value and calls RegistryExporter for each hit. Both exports go to the one
 * EXPORT_FILE path, so a 2016 export replaces a 2013 one. GetPstFromRegistry appends EXPORT_FILE
 * only when it exists, so it includes the export only if OutlookHasAccountInfo ran first or the
 * file remains from an earlier run. RegistryExporter writes keys in the registry editor's text
 * format and walks subkeys depth-first.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.AccessControl;
using System.Text;
using System.Xml.Linq;
using System.IO;


namespace HikkoshiServer
{
    public static class OutlookProfile
    {
        /// <summary>
        /// Registry paths under HKEY_CURRENT_USER for Office 15.0 and 16.0, used both to detect a
        /// profile and as the root of the export.
        /// </summary>
        private const string OUTLOOK2013 = @"Software\Microsoft\Office\15.0\Outlook";
        private const string OUTLOOK2016 = @"Software\Microsoft\Office\16.0\Outlook";
        private const string ExportFileName = "your_export_file.reg";
        /// <summary>
        /// Computed once, when the class is first used, from UtilClass.ExportDirectory; every
        /// export and the existence check in GetPstFromRegistry use this one path.
        /// </summary>
        private static string EXPORT_FILE = Path.Combine(UtilClass.ExportDirectory, ExportFileName);

        /// <summary>
        /// Catalog keys whose value names GetPstFromRegistry returns as file paths.
        /// </summary>
        private const string OUTLOOK_DATA_2013_KEY = @"Software\Microsoft\Office\15.0\Outlook\Search\Catalog";
        private const string OUTLOOK_DATA_2016_KEY = @"Software\Microsoft\Office\16.0\Outlook\Search\Catalog";

        public class RegistryExporter
        {
            /// <summary>
            /// Any existing file at exportFilePath is overwritten, in the registry editor's format:
            /// UTF-16 text starting with its version line. The header lines are written before the
            /// key is opened, so a missing key still leaves a file with just those lines.
            /// Values come first, then subkeys depth-first, with each header before its values.
            /// </summary>
            public static void ExportToRegFile(string rootKeyPath, string exportFilePath)
            {
                // Encoding.Unicode writes UTF-16LE with a byte-order mark, which matches the
                // version 5.00 header on the next line.
                using (StreamWriter writer = new StreamWriter(exportFilePath, false, Encoding.Unicode))
                {
                    writer.WriteLine("Windows Registry Editor Version 5.00");
                    writer.WriteLine();
                    // rootKeyPath is relative to HKEY_CURRENT_USER, so the hive is prefixed here;
                    // subkey headers later come from rootKey.Name, which already includes the
                    // hive.
                    writer.WriteLine($"[HKEY_CURRENT_USER\\{rootKeyPath}]");

                    // ReadSubTree with ExecuteKey rights opens the key read-only, and subkeys
                    // opened through it are read-only as well.
                    using (RegistryKey rootKey = Registry.CurrentUser.OpenSubKey(rootKeyPath, RegistryKeyPermissionCheck.ReadSubTree, RegistryRights.ExecuteKey))
                    {
                        if (rootKey != null)
                        {
                            foreach (string valueName in rootKey.GetValueNames())
                            {
                                // The kind is read separately because GetValue returns only the
                                // data; expandable strings and any kind not listed fall to default
                                // and are left out of the file.
                                RegistryValueKind valueKind = rootKey.GetValueKind(valueName);
                                object valueData = rootKey.GetValue(valueName);

                                switch (valueKind)
                                {
                                    
                                    case RegistryValueKind.String:

                                        // Name and data are both escaped, so a value such as C:\x
                                        // is written as "C:\\x".
                                        writer.WriteLine($"\"{Escape(valueName)}\"=\"{Escape((string)valueData)}\"");
                                        break;
                                    case RegistryValueKind.Binary:
                                        // Bytes are written as comma-separated hex, e.g.
                                        // {0x01, 0xAB} gives hex:01,AB.
                                        string hexBinaryData = ToHexString((byte[])valueData);
                                        writer.WriteLine($"\"{Escape(valueName)}\"=hex:{hexBinaryData}");
                                        break;
                                    case RegistryValueKind.DWord:
                                        // Formatted as hex with no leading zeros: 255 gives
                                        // dword:FF, and -1 gives dword:FFFFFFFF because the int's
                                        // bits are what get formatted.
                                        int intValue = (int)valueData;
                                        writer.WriteLine($"\"{Escape(valueName)}\"=dword:{intValue.ToString("X")}");
                                        break;
                                    case RegistryValueKind.QWord:
                                        // BitConverter lays the bytes out in machine order, which
                                        // on little-endian Windows puts the low byte first, so 1
                                        // gives hex(b):01,00,00,00,00,00,00,00.
                                        long longValue = Convert.ToInt64(valueData);
                                        writer.WriteLine($"\"{Escape(valueName)}\"=hex(b):{ToHexString(BitConverter.GetBytes(longValue))}");
                                        break;
                                    case RegistryValueKind.MultiString:
                                        string[] multiStringData = (string[])valueData;
                                        // Each string ends with a NUL and one more NUL ends the
                                        // list, written as UTF-16LE hex. Example: {"a"} gives
                                        // hex(7):61,00,00,00,00,00.
                                        string serializedMultiString = string.Concat(multiStringData.Select(s => s + "\0")) + "\0";
                                        writer.WriteLine($"\"{Escape(valueName)}\"=hex(7):{ToHexString(Encoding.Unicode.GetBytes(serializedMultiString))}");
                                        break;
                                    case RegistryValueKind.None:
                                        // A value of kind None is written with an empty data list.
                                        writer.WriteLine($"\"{Escape(valueName)}\"=hex(0):");
                                        break;
                                    default:
                                        // Unsupported value kind, skip it
                                        break;
                                }
                            }

                            // Recursively export subkeys
                            ExportKeyRecursive(rootKey, writer, rootKey.Name);
                        }
                        else
                        {
                            // The file then holds only the header lines and the root key line, and
                            // nothing is thrown.
                            Console.WriteLine($"The specified registry key '{rootKeyPath}' does not exist.");
                        }
                    }
                }
            }

            /// <summary>
            /// Writes each subkey of key as a bracketed header built from currentPath, followed by
            /// its values encoded the same way as in ExportToRegFile. It then recurses before
            /// moving to the next sibling, so a child's block always follows its parent's block.
            /// currentPath starts as rootKey.Name, the full name including the hive, and each level
            /// appends one name, e.g.
            /// HKEY_CURRENT_USER\Software\Microsoft\Office\16.0\Outlook\Search.
            /// </summary>
            private static void ExportKeyRecursive(RegistryKey key, StreamWriter writer, string currentPath)
            {
                string[] subkeyNames = key.GetSubKeyNames();

                foreach (string subkeyName in subkeyNames)
                {
                    using (RegistryKey subKey = key.OpenSubKey(subkeyName))
                    {
                        // The header must come before the values, because on import each value
                        // belongs to the most recent header above it.
                        writer.WriteLine($"[{currentPath}\\{subkeyName}]");

                        foreach (string valueName in subKey.GetValueNames())
                        {
                            RegistryValueKind valueKind = subKey.GetValueKind(valueName);
                            object valueData = subKey.GetValue(valueName);

                            switch (valueKind)
                            {
                                case RegistryValueKind.String:

                                    writer.WriteLine($"\"{Escape(valueName)}\"=\"{Escape((string)valueData)}\"");
                                    break;
                                case RegistryValueKind.Binary:
                                    string hexBinaryData = ToHexString((byte[])valueData);
                                    writer.WriteLine($"\"{Escape(valueName)}\"=hex:{hexBinaryData}");
                                    break;
                                case RegistryValueKind.DWord:
                                    int intValue = (int)valueData;
                                    writer.WriteLine($"\"{Escape(valueName)}\"=dword:{intValue.ToString("X")}");
                                    break;
                                case RegistryValueKind.QWord:
                                    long longValue = Convert.ToInt64(valueData);
                                    writer.WriteLine($"\"{Escape(valueName)}\"=hex(b):{ToHexString(BitConverter.GetBytes(longValue))}");
                                    break;
                                case RegistryValueKind.MultiString:
                                    string[] multiStringData = (string[])valueData;
                                    string serializedMultiString = string.Concat(multiStringData.Select(s => s + "\0")) + "\0";
                                    writer.WriteLine($"\"{Escape(valueName)}\"=hex(7):{ToHexString(Encoding.Unicode.GetBytes(serializedMultiString))}");
                                    break;
                                case RegistryValueKind.None:
                                    writer.WriteLine($"\"{Escape(valueName)}\"=hex(0):");
                                    break;
                                default:
                                    // Unsupported value kind, skip it
                                    break;
                            }
                        }

                        // Recursively export nested subkeys
                        ExportKeyRecursive(subKey, writer, currentPath + "\\" + subkeyName);
                    }
                }
            }

            private static string ToHexString(byte[] bytes)
            {
                // BitConverter gives dash-separated uppercase pairs such as 01-AB, which become
                // 01,AB; an empty array gives an empty string.
                return BitConverter.ToString(bytes).Replace("-", ",");
            }

            private static string Escape(string text)
            {
                // Backslashes are doubled before quotes are escaped, because the other order would
                // also double the backslash just added before each quote; for example, a"b\
                // becomes a\"b\\.
                return text.Replace("\\", "\\\\").Replace("\"", "\\\"");
            }
        }
        /// <summary>
        /// Returns the key's value names, not their data, as the paths; a null key, as OpenSubKey
        /// returns when the key is absent, yields an empty list.
        /// </summary>
        private static List<string> ExtractFilePathsFromRegistry(RegistryKey subKey)
        {

            return subKey?.GetValueNames().ToList() ?? new List<string>();

        }

        public static List<string> GetPstFromRegistry()
        {
            // 2016 names come first, then 2013 names; duplicates between the two are kept.
            var filePaths = new List<string>();
            // Any exception while reading is swallowed, and whatever names were added before it
            // are kept.
            try
            {
                // Access the registry to read the necessary keys
                using (RegistryKey key2016 = Registry.CurrentUser.OpenSubKey(OUTLOOK_DATA_2016_KEY))
                {
                    filePaths.AddRange(ExtractFilePathsFromRegistry(key2016));
                }
                using (RegistryKey key2013 = Registry.CurrentUser.OpenSubKey(OUTLOOK_DATA_2013_KEY))
                {
                    filePaths.AddRange(ExtractFilePathsFromRegistry(key2013));
                }
            }
            catch (Exception)
            {

            }
            //Add Reg File
            if (File.Exists(EXPORT_FILE))
            {
                // The export is added after the catalog entries, so when present it is always
                // last.
                filePaths.Add(EXPORT_FILE);
            }
            return filePaths;
        }

        public static bool OutlookHasAccountInfo()
        {
            // Becomes true once either version has a DefaultProfile value; the value's data is not
            // checked beyond being non-null.
            bool hasAccountInfo = false;
            using (RegistryKey outlookKey = Registry.CurrentUser.OpenSubKey(OUTLOOK2013))
            {
                if (outlookKey != null)
                {
                    object defaultProfileValue = outlookKey.GetValue("DefaultProfile");
                    if (defaultProfileValue != null)
                    {
                        hasAccountInfo = true;

                        // The export happens as a side effect of this check, and that export is
                        // what later lets GetPstFromRegistry include the file.
                        RegistryExporter.ExportToRegFile(OUTLOOK2013, EXPORT_FILE);

                    }
                }


            }
            using (RegistryKey outlookKey = Registry.CurrentUser.OpenSubKey(OUTLOOK2016))
            {
                if (outlookKey != null)
                {
                    object defaultProfileValue = outlookKey.GetValue("DefaultProfile");
                    if (defaultProfileValue != null)
                    {
                        hasAccountInfo = true;
                        // This uses the same path as the 2013 export, so when both versions have
                        // profiles it overwrites that file and only the 16.0 tree remains.
                        RegistryExporter.ExportToRegFile(OUTLOOK2016, EXPORT_FILE);

                    }
                }


            }
            return hasAccountInfo;

        }

    }

}
