/*
 * Inserts the drawing at a given path as a block reference at the origin of model space. The
 * database is either the one in ToolMain.mInitialize._db, read after acMain.acMain._myInit runs,
 * or one passed in, as BatchTool does for each file it reads.
 */
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using AcInsertBlockBatch.Properties;
using AcInsertBlockBatch.PrisaLor;
using AcObjectExtensions;

namespace AcInsertBlockBatch
{
    internal class Tool : acMain.acMain
    {
        internal static Settings _Settings;

        public static void RunTool(string _ToInsertDwg)
        {
            acMain.acMain._myInit();
            RunTool(ToolMain.mInitialize._db, _ToInsertDwg);
        }

        public static void RunTool(Database _db, string _ToInsertDwg)
        {
            using (Transaction myT = _db.TransactionManager.StartTransaction())
            {
                ObjectId _BlockDefId = ObjectId.Null;

                // When dtImportBlockDWG returns false, no reference is created, but the
                // transaction is still committed.
                if (_db.dtImportBlockDWG(myT, _ToInsertDwg, out _BlockDefId))
                {
                    using (BlockTableRecord _btr = _db.dtGetModelSpace(myT))
                    {
                        using (BlockReference _br = new BlockReference(Point3d.Origin, _BlockDefId))
                        {
                            _btr.dtAppendEntity(myT, _br);
                            _br.dtAddBlockAttributes(myT);
                        }
                    }
                }

                myT.Commit();
            }
        }
    }
}
