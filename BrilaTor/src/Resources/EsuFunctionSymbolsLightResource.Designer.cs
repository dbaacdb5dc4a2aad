namespace BrilaTor.Resources {
    using System;
    
    
    /// <summary>
    ///   Eine stark typisierte Ressourcenklasse zum Nachschlagen von lokalisierten Zeichenfolgen usw.
    /// </summary>
    // Diese Klasse wurde von der StronglyTypedResourceBuilder automatisch generiert
    // -Klasse über ein Tool wie ResGen oder Visual Studio automatisch generiert.
    // Um einen Member hinzuzufügen oder zu entfernen, bearbeiten Sie die .ResX-Datei und führen Sie dann ResGen
    // mit der /str-Option erneut aus, oder Sie erstellen Ihr VS-Projekt neu.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class EsuFunctionSymbolsLightResource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal EsuFunctionSymbolsLightResource() {
        }
        
        /// <summary>
        ///   Gibt die zwischengespeicherte ResourceManager-Instanz zurück, die von dieser Klasse verwendet wird.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("BrilaTor.Resources.EsuFunctionSymbolsLightResource", typeof(EsuFunctionSymbolsLightResource).Assembly);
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

        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Byte[].
        /// </summary>
        public static byte[] func_01 {
            get {
                object obj = ResourceManager.GetObject("func_01", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Byte[].
        /// </summary>
        public static byte[] func_02 {
            get {
                object obj = ResourceManager.GetObject("func_02", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Byte[].
        /// </summary>
        public static byte[] func_03 {
            get {
                object obj = ResourceManager.GetObject("func_03", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Byte[].
        /// </summary>
        public static byte[] func_04 {
            get {
                object obj = ResourceManager.GetObject("func_04", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Byte[].
        /// </summary>
        public static byte[] func_05 {
            get {
                object obj = ResourceManager.GetObject("func_05", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Byte[].
        /// </summary>
        public static byte[] func_06 {
            get {
                object obj = ResourceManager.GetObject("func_06", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Byte[].
        /// </summary>
        public static byte[] func_07 {
            get {
                object obj = ResourceManager.GetObject("func_07", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Byte[].
        /// </summary>
        public static byte[] func_08 {
            get {
                object obj = ResourceManager.GetObject("func_08", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Byte[].
        /// </summary>
        public static byte[] func_09 {
            get {
                object obj = ResourceManager.GetObject("func_09", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Byte[].
        /// </summary>
        public static byte[] func_10 {
            get {
                object obj = ResourceManager.GetObject("func_10", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Byte[].
        /// </summary>
        public static byte[] func_11 {
            get {
                object obj = ResourceManager.GetObject("func_11", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Byte[].
        /// </summary>
        public static byte[] func_12 {
            get {
                object obj = ResourceManager.GetObject("func_12", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Byte[].
        /// </summary>
        public static byte[] func_13 {
            get {
                object obj = ResourceManager.GetObject("func_13", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Byte[].
        /// </summary>
        public static byte[] func_13_phy {
            get {
                object obj = ResourceManager.GetObject("func_13_phy", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Byte[].
        /// </summary>
        public static byte[] func_14 {
            get {
                object obj = ResourceManager.GetObject("func_14", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Byte[].
        /// </summary>
        public static byte[] func_15 {
            get {
                object obj = ResourceManager.GetObject("func_15", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Byte[].
        /// </summary>
        public static byte[] func_16 {
            get {
                object obj = ResourceManager.GetObject("func_16", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Byte[].
        /// </summary>
        public static byte[] func_17 {
            get {
                object obj = ResourceManager.GetObject("func_17", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Byte[].
        /// </summary>
        public static byte[] func_18 {
            get {
                object obj = ResourceManager.GetObject("func_18", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Byte[].
        /// </summary>
        public static byte[] func_19 {
            get {
                object obj = ResourceManager.GetObject("func_19", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Byte[].
        /// </summary>
        public static byte[] func_20 {
            get {
                object obj = ResourceManager.GetObject("func_20", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Byte[].
        /// </summary>
        public static byte[] func_21 {
            get {
                object obj = ResourceManager.GetObject("func_21", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Byte[].
        /// </summary>
        public static byte[] func_22 {
            get {
                object obj = ResourceManager.GetObject("func_22", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Byte[].
        /// </summary>
        public static byte[] func_23 {
            get {
                object obj = ResourceManager.GetObject("func_23", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Byte[].
        /// </summary>
        public static byte[] func_24 {
            get {
                object obj = ResourceManager.GetObject("func_24", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Byte[].
        /// </summary>
        public static byte[] func_25 {
            get {
                object obj = ResourceManager.GetObject("func_25", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Byte[].
        /// </summary>
        public static byte[] func_26 {
            get {
                object obj = ResourceManager.GetObject("func_26", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Byte[].
        /// </summary>
        public static byte[] func_27 {
            get {
                object obj = ResourceManager.GetObject("func_27", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Byte[].
        /// </summary>
        public static byte[] func_28 {
            get {
                object obj = ResourceManager.GetObject("func_28", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Byte[].
        /// </summary>
        public static byte[] func_29 {
            get {
                object obj = ResourceManager.GetObject("func_29", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Byte[].
        /// </summary>
        public static byte[] func_30 {
            get {
                object obj = ResourceManager.GetObject("func_30", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Byte[].
        /// </summary>
        public static byte[] func_31 {
            get {
                object obj = ResourceManager.GetObject("func_31", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Byte[].
        /// </summary>
        public static byte[] func_32 {
            get {
                object obj = ResourceManager.GetObject("func_32", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Byte[].
        /// </summary>
        public static byte[] func_33 {
            get {
                object obj = ResourceManager.GetObject("func_33", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Byte[].
        /// </summary>
        public static byte[] func_34 {
            get {
                object obj = ResourceManager.GetObject("func_34", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Byte[].
        /// </summary>
        public static byte[] func_35 {
            get {
                object obj = ResourceManager.GetObject("func_35", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Byte[].
        /// </summary>
        public static byte[] func_36 {
            get {
                object obj = ResourceManager.GetObject("func_36", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Byte[].
        /// </summary>
        public static byte[] func_38 {
            get {
                object obj = ResourceManager.GetObject("func_38", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Byte[].
        /// </summary>
        public static byte[] func_40 {
            get {
                object obj = ResourceManager.GetObject("func_40", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Byte[].
        /// </summary>
        public static byte[] func_44 {
            get {
                object obj = ResourceManager.GetObject("func_44", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Byte[].
        /// </summary>
        public static byte[] func_44_phy {
            get {
                object obj = ResourceManager.GetObject("func_44_phy", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Byte[].
        /// </summary>
        public static byte[] func_45 {
            get {
                object obj = ResourceManager.GetObject("func_45", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Byte[].
        /// </summary>
        public static byte[] func_47 {
            get {
                object obj = ResourceManager.GetObject("func_47", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Byte[].
        /// </summary>
        public static byte[] func_48 {
            get {
                object obj = ResourceManager.GetObject("func_48", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Byte[].
        /// </summary>
        public static byte[] func_57 {
            get {
                object obj = ResourceManager.GetObject("func_57", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Byte[].
        /// </summary>
        public static byte[] func_58 {
            get {
                object obj = ResourceManager.GetObject("func_58", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Byte[].
        /// </summary>
        public static byte[] func_59 {
            get {
                object obj = ResourceManager.GetObject("func_59", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Byte[].
        /// </summary>
        public static byte[] func_60 {
            get {
                object obj = ResourceManager.GetObject("func_60", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Byte[].
        /// </summary>
        public static byte[] func_61 {
            get {
                object obj = ResourceManager.GetObject("func_61", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Byte[].
        /// </summary>
        public static byte[] func_76 {
            get {
                object obj = ResourceManager.GetObject("func_76", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Byte[].
        /// </summary>
        public static byte[] func_77 {
            get {
                object obj = ResourceManager.GetObject("func_77", resourceCulture);
                return ((byte[])(obj));
            }
        }
    }
}
