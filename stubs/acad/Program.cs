// Stand-in for the AutoCAD host program, not AutoCAD itself: `acad.exe <plug-in dll> <drawing>` opens the
// drawing as the active document, loads the plug-in, calls Initialize of its ExtensionApplication, then reads
// standard input a line at a time: a command's global name runs that CommandMethod, `(name "text" 12 T nil)`
// calls that LispFunction and prints what it returns, QSAVE saves the active drawing; end of input ends it.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;
using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace Autodesk.AutoCAD.Host
{
    internal static class Program
    {
        [STAThread]
        private static void Main(string[] args)
        {
            Application.DocumentManager.Open(Path.GetFullPath(args[1]), false, "");
            Assembly plugin = Assembly.LoadFrom(args[0]);
            foreach (ExtensionApplicationAttribute app in plugin.GetCustomAttributes<ExtensionApplicationAttribute>())
                ((IExtensionApplication)Activator.CreateInstance(app.Type)).Initialize();
            MethodInfo[] methods = plugin.GetCustomAttributes<CommandClassAttribute>().SelectMany(c => c.Type.GetMethods()).ToArray();

            string line;
            Console.Write("\nCommand: ");
            while ((line = Console.ReadLine()) != null)
            {
                try
                {
                    Run(methods, line.Trim());
                }
                catch (System.Exception ex)
                {
                    Console.WriteLine("; error: " + (ex.InnerException ?? ex).Message);
                }
                Console.Write("\nCommand: ");
            }
        }

        private static void Run(MethodInfo[] methods, string line)
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            if (line.StartsWith("("))
            {
                string[] tokens = Regex.Matches(line, "\"[^\"]*\"|[^\\s()]+").Cast<Match>().Select(m => m.Value).ToArray();
                MethodInfo function = methods.FirstOrDefault(m => m.GetCustomAttributes<LispFunctionAttribute>().Any(a => Is(a.GlobalName, tokens[0])));
                if (function == null)
                    throw new MissingMethodException("no function definition: " + tokens[0]);
                object result = Invoke(function, new ResultBuffer(tokens.Skip(1).Select(Atom).ToArray()));
                Console.WriteLine(result is string ? "\"" + result + "\"" : result ?? "nil");
            }
            else if (Is(line, "QSAVE"))
                doc.Database.SaveAs(doc.Name, DwgVersion.Current);
            else if (line != "")
            {
                MethodInfo command = methods.FirstOrDefault(m => m.GetCustomAttributes<CommandMethodAttribute>().Any(a => Is(a.GlobalName, line)));
                if (command == null)
                    throw new MissingMethodException("Unknown command \"" + line + "\"");
                doc.CommandInProgress = command.GetCustomAttribute<CommandMethodAttribute>().GlobalName;
                try
                {
                    Invoke(command);
                }
                finally
                {
                    doc.CommandInProgress = "";
                }
            }
        }

        private static bool Is(string name, string typed) { return string.Equals(name, typed, StringComparison.OrdinalIgnoreCase); }

        private static object Invoke(MethodInfo method, params object[] args)
        {
            // Each call creates a new instance of the declaring class for an instance method,
            // whereas AutoCAD keeps one instance of a command class per document.
            return method.Invoke(method.IsStatic ? null : Activator.CreateInstance(method.DeclaringType), args);
        }

        private static TypedValue Atom(string token)
        {
            if (token.StartsWith("\""))
                return new TypedValue((int)LispDataType.Text, token.Trim('"'));
            if (Is(token, "T"))
                return new TypedValue((int)LispDataType.T_atom, true);
            if (Is(token, "nil"))
                return new TypedValue((int)LispDataType.Nil, null);
            // Any token that is not a quoted string, T or nil must parse as a short, so a real
            // such as 1.5 throws here, while AutoCAD passes it on as a real.
            return new TypedValue((int)LispDataType.Int16, short.Parse(token));
        }
    }
}
