/*
 * Removes older installs whose product codes are listed in PreviousSnagitVersions.
 * DetectAndUninstallPreviousVersions walks that list and hands each code to RunMsiExecUninstall.
 * RunMsiExecUninstall asks the CheckForUninstallString overloads whether the registry holds an
 * uninstall entry for the code. Only when such an entry exists does it run msiexec /X silently and
 * wait for it to finish. A code that is not installed counts as success, while any nonzero exit
 * code or exception makes the overall result false.
 */
using System;
using System.Linq;
using Microsoft.Win32;
using SnagitBA;

namespace ExtraSteps
{
    static class PreviousSnagitDetection
    {
        /// <summary>
        /// Each installed product code is a subkey under this HKLM path, and the trailing backslash
        /// lets a product code be appended directly to form the full key path.
        /// </summary>
        private const string HklmUninstallRegKey = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\";
        //The list of Product Codes that are no longer available to Upgrade so Msiexec /X will be called to remove
        //This list is for anything 18.1.0 and earlier
        private static readonly string[] PreviousSnagitVersions =
        {
            "{4B41B2EC-8221-46AE-A787-AE8737506065}",// 18.0.0
            "{DEF9DFB5-AE3D-44E2-AEB9-52796F868A55}",// 18.0.1
            "{58E935EB-48D3-4E87-8A6A-12F226CC6C61}",// 18.0.2
            "{9FCB7D42-CDC5-4F19-8672-BC3185B25779}"// 18.1.0
        };
        
        public static bool DetectAndUninstallPreviousVersions()
        {
            var uninstallSucceeded = true;
            foreach(var version in PreviousSnagitVersions)
            {
                // RunMsiExecUninstall is placed before the && so that short-circuiting cannot skip
                // later codes after one fails; every listed code is always attempted.
                uninstallSucceeded = RunMsiExecUninstall(version) && uninstallSucceeded;
            }

            return uninstallSucceeded;
        }

        private static bool CheckForUninstallString(string productCode)
        {
            // On a 64-bit OS the 32-bit view is read only when the 64-bit view has no match, so a
            // code registered only under the 32-bit view still returns true on the second check.
            return Environment.Is64BitOperatingSystem ? 
                    //first check the 64 bit view, then the 32 bit one
                    CheckForUninstallString(productCode, RegistryView.Registry64) || CheckForUninstallString(productCode, RegistryView.Registry32) : 
                    //otherwise, just check the 32 bit HKLM key
                    CheckForUninstallString(productCode, RegistryView.Registry32);
        }

        private static bool CheckForUninstallString(string productCode, RegistryView view)
        {
            var result = false;
            using(var baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, view)) 
            {
                using (var uninstallKey = baseKey.OpenSubKey(HklmUninstallRegKey + productCode))
                {
                    // A key that exists but lacks an UninstallString value is treated exactly like
                    // a missing key, so no removal is attempted for it.
                    if(uninstallKey != null && uninstallKey.GetValueNames().ToList().Contains("UninstallString"))
                    {
                        result = true;
                    }
                }
            }

            return result;
        }

        private static bool RunMsiExecUninstall(string productCode)
        {
            try
            {
                if (CheckForUninstallString(productCode))
                {
                    // The arguments remove the product with no UI (/qn) and pass
                    // Constants.ProductCode as the UPGRADINGPRODUCTCODE property to the removal.
                    var startInfo = new System.Diagnostics.ProcessStartInfo
                    {
                        FileName = "msiexec.exe",
                        Arguments = $"/X {productCode} /qn UPGRADINGPRODUCTCODE={Constants.ProductCode}",
                        UseShellExecute = false,
                        Verb = "runas",
                    };

                    using var proc = new System.Diagnostics.Process {StartInfo = startInfo};
                    proc.Start();
                    // Blocking until msiexec exits makes the removals run strictly one after
                    // another, and ExitCode can only be read once the process has exited.
                    proc.WaitForExit();
                    if (proc.ExitCode != 0)
                    {
                        return false;
                    }
                }
            }
            catch (Exception)
            {
                // Any failure, whether from the registry read or from starting the process, is
                // reported as false instead of propagating to Main.
                return false;
            }

            return true;
        }
    }
}
