// Stand-in for AutoCAD's runtime and geometry types (Autodesk.AutoCAD.Runtime, .Geometry), not AutoCAD
// itself: only what the plug-in and the host stand-in use.
using System;
using System.Globalization;

namespace Autodesk.AutoCAD.Runtime
{
    /// <summary>
    /// Only Modal is declared here, while AutoCAD's CommandFlags has many more members; Modal is
    /// zero there too.
    /// </summary>
    [Flags]
    public enum CommandFlags { Modal = 0 }

    public enum LispDataType { Int16 = 5003, Text = 5005, Nil = 5019, T_atom = 5021 }

    public interface IExtensionApplication
    {
        void Initialize();
        void Terminate();
    }

    [AttributeUsage(AttributeTargets.Assembly)]
    public sealed class ExtensionApplicationAttribute : Attribute
    {
        public ExtensionApplicationAttribute(Type type) { Type = type; }

        public Type Type { get; }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class CommandClassAttribute : Attribute
    {
        public CommandClassAttribute(Type type) { Type = type; }

        public Type Type { get; }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class CommandMethodAttribute : Attribute
    {
        public CommandMethodAttribute(string globalName) { GlobalName = globalName; }

        /// <summary>
        /// The group name, localized name id and flags are dropped here, whereas AutoCAD's
        /// attribute keeps them as properties.
        /// </summary>
        public CommandMethodAttribute(string groupName, string globalName, string localizedNameId, CommandFlags flags)
        {
            GlobalName = globalName;
        }

        public string GlobalName { get; }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class LispFunctionAttribute : Attribute
    {
        public LispFunctionAttribute(string globalName) { GlobalName = globalName; }

        public string GlobalName { get; }
    }

    public static class SystemObjects
    {
        public static DynamicLinker DynamicLinker { get; } = new DynamicLinker();
    }

    public class DynamicLinker
    {
        /// <summary>The host's language: here the current culture's.</summary>
        public int ProductLcid { get { return CultureInfo.CurrentCulture.LCID; } }
    }
}

namespace Autodesk.AutoCAD.Geometry
{
    public struct Point3d
    {
        public Point3d(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public static Point3d Origin { get { return new Point3d(0, 0, 0); } }

        public double X { get; }
        public double Y { get; }
        public double Z { get; }
    }
}
