#pragma warning disable 1591

namespace WebAppELS {
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.81.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    [System.Runtime.Serialization.DataContractAttribute()]
    public partial class rcoservers {
        
        private rcoserversServer[] serverField;
        
        [System.Xml.Serialization.XmlElementAttribute("server", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Runtime.Serialization.DataMemberAttribute(Name = "servers")]
        public rcoserversServer[] server {
            get {
                return this.serverField;
            }
            set {
                this.serverField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.81.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Runtime.Serialization.DataContractAttribute()]
    public partial class rcoserversServer {
        
        private rcoserversServerSystem[] systemsField;
        
        private int idField;
        
        private string langField;
        
        private string nameField;
        
        private string urlField;
        
        private string identityField;

        private string settingsField;

        private bool onlineField;

        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("system", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public rcoserversServerSystem[] systems {
            get {
                return this.systemsField;
            }
            set {
                this.systemsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [Newtonsoft.Json.JsonIgnore]
        public string lang {
            get {
                return this.langField;
            }
            set {
                this.langField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string url {
            get {
                return this.urlField;
            }
            set {
                this.urlField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [Newtonsoft.Json.JsonIgnore]
        public string identity {
            get {
                return this.identityField;
            }
            set {
                this.identityField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [Newtonsoft.Json.JsonIgnore]
        public string settings {
            get {
                return this.settingsField;
            }
            set {
                this.settingsField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool online {
            get {
                return this.onlineField;
            }
            set {
                this.onlineField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.81.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Runtime.Serialization.DataContractAttribute()]
    public partial class rcoserversServerSystem {
        
        private string nameField;
        
        private string langField;

        private string settingsField;

        private string timestampField;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [Newtonsoft.Json.JsonIgnore]
        public string lang {
            get {
                return this.langField;
            }
            set {
                this.langField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [Newtonsoft.Json.JsonIgnore]
        public string settings {
            get {
                return this.settingsField;
            }
            set {
                this.settingsField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [Newtonsoft.Json.JsonIgnore]
        public string timestamp {
            get {
                return this.timestampField;
            }
            set {
                this.timestampField = value;
            }
        }
    }
}

#pragma warning restore 1591
