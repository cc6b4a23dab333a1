/*
 * Picks the resource culture for Res and CommonRes from the language of the running AutoCAD
 * product. German is used when the culture name for the product LCID starts with DE; otherwise US
 * English is used.
 */
using System;

using System.Globalization;
using System.Resources;

using Autodesk.AutoCAD.ApplicationServices;
using Autodesk;
using Autodesk.AutoCAD.DatabaseServices;

using AcInsertBlockBatch.Resources;
using AcInsertBlockBatch.Lizenz;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.ApplicationServices.Core;

namespace AcInsertBlockBatch.ToolMain
{
    class LanguageHandling
    {
        internal static void SetCurrentLanguageRessources()
        {
            CultureInfo _culture = new CultureInfo(Autodesk.AutoCAD.Runtime.SystemObjects.DynamicLinker.ProductLcid);
            
            // For example, an LCID for de-AT gives DE-AT after uppercasing, so German is chosen;
            // fr-FR falls through to en-US.
            if(_culture.Name.ToUpper().StartsWith("DE"))
            {
                Res.Culture = CultureInfo.CreateSpecificCulture("de-DE");
                CommonRes.Culture = CultureInfo.CreateSpecificCulture("de-DE");
            }
            else
            {
                Res.Culture = CultureInfo.CreateSpecificCulture("en-US");
                CommonRes.Culture = CultureInfo.CreateSpecificCulture("en-US");
            }
        }

    }
}
