// Stand-in for AutoCAD's application and editor (Autodesk.AutoCAD.ApplicationServices, .EditorInput), not
// AutoCAD itself: documents hold a database read from a drawing, and alerts and command line messages go to
// the console.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;

namespace Autodesk.AutoCAD.ApplicationServices.Core
{
    public static class Application
    {
        public static DocumentCollection DocumentManager { get; } = new DocumentCollection();

        public static void ShowAlertDialog(string message) { Console.WriteLine(message); }
    }
}

namespace Autodesk.AutoCAD.ApplicationServices
{
    public delegate void DocumentCollectionEventHandler(object sender, DocumentCollectionEventArgs e);

    public class DocumentCollectionEventArgs : EventArgs
    {
        internal DocumentCollectionEventArgs(Document document) { Document = document; }

        public Document Document { get; }
    }

    public class DocumentCollection : IEnumerable
    {
        private readonly List<Document> _documents = new List<Document>();

        public Document MdiActiveDocument { get; private set; }

        public event DocumentCollectionEventHandler DocumentCreated;

        /// <summary>Reads the drawing into a new document, which becomes the active one.</summary>
        public Document Open(string fileName, bool forReadOnly, string password)
        {
            Database db = new Database(false, false);
            db.ReadDwgFile(fileName, forReadOnly ? FileShare.Read : FileShare.ReadWrite, true, password);
            Document doc = new Document(fileName, db);
            _documents.Add(doc);
            MdiActiveDocument = doc;
            DocumentCreated?.Invoke(this, new DocumentCollectionEventArgs(doc));
            return doc;
        }

        public IEnumerator GetEnumerator() { return _documents.GetEnumerator(); }
    }

    public class Document
    {
        internal Document(string name, Database database)
        {
            Name = name;
            Database = database;
            Editor = new Editor();
            CommandInProgress = "";
        }

        public string Name { get; }
        public Database Database { get; }
        public Editor Editor { get; }
        /// <summary>
        /// This stays "" in this stub because no command ever runs; in AutoCAD it gives the name of
        /// the command running in the document.
        /// </summary>
        public string CommandInProgress { get; internal set; }

        public void PushDbmod() { }

        /// <summary>The stand-in keeps no command queue: the string is dropped.</summary>
        public void SendStringToExecute(string command, bool activate, bool wrapUpInactiveDoc, bool echoCommand) { }
    }
}

namespace Autodesk.AutoCAD.EditorInput
{
    public class Editor
    {
        public void WriteMessage(string message, params object[] parameter)
        {
            Console.Write(parameter.Length == 0 ? message : string.Format(message, parameter));
        }
    }
}
