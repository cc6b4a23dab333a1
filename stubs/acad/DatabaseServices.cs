// Stand-in for AutoCAD's drawing database (Autodesk.AutoCAD.DatabaseServices), not AutoCAD itself: it holds
// only what the plug-in calls. A drawing is kept in a plain text form, one object a line, under the path it
// is given: "BLOCK <name>" starts a block definition (*Model_Space is model space), "INSERT <x> <y> <z>
// <name>" is a block reference, "ATTDEF <tag> <text>" an attribute definition, "ATTRIB <tag> <text>" an
// attribute of the INSERT above it; any other line is an entity kept as it stands.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public enum OpenMode { ForRead, ForWrite }

    public enum DwgVersion { Current }

    public struct ObjectId
    {
        /// <summary>
        /// In this stub the id holds the object itself; in AutoCAD an ObjectId is a handle into the
        /// database, and a transaction opens the object from it.
        /// </summary>
        internal readonly DBObject Object;

        internal ObjectId(DBObject obj) { Object = obj; }

        public static readonly ObjectId Null = new ObjectId();

        public bool IsNull { get { return Object == null; } }
    }

    public abstract class DBObject : IDisposable
    {
        public ObjectId ObjectId { get { return new ObjectId(this); } }

        internal abstract IEnumerable<string> Lines();

        public void Dispose() { }
    }

    public class Entity : DBObject
    {
        internal string Text;

        internal override IEnumerable<string> Lines() { return new[] { Text }; }
    }

    public class AttributeDefinition : Entity
    {
        public string Tag { get; set; }
        public string TextString { get; set; }

        internal override IEnumerable<string> Lines() { return new[] { "ATTDEF " + Tag + " " + TextString }; }
    }

    public class AttributeReference : Entity
    {
        public string Tag { get; set; }
        public string TextString { get; set; }

        internal override IEnumerable<string> Lines() { return new[] { "ATTRIB " + Tag + " " + TextString }; }
    }

    public class AttributeCollection
    {
        internal readonly List<AttributeReference> Items = new List<AttributeReference>();

        public ObjectId AppendAttribute(AttributeReference attribute)
        {
            Items.Add(attribute);
            return attribute.ObjectId;
        }
    }

    public class BlockReference : Entity
    {
        public BlockReference(Point3d position, ObjectId blockTableRecord)
        {
            Position = position;
            BlockTableRecord = blockTableRecord;
            AttributeCollection = new AttributeCollection();
        }

        public Point3d Position { get; set; }
        public ObjectId BlockTableRecord { get; set; }
        public AttributeCollection AttributeCollection { get; private set; }

        internal override IEnumerable<string> Lines()
        {
            string name = ((BlockTableRecord)BlockTableRecord.Object).Name;
            return new[] { string.Format(CultureInfo.InvariantCulture, "INSERT {0} {1} {2} {3}", Position.X, Position.Y, Position.Z, name) }
                .Concat(AttributeCollection.Items.SelectMany(a => a.Lines()));
        }
    }

    public class BlockTableRecord : DBObject, IEnumerable<ObjectId>
    {
        public static readonly string ModelSpace = "*Model_Space";

        internal readonly List<Entity> Entities = new List<Entity>();

        public string Name { get; set; }

        public ObjectId AppendEntity(Entity entity)
        {
            Entities.Add(entity);
            return entity.ObjectId;
        }

        public IEnumerator<ObjectId> GetEnumerator() { return Entities.Select(e => e.ObjectId).GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

        internal override IEnumerable<string> Lines() { return new[] { "BLOCK " + Name }.Concat(Entities.SelectMany(e => e.Lines())); }
    }

    public class BlockTable : DBObject
    {
        internal readonly List<BlockTableRecord> Records = new List<BlockTableRecord>();

        /// <summary>
        /// An unknown name throws KeyNotFoundException in this stub, whereas AutoCAD throws its own
        /// runtime exception with eKeyNotFound.
        /// </summary>
        public ObjectId this[string key]
        {
            get
            {
                BlockTableRecord record = Find(key);
                if (record == null)
                    throw new KeyNotFoundException("eKeyNotFound: " + key);
                return record.ObjectId;
            }
        }

        internal BlockTableRecord Find(string name)
        {
            return Records.FirstOrDefault(r => string.Equals(r.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        internal override IEnumerable<string> Lines() { return Records.SelectMany(r => r.Lines()); }
    }

    public class TransactionManager
    {
        public Transaction StartTransaction() { return new Transaction(); }
    }

    /// <summary>Hands out the database's objects, which are changed in place; nothing is rolled back.</summary>
    public class Transaction : IDisposable
    {
        /// <summary>
        /// The mode is ignored in this stub, so an object opened for read can still be changed;
        /// AutoCAD throws eNotOpenForWrite in that case.
        /// </summary>
        public DBObject GetObject(ObjectId id, OpenMode mode)
        {
            if (id.IsNull)
                throw new ArgumentNullException("id", "eNullObjectId");
            return id.Object;
        }

        public void AddNewlyCreatedDBObject(DBObject obj, bool add) { }

        public void Commit() { }

        public void Dispose() { }
    }

    public class Database : IDisposable
    {
        private readonly BlockTable _blockTable = new BlockTable();
        private bool _holdsDrawing;

        /// <summary>
        /// noDocument is not read by this stub.
        /// </summary>
        public Database(bool buildDefaultDrawing, bool noDocument)
        {
            TransactionManager = new TransactionManager();
            if (buildDefaultDrawing)
                Load(new[] { "BLOCK " + BlockTableRecord.ModelSpace });
        }

        public TransactionManager TransactionManager { get; private set; }

        public ObjectId BlockTableId { get { return _blockTable.ObjectId; } }

        public void ReadDwgFile(string fileName, FileShare fileSharing, bool allowCPConversion, string password)
        {
            string[] lines = File.ReadAllLines(fileName);
            if (lines.Length == 0 || !lines[0].StartsWith("BLOCK "))
                throw new InvalidDataException("eNotADrawing: " + fileName);
            Load(lines);
        }

        public void SaveAs(string fileName, DwgVersion version)
        {
            if (!_holdsDrawing)
                throw new InvalidOperationException("eNoDatabase: no drawing to save");
            File.WriteAllLines(fileName, _blockTable.Lines());
        }

        /// <summary>Copies the source's model space (and its other blocks) into the block definition blockName.</summary>
        public ObjectId Insert(string blockName, Database dataBase, bool preserveSourceDatabase)
        {
            string modelSpace = "BLOCK " + BlockTableRecord.ModelSpace;
            Load(dataBase._blockTable.Lines().Select(l => l == modelSpace ? "BLOCK " + blockName : l));
            return _blockTable[blockName];
        }

        /// <summary>
        /// Empty in this stub because ReadDwgFile has already read the whole file; in AutoCAD,
        /// CloseInput reads in what is left and releases the file.
        /// </summary>
        public void CloseInput(bool closeFile) { }

        /// <summary>
        /// Does nothing in this stub; in AutoCAD, disposing frees the database.
        /// </summary>
        public void Dispose() { }

        // Each BLOCK line (re)defines that block; an INSERT may name a block defined further down.
        private void Load(IEnumerable<string> text)
        {
            List<string> lines = text.ToList();
            foreach (string name in lines.Where(l => l.StartsWith("BLOCK ")).Select(l => l.Substring(6)))
            {
                BlockTableRecord record = _blockTable.Find(name);
                if (record == null)
                    _blockTable.Records.Add(new BlockTableRecord { Name = name });
                else
                    record.Entities.Clear();
            }

            BlockTableRecord block = null;
            BlockReference insert = null;
            foreach (string line in lines)
            {
                string[] f = line.Split(new[] { ' ' }, line.StartsWith("INSERT ") ? 5 : 3);
                if (f[0] == "BLOCK")
                    block = (BlockTableRecord)_blockTable[line.Substring(6)].Object;
                else if (f[0] == "INSERT" && f.Length == 5)
                    block.AppendEntity(insert = new BlockReference(new Point3d(Num(f[1]), Num(f[2]), Num(f[3])), _blockTable[f[4]]));
                else if (f[0] == "ATTDEF" && f.Length > 1)
                    block.AppendEntity(new AttributeDefinition { Tag = f[1], TextString = f.Length > 2 ? f[2] : "" });
                else if (f[0] == "ATTRIB" && f.Length > 1 && insert != null)
                    insert.AttributeCollection.AppendAttribute(new AttributeReference { Tag = f[1], TextString = f.Length > 2 ? f[2] : "" });
                else
                    block.AppendEntity(new Entity { Text = line });
            }
            _holdsDrawing = true;
        }

        private static double Num(string s) { return double.Parse(s, CultureInfo.InvariantCulture); }
    }

    public class HostApplicationServices
    {
        public static HostApplicationServices Current { get; } = new HostApplicationServices();

        /// <summary>
        /// A fixed key in this stub; in AutoCAD the key depends on the running release and
        /// language.
        /// </summary>
        public string UserRegistryProductRootKey { get { return @"Software\Autodesk\AutoCAD\R19.0\ACAD-B001:409"; } }
    }

    public struct TypedValue
    {
        public TypedValue(int typeCode, object value)
        {
            TypeCode = (short)typeCode;
            Value = value;
        }

        public short TypeCode { get; }
        public object Value { get; }
    }

    public class ResultBuffer
    {
        private readonly TypedValue[] _values;

        public ResultBuffer(params TypedValue[] values) { _values = values; }

        public TypedValue[] AsArray() { return _values; }
    }
}
