/*
 * Tests IsOutlookInstalled and CheckGurumeExist against empty shortcut files under the Start Menu
 * Programs path, with three cases: no folder at all, shortcuts directly in Programs, and one
 * shortcut in the Office2013 subfolder.
 */
using System;
using System.IO;
using Xunit;

namespace HikkoshiServer.Tests
{
    /// <summary>
    /// On Linux the Start Menu path that CheckAppExist reads is one folder name in the working
    /// directory.
    /// </summary>
    public class CheckAppExistTests : IDisposable
    {
        const string Programs = @"C:\ProgramData\Microsoft\Windows\Start Menu\Programs";
        const string Office2013 = Programs + @"\Microsoft Office 2013";

        /// <summary>
        /// xUnit makes a new instance for each test and calls Dispose after it. Deleting Programs
        /// recursively also removes Office2013, so the Exists check is what keeps the second pass
        /// from throwing.
        /// </summary>
        public void Dispose()
        {
            foreach (var folder in new[] { Programs, Office2013 })
            {
                if (Directory.Exists(folder))
                {
                    Directory.Delete(folder, true);
                }
            }
        }

        [Fact]
        public void NoStartMenuFolderFindsNeither()
        {
            Assert.False(CheckAppExist.IsOutlookInstalled());
            Assert.False(CheckAppExist.CheckGurumeExist());
        }

        [Fact]
        public void StartMenuShortcutsAreFound()
        {
            Directory.CreateDirectory(Programs);
            // The files are empty, so the checks are expected to go by file name alone.
            File.WriteAllText(Path.Combine(Programs, "Outlook 2016.lnk"), "");
            File.WriteAllText(Path.Combine(Programs, "筆ぐるめ 30.lnk"), "");

            Assert.True(CheckAppExist.IsOutlookInstalled());
            Assert.True(CheckAppExist.CheckGurumeExist());
        }

        [Fact]
        public void OutlookInOffice2013FolderIsFound()
        {
            // CreateDirectory also creates the missing Programs parent.
            Directory.CreateDirectory(Office2013);
            File.WriteAllText(Path.Combine(Office2013, "Outlook 2013.lnk"), "");

            Assert.True(CheckAppExist.IsOutlookInstalled());
        }
    }
}
