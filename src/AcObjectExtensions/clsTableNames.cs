using System;
using Autodesk.AutoCAD.DatabaseServices;

namespace AcObjectExtensions
{
    /// <summary>
    /// Symbol-table names as upper-case strings.
    /// </summary>
    public struct AcTableNames
    {
        /// <summary>
        /// Layer 
        /// </summary>
        public const string Layer = "LAYER";
        /// <summary>
        /// Block 
        /// </summary>
        public const string Block = "BLOCK";
        /// <summary>
        /// Text  
        /// </summary>
        public const string Style = "STYLE";
        /// <summary>
        /// Linientypen 
        /// </summary>
        public const string LTyp = "LTYP";
        /// <summary>
        /// Appid 
        /// </summary>
        public const string Appid = "APPID";
        /// <summary>
        /// Bemaßung 
        /// </summary>
        public const string DimStyle = "DIMSTYLE";
        /// <summary>
        /// Viewport 
        /// </summary>
        public const string ViewPort = "VIEWPORT";
        public const string View = "VIEW";
        public const string Ucs = "UCS";
    }

    /// <summary> 
    /// The following lisp types are supported by the Xrecord object: 
    /// </summary> 

    public enum LispDataTypeXRecord : short
    {
        /// <summary>Atom</summary>
        T_atom = 5021,  //LispDataType.T_atom
        /// <summary>NIL</summary>
        Nil = 5019,  //LispDataType.Nil
        /// <summary>Begin of list</summary>
        ListBegin = 5016,  //LispDataType.ListBegin
        /// <summary>End of list</summary>
        ListEnd = 5017,  //LispDataType.ListEnd
        /// <summary>Dotted pair</summary>
        DottedPair = 5018,  //LispDataType.DottedPair
        /// <summary>Int16</summary>
        Int16 = 5003,  //LispDataType.Int16
        /// <summary>Text string</summary>
        Text = 1000,
        /// <summary>Real number</summary>
        Double = 1040,
        /// <summary>Long Integer</summary>
        Int32 = 1070,
        /// <summary>Object id</summary>
        ObjetcId = 1005,
        /// <summary>2D-Coordinate</summary>
        Point2D = 1010,
        /// <summary>3D-Coordinate</summary>
        Point3D = 1011,
        /// <summary>Name of symbol table entry.</summary>
        LayerName = 1003,
        /// <summary>Data asociat with sentinel.</summary>
        String = 1
    }
}
