/*
 * Runs when AutoCAD loads the assembly. It switches resources to the current language, writes the
 * demand-loading entry, and prints a load message for each of the four commands to the active
 * document's command line. It then asks the licence service on a background thread, so loading
 * doesn't wait for the network. The two volatile flags carry the answer back: _IsLizensiert stays
 * false until it arrives, and also when the service can't be reached.
 */
using System.Threading;

using Autodesk.AutoCAD.Runtime;

using AcInsertBlockBatch.PrisaLor;

[assembly: ExtensionApplication(typeof(AcInsertBlockBatch.ToolMain.mInitialize))]
[assembly: CommandClass(typeof(AcInsertBlockBatch.ToolMain.Commands))]

namespace AcInsertBlockBatch.ToolMain
{
    /// <summary>
    /// Called by AutoCAD when the plug-in is loaded: sets the language, registers for demand loading,
    /// lists the commands and starts the licence check in the background.
    /// </summary>
    public class mInitialize : acMain.acMain, IExtensionApplication
    {
        internal static volatile bool _IsLizensiert = false;
        internal static volatile bool _LizenzInProgress = false;

        public void Initialize()
        {
            LanguageHandling.SetCurrentLanguageRessources();
            RegistryUpdate.RegisterForDemandLoading();

            // This must come before the loop, which writes through _ed.
            _myInit();
            CommandInfo[] _commands = new CommandInfo[]
            {
                new CommandInfo(commands.cmdAcInsertBlockBatch, commands.cmdAcInsertBlockBatch_Description, false),
                new CommandInfo(commands.cmdAcInsertBlockBatchBatch, commands.cmdAcInsertBlockBatchBatch_Description, false),
                new CommandInfo(commands.cmdAcInsertBlockBatchStandardConfig, commands.cmdAcInsertBlockBatchStandardConfig_Description, false),
                new CommandInfo(commands.cmdAcInsertBlockBatchUnregister, commands.cmdAcInsertBlockBatchUnregister_Description, false)
            };
            foreach (CommandInfo _cmd in _commands)
                _ed.WriteMessage("\n" + _cmd.LoadMessage);

            // The flag is set before the thread starts, so a reader never sees both flags false
            // while the check is still pending.
            _LizenzInProgress = true;
            new Thread(() =>
            {
                _IsLizensiert = License.isLicensed();
                _LizenzInProgress = false;
            }) { IsBackground = true }.Start();
        }

        public void Terminate()
        {
        }
    }
}
