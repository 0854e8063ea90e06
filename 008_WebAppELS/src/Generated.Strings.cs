/*
 * Describes the XML shape of a translation document. A root `translation` element with no
 * namespace holds a `list` wrapper of `item` elements. Each item carries a key plus one string per
 * language column (en, sv, fi, nb, da), and the XmlSerializer fills these classes from that XML.
 */
namespace WebAppELS {
    
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public partial class translation {
        
        /// <summary>
        /// Stays null until it is assigned or filled by deserialization, so readers must allow for
        /// a missing list.
        /// </summary>
        private translationItem[] listField;
        
        /// <summary>
        /// Each array entry is written as an `item` element inside the `list` wrapper, and null
        /// entries are not allowed.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute("item", IsNullable=false)]
        public translationItem[] list {
            get {
                return this.listField;
            }
            set {
                this.listField = value;
            }
        }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class translationItem {
        
        /// <summary>
        /// The key identifies the entry. Each of the five language fields holds that entry's text
        /// for one column, and any column absent from the XML stays null rather than empty.
        /// </summary>
        private string keyField;
        
        private string enField;
        
        private string svField;
        
        private string fiField;
        
        private string nbField;
        
        private string daField;
        
        public string key {
            get {
                return this.keyField;
            }
            set {
                this.keyField = value;
            }
        }
        
        public string en {
            get {
                return this.enField;
            }
            set {
                this.enField = value;
            }
        }
        
        public string sv {
            get {
                return this.svField;
            }
            set {
                this.svField = value;
            }
        }
        
        public string fi {
            get {
                return this.fiField;
            }
            set {
                this.fiField = value;
            }
        }
        
        public string nb {
            get {
                return this.nbField;
            }
            set {
                this.nbField = value;
            }
        }
        
        public string da {
            get {
                return this.daField;
            }
            set {
                this.daField = value;
            }
        }
    }
}
