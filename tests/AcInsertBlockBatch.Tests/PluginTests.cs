using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

using Autodesk.AutoCAD.DatabaseServices;
using Microsoft.Win32;
using Xunit;

using AcInsertBlockBatch.Lizenz;
using AcInsertBlockBatch.Properties;
using AcInsertBlockBatch.Resources;
using AcInsertBlockBatch.ToolMain;
using AcObjectExtensions;
using frmsExtensions;
using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AcInsertBlockBatch.Tests
{
    public class PluginTests
    {
        /// <summary>
        /// The drawing that gets inserted: a model space holding one line and two attribute
        /// definitions.
        /// </summary>
        private const string Title = "BLOCK *Model_Space\nLINE 0 0 0 10 0 0\nATTDEF NAME Anna Lena\nATTDEF DATE 2026";
        /// <summary>
        /// The text a drawing is expected to end with after the insert: an INSERT at the origin of
        /// a block named "title" (from title.dwg), its attributes carrying the definitions' values,
        /// then the copied block definition.
        /// </summary>
        private const string Inserted = "INSERT 0 0 0 title\nATTRIB NAME Anna Lena\nATTRIB DATE 2026\nBLOCK title\nLINE 0 0 0 10 0 0\nATTDEF NAME Anna Lena\nATTDEF DATE 2026\n";

        /// <summary>
        /// xUnit creates a new instance for each test, so each test gets its own GUID folder and
        /// never sees another test's drawings.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "AcInsertBlockBatchTests", Guid.NewGuid().ToString("N"));

        public PluginTests()
        {
            Directory.CreateDirectory(_dir);
            // The flags are static, so an earlier test could leave them set; each test starts
            // unlicensed and with no check running.
            mInitialize._LizenzInProgress = false;
            mInitialize._IsLizensiert = false;
        }

        private string Drawing(string name, string text)
        {
            string path = Path.Combine(_dir, name);
            // The name may hold a subfolder, as in "folder/a.dwg".
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // Records are written with platform newlines and a trailing newline, and Text turns
            // them back into "\n", so "BLOCK *Model_Space" reads back as "BLOCK *Model_Space\n".
            File.WriteAllText(path, text.Replace("\n", Environment.NewLine) + Environment.NewLine);
            return path;
        }

        private static string Text(string path) { return File.ReadAllText(path).Replace(Environment.NewLine, "\n"); }

        private static string Output(Action action)
        {
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try
            {
                action();
            }
            finally
            {
                // Restored in finally, so a throwing action does not leave later tests writing
                // into a dead StringWriter.
                Console.SetOut(console);
            }
            return output.ToString();
        }

        [Fact]
        public void Host_LoadsThePlugin_RunsTheLispFunction_AndUnregisters()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            // acad.exe and the plug-in dll are run from the test output folder; the drawing path
            // is quoted so spaces in the temp path survive.
            ProcessStartInfo start = new ProcessStartInfo("mono", "acad.exe AcInsertBlockBatch.dll \"" + Drawing("host.dwg", "BLOCK *Model_Space") + "\"")
            {
                WorkingDirectory = dir, UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true
            };
            using (Process host = Process.Start(start))
            {
                host.StandardInput.WriteLine("(AcInsertBlockBatch-LispFunktion \"A\" \"0\" T)");
                host.StandardInput.WriteLine("_Unregister-AcInsertBlockBatch");
                // Closing input ends the host's read loop, so ReadToEnd returns and the process
                // can exit within the 60 seconds allowed.
                host.StandardInput.Close();
                string output = host.StandardOutput.ReadToEnd();
                Assert.True(host.WaitForExit(60000));

                // Exactly four "-> " lines are expected, one of them naming the batch command.
                Assert.Equal(4, output.Split('\n').Count(l => l.StartsWith("-> ")));
                Assert.Contains("-> Insert a drawing as a block into every drawing of a folder: \"_AcInsertBlockBatch-Batch\"", output);
                // The host prints a string result in quotes, so an empty string returned by the
                // Lisp function shows as "" after the prompt.
                Assert.Contains("Command: \"\"", output);
                Assert.DoesNotContain("error", output);
                // The typed unregister command must have removed the registry key.
                Assert.Null(Registry.CurrentUser.OpenSubKey(RegistryUpdate.ApplicationKey));
            }
        }

        [Fact]
        public void Initialize_RegistersForDemandLoading_AndTheLicenceCheckRefuses()
        {
            using (LicenseServer.CyveLioService.Start(Settings.Default.LicenseServiceAddress))
            {
                // Opens a drawing so that an active document exists when Initialize runs in this
                // process.
                Application.DocumentManager.Open(Drawing("host.dwg", "BLOCK *Model_Space"), false, "");
                string output = Output(() => new mInitialize().Initialize());

                Assert.Contains("-> Insert a drawing as a block into the current drawing: \"_AcInsertBlockBatch\"", output);
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(RegistryUpdate.ApplicationKey))
                    Assert.Equal(typeof(mInitialize).Assembly.Location, key.GetValue("LOADER"));
                // The licence check runs in the background and clears _LizenzInProgress when done;
                // the test waits up to 60 seconds, and since the service refuses, _IsLizensiert
                // stays false.
                Assert.True(SpinWait.SpinUntil(() => !mInitialize._LizenzInProgress, 60000));
                Assert.False(mInitialize._IsLizensiert);
            }
        }

        [Fact]
        public void Unregister_RemovesTheEntry_AndIgnoresAMissingOne()
        {
            RegistryUpdate.RegisterForDemandLoading();
            new Commands().UNREGISTER();
            Assert.Null(Registry.CurrentUser.OpenSubKey(RegistryUpdate.ApplicationKey));
            // A second call, with the key already gone, must not throw.
            new Commands().UNREGISTER();
        }

        [Fact]
        public void Commands_RefuseWhileTheCheckRuns_AndWithoutLicence_InBothLanguages()
        {
            Action[] commands = { new Commands().cmdInsertCommand, new Commands().cmdBatchCommand, new Commands().cmdCreateStandardConfig };
            foreach (string culture in new[] { "de-DE", "en-US" })
            {
                // Switching culture and reloading resources; the check below expects German text
                // only for de-DE.
                CultureInfo.CurrentCulture = new CultureInfo(culture);
                LanguageHandling.SetCurrentLanguageRessources();
                Assert.Equal(culture == "de-DE", Res.LicenseInProgress.StartsWith("Die Lizenz"));
                foreach (Action command in commands)
                {
                    // Each command is run twice: while a check is marked running it prints
                    // LicenseInProgress, and once cleared, still unlicensed from the constructor,
                    // it prints NoLicense.
                    mInitialize._LizenzInProgress = true;
                    Assert.Contains(Res.LicenseInProgress, Output(command));
                    mInitialize._LizenzInProgress = false;
                    Assert.Contains(CommonRes.NoLicense, Output(command));
                }
            }
        }

        [Fact]
        public void LicenseInfo_SaysNoLicence_OrThatTheServiceCannotBeReached()
        {
            using (LicenseServer.CyveLioService.Start(Settings.Default.LicenseServiceAddress))
                Assert.Contains(CommonRes.NoLicense, Output(new Commands().LizenzInfo));
            // Outside the using block the service is stopped, so the same command reports it
            // unreachable.
            Assert.Contains(CommonRes.ServiceUnreachable, Output(new Commands().LizenzInfo));
        }

        [Fact]
        public void StandardConfig_PutsTheSettingsBackAndSavesThem()
        {
            string standard = Settings.Default.LicenseServiceAddress;
            // Another address is saved first so that ConfigTemplate(true) has something to put
            // back; Reload rereads the saved settings, so the assertion checks what was written,
            // not just memory.
            Settings.Default.LicenseServiceAddress = "http://localhost:1/changed";
            Settings.Default.Save();

            new ConfigTemplate(true);
            Settings.Default.Reload();
            Assert.Equal(standard, Settings.Default.LicenseServiceAddress);
        }

        [Fact]
        public void Batch_InsertsTheDrawingIntoEachDrawingOfTheChosenFolder_AndLogsEachOne()
        {
            string folder = Path.Combine(_dir, "folder");
            Drawing("folder/a.dwg", "BLOCK *Model_Space\nLINE 0 0 0 1 1 0");
            Drawing("folder/b.dwg", "BLOCK *Model_Space");
            string bad = Drawing("folder/bad.dwg", "no drawing");
            string noModelSpace = Drawing("folder/frame.dwg", "BLOCK frame\nLINE 0 0 0 1 1 0");
            string title = Drawing("title.dwg", Title);
            string logDir = Path.GetDirectoryName(typeof(BatchTool).Assembly.Location);
            // Logs from earlier runs are listed now, so the one new log can be picked out later
            // with Except and Single.
            string[] logs = Directory.GetFiles(logDir, "AcInsertBlockBatch_LOG_*");

            // RunToolBatch shows a DirectorySelector and waits; this handler runs each time the
            // message loop goes idle and, once a visible selector exists, detaches itself so it
            // acts only once, types the folder and clicks OK.
            EventHandler user = null;
            user = (sender, e) =>
            {
                Form selector = System.Windows.Forms.Application.OpenForms.OfType<DirectorySelector>().FirstOrDefault(f => f.Visible);
                if (selector == null)
                    return;
                System.Windows.Forms.Application.Idle -= user;
                selector.Controls.Find("txtPath", true)[0].Text = folder;
                ((Button)selector.Controls.Find("btnOK", true)[0]).PerformClick();
            };
            System.Windows.Forms.Application.Idle += user;
            BatchTool.RunToolBatch(true, title);

            Assert.Equal("BLOCK *Model_Space\nLINE 0 0 0 1 1 0\n" + Inserted, Text(Path.Combine(folder, "a.dwg")));
            Assert.Equal("BLOCK *Model_Space\n" + Inserted, Text(Path.Combine(folder, "b.dwg")));
            // The unreadable file and the drawing without a model space must stay unchanged.
            Assert.Equal("no drawing\n", Text(bad));
            Assert.Equal("BLOCK frame\nLINE 0 0 0 1 1 0\n", Text(noModelSpace));
            string[] log = File.ReadAllLines(Directory.GetFiles(logDir, "AcInsertBlockBatch_LOG_*").Except(logs).Single());
            // One log line per drawing in the folder: the path, a tab, then either a result or an
            // error code, 001 for the unreadable file and W01 for the one without a model space.
            Assert.Equal(4, log.Length);
            Assert.Matches(@"^\S*bad\.dwg\t\*ERROR\*\[001\]: [^\t]*$", log.Single(l => l.Contains("bad.dwg")));
            Assert.Matches(@"^\S*frame\.dwg\t\*ERROR\*\[W01\]: [^\t]*$", log.Single(l => l.Contains("frame.dwg")));
            Assert.Equal(2, log.Count(l => !l.Contains("ERROR")));
        }

        [Fact]
        public void RunTool_InsertsTheDrawingIntoTheActiveDrawing()
        {
            string active = Drawing("active.dwg", "BLOCK *Model_Space");
            Application.DocumentManager.Open(active, false, "");
            Tool.RunTool(Drawing("title.dwg", Title));

            // Saving the active drawing writes its records out so they can be compared as text.
            Application.DocumentManager.MdiActiveDocument.Database.SaveAs(active, DwgVersion.Current);
            Assert.Equal("BLOCK *Model_Space\n" + Inserted, Text(active));
        }

        [Fact]
        public void RunTool_InsertsNothing_WhenTheDrawingCannotBeImported()
        {
            Database db = new Database(true, true);
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                ObjectId id;
                // A file that is not a drawing makes the import report false and leave the id
                // null.
                Assert.False(db.dtImportBlockDWG(tr, Drawing("bad.dwg", "no drawing"), out id));
                Assert.True(id.IsNull);
            }
            // With a missing file the database must stay as Database(true, true) made it, so the
            // saved text holds only the empty model space.
            Tool.RunTool(db, Path.Combine(_dir, "missing.dwg"));

            string saved = Path.Combine(_dir, "saved.dwg");
            db.SaveAs(saved, DwgVersion.Current);
            Assert.Equal("BLOCK *Model_Space\n", Text(saved));
        }
    }
}
