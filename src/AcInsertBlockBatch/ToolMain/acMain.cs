using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace acMain
{
    /// <summary>
    /// Base of the tool classes: holds the active document, its database and editor.
    /// </summary>
    public class acMain
    {
        internal static Document _doc;
        internal static Database _db;
        internal static Editor _ed;

        internal static void _myInit()
        {
            _doc = Application.DocumentManager.MdiActiveDocument;
            _db = _doc.Database;
            _ed = _doc.Editor;
        }
    }
}
