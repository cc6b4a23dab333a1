using System.IO;

using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;

namespace AcObjectExtensions
{
    /// <summary>
    /// Extension methods over the AutoCAD database objects.
    /// </summary>
    public static class AcDbExtensions
    {
        /// <summary>
        /// Reads the drawing at _dwgPath into a side database and inserts it as a block definition named
        /// after the file. False, with ObjectId.Null, when the drawing can't be read or inserted.
        /// </summary>
        public static bool dtImportBlockDWG(this Database _db, Transaction _tr, string _dwgPath, out ObjectId _BlockDefId)
        {
            _BlockDefId = ObjectId.Null;
            try
            {
                using (Database _sourceDb = new Database(false, true))
                {
                    _sourceDb.ReadDwgFile(_dwgPath, FileShare.Read, true, "");
                    _BlockDefId = _db.Insert(Path.GetFileNameWithoutExtension(_dwgPath), _sourceDb, true);
                }
                return true;
            }
            catch (System.Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Model space, open for write.
        /// </summary>
        public static BlockTableRecord dtGetModelSpace(this Database _db, Transaction _tr)
        {
            BlockTable _bt = (BlockTable)_tr.GetObject(_db.BlockTableId, OpenMode.ForRead);
            return (BlockTableRecord)_tr.GetObject(_bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite);
        }

        public static ObjectId dtAppendEntity(this BlockTableRecord _btr, Transaction _tr, Entity _ent)
        {
            ObjectId _id = _btr.AppendEntity(_ent);
            _tr.AddNewlyCreatedDBObject(_ent, true);
            return _id;
        }

        /// <summary>
        /// One attribute reference for each attribute definition of the block, with its tag and text.
        /// </summary>
        public static void dtAddBlockAttributes(this BlockReference _br, Transaction _tr)
        {
            BlockTableRecord _btr = (BlockTableRecord)_tr.GetObject(_br.BlockTableRecord, OpenMode.ForRead);
            foreach (ObjectId _id in _btr)
            {
                AttributeDefinition _attDef = _tr.GetObject(_id, OpenMode.ForRead) as AttributeDefinition;
                if (_attDef == null)
                    continue;

                AttributeReference _attRef = new AttributeReference();
                _attRef.Tag = _attDef.Tag;
                _attRef.TextString = _attDef.TextString;
                _br.AttributeCollection.AppendAttribute(_attRef);
                _tr.AddNewlyCreatedDBObject(_attRef, true);
            }
        }

        public static Database TryGetDatabase(this Document _doc)
        {
            return _doc.Database;
        }
    }
}
