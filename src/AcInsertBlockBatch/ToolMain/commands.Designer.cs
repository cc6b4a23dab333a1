namespace AcInsertBlockBatch.ToolMain {
    using System.ComponentModel;
    using System.Globalization;
    using System.Resources;


    /// <summary>
    /// Stark typisierte Ressourcenklasse für die Befehlsnamen und Beschreibungen.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class commands {
        
        private static ResourceManager resourceMan;
        
        private static CultureInfo resourceCulture;
        
        internal commands() {
        }
        
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    ResourceManager temp = new ResourceManager("AcInsertBlockBatch.ToolMain.commands", typeof(commands).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string cmdAcInsertBlockBatch {
            get {
                return ResourceManager.GetString("cmdAcInsertBlockBatch", resourceCulture);
            }
        }
        
        public static string cmdAcInsertBlockBatch_Description {
            get {
                return ResourceManager.GetString("cmdAcInsertBlockBatch_Description", resourceCulture);
            }
        }
        
        public static string cmdAcInsertBlockBatchBatch {
            get {
                return ResourceManager.GetString("cmdAcInsertBlockBatchBatch", resourceCulture);
            }
        }
        
        public static string cmdAcInsertBlockBatchBatch_Description {
            get {
                return ResourceManager.GetString("cmdAcInsertBlockBatchBatch_Description", resourceCulture);
            }
        }
        
        public static string cmdAcInsertBlockBatchStandardConfig {
            get {
                return ResourceManager.GetString("cmdAcInsertBlockBatchStandardConfig", resourceCulture);
            }
        }
        
        public static string cmdAcInsertBlockBatchStandardConfig_Description {
            get {
                return ResourceManager.GetString("cmdAcInsertBlockBatchStandardConfig_Description", resourceCulture);
            }
        }
        
        public static string cmdAcInsertBlockBatchUnregister {
            get {
                return ResourceManager.GetString("cmdAcInsertBlockBatchUnregister", resourceCulture);
            }
        }
        
        public static string cmdAcInsertBlockBatchUnregister_Description {
            get {
                return ResourceManager.GetString("cmdAcInsertBlockBatchUnregister_Description", resourceCulture);
            }
        }
    }
}
