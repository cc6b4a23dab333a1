/*
 * Registers the AutoCAD commands of this add-in and one Lisp function. The insert, batch and
 * standard-config commands share one gate. While mInitialize._LizenzInProgress is set they show an
 * alert and stop; otherwise they run only when mInitialize._IsLizensiert is true, and else they
 * call License.showLicenseError. The insert command asks for a drawing file and passes its path to
 * the one-argument Tool.RunTool. The batch command passes it to BatchTool.RunToolBatch with saving
 * switched on, which runs Tool.RunTool on every drawing picked in a folder. The Lisp function
 * sorts its arguments by count and type and returns a string.
 */
using System;

using System.Reflection;
using System.Windows.Forms;

using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;

using AcInsertBlockBatch.Properties;
using AcInsertBlockBatch.Resources;
using frmsExtensions;
using AcInsertBlockBatch.PrisaLor;
using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace AcInsertBlockBatch.ToolMain
{
    public class Commands
    {
        /// <summary>
        /// The first argument is the command group, the second is the global name with its leading
        /// underscore, and the third matches a key of the commands resource class. Modal lets the
        /// command start only when no other command is active.
        /// </summary>
        [CommandMethod("AcInsertBlockBatch", "_Unregister-AcInsertBlockBatch", "cmdAcInsertBlockBatchUnregister",
                        CommandFlags.Modal)]
        public void UNREGISTER()
        {
            // Unlike the insert, batch and config commands, this one runs without the license
            // gate.
            RegistryUpdate.UnregisterForDemandLoading();
        }

        /// <summary>
        /// Registered with only a name, so no group or flags are given here, and it also skips the
        /// license gate.
        /// </summary>
        [CommandMethod("LizenzInfo-AcInsertBlockBatch")]
        public void LizenzInfo()
        {
            License.showLicenseInfo("AcInsertBlockBatch");
        }

        [CommandMethod("AcInsertBlockBatch", "_AcInsertBlockBatch", "cmdAcInsertBlockBatch",
                        CommandFlags.Modal)]
        public void cmdInsertCommand()
        {
            // The in-progress check comes before the license check, so a pending license state
            // stops the command even when _IsLizensiert is already true.
            if (mInitialize._LizenzInProgress)
            {
                Application.ShowAlertDialog("AcInsertBlockBatch\n" + Res.LicenseInProgress);
                return;
            }

            // Only reached when no license process is running.
            if (mInitialize._IsLizensiert)
            {
                System.Reflection.Assembly currentAssembly = System.Reflection.Assembly.GetExecutingAssembly();
                // The dialog gets the executing assembly and the AutoCAD drawing extension; the
                // path it returns names the drawing to be inserted as a block.
                string _ToInsertDrawing = frmsExtensions.StandardDialogs.dtOpenFileDialog(currentAssembly, StandardFileExtensions.AutoCADDrawing);

                // An empty or whitespace-only path skips the insertion without any message.
                if(_ToInsertDrawing.Trim() != "")
                    Tool.RunTool(_ToInsertDrawing);
            }
            else
            {
                License.showLicenseError("AcInsertBlockBatch");
            }
        }

        /// <summary>
        /// Same gate and file dialog as the insert command; only the call at the end differs.
        /// </summary>
        [CommandMethod("AcInsertBlockBatch", "_AcInsertBlockBatch-Batch", "cmdAcInsertBlockBatchBatch",
                        CommandFlags.Modal)]
        public void cmdBatchCommand()
        {
            if (mInitialize._LizenzInProgress)
            {
                Application.ShowAlertDialog("AcInsertBlockBatch\n" + Res.LicenseInProgress);
                return;
            }

            if (mInitialize._IsLizensiert)
            {
                System.Reflection.Assembly currentAssembly = System.Reflection.Assembly.GetExecutingAssembly();
                string _ToInsertDrawing = frmsExtensions.StandardDialogs.dtOpenFileDialog(currentAssembly, StandardFileExtensions.AutoCADDrawing);

                // Passing true makes BatchTool save each drawing back over its own path when
                // reading and inserting succeeded; failures are written to its log file per
                // drawing.
                if(_ToInsertDrawing.Trim() != "")
                    BatchTool.RunToolBatch(true, _ToInsertDrawing);
            }
            else
            {
                License.showLicenseError("AcInsertBlockBatch");
            }
        }

        [CommandMethod("AcInsertBlockBatch", "_AcInsertBlockBatch-CreateStandardConfig", "cmdAcInsertBlockBatchStandardConfig", 
                        CommandFlags.Modal)]
        public void cmdCreateStandardConfig()
        {
            if (mInitialize._LizenzInProgress)
            {
                Application.ShowAlertDialog("AcInsertBlockBatch\n" + Res.LicenseInProgress);
                return;
            }

            if (mInitialize._IsLizensiert)
            {
                // The instance is not stored or used after its constructor runs.
                ConfigTemplate configTemplate = new ConfigTemplate(true);
            }
            else
            {
                License.showLicenseError("AcInsertBlockBatch");
            }
        }

        /// <summary>
        /// Returns _LispOutput, which starts empty and is not changed in any branch, so every call
        /// returns an empty string whatever the arguments are.
        /// </summary>
        [LispFunction("AcInsertBlockBatch-LispFunktion")]
        public static string lspBlockElementsToLayer(ResultBuffer _arg)
        {
            string _LispOutput = "";

            // A null buffer is replaced by an empty one, so targs has length zero, matches no
            // branch and reaches the final return.
            if (_arg == null)
                _arg = new ResultBuffer();

            TypedValue[] targs = _arg.AsArray();
            
            // Each branch is chosen by argument count and by the type code of every argument. No
            // two branches accept the same pattern, so at most one branch matches.
            if (targs.Length == 1 &&
                targs[0].TypeCode == (int)LispDataType.Text)            //AcInsertBlockBatch_TEXT
            {
                string _Text = targs[0].Value.ToString();

                return _LispOutput;
            }

            if (targs.Length == 2 &&
                targs[0].TypeCode == (int)LispDataType.Text &&          //AcInsertBlockBatch_TEXT
                targs[1].TypeCode == (int)LispDataType.Text)            //LAYER
            {
                string _Text = targs[0].Value.ToString();
                string _Layer = targs[1].Value.ToString();

                return _LispOutput;
            }

            // With three arguments the third one decides the branch: T or nil gives a recursion
            // flag, an Int16 gives a depth, and a text gives a replacement name.
            if (targs.Length == 3 &&
            ((
                targs[0].TypeCode == (int)LispDataType.Text &&          //AcInsertBlockBatch_TEXT
                targs[1].TypeCode == (int)LispDataType.Text &&          //LAYER
                targs[2].TypeCode == (int)LispDataType.T_atom
            ) || (
                targs[0].TypeCode == (int)LispDataType.Text &&          //AcInsertBlockBatch_TEXT
                targs[1].TypeCode == (int)LispDataType.Text &&          //LAYER
                targs[2].TypeCode == (int)LispDataType.Nil
            )))
            {
                string _Text = targs[0].Value.ToString();
                string _Layer = targs[1].Value.ToString();
                bool _Recursive = targs[2].TypeCode == (int)LispDataType.T_atom;

                return _LispOutput;
            }

            if (targs.Length == 3 &&
                targs[0].TypeCode == (int)LispDataType.Text &&          //AcInsertBlockBatch_TEXT
                targs[1].TypeCode == (int)LispDataType.Text &&          //AcInsertBlockBatch_TEXT
                targs[2].TypeCode == (int)LispDataType.Int16            //INT
                )
            {
                string _Text = targs[0].Value.ToString();
                string _Layer = targs[1].Value.ToString();
                int _Depth = Convert.ToInt16(targs[2].Value);

                return _LispOutput;
            }

            if (targs.Length == 3 &&
                targs[0].TypeCode == (int)LispDataType.Text &&          //AcInsertBlockBatch_TEXT
                targs[1].TypeCode == (int)LispDataType.Text &&          //LAYER
                targs[2].TypeCode == (int)LispDataType.Text             //BYLAYER u.a.
                )
            {
                string _Text = targs[0].Value.ToString();
                string _Layer = targs[1].Value.ToString();
                // Example: "ByLayer" uppercases to BYLAYER and yields "0", "VonBlock" also yields
                // "0", and any other text such as "Rot" yields an empty string. The German forms
                // VONLAYER and VONBLOCK are treated like BYLAYER and BYBLOCK, and both cases give
                // the same "0".
                string _newLayerName = targs[2].Value.ToString().ToUpper() == "BYLAYER" || targs[2].Value.ToString().ToUpper() == "VONLAYER" ? "0" :
                                       targs[2].Value.ToString().ToUpper() == "BYBLOCK" || targs[2].Value.ToString().ToUpper() == "VONBLOCK" ? "0" : "";

                return _LispOutput;
            }

            // Four arguments ending in two flags: all four combinations of T and nil are listed,
            // so any mix of the two is accepted.
            if (targs.Length == 4 &&
                targs[0].TypeCode == (int)LispDataType.Text &&          //AcInsertBlockBatch_TEXT
                targs[1].TypeCode == (int)LispDataType.Text &&          //LAYER
                (
                  (targs[2].TypeCode == (int)LispDataType.T_atom && targs[3].TypeCode == (int)LispDataType.T_atom) ||
                  (targs[2].TypeCode == (int)LispDataType.T_atom && targs[3].TypeCode == (int)LispDataType.Nil) ||
                  (targs[2].TypeCode == (int)LispDataType.Nil && targs[3].TypeCode == (int)LispDataType.T_atom) ||
                  (targs[2].TypeCode == (int)LispDataType.Nil && targs[3].TypeCode == (int)LispDataType.Nil)
                )
                )
            {
                string _Text = targs[0].Value.ToString();
                string _Layer = targs[1].Value.ToString();

                return _LispOutput;
            }

            // Text, text, a mapped name and then T or nil, giving the replacement name plus a
            // recursion flag.
            if (targs.Length == 4 &&
                targs[0].TypeCode == (int)LispDataType.Text &&          //AcInsertBlockBatch_TEXT
                targs[1].TypeCode == (int)LispDataType.Text &&          //LAYER
                targs[2].TypeCode == (int)LispDataType.Text &&         //BYLAYER u.a.
                (
                  targs[3].TypeCode == (int)LispDataType.T_atom ||
                  targs[3].TypeCode == (int)LispDataType.Nil
                )
                )
            {
                string _Text = targs[0].Value.ToString();
                string _Layer = targs[1].Value.ToString();
                string _newLayerName = targs[2].Value.ToString().ToUpper() == "BYLAYER" || targs[2].Value.ToString().ToUpper() == "VONLAYER" ? "0" :
                                       targs[2].Value.ToString().ToUpper() == "BYBLOCK" || targs[2].Value.ToString().ToUpper() == "VONBLOCK" ? "0" : "";
                bool _Recursive = targs[3].TypeCode == (int)LispDataType.T_atom;

                return _LispOutput;
            }

            // An Int16 depth followed by a trailing T-or-nil recursion flag.
            if (targs.Length == 4 &&
                targs[0].TypeCode == (int)LispDataType.Text &&          //AcInsertBlockBatch_TEXT
                targs[1].TypeCode == (int)LispDataType.Text &&          //LAYER
                targs[2].TypeCode == (int)LispDataType.Int16 &&         //INT
                (
                    targs[3].TypeCode == (int)LispDataType.T_atom ||
                    targs[3].TypeCode == (int)LispDataType.Nil
                  )
                )
            {
                string _Text = targs[0].Value.ToString();
                string _Layer = targs[1].Value.ToString();
                int _Depth = Convert.ToInt16(targs[2].Value);
                bool _Recursive = targs[3].TypeCode == (int)LispDataType.T_atom;

                return _LispOutput;
            }

            // Two mapped texts, each reduced on its own to "0" or an empty string; for example,
            // "BYBLOCK" and "Blue" give "0" and "".
            if (targs.Length == 4 &&
                targs[0].TypeCode == (int)LispDataType.Text &&          //AcInsertBlockBatch_TEXT
                targs[1].TypeCode == (int)LispDataType.Text &&          //LAYER
                targs[2].TypeCode == (int)LispDataType.Text &&         //BYLAYER u.a.
                targs[3].TypeCode == (int)LispDataType.Text            //BYLAYER u.a.
                )
            {
                string _Text = targs[0].Value.ToString();
                string _Layer = targs[1].Value.ToString();
                string _newLayerName = targs[2].Value.ToString().ToUpper() == "BYLAYER" || targs[2].Value.ToString().ToUpper() == "VONLAYER" ? "0" :
                                       targs[2].Value.ToString().ToUpper() == "BYBLOCK" || targs[2].Value.ToString().ToUpper() == "VONBLOCK" ? "0" : "";
                string _newLWname = targs[3].Value.ToString().ToUpper() == "BYLAYER" || targs[3].Value.ToString().ToUpper() == "VONLAYER" ? "0" :
                                       targs[3].Value.ToString().ToUpper() == "BYBLOCK" || targs[3].Value.ToString().ToUpper() == "VONBLOCK" ? "0" : "";

                return _LispOutput;
            }

            // An Int16 depth followed by one mapped text.
            if (targs.Length == 4 &&
                targs[0].TypeCode == (int)LispDataType.Text &&          //AcInsertBlockBatch_TEXT
                targs[1].TypeCode == (int)LispDataType.Text &&          //LAYER
                targs[2].TypeCode == (int)LispDataType.Int16 &&         //INT
                targs[3].TypeCode == (int)LispDataType.Text             //BYLAYER u.a.
                )
            {
                string _Text = targs[0].Value.ToString();
                string _Layer = targs[1].Value.ToString();
                int _Depth = Convert.ToInt16(targs[2].Value);
                string _newLWname = targs[3].Value.ToString().ToUpper() == "BYLAYER" || targs[3].Value.ToString().ToUpper() == "VONLAYER" ? "0" :
                                       targs[3].Value.ToString().ToUpper() == "BYBLOCK" || targs[3].Value.ToString().ToUpper() == "VONBLOCK" ? "0" : "";

                return _LispOutput;
            }

            // The mirror of the text-then-flag branch, with the T-or-nil flag in third place and
            // the mapped text last.
            if (targs.Length == 4 &&
                targs[0].TypeCode == (int)LispDataType.Text &&          //AcInsertBlockBatch_TEXT
                targs[1].TypeCode == (int)LispDataType.Text &&          //LAYER
                (
                  (targs[2].TypeCode == (int)LispDataType.T_atom && targs[3].TypeCode == (int)LispDataType.Text) ||
                  (targs[2].TypeCode == (int)LispDataType.Nil && targs[3].TypeCode == (int)LispDataType.Text)
                )
                )
            {
                string _Text = targs[0].Value.ToString();
                string _Layer = targs[1].Value.ToString();
                bool _Recursive = targs[2].TypeCode == (int)LispDataType.T_atom;
                string _newLWname = targs[3].Value.ToString().ToUpper() == "BYLAYER" || targs[3].Value.ToString().ToUpper() == "VONLAYER" ? "0" :
                                       targs[3].Value.ToString().ToUpper() == "BYBLOCK" || targs[3].Value.ToString().ToUpper() == "VONBLOCK" ? "0" : "";

                return _LispOutput;
            }

            // Any other count or type mix, including more than four arguments, ends here.
            return _LispOutput;
        }


    }
}
