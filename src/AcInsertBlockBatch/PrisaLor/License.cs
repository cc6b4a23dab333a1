using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.ServiceModel;

using AcInsertBlockBatch.CyveLio;
using AcInsertBlockBatch.Lizenz;
using AcInsertBlockBatch.Properties;
using AcInsertBlockBatch.ToolMain;
using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace AcInsertBlockBatch.PrisaLor
{
    /// <summary>
    /// Client of the licence service: the check at load time, the licence info and the licence error.
    /// </summary>
    internal static class License
    {
        /// <summary>
        /// This machine's id: the first physical network address, else the machine's name.
        /// </summary>
        internal static string MachineId
        {
            get
            {
                return NetworkInterface.GetAllNetworkInterfaces().Select(n => n.GetPhysicalAddress().ToString())
                                       .FirstOrDefault(a => a.Trim('0') != "") ?? Environment.MachineName;
            }
        }

        private static T Call<T>(Func<ICyveLio, T> _call)
        {
            ChannelFactory<ICyveLio> _factory = new ChannelFactory<ICyveLio>(new BasicHttpBinding(), Settings.Default.LicenseServiceAddress);
            try
            {
                return _call(_factory.CreateChannel());
            }
            finally
            {
                _factory.Abort();
            }
        }

        /// <summary>
        /// Asks the licence service whether the tool may run here; not licensed when it can't be reached.
        /// </summary>
        internal static bool isLicensed()
        {
            try
            {
                return Call(s => s.isExecutable(MachineId, Environment.MachineName, Environment.UserDomainName,
                                                Environment.OSVersion.ToString(), Settings.Default.LicenseKey));
            }
            catch (Exception)
            {
                return false;
            }
        }

        internal static void showLicenseInfo(string _tool)
        {
            string _text;
            try
            {
                Dictionary<string, string> _info = Call(s => s.getLicenseInfoByMachineId(MachineId, _tool, AutoCADversion.Version));
                _text = _info == null || _info.Count == 0 ? CommonRes.NoLicense : string.Join("\n", _info.Select(i => i.Key + ": " + i.Value));
            }
            catch (Exception ex)
            {
                _text = CommonRes.ServiceUnreachable + "\n" + ex.Message;
            }

            Application.ShowAlertDialog(_tool + "\n" + _text);
        }

        internal static void showLicenseError(string _tool)
        {
            Application.ShowAlertDialog(_tool + "\n" + CommonRes.NoLicense);
        }
    }
}
