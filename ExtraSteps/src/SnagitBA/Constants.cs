/*
 * Shared string constants: installer package ids, UI state variable names, MSI property and
 * feature names, the argument name and values that the ExtraSteps program parses, and product
 * codes. Of these, the shown program reads ExtraStepsState and ExtraStepsInstallState to decide
 * whether to run the removal, and passes ProductCode to msiexec.
 */
namespace SnagitBA
{
    public static class Constants
    {
        //============ PACKAGES

        public static readonly string[] SnagitInstallerPackageId = { "SnagitInstallerX86", "SnagitInstallerX64" };
        /// <summary>
        /// Unlike the other members this is a static field rather than a const, so its value can be
        /// reassigned at run time.
        /// </summary>
        public static string DotNetPackageId = "NetFx46Redist";

        //============ VARIABLES

        //------------ Defaults

        public const string DEFAULT_INSTALL_DIRECTORY = "ObsaDex\\Snagit 2018";

        //------------ Uninstall/Modify/Repair state representation

        public const string MainPage_InstallVisible = "MainPage_InstallVisible";
        /// <summary>
        /// Each of these state names holds its own name as its value, and the prefix before the
        /// underscore groups them by the page they belong to.
        /// </summary>
        public const string MainPage_ModifyRepairUninstallVisible = "MainPage_ModifyRepairUninstallVisible";
        public const string MainPage_ProgressVisible = "MainPage_ProgressVisible";
        public const string MainPage_SnagitIsRunningVisible = "MainPage_SnagitIsRunningVisible";
        public const string MainPage_ErrorVisible = "MainPage_ErrorVisible";
        public const string MainPage_FinishedVisible = "MainPage_FinishedVisible";
        public const string Install_InstallPanelVisible = "Install_InstallPanelVisible";
        public const string Install_OptionsPanelVisible = "Install_OptionsPanelVisible";
        public const string ModifyRepairUninstall_MainPageVisible = "ModifyRepairUninstall_MainPageVisible";
        public const string ModifyRepairUninstall_RemovePageVisible = "ModifyRepairUninstall_RemovePageVisible";
        public const string ModifyRepairUninstall_ModifyPageVisible = "ModifyRepairUninstall_ModifyPageVisible";

        //------------ MSI properties

        public const string INSTALLDIR = "INSTALLDIR";
        /// <summary>
        /// The MSI property names are all upper case, which is the form Windows Installer requires
        /// for public properties that can be set on the command line.
        /// </summary>
        public const string SOLVOFEN_START_NOW = "SOLVOFEN_START_NOW";
        public const string SOLVOFEN_DESKTOP_LINK = "SOLVOFEN_DESKTOP_LINK";
        public const string SOLVOFEN_START_AUTO = "SOLVOFEN_START_AUTO";
        public const string SOLVOFEN_DATA_STORE = "SOLVOFEN_DATA_STORE";
        public const string SOLVOFEN_TUDI_OPTIN = "SOLVOFEN_TUDI_OPTIN";
        public const string SOLVOFEN_BOOTSTRAPPER_INTERNAL_STATE = "SOLVOFEN_BOOTSTRAPPER_INTERNAL_STATE";

        //Valid values for SOLVOFEN_BOOTSTRAPPER_INTERNAL_STATE
        public const string InternalState_Install = "Install";
        /// <summary>
        /// These values are mixed case, so a plain == comparison against them must match that case
        /// exactly.
        /// </summary>
        public const string InternalState_Uninstall = "Uninstall";
        public const string InternalState_Modify = "Modify";
        public const string InternalState_Repair = "Repair";
        public const string InternalState_Cancel = "Cancel";

        //Feature Selection
        public const string SOLVOFEN_FEATURE_PRINTER = "SOLVOFEN_FEATURE_PRINTER";
        /// <summary>
        /// The feature-selection property names each join the SOLVOFEN_FEATURE_ prefix to a feature
        /// name, and there are thirteen of them counting PRINTER above.
        /// </summary>
        public const string SOLVOFEN_FEATURE_EXPLORERMENU = "SOLVOFEN_FEATURE_EXPLORERMENU";
        public const string SOLVOFEN_FEATURE_WORDACCESSORY = "SOLVOFEN_FEATURE_WORDACCESSORY";
        public const string SOLVOFEN_FEATURE_EXCELACCESSORY = "SOLVOFEN_FEATURE_EXCELACCESSORY";
        public const string SOLVOFEN_FEATURE_POWERPOINTACCESSORY = "SOLVOFEN_FEATURE_POWERPOINTACCESSORY";
        public const string SOLVOFEN_FEATURE_SCREENCASTACCESSORY = "SOLVOFEN_FEATURE_SCREENCASTACCESSORY";
        public const string SOLVOFEN_FEATURE_CAMTASIASTUDIOACCESSORY = "SOLVOFEN_FEATURE_CAMTASIASTUDIOACCESSORY";
        public const string SOLVOFEN_FEATURE_YOUTUBEACCESSORY = "SOLVOFEN_FEATURE_YOUTUBEACCESSORY";
        public const string SOLVOFEN_FEATURE_GOOGLEDRIVEACCESSORY = "SOLVOFEN_FEATURE_GOOGLEDRIVEACCESSORY";
        public const string SOLVOFEN_FEATURE_DROPBOXACCESSORY = "SOLVOFEN_FEATURE_DROPBOXACCESSORY";
        public const string SOLVOFEN_FEATURE_ONEDRIVEFORBUSINESSACCESSORY = "SOLVOFEN_FEATURE_ONEDRIVEFORBUSINESSACCESSORY";
        public const string SOLVOFEN_FEATURE_ONENOTEACCESSORY = "SOLVOFEN_FEATURE_ONENOTEACCESSORY";
        public const string SOLVOFEN_FEATURE_RELAYACCESSORY = "SOLVOFEN_FEATURE_RELAYACCESSORY";

        /// <summary>
        /// These are feature names, distinct from the property names above. Several values differ
        /// from their constant names, for example Accessory_CamtasiaStudio holds Accessory_CS and
        /// Accessory_YouTube holds Accessory_Youtube, so use the constant instead of retyping the
        /// text.
        /// </summary>
        public const string Images = "Images";
        public const string SnagIt_Printer_Files = "SnagIt_Printer_Files";
        public const string SnagIt_Printer = "SnagIt_Printer";
        public const string Explorer_Menu_Extension = "Explorer_Menu_Extension";
        public const string Accessory_Word = "Accessory_Word";
        public const string Accessory_Excel = "Accessory_Excel";
        public const string Accessory_PowerPoint = "Accessory_PowerPoint";
        public const string Accessory_Screencast = "Accessory_Screeencast";
        public const string Accessory_CamtasiaStudio = "Accessory_CS";
        public const string Accessory_YouTube = "Accessory_Youtube";
        public const string Accessory_GoogleDrive = "Accessory_GoogleDrive";
        public const string Accessory_Dropbox = "Accessory_Dropbox";
        public const string Accessory_OneDriveForBusiness = "Accessory_OneDriveForBusiness";
        public const string Accessory_OneNote = "Accessory_OneNote";
        public const string Accessory_Relay = "Accessory_Relay";

        //BA to MSI Bundle properties
        public const string UPGRADINGPRODUCTCODE = "UPGRADINGPRODUCTCODE";
        /// <summary>
        /// Both names here are upper case and therefore public properties. RunMsiExecUninstall
        /// types UPGRADINGPRODUCTCODE directly into its msiexec arguments rather than using the
        /// constant above.
        /// </summary>
        public const string UPGRADE_1 = "UPGRADE_1";

        //Custom Action to BA properties
        public const string ExtraStepsState = "ExtraStepsState";
        /// <summary>
        /// Program compares the ExtraStepsState argument to this value with ordinary case-sensitive
        /// equality, so ExtraStepsState=Install skips the removal. The uninstall and repair values
        /// make it return 0 without doing anything.
        /// </summary>
        public const string ExtraStepsInstallState = "install";
        public const string ExtraStepsUninstallState = "uninstall";
        public const string ExtraStepsRepairState = "repair";

        //For People who only have the dotNet/3.5 optional component and are on Win10 1709
        public const string FORCE_DOTNET_ALREADY_INSTALLED = "FORCE_DOTNET_ALREADY_INSTALLED";

        //------------ MSI/PATCH properties
        public const string ProgramFiles6432Folder = "ProgramFiles6432Folder";
        /// <summary>
        /// ProductCode is passed to msiexec as UPGRADINGPRODUCTCODE when older products are
        /// removed. The four codes below repeat the entries of PreviousSnagitVersions, which keeps
        /// its own copies, so a change to one list does not reach the other.
        /// </summary>
        public const string ProductCode = "{2C67CEF9-0FF3-46C8-AD32-CE304A924A09}";
        public const string ProductCode18_1_0 = "{9FCB7D42-CDC5-4F19-8672-BC3185B25779}";
        public const string ProductCode18_0_2 = "{58E935EB-48D3-4E87-8A6A-12F226CC6C61}";
        public const string ProductCode18_0_1 = "{DEF9DFB5-AE3D-44E2-AEB9-52796F868A55}";
        public const string ProductCode18 = "{4B41B2EC-8221-46AE-A787-AE8737506065}";
    }
}
