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
    public class AppMenuIconsResource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal AppMenuIconsResource() {
        }

        /// <summary>
        ///   Gibt die zwischengespeicherte ResourceManager-Instanz zurück, die von dieser Klasse verwendet wird.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("BrilaTor.Resources.AppMenuIconsResource", typeof(AppMenuIconsResource).Assembly);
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
        
        public static byte[] ButtonAdd {
            get {
                object obj = ResourceManager.GetObject("ButtonAdd", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] ButtonDecoderDefault {
            get {
                object obj = ResourceManager.GetObject("ButtonDecoderDefault", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] ButtonDecoderSoldera {
            get {
                object obj = ResourceManager.GetObject("ButtonDecoderSoldera", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] ButtonDecoderSolderaSound {
            get {
                object obj = ResourceManager.GetObject("ButtonDecoderSolderaSound", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] ButtonOpen {
            get {
                object obj = ResourceManager.GetObject("ButtonOpen", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] EffectsBlinkGeneratorCourseBackground {
            get {
                object obj = ResourceManager.GetObject("EffectsBlinkGeneratorCourseBackground", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] EffectsBlinkGeneratorCourseLight {
            get {
                object obj = ResourceManager.GetObject("EffectsBlinkGeneratorCourseLight", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] IconCardiogram {
            get {
                object obj = ResourceManager.GetObject("IconCardiogram", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] IconControls {
            get {
                object obj = ResourceManager.GetObject("IconControls", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] IconEngine {
            get {
                object obj = ResourceManager.GetObject("IconEngine", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] IconInformation {
            get {
                object obj = ResourceManager.GetObject("IconInformation", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] IconIntellimatic {
            get {
                object obj = ResourceManager.GetObject("IconIntellimatic", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] IconLight {
            get {
                object obj = ResourceManager.GetObject("IconLight", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] IconMenu {
            get {
                object obj = ResourceManager.GetObject("IconMenu", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] IconMerge {
            get {
                object obj = ResourceManager.GetObject("IconMerge", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] IconPrint {
            get {
                object obj = ResourceManager.GetObject("IconPrint", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] IconSave {
            get {
                object obj = ResourceManager.GetObject("IconSave", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] IconShare {
            get {
                object obj = ResourceManager.GetObject("IconShare", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] IconSpeaker {
            get {
                object obj = ResourceManager.GetObject("IconSpeaker", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] IconSpeedmeter {
            get {
                object obj = ResourceManager.GetObject("IconSpeedmeter", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] IconSwitch {
            get {
                object obj = ResourceManager.GetObject("IconSwitch", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] IconTrackOff {
            get {
                object obj = ResourceManager.GetObject("IconTrackOff", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] IconTrackOn {
            get {
                object obj = ResourceManager.GetObject("IconTrackOn", resourceCulture);
                return ((byte[])(obj));
            }
        }
    }
}
