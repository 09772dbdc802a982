using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Security.Principal;

namespace HikkoshiServer
{
    /// <summary>
    /// Windows Firewall rule for this program, through the firewall's COM policy, late bound.
    /// </summary>
    public static class INetFwManger
    {
        private const int NET_FW_RULE_DIR_IN = 1;
        private const int NET_FW_ACTION_ALLOW = 1;

        /// <summary>
        /// Makes sure an enabled inbound allow rule of that name exists for appPath. Without
        /// administrator rights the program is started again elevated, with "runas" as its first
        /// argument, to add it.
        /// </summary>
        public static bool InstallServiceFireWallRuler(string ruleName, string appPath)
        {
            if (HasRule(ruleName, appPath))
            {
                return true;
            }

            if (new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator))
            {
                try
                {
                    dynamic rule = Activator.CreateInstance(Type.GetTypeFromProgID("HNetCfg.FWRule"));
                    rule.Name = ruleName;
                    rule.ApplicationName = appPath;
                    rule.Direction = NET_FW_RULE_DIR_IN;
                    rule.Action = NET_FW_ACTION_ALLOW;
                    rule.Enabled = true;
                    Policy().Rules.Add(rule);
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }

            try
            {
                var elevated = Process.Start(new ProcessStartInfo(appPath, "runas") { Verb = "runas", UseShellExecute = true });
                elevated.WaitForExit();
            }
            catch (Win32Exception)
            {
                // The user refused elevation.
                return false;
            }
            return HasRule(ruleName, appPath);
        }

        private static dynamic Policy()
        {
            return Activator.CreateInstance(Type.GetTypeFromProgID("HNetCfg.FwPolicy2"));
        }

        private static bool HasRule(string ruleName, string appPath)
        {
            foreach (dynamic rule in Policy().Rules)
            {
                if (rule.Name == ruleName
                    && string.Equals((string)rule.ApplicationName, appPath, StringComparison.OrdinalIgnoreCase)
                    && rule.Direction == NET_FW_RULE_DIR_IN
                    && rule.Action == NET_FW_ACTION_ALLOW
                    && rule.Enabled)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
