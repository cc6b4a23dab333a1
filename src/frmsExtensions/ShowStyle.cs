/*
 * Two display modes: Normal as 0 and ListOnly as 1.
 */
using System.Windows.Forms;


namespace frmsExtensions {
    public enum ShowStyle : int {
        Normal = 0,
        ListOnly = 1,
    }

}
