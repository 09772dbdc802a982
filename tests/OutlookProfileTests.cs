/*
 * Tests OutlookProfile against real HKEY_CURRENT_USER keys for the 16.0 and 15.0 paths: whether a
 * DefaultProfile counts as an account, the exact text of the .reg export, and the ordered list of
 * data files.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using Xunit;

namespace HikkoshiServer.Tests
{
    public class OutlookProfileTests : IDisposable
    {
        const string Outlook2016 = @"Software\Microsoft\Office\16.0\Outlook";
        const string Outlook2013 = @"Software\Microsoft\Office\15.0\Outlook";
        static readonly string ExportFile = Path.Combine(UtilClass.ExportDirectory, "your_export_file.reg");

        public OutlookProfileTests()
        {
            // Clearing first removes whatever an interrupted earlier run left, so checks such as
            // File.Exists being false aren't fooled.
            Dispose();
        }

        public void Dispose()
        {
            // With false, deleting an absent key does nothing, and File.Delete doesn't throw for a
            // missing file, so cleanup works whatever state the test left.
            Registry.CurrentUser.DeleteSubKeyTree(Outlook2016, false);
            Registry.CurrentUser.DeleteSubKeyTree(Outlook2013, false);
            File.Delete(ExportFile);
        }

        [Fact]
        public void AccountFoundExportsProfileWithEachValueKindAndSubkey()
        {
            using (var key = Registry.CurrentUser.CreateSubKey(Outlook2016))
            {
                key.SetValue("DefaultProfile", "Outlook");
                // The backslashes and quotes test escaping: C:\mail\"a".pst must come out with
                // each \ doubled and each " preceded by \.
                key.SetValue("Pst", @"C:\mail\""a"".pst");
                key.SetValue("Dw", 255, RegistryValueKind.DWord);
                key.SetValue("Qw", 5L, RegistryValueKind.QWord);
                key.SetValue("Bin", new byte[] { 0x01, 0xAB }, RegistryValueKind.Binary);
                key.SetValue("Multi", new[] { "a", "b" }, RegistryValueKind.MultiString);
                using (var profiles = key.CreateSubKey("Profiles"))
                {
                    profiles.SetValue(@"C:\mail\a.pst", 0);
                }
            }

            Assert.True(OutlookProfile.OutlookHasAccountInfo());

            var lines = File.ReadAllLines(ExportFile);
            Assert.Equal(new[] { "Windows Registry Editor Version 5.00", "", $@"[HKEY_CURRENT_USER\{Outlook2016}]" }, lines.Take(3));
            Assert.Contains("\"DefaultProfile\"=\"Outlook\"", lines);
            Assert.Contains(@"""Pst""=""C:\\mail\\\""a\"".pst""", lines);
            // 255 is expected as uppercase hex without padding: dword:FF.
            Assert.Contains("\"Dw\"=dword:FF", lines);
            // 5L as a QWord is eight little-endian bytes, 05 then seven 00.
            Assert.Contains("\"Qw\"=hex(b):05,00,00,00,00,00,00,00", lines);
            Assert.Contains("\"Bin\"=hex:01,AB", lines);
            // "a" and "b" in UTF-16LE, each followed by a 00,00 terminator, and a final 00,00
            // ending the list.
            Assert.Contains("\"Multi\"=hex(7):61,00,00,00,62,00,00,00,00,00", lines);
            // Only this header is matched ignoring case.
            Assert.Contains(lines, l => l.Equals($@"[HKEY_CURRENT_USER\{Outlook2016}\Profiles]", StringComparison.OrdinalIgnoreCase));
            Assert.Contains(@"""C:\\mail\\a.pst""=dword:0", lines);
        }

        [Fact]
        public void NoDefaultProfileInEitherVersionIsNoAccount()
        {
            // Both keys exist but neither has DefaultProfile, so no account is reported and no
            // export file is written.
            Registry.CurrentUser.CreateSubKey(Outlook2016).Close();
            Registry.CurrentUser.CreateSubKey(Outlook2013).Close();

            Assert.False(OutlookProfile.OutlookHasAccountInfo());
            Assert.False(File.Exists(ExportFile));
        }

        [Fact]
        public void ExportOfMissingKeyLeavesHeaderAlone()
        {
            var file = Path.GetTempFileName();
            try
            {
                // Exporting a key that doesn't exist is expected to write the header and the key
                // line, nothing more.
                OutlookProfile.RegistryExporter.ExportToRegFile(Outlook2016, file);
                Assert.Equal(new[] { "Windows Registry Editor Version 5.00", "", $@"[HKEY_CURRENT_USER\{Outlook2016}]" }, File.ReadAllLines(file));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void DataFilesAreCatalogValueNames2016Then2013ThenExportFile()
        {
            using (var key = Registry.CurrentUser.CreateSubKey(Outlook2016 + @"\Search\Catalog"))
            {
                key.SetValue(@"C:\mail\new.pst", 0);
            }
            using (var key = Registry.CurrentUser.CreateSubKey(Outlook2013 + @"\Search\Catalog"))
            {
                key.SetValue(@"C:\mail\old.pst", 0);
            }

            // Catalog value names from 16.0 come before those from 15.0.
            Assert.Equal(new[] { @"C:\mail\new.pst", @"C:\mail\old.pst" }, OutlookProfile.GetPstFromRegistry());

            // Even an empty export file counts: once it exists, its path is appended last.
            File.WriteAllText(ExportFile, "");
            Assert.Equal(ExportFile, OutlookProfile.GetPstFromRegistry().Last());
        }
    }
}
