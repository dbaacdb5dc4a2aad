namespace BrilaTor.Resources {
    /// <summary>
    ///   Eine stark typisierte Ressourcenklasse zum Suchen von lokalisierten Zeichenfolgen usw.
    /// </summary>
    // Diese Klasse wurde von der StronglyTypedResourceBuilder automatisch generiert
    // -Klasse über ein Tool wie ResGen oder Visual Studio automatisch generiert.
    // Um einen Member hinzuzufügen oder zu entfernen, bearbeiten Sie die .ResX-Datei und führen Sie dann ResGen
    // mit der /str-Option erneut aus, oder Sie erstellen Ihr VS-Projekt neu.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class CommandStationsResource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal CommandStationsResource() {
        }
        
        /// <summary>
        ///   Gibt die zwischengespeicherte ResourceManager-Instanz zurück, die von dieser Klasse verwendet wird.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("BrilaTor.Resources.CommandStationsResource", typeof(CommandStationsResource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Überschreibt die CurrentUICulture-Eigenschaft des aktuellen Threads für alle
        ///   Ressourcenzuordnungen, die diese stark typisierte Ressourcenklasse verwenden.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static byte[] EsuECoS2 {
            get {
                object obj = ResourceManager.GetObject("EsuECoS2", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] SolderaProgrammerBoard {
            get {
                object obj = ResourceManager.GetObject("SolderaProgrammerBoard", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] DrateViaBox {
            get {
                object obj = ResourceManager.GetObject("DrateViaBox", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] DrateViaMeasureCar {
            get {
                object obj = ResourceManager.GetObject("DrateViaMeasureCar", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] DrateViaProgrammer {
            get {
                object obj = ResourceManager.GetObject("DrateViaProgrammer", resourceCulture);
                return ((byte[])(obj));
            }
        }
    }
}
