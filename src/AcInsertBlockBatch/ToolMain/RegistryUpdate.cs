/*
 * Writes and removes the plug-in's entry under the running AutoCAD product's root key in
 * HKEY_CURRENT_USER, so that AutoCAD loads this assembly from where it lies at start-up;
 * mInitialize writes it again on every load.
 */
using System.Reflection;

using Autodesk.AutoCAD.DatabaseServices;
using Microsoft.Win32;

namespace AcInsertBlockBatch.ToolMain
{
    /// <summary>
    /// The plug-in's demand-loading entry under the current user's AutoCAD key.
    /// </summary>
    internal static class RegistryUpdate
    {
        internal const string _ToolName = "AcInsertBlockBatch";

        internal static string ApplicationKey
        {
            get { return HostApplicationServices.Current.UserRegistryProductRootKey + "\\Applications\\" + _ToolName; }
        }

        internal static void RegisterForDemandLoading()
        {
            using (RegistryKey _key = Registry.CurrentUser.CreateSubKey(ApplicationKey))
            {
                _key.SetValue("DESCRIPTION", _ToolName);
                // 2: load on start-up
                _key.SetValue("LOADCTRLS", 2, RegistryValueKind.DWord);
                // This is the path of the assembly as loaded, so registering again after the file
                // is moved points the entry at its new place.
                _key.SetValue("LOADER", Assembly.GetExecutingAssembly().Location);
                _key.SetValue("MANAGED", 1, RegistryValueKind.DWord);
            }
        }

        internal static void UnregisterForDemandLoading()
        {
            // With false, no exception is raised when the key is already gone.
            Registry.CurrentUser.DeleteSubKeyTree(ApplicationKey, false);
        }
    }
}
