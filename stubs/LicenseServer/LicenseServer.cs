// Stand-in for the licence server, not the real one: it hosts the ICyveLio contract over BasicHttpBinding on
// this machine and refuses every licence. `LicenseServer.exe [address]`, by default the plug-in's.
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Threading;
using AcInsertBlockBatch.CyveLio;

namespace LicenseServer
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class CyveLioService : ICyveLio
    {
        public static ServiceHost Start(string address)
        {
            ServiceHost host = new ServiceHost(new CyveLioService(), new Uri(address));
            host.AddServiceEndpoint(typeof(ICyveLio), new BasicHttpBinding(), "");
            host.Open();
            return host;
        }

        private static void Main(string[] args)
        {
            string address = args.Length > 0 ? args[0] : "http://localhost:8733/CyveLio";
            using (Start(address))
            {
                Console.WriteLine("Licence server stand-in (refuses every licence) at " + address);
                Thread.Sleep(Timeout.Infinite);
            }
        }

        public bool isExecutable(string _machineId, string _name, string _domain, string _os, string _key) { return false; }

        public bool activateLicense(string _machineId, string _name, string _domain, string _os, string _key) { return false; }

        public Dictionary<string, string> getLicenseInfo(string _key) { return new Dictionary<string, string>(); }

        public Dictionary<string, string> getLicenseInfoByMachineId(string _machineId, string _toolName, string _acadVersion)
        {
            return new Dictionary<string, string>();
        }

        public Dictionary<string, string> getCompany(string _key) { return new Dictionary<string, string>(); }

        public string[] requestCompany(string _machineid) { return null; }

        public void saveCompany(int _companyID, string _name, string _ort, string _ansprechpartner, string _email, bool _doAdvertise) { }

        public void requestOffer(string _snr) { }

        public void killLicenseUsage(string _toolID, string _toolName, string _acadVersion, string _machineID, string _key) { }

        public int registerTool(string _toolName, string _acadVersion) { return 0; }

        public string getActiveTestLicenseKey(string _machineId, string _key) { return null; }

        public string getUpdateLocation(int productID, string version) { return null; }

        public bool addCompany(string _name, string _ort, string _ansprechpartner, string _email, bool _doAdvertise, string _key) { return false; }
    }
}
