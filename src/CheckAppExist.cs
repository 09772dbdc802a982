using System;
using System.IO;
using System.Linq;
using System.Management;
using System.Net.Mail;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace HikkoshiServer
{
    public static class CheckAppExist
    {

        #region API


        /// <summary>
        /// This function returns the CLSID of the no-copy component associated with the string that lpszProgID points to. If the string lpszProgID is a ProgID, the call is propagated to CLSIDFromProgID.If the string lpszProgID is a CLSID, the function returns the same CLSID. If CoIsOle1Class returns TRUE for the returned CLSID, it indicates that the original CLSID corresponds to a registered OLE 1.0 class with a valid ProgID registered under the CLSID key.
        /// </summary>
        /// <param name="lpszProgID"></param>
        /// <param name="pclsid"></param>
        /// <returns>S_OK if the CLSID is successfully obtained</returns>
        [DllImport("ole32.dll")]
        private static extern int CLSIDFromProgID(
            [MarshalAs(UnmanagedType.LPWStr)] string lpszProgID, out Guid pclsid);


        #endregion
        /// <summary>
        /// Only the top level of the all-users Start Menu on drive C and its Office 2013 folder are
        /// scanned. Nested folders and the per-user Start Menu are not. A missing folder counts as
        /// not found.
        /// </summary>
        public static bool IsOutlookInstalled()
        {
            //Check Exists in Programs 
            string allprogpath = @"C:\ProgramData\Microsoft\Windows\Start Menu\Programs";
            string outlook2013progpath = @"C:\ProgramData\Microsoft\Windows\Start Menu\Programs\Microsoft Office 2013";
            //Process path
            bool outlookexistinpath = false;
            if (Directory.Exists(allprogpath))
            {
                DirectoryInfo di = new DirectoryInfo(allprogpath);
                FileSystemInfo[] fileinfoList = di.GetFileSystemInfos();

                foreach (FileSystemInfo item in fileinfoList)
                {
                    // This is a case-sensitive match on the full path, so "outlook" in lower case
                    // is missed.
                    if (item.FullName.Contains("Outlook"))
                    {
                        outlookexistinpath = true;
                    }
                }
            }
            if (Directory.Exists(outlook2013progpath))
            {
                DirectoryInfo di = new DirectoryInfo(outlook2013progpath);
                FileSystemInfo[] fileinfoList = di.GetFileSystemInfos();

                foreach (FileSystemInfo item in fileinfoList)
                {
                    if (item.FullName.Contains("Outlook"))
                    {
                        outlookexistinpath = true;
                    }
                }
            }
            return outlookexistinpath;
        }

        private static bool SUCCEEDED(int hr)
        {
            return hr >= 0;
        }

        /// <summary>
        /// The Start Menu check runs first, and the registry is read only when that check finds
        /// nothing.
        /// </summary>
        public static bool CheckGurumeExist()
        {
            //Check Exists in Programs 
            string allprogpath = @"C:\ProgramData\Microsoft\Windows\Start Menu\Programs";
            //Process path
            bool gurumeexist = false;
            if (Directory.Exists(allprogpath))
            {
                DirectoryInfo di = new DirectoryInfo(allprogpath);
                FileSystemInfo[] fileinfoList = di.GetFileSystemInfos();

                foreach (FileSystemInfo item in fileinfoList)
                {
                    // Only top-level entries are checked, matched case-sensitively as a substring
                    // of the full path.
                    if (item.FullName.Contains("筆ぐるめ"))
                    {
                        gurumeexist = true;
                    }
                }
            }

            //Check Exists in Win Register "SOFTWARE\Microsoft\SecurityManager\CapAuthz\ApplicationsEx"
            if (!gurumeexist)
            {
                // This is null when the key is absent, which leaves the result false.
                RegistryKey software = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\SecurityManager\CapAuthz\ApplicationsEx");
                if (software != null)
                {
                    foreach (string sname in software.GetSubKeyNames())
                    {
                        RegistryKey subkey = software.OpenSubKey(sname);
                        if (subkey != null)
                        {
                            // RegistryKey.ToString returns the full key name, e.g.
                            // HKEY_LOCAL_MACHINE\SOFTWARE\...\ApplicationsEx\<subkey>, so this
                            // tests the subkey name.
                            if (subkey.ToString().Contains("FUJISOFTINCORPORATED"))
                            {
                                gurumeexist = true;
                            }
                            subkey.Close();
                        }
                    }
                    software.Close();
                }
            }
            return gurumeexist;
        }
    }
}
