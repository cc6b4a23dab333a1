namespace AcInsertBlockBatch.ToolMain
{
    /// <summary>
    /// Version of AutoCAD 
    /// </summary>
    public static class AutoCADversion
    {
        /// <summary>
        /// Version string of AutoCAD, as labelled.
        /// </summary>
        public const string Version = "R19.000";
    }
}
