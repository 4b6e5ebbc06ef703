/*
 * Holds the request and response messages for eight service operations as wrapped message
 * contracts. Each request class carries the operation's string parameters as nullable XML elements
 * in a fixed Order, under a wrapper element whose name comes from WrapperName rather than from the
 * class name. Each response class pairs a DataSet result with an int sqlcode, placed by Order
 * under a wrapper named after the operation plus Response. The classes only hold data: fields are
 * set through the constructors or directly, and nothing here sends, checks or converts them.
 */
namespace RendaRel.SyriTraService {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    [global::System.ServiceModel.MessageContractAttribute(WrapperName="updateTimesWeb", WrapperNamespace="http://results.example:5050/SyriTraWeb/SYRITRA", IsWrapped=true)]
    public partial class updateTimesWebRequest {
        
        /// <summary>
        /// ArrID is the first child of the updateTimesWeb wrapper. With the XML serializer,
        /// IsNullable=true writes a null as an element marked nil instead of leaving it out, so the
        /// element is always present in the body.
        /// </summary>
        [global::System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.example:5050/SyriTraWeb/SYRITRA", Order=0)]
        public string ArrID;
        
        /// <summary>
        /// Order=1 places station after ArrID. Body members are written in ascending Order, so
        /// changing these numbers changes the XML layout the service must accept.
        /// </summary>
        [global::System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.example:5050/SyriTraWeb/SYRITRA", Order=1)]
        public string station;
        
        /// <summary>
        /// xmlString carries XML as plain text inside one element. Its angle brackets and
        /// ampersands are escaped on the wire and read back as the same string, not as nested
        /// elements.
        /// </summary>
        [global::System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.example:5050/SyriTraWeb/SYRITRA", Order=2)]
        public string xmlString;
        
        /// <summary>
        /// A public parameterless constructor lets the serializer create the object first and fill
        /// its fields afterward when a message is read.
        /// </summary>
        public updateTimesWebRequest() {
        }
        
        /// <summary>
        /// Assigns each argument to the field of the same name. The this. prefix is required
        /// because the parameters shadow the fields.
        /// </summary>
        public updateTimesWebRequest(string ArrID, string station, string xmlString) {
            this.ArrID = ArrID;
            this.station = station;
            this.xmlString = xmlString;
        }
    }
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    [global::System.ServiceModel.MessageContractAttribute(WrapperName="updateTimesWebResponse", WrapperNamespace="http://results.example:5050/SyriTraWeb/SYRITRA", IsWrapped=true)]
    public partial class updateTimesWebResponse {
        
        /// <summary>
        /// Unlike the request strings, the result has no XmlElement attribute and so no nullable
        /// setting. The DataSet serializes itself, schema included, so readers find its tables by
        /// whatever names the service returns.
        /// </summary>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.example:5050/SyriTraWeb/SYRITRA", Order=0)]
        public System.Data.DataSet updateTimesWebResult;
        
        /// <summary>
        /// sqlcode is an int value type and can never be null; a response built with the
        /// parameterless constructor holds 0.
        /// </summary>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.example:5050/SyriTraWeb/SYRITRA", Order=1)]
        public int sqlcode;
        
        public updateTimesWebResponse() {
        }
        
        /// <summary>
        /// Stores the DataSet reference as given, so later changes to that DataSet show through
        /// this response.
        /// </summary>
        public updateTimesWebResponse(System.Data.DataSet updateTimesWebResult, int sqlcode) {
            this.updateTimesWebResult = updateTimesWebResult;
            this.sqlcode = sqlcode;
        }
    }
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    [global::System.ServiceModel.MessageContractAttribute(WrapperName="getDeltakerfromChipID", WrapperNamespace="http://results.example:5050/SyriTraWeb/SYRITRA", IsWrapped=true)]
    public partial class getDeltakerfromChipIDRequest {
        
        /// <summary>
        /// ChipID is the only parameter of this operation. Its wrapper name has a lowercase "from",
        /// unlike the "From" of the StartNummer operations, and it must match the service exactly
        /// because XML names are case-sensitive.
        /// </summary>
        [global::System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.example:5050/SyriTraWeb/SYRITRA", Order=0)]
        public string ChipID;
        
        public getDeltakerfromChipIDRequest() {
        }
        
        /// <summary>
        /// ChipID stays a string, so any formatting of the chip value has to happen before this
        /// constructor is called.
        /// </summary>
        public getDeltakerfromChipIDRequest(string ChipID) {
            this.ChipID = ChipID;
        }
    }
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    [global::System.ServiceModel.MessageContractAttribute(WrapperName="getDeltakerfromChipIDResponse", WrapperNamespace="http://results.example:5050/SyriTraWeb/SYRITRA", IsWrapped=true)]
    public partial class getDeltakerfromChipIDResponse {
        
        /// <summary>
        /// With no Name set, the field name is the element name, so this member must keep the exact
        /// spelling the service uses for its result element.
        /// </summary>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.example:5050/SyriTraWeb/SYRITRA", Order=0)]
        public System.Data.DataSet getDeltakerfromChipIDResult;
        
        /// <summary>
        /// As in every response class here, sqlcode follows the DataSet at Order=1.
        /// </summary>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.example:5050/SyriTraWeb/SYRITRA", Order=1)]
        public int sqlcode;
        
        public getDeltakerfromChipIDResponse() {
        }
        
        public getDeltakerfromChipIDResponse(System.Data.DataSet getDeltakerfromChipIDResult, int sqlcode) {
            this.getDeltakerfromChipIDResult = getDeltakerfromChipIDResult;
            this.sqlcode = sqlcode;
        }
    }
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    [global::System.ServiceModel.MessageContractAttribute(WrapperName="getHotListPasseringer", WrapperNamespace="http://results.example:5050/SyriTraWeb/SYRITRA", IsWrapped=true)]
    public partial class getHotListPasseringerRequest {
        
        /// <summary>
        /// Brukernavn and Passord take Order 0 and 1 here, the same positions they hold in every
        /// other request that has them.
        /// </summary>
        [global::System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.example:5050/SyriTraWeb/SYRITRA", Order=0)]
        public string Brukernavn;
        
        [global::System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.example:5050/SyriTraWeb/SYRITRA", Order=1)]
        public string Passord;
        
        /// <summary>
        /// ArrangementUID is spelled with two r's here, in getHotList and in both StartNummer
        /// requests. The hot-list add and remove requests use ArrrangementUID, and each spelling is
        /// the element name, so each must stay as written.
        /// </summary>
        [global::System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.example:5050/SyriTraWeb/SYRITRA", Order=2)]
        public string ArrangementUID;
        
        /// <summary>
        /// CheckTime is a string, not a date type, so no date conversion happens here and the text
        /// sent is exactly what the caller passes.
        /// </summary>
        [global::System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.example:5050/SyriTraWeb/SYRITRA", Order=3)]
        public string CheckTime;
        
        public getHotListPasseringerRequest() {
        }
        
        /// <summary>
        /// Parameters follow Order 0 to 3, so a positional call lines up with the XML order.
        /// </summary>
        public getHotListPasseringerRequest(string Brukernavn, string Passord, string ArrangementUID, string CheckTime) {
            this.Brukernavn = Brukernavn;
            this.Passord = Passord;
            this.ArrangementUID = ArrangementUID;
            this.CheckTime = CheckTime;
        }
    }
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    [global::System.ServiceModel.MessageContractAttribute(WrapperName="getHotListPasseringerResponse", WrapperNamespace="http://results.example:5050/SyriTraWeb/SYRITRA", IsWrapped=true)]
    public partial class getHotListPasseringerResponse {
        
        /// <summary>
        /// The class stores whatever DataSet arrives, null included, so any check on it is left to
        /// the code that reads the response.
        /// </summary>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.example:5050/SyriTraWeb/SYRITRA", Order=0)]
        public System.Data.DataSet getHotListPasseringerResult;
        
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.example:5050/SyriTraWeb/SYRITRA", Order=1)]
        public int sqlcode;
        
        public getHotListPasseringerResponse() {
        }
        
        public getHotListPasseringerResponse(System.Data.DataSet getHotListPasseringerResult, int sqlcode) {
            this.getHotListPasseringerResult = getHotListPasseringerResult;
            this.sqlcode = sqlcode;
        }
    }
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    [global::System.ServiceModel.MessageContractAttribute(WrapperName="getHotList", WrapperNamespace="http://results.example:5050/SyriTraWeb/SYRITRA", IsWrapped=true)]
    public partial class getHotListRequest {
        
        /// <summary>
        /// getHotList takes the same first three members as getHotListPasseringer, in the same
        /// Order but without CheckTime; only the wrapper names tell the two bodies apart.
        /// </summary>
        [global::System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.example:5050/SyriTraWeb/SYRITRA", Order=0)]
        public string Brukernavn;
        
        [global::System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.example:5050/SyriTraWeb/SYRITRA", Order=1)]
        public string Passord;
        
        [global::System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.example:5050/SyriTraWeb/SYRITRA", Order=2)]
        public string ArrangementUID;
        
        public getHotListRequest() {
        }
        
        /// <summary>
        /// Three arguments in Order 0 to 2, matching the element order.
        /// </summary>
        public getHotListRequest(string Brukernavn, string Passord, string ArrangementUID) {
            this.Brukernavn = Brukernavn;
            this.Passord = Passord;
            this.ArrangementUID = ArrangementUID;
        }
    }
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    [global::System.ServiceModel.MessageContractAttribute(WrapperName="getHotListResponse", WrapperNamespace="http://results.example:5050/SyriTraWeb/SYRITRA", IsWrapped=true)]
    public partial class getHotListResponse {
        
        /// <summary>
        /// The result field is named after the operation plus Result because that is the element
        /// read back from the body.
        /// </summary>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.example:5050/SyriTraWeb/SYRITRA", Order=0)]
        public System.Data.DataSet getHotListResult;
        
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.example:5050/SyriTraWeb/SYRITRA", Order=1)]
        public int sqlcode;
        
        public getHotListResponse() {
        }
        
        public getHotListResponse(System.Data.DataSet getHotListResult, int sqlcode) {
            this.getHotListResult = getHotListResult;
            this.sqlcode = sqlcode;
        }
    }
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    [global::System.ServiceModel.MessageContractAttribute(WrapperName="RemoveFromHotList", WrapperNamespace="http://results.example:5050/SyriTraWeb/SYRITRA", IsWrapped=true)]
    public partial class RemoveFromHotListRequest {
        
        /// <summary>
        /// RemoveFromHotList and addToHotList requests have identical members in identical Order,
        /// so the class chosen, through its WrapperName, is all that marks which operation a body
        /// belongs to.
        /// </summary>
        [global::System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.example:5050/SyriTraWeb/SYRITRA", Order=0)]
        public string Brukernavn;
        
        [global::System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.example:5050/SyriTraWeb/SYRITRA", Order=1)]
        public string Passord;
        
        /// <summary>
        /// ArrrangementUID with three r's is the element name this operation's body uses, so
        /// renaming the field changes the message.
        /// </summary>
        [global::System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.example:5050/SyriTraWeb/SYRITRA", Order=2)]
        public string ArrrangementUID;
        
        /// <summary>
        /// Startnummer is a string, so leading zeros or letters pass through exactly as typed.
        /// </summary>
        [global::System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.example:5050/SyriTraWeb/SYRITRA", Order=3)]
        public string Startnummer;
        
        public RemoveFromHotListRequest() {
        }
        
        /// <summary>
        /// Arguments follow Order 0 to 3: user name, password, arrangement, start number.
        /// </summary>
        public RemoveFromHotListRequest(string Brukernavn, string Passord, string ArrrangementUID, string Startnummer) {
            this.Brukernavn = Brukernavn;
            this.Passord = Passord;
            this.ArrrangementUID = ArrrangementUID;
            this.Startnummer = Startnummer;
        }
    }
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    [global::System.ServiceModel.MessageContractAttribute(WrapperName="RemoveFromHotListResponse", WrapperNamespace="http://results.example:5050/SyriTraWeb/SYRITRA", IsWrapped=true)]
    public partial class RemoveFromHotListResponse {
        
        /// <summary>
        /// Same response layout as the other operations, with the result under this operation's own
        /// element name.
        /// </summary>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.example:5050/SyriTraWeb/SYRITRA", Order=0)]
        public System.Data.DataSet RemoveFromHotListResult;
        
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.example:5050/SyriTraWeb/SYRITRA", Order=1)]
        public int sqlcode;
        
        public RemoveFromHotListResponse() {
        }
        
        public RemoveFromHotListResponse(System.Data.DataSet RemoveFromHotListResult, int sqlcode) {
            this.RemoveFromHotListResult = RemoveFromHotListResult;
            this.sqlcode = sqlcode;
        }
    }
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    [global::System.ServiceModel.MessageContractAttribute(WrapperName="addToHotList", WrapperNamespace="http://results.example:5050/SyriTraWeb/SYRITRA", IsWrapped=true)]
    public partial class addToHotListRequest {
        
        /// <summary>
        /// Same four members, spellings and Order as RemoveFromHotListRequest. A separate class is
        /// needed because each wrapper name comes from its own MessageContract attribute.
        /// </summary>
        [global::System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.example:5050/SyriTraWeb/SYRITRA", Order=0)]
        public string Brukernavn;
        
        [global::System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.example:5050/SyriTraWeb/SYRITRA", Order=1)]
        public string Passord;
        
        [global::System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.example:5050/SyriTraWeb/SYRITRA", Order=2)]
        public string ArrrangementUID;
        
        /// <summary>
        /// Startnummer is last at Order=3, so it follows ArrrangementUID in the body.
        /// </summary>
        [global::System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.example:5050/SyriTraWeb/SYRITRA", Order=3)]
        public string Startnummer;
        
        public addToHotListRequest() {
        }
        
        /// <summary>
        /// The argument order matches RemoveFromHotListRequest, so calls to the two constructors
        /// read the same.
        /// </summary>
        public addToHotListRequest(string Brukernavn, string Passord, string ArrrangementUID, string Startnummer) {
            this.Brukernavn = Brukernavn;
            this.Passord = Passord;
            this.ArrrangementUID = ArrrangementUID;
            this.Startnummer = Startnummer;
        }
    }
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    [global::System.ServiceModel.MessageContractAttribute(WrapperName="addToHotListResponse", WrapperNamespace="http://results.example:5050/SyriTraWeb/SYRITRA", IsWrapped=true)]
    public partial class addToHotListResponse {
        
        /// <summary>
        /// addToHotListResult is placed first, and sqlcode follows it at Order=1.
        /// </summary>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.example:5050/SyriTraWeb/SYRITRA", Order=0)]
        public System.Data.DataSet addToHotListResult;
        
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.example:5050/SyriTraWeb/SYRITRA", Order=1)]
        public int sqlcode;
        
        public addToHotListResponse() {
        }
        
        public addToHotListResponse(System.Data.DataSet addToHotListResult, int sqlcode) {
            this.addToHotListResult = addToHotListResult;
            this.sqlcode = sqlcode;
        }
    }
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    [global::System.ServiceModel.MessageContractAttribute(WrapperName="getDeltakerPasseringerFromStartNummer", WrapperNamespace="http://results.example:5050/SyriTraWeb/SYRITRA", IsWrapped=true)]
    public partial class getDeltakerPasseringerFromStartNummerRequest {
        
        /// <summary>
        /// Has the same four members as getDeltakerFromStartNummerRequest, all spelled the same, so
        /// the wrapper name is the only difference between the two bodies.
        /// </summary>
        [global::System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.example:5050/SyriTraWeb/SYRITRA", Order=0)]
        public string Brukernavn;
        
        [global::System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.example:5050/SyriTraWeb/SYRITRA", Order=1)]
        public string Passord;
        
        [global::System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.example:5050/SyriTraWeb/SYRITRA", Order=2)]
        public string ArrangementUID;
        
        /// <summary>
        /// Startnummer closes the sequence at Order=3 after the arrangement id.
        /// </summary>
        [global::System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.example:5050/SyriTraWeb/SYRITRA", Order=3)]
        public string Startnummer;
        
        public getDeltakerPasseringerFromStartNummerRequest() {
        }
        
        /// <summary>
        /// Arguments follow Order 0 to 3, so positional calls line up with the element order.
        /// </summary>
        public getDeltakerPasseringerFromStartNummerRequest(string Brukernavn, string Passord, string ArrangementUID, string Startnummer) {
            this.Brukernavn = Brukernavn;
            this.Passord = Passord;
            this.ArrangementUID = ArrangementUID;
            this.Startnummer = Startnummer;
        }
    }
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    [global::System.ServiceModel.MessageContractAttribute(WrapperName="getDeltakerPasseringerFromStartNummerResponse", WrapperNamespace="http://results.example:5050/SyriTraWeb/SYRITRA", IsWrapped=true)]
    public partial class getDeltakerPasseringerFromStartNummerResponse {
        
        /// <summary>
        /// The long field name mirrors the operation name plus Result, which is the element the
        /// service sends back.
        /// </summary>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.example:5050/SyriTraWeb/SYRITRA", Order=0)]
        public System.Data.DataSet getDeltakerPasseringerFromStartNummerResult;
        
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.example:5050/SyriTraWeb/SYRITRA", Order=1)]
        public int sqlcode;
        
        public getDeltakerPasseringerFromStartNummerResponse() {
        }
        
        /// <summary>
        /// Sets the DataSet and sqlcode in one step. The DataSet is stored by reference, not
        /// cloned.
        /// </summary>
        public getDeltakerPasseringerFromStartNummerResponse(System.Data.DataSet getDeltakerPasseringerFromStartNummerResult, int sqlcode) {
            this.getDeltakerPasseringerFromStartNummerResult = getDeltakerPasseringerFromStartNummerResult;
            this.sqlcode = sqlcode;
        }
    }
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    [global::System.ServiceModel.MessageContractAttribute(WrapperName="getDeltakerFromStartNummer", WrapperNamespace="http://results.example:5050/SyriTraWeb/SYRITRA", IsWrapped=true)]
    public partial class getDeltakerFromStartNummerRequest {
        
        /// <summary>
        /// Brukernavn leads at Order=0, as in the other user-scoped requests.
        /// </summary>
        [global::System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.example:5050/SyriTraWeb/SYRITRA", Order=0)]
        public string Brukernavn;
        
        [global::System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.example:5050/SyriTraWeb/SYRITRA", Order=1)]
        public string Passord;
        
        [global::System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.example:5050/SyriTraWeb/SYRITRA", Order=2)]
        public string ArrangementUID;
        
        /// <summary>
        /// Startnummer is a string here as well, so it is sent exactly as given.
        /// </summary>
        [global::System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.example:5050/SyriTraWeb/SYRITRA", Order=3)]
        public string Startnummer;
        
        public getDeltakerFromStartNummerRequest() {
        }
        
        /// <summary>
        /// Each argument lands in the field of the same name, in Order 0 to 3.
        /// </summary>
        public getDeltakerFromStartNummerRequest(string Brukernavn, string Passord, string ArrangementUID, string Startnummer) {
            this.Brukernavn = Brukernavn;
            this.Passord = Passord;
            this.ArrangementUID = ArrangementUID;
            this.Startnummer = Startnummer;
        }
    }
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    [global::System.ServiceModel.MessageContractAttribute(WrapperName="getDeltakerFromStartNummerResponse", WrapperNamespace="http://results.example:5050/SyriTraWeb/SYRITRA", IsWrapped=true)]
    public partial class getDeltakerFromStartNummerResponse {
        
        /// <summary>
        /// The result DataSet comes first. Its table and column names come from the service, not
        /// from this class.
        /// </summary>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.example:5050/SyriTraWeb/SYRITRA", Order=0)]
        public System.Data.DataSet getDeltakerFromStartNummerResult;
        
        /// <summary>
        /// sqlcode is an int, so a response read without that element keeps 0 from construction.
        /// </summary>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.example:5050/SyriTraWeb/SYRITRA", Order=1)]
        public int sqlcode;
        
        public getDeltakerFromStartNummerResponse() {
        }
        
        /// <summary>
        /// Builds a complete response; both members are copied in directly, with no checks.
        /// </summary>
        public getDeltakerFromStartNummerResponse(System.Data.DataSet getDeltakerFromStartNummerResult, int sqlcode) {
            this.getDeltakerFromStartNummerResult = getDeltakerFromStartNummerResult;
            this.sqlcode = sqlcode;
        }
    }
}
