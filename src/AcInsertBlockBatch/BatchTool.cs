using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

using Autodesk.AutoCAD.DatabaseServices;

using AcInsertBlockBatch.Properties;
using AcObjectExtensions;
using frmsExtensions;
using System.Windows.Forms;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Runtime;
using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;


namespace AcInsertBlockBatch
{
    /// <summary>
    /// Batch front end: each command lets the user pick a folder of drawings, processes every file
    /// in it and writes one log line per drawing.
    /// </summary>
    internal class BatchTool : StatusDialogByLisp
    {
        internal static Settings _Settings;

        internal static string _LogEntry = "";

        //Diese Methode erzeuigt über die Klasse DirectorySelector aus den Formsextensions einen Ordnerdialog, in dem 
        //die zu bearbeitenden Zeichnungsdateien angezeigt werden. Beim Start der Methode wird noch nichts eingelesen
        //Die Methode selbst bekommt einen Parameter vom Typ Booleean. WenN true, dann wird jede Zeichnung nach der 
        //Bearbeitung gespeichert.
        public static void RunToolBatch(bool _SAVEDRAWING, string _ToInsertDrawing)
        {
            
            // Cached in a static field so it is still set after this call returns; it is not read
            // again in this file.
            _Settings = Settings.Default;

            DirectorySelector _DirSelector = new DirectorySelector();

            if (_DirSelector.ShowDialog() == DialogResult.OK)
            {
                string dllPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                // The log goes beside the add-in assembly; dots and colons are removed from the
                // current date and time so the file name is legal.
                string LOG_PATH = dllPath + "\\AcInsertBlockBatch_LOG_" + DateTime.Now.ToLongDateString().Replace(".", "") +
                                                        "_" + DateTime.Now.ToLongTimeString().Replace(":", "") + ".txt";

                // The writer is closed only at the end of the dialog branch, so an exception that
                // leaves the loop keeps the log file open.
                StreamWriter sw = new StreamWriter(LOG_PATH);
                
                List<string> _lstDwgFiles = _DirSelector.DwgFiles;
                // Every drawing is listed in the status dialog before any work starts, so each
                // SD_PerformStep call below moves one row forward.
                SD_Initialize(_ToolName, "Was wird gemacht", "Zeichnungen");

                foreach (string dwgFile in _lstDwgFiles)
                {
                    SD_AddItem(dwgFile);
                }

                foreach (string dwgFile in _lstDwgFiles)
                {

                    // The log line starts with the file path; each error code found for this
                    // drawing is appended to it, separated by tabs.
                    _LogEntry = dwgFile;

                    // The database is created without a default drawing and without a document, so
                    // it is only loaded by ReadDwgFile below.
                    Database _selectedDB = new Database(false, false);
                    bool _Error = false;

                    // The outer catch (001) covers a failure to read the drawing; the inner catch
                    // (002) covers a failure of the insert work.
                    try
                    {
                        // Hier wird die Einstellung Zeichnungen speichern geprüft.
                        _selectedDB.ReadDwgFile(dwgFile, _SAVEDRAWING ? FileShare.ReadWrite : FileShare.Read, true, "");

                        try
                        {
                            // BatchWork returns true when Tool.RunTool failed; it has already
                            // added W01 to the log line.
                            _Error = BatchWork(_selectedDB, dwgFile, _ToInsertDrawing);
                        }
                        catch (System.Exception ex)
                        {
                            _LogEntry += "\t*ERROR*[002]: " + ex.Message;
                            _Error = true;
                        }

                    }
                    catch (System.Exception ex)
                    {
                        _LogEntry += "\t*ERROR*[001]: " + ex.Message;
                        _Error = true;
                    }
                    finally
                    {

                        //Hier wird gespeichert, wenn die Einstellung an true ist
                        if (_SAVEDRAWING && !_Error)
                        {
                            try
                            {
                                // The save runs in finally, but only when reading and inserting
                                // succeeded; the file is written back over the source path.
                                _selectedDB.SaveAs(dwgFile, DwgVersion.Current);
                            }
                            catch (System.Exception ex)
                            {
                                _LogEntry += "\t*ERROR*[003]: " + ex.Message;
                                _Error = true;
                            }
                        }

                        // The input must be closed before Dispose so the source file is released
                        // for the next run.
                        _selectedDB.CloseInput(true);
                        _selectedDB.Dispose();
                        // Exactly one line is written per drawing, whether it succeeded or failed.
                        sw.WriteLine(_LogEntry);
                    }

                    SD_PerformStep(_Error);
                }

                SD_Close(true);

                sw.Close();
                sw.Dispose();

            }
        }

        /// <summary>
        /// Returns true on error and adds W01 to the current log line instead of throwing.
        /// </summary>
        private static bool BatchWork(Database _selectedDB, string _dwgFullPath, string _ToInsertDwg)
        {
            bool _Error = false;

            try
            {
                Tool.RunTool(_selectedDB, _ToInsertDwg);
            }
            catch (System.Exception ex)
            {
                _LogEntry += "\t*ERROR*[W01]: " + ex.Message;
                _Error = true;
            }

            return _Error;
        }

        //Diese Methode erzeuigt über die Klasse DirectorySelector aus den Formsextensions einen Ordnerdialog, in dem 
        //die zu bearbeitenden Zeichnungsdateien angezeigt werden. Beim Start der Methode wird noch nichts eingelesen
        //Die Methode selbst bekommt einen Parameter vom Typ Booleean. WenN true, dann wird vor dem Schließen auch ein QSave ausgeführt, 
        //hier wird also auch gespeichert. Ansosnten ist nur ein Close
        public static void RunToolBatchReallyOpenDocument(bool _SAVEDRAWING = false)
        {

            // The name of the command that launched this run, later compared against each open
            // document to skip the calling one.
            string _initCmd = Application.DocumentManager.MdiActiveDocument.CommandInProgress;

            DirectorySelector _DirSelector = new DirectorySelector("Zeichnungsverzeichnis wählen", "Zeichnungen die bearbeitet werden sollen:");

            if (_DirSelector.ShowDialog() == DialogResult.OK)
            {
                string dllPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                // Unlike RunToolBatch, this log goes into the chosen drawing folder; a backslash
                // is added only when the path does not already end with one.
                string LOG_PATH = _DirSelector.SelectedPath + (_DirSelector.SelectedPath.EndsWith("\\") ? "" : "\\") + "AcInsertBlockBatch_LOG_" +
                                DateTime.Now.ToLongDateString().Replace(".", "") + "_" + DateTime.Now.ToLongTimeString().Replace(":", "") + ".txt";

                StreamWriter sw = new StreamWriter(LOG_PATH);

                List<string> _lstDwgFiles = _DirSelector.DwgFiles;
                SD_Initialize(_ToolName, "Was wird gemacht", "Zeichnungen");

                foreach(string dwgFile in _lstDwgFiles)
                {
                    SD_AddItem(dwgFile);
                }

                // Subscribed only while the loop runs and removed before the dialog closes, so the
                // handler only sees documents opened by this batch.
                Application.DocumentManager.DocumentCreated += DocumentManager_DocumentCreated;

                foreach (string dwgFile in _lstDwgFiles)
                {
                    bool _Error = false;

                    try
                    {
                        _LogEntry = dwgFile;
                        //öffnen der Zeichnung
                        Document _openedDoc = Application.DocumentManager.Open(dwgFile, false, "");

                        // All open documents are visited, but only the one just opened is closed
                        // again, and only when it is not running the launching command.
                        foreach (Document doc in Application.DocumentManager)
                        {
                            // The comparison is case-sensitive against _initCmd, which itself is
                            // not upper-cased.
                            if (doc == _openedDoc && doc.CommandInProgress.ToUpper() != _initCmd)
                            {
                                // Keeps the DBMOD state from before the command, so only the QSAVE
                                // decides whether the drawing counts as saved.
                                doc.PushDbmod();
                            
                                if (_SAVEDRAWING)
                                {
                                    
                                    // The commands are queued on the document and run after this
                                    // method hands control back, not at once.
                                    doc.SendStringToExecute("(Command \"_.QSAVE\" \"_.CLOSE\") ", false, true, true);
                                }
                                else
                                {
                                    doc.SendStringToExecute("(Command \"_.CLOSE\") ", false, true, true);
                                }
                            }
                        }

                    }
                    catch (System.Exception ex)
                    {
                        // Any exception marks the row as failed and is added to the log line.
                        _LogEntry += "\t*ERROR*[001]: " + ex.Message;
                        _Error = true;
                    }

                    sw.WriteLine(_LogEntry);

                    SD_PerformStep(_Error);
                    
                }

                Application.DocumentManager.DocumentCreated -= DocumentManager_DocumentCreated;

                SD_Close(true);

                sw.Close();
                sw.Dispose();

            }
        }

        private static void DocumentManager_DocumentCreated(object sender, Autodesk.AutoCAD.ApplicationServices.DocumentCollectionEventArgs e)
        {
            e.Document.TryGetDatabase();
        }
    }
}
