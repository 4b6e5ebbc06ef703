#pragma warning disable 1591

namespace RendaRel.SyriTraService {
    
    
    /// <summary>
    /// Unlike the partial message types in Reference.cs and Reference.Lists.cs, this one and the
    /// ones that follow are non-partial classes. They still carry the same wrapper and namespace,
    /// so the wire format is identical.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    [global::System.ServiceModel.MessageContractAttribute(WrapperName="getDeltakerListeResponse", WrapperNamespace="http://results.vendor.example:5050/SyriTraWeb/SYRITRA", IsWrapped=true)]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    public class getDeltakerListeResponse {
        
        /// <summary>
        /// Order 0 puts the DataSet first in the wrapper and Order 1 puts sqlcode second. Because
        /// no Name is given, each element is named after its field, so renaming the field changes
        /// the element the deserializer looks for.
        /// </summary>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.vendor.example:5050/SyriTraWeb/SYRITRA", Order=0)]
        public System.Data.DataSet getDeltakerListeResult;
        
        /// <summary>
        /// sqlcode travels in the same response body as the DataSet rather than in a header, which
        /// is why the client overloads can copy it into an out parameter once the call has
        /// returned.
        /// </summary>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.vendor.example:5050/SyriTraWeb/SYRITRA", Order=1)]
        public int sqlcode;
        
        /// <summary>
        /// Leaves getDeltakerListeResult null and sqlcode 0 until they are assigned.
        /// </summary>
        public getDeltakerListeResponse() {
        }
        
        /// <summary>
        /// Stores both values exactly as given; a null DataSet is kept as null and no range check
        /// is applied to sqlcode.
        /// </summary>
        public getDeltakerListeResponse(System.Data.DataSet getDeltakerListeResult, int sqlcode) {
            this.getDeltakerListeResult = getDeltakerListeResult;
            this.sqlcode = sqlcode;
        }
    }
    
    /// <summary>
    /// Request wrapper for AddTagPair. Unlike the other request types here, it carries no
    /// Brukernavn or Passord, only arrangementID, three tag strings and startNumber, all as
    /// strings.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ServiceModel.MessageContractAttribute(WrapperName="AddTagPair", WrapperNamespace="http://results.vendor.example:5050/SyriTraWeb/SYRITRA", IsWrapped=true)]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    public class AddTagPairRequest {
        
        /// <summary>
        /// IsNullable=true matters when XmlSerializer writes the message: a null arrangementID is
        /// then sent as an element marked nil instead of being dropped, so position 0 is still
        /// present in the body.
        /// </summary>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.vendor.example:5050/SyriTraWeb/SYRITRA", Order=0)]
        [global::System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string arrangementID;
        
        /// <summary>
        /// tag1, tag2 and tag3 take positions 1 to 3 in the body. The client overload assigns them
        /// in its own parameter order, so swapped arguments at a call site are sent swapped, with
        /// no error raised.
        /// </summary>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.vendor.example:5050/SyriTraWeb/SYRITRA", Order=1)]
        [global::System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string tag1;
        
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.vendor.example:5050/SyriTraWeb/SYRITRA", Order=2)]
        [global::System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string tag2;
        
        /// <summary>
        /// tag3 has the same nullable handling as the others, so a caller pairing only two tags can
        /// pass null here and still send the element.
        /// </summary>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.vendor.example:5050/SyriTraWeb/SYRITRA", Order=3)]
        [global::System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string tag3;
        
        /// <summary>
        /// startNumber is a string, not an int, so any formatting such as leading zeros or spaces
        /// is passed through untouched.
        /// </summary>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.vendor.example:5050/SyriTraWeb/SYRITRA", Order=4)]
        [global::System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string startNumber;
        
        /// <summary>
        /// Leaves all five strings null; the client overload fills them one field at a time after
        /// calling this.
        /// </summary>
        public AddTagPairRequest() {
        }
        
        /// <summary>
        /// This positional constructor is not the one the client uses. AddTagPair below assigns the
        /// fields individually instead, so if a field is added, both paths need updating.
        /// </summary>
        public AddTagPairRequest(string arrangementID, string tag1, string tag2, string tag3, string startNumber) {
            this.arrangementID = arrangementID;
            this.tag1 = tag1;
            this.tag2 = tag2;
            this.tag3 = tag3;
            this.startNumber = startNumber;
        }
    }
    
    /// <summary>
    /// The response wrapper name is the operation name plus Response, while the request wrapper
    /// above is the bare operation name. Both must keep matching what the server emits and expects.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    [global::System.ServiceModel.MessageContractAttribute(WrapperName="AddTagPairResponse", WrapperNamespace="http://results.vendor.example:5050/SyriTraWeb/SYRITRA", IsWrapped=true)]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    public class AddTagPairResponse {
        
        /// <summary>
        /// Holds the DataSet from AddTagPair at Order 0. The client overload returns this object as
        /// received, without inspecting it.
        /// </summary>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.vendor.example:5050/SyriTraWeb/SYRITRA", Order=0)]
        public System.Data.DataSet AddTagPairResult;
        
        /// <summary>
        /// Order 1 places sqlcode after the DataSet, matching every other response type in this
        /// file.
        /// </summary>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.vendor.example:5050/SyriTraWeb/SYRITRA", Order=1)]
        public int sqlcode;
        
        public AddTagPairResponse() {
        }
        
        /// <summary>
        /// Assigns both fields directly, with no validation.
        /// </summary>
        public AddTagPairResponse(System.Data.DataSet AddTagPairResult, int sqlcode) {
            this.AddTagPairResult = AddTagPairResult;
            this.sqlcode = sqlcode;
        }
    }
    
    /// <summary>
    /// Request for getStations. Like most lookups in the client, it sends Brukernavn, Passord and
    /// ArrangementUID in that fixed order.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    [global::System.ServiceModel.MessageContractAttribute(WrapperName="getStations", WrapperNamespace="http://results.vendor.example:5050/SyriTraWeb/SYRITRA", IsWrapped=true)]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    public class getStationsRequest {
        
        /// <summary>
        /// Brukernavn and Passord are ordinary string body members. Nothing in this code transforms
        /// them, so how they travel depends on the binding given to the client.
        /// </summary>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.vendor.example:5050/SyriTraWeb/SYRITRA", Order=0)]
        [global::System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Brukernavn;
        
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.vendor.example:5050/SyriTraWeb/SYRITRA", Order=1)]
        [global::System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Passord;
        
        /// <summary>
        /// ArrangementUID is sent as text at Order 2. An empty string and a null are written
        /// differently, since a null becomes a nil element.
        /// </summary>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.vendor.example:5050/SyriTraWeb/SYRITRA", Order=2)]
        [global::System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ArrangementUID;
        
        public getStationsRequest() {
        }
        
        /// <summary>
        /// Copies the three strings as given, in the same order as their body positions.
        /// </summary>
        public getStationsRequest(string Brukernavn, string Passord, string ArrangementUID) {
            this.Brukernavn = Brukernavn;
            this.Passord = Passord;
            this.ArrangementUID = ArrangementUID;
        }
    }
    
    /// <summary>
    /// Response for getStations, with the same DataSet-then-sqlcode layout as the other response
    /// types.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    [global::System.ServiceModel.MessageContractAttribute(WrapperName="getStationsResponse", WrapperNamespace="http://results.vendor.example:5050/SyriTraWeb/SYRITRA", IsWrapped=true)]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    public class getStationsResponse {
        
        /// <summary>
        /// The station data arrives as a DataSet, so its tables and columns are defined by whatever
        /// schema the server puts in the payload, not by this class.
        /// </summary>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.vendor.example:5050/SyriTraWeb/SYRITRA", Order=0)]
        public System.Data.DataSet getStationsResult;
        
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.vendor.example:5050/SyriTraWeb/SYRITRA", Order=1)]
        public int sqlcode;
        
        public getStationsResponse() {
        }
        
        /// <summary>
        /// Assigns both members directly; a missing DataSet stays null.
        /// </summary>
        public getStationsResponse(System.Data.DataSet getStationsResult, int sqlcode) {
            this.getStationsResult = getStationsResult;
            this.sqlcode = sqlcode;
        }
    }
    
    /// <summary>
    /// Request for getArrangement. It holds only Brukernavn and Passord, with no arrangement
    /// identifier, so its body has two elements at Orders 0 and 1.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    [global::System.ServiceModel.MessageContractAttribute(WrapperName="getArrangement", WrapperNamespace="http://results.vendor.example:5050/SyriTraWeb/SYRITRA", IsWrapped=true)]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    public class getArrangementRequest {
        
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.vendor.example:5050/SyriTraWeb/SYRITRA", Order=0)]
        [global::System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Brukernavn;
        
        /// <summary>
        /// Passord is the last element here. Adding a member would need a new Order value after it
        /// to keep the existing sequence intact.
        /// </summary>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.vendor.example:5050/SyriTraWeb/SYRITRA", Order=1)]
        [global::System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Passord;
        
        public getArrangementRequest() {
        }
        
        /// <summary>
        /// Copies the two credentials as given.
        /// </summary>
        public getArrangementRequest(string Brukernavn, string Passord) {
            this.Brukernavn = Brukernavn;
            this.Passord = Passord;
        }
    }
    
    /// <summary>
    /// Response for getArrangement, laid out like the other responses in this file.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    [global::System.ServiceModel.MessageContractAttribute(WrapperName="getArrangementResponse", WrapperNamespace="http://results.vendor.example:5050/SyriTraWeb/SYRITRA", IsWrapped=true)]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    public class getArrangementResponse {
        
        /// <summary>
        /// The returned DataSet goes straight to the caller of getArrangement below.
        /// </summary>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.vendor.example:5050/SyriTraWeb/SYRITRA", Order=0)]
        public System.Data.DataSet getArrangementResult;
        
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.vendor.example:5050/SyriTraWeb/SYRITRA", Order=1)]
        public int sqlcode;
        
        public getArrangementResponse() {
        }
        
        /// <summary>
        /// Assigns both fields without checks.
        /// </summary>
        public getArrangementResponse(System.Data.DataSet getArrangementResult, int sqlcode) {
            this.getArrangementResult = getArrangementResult;
            this.sqlcode = sqlcode;
        }
    }
    
    /// <summary>
    /// Client proxy. It inherits channel management from ClientBase and also implements
    /// SyriTraSoapPort itself, so each operation appears twice: once as an explicit interface
    /// member taking a message object, and once as a public overload taking plain arguments and an
    /// out sqlcode.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    public class SyriTraSoapPortClient : System.ServiceModel.ClientBase<SyriTraSoapPort>, SyriTraSoapPort {
        
        /// <summary>
        /// With no endpoint name, ClientBase looks in the application configuration for an endpoint
        /// for the SyriTraSoapPort contract. That lookup fails if none, or more than one, is
        /// configured.
        /// </summary>
        public SyriTraSoapPortClient() {
        }
        
        /// <summary>
        /// Chooses the configured endpoint by name, which is needed when the configuration lists
        /// several endpoints for this contract.
        /// </summary>
        public SyriTraSoapPortClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        /// <summary>
        /// Keeps the binding and behaviors of the named endpoint but sends calls to remoteAddress,
        /// given here as a URI string.
        /// </summary>
        public SyriTraSoapPortClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        /// <summary>
        /// Same as the string form, but takes an EndpointAddress, which can also carry identity and
        /// address headers.
        /// </summary>
        public SyriTraSoapPortClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        /// <summary>
        /// Builds the client from code alone, with no configuration file. The binding passed in
        /// decides transport, encoding and security.
        /// </summary>
        public SyriTraSoapPortClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        /// <summary>
        /// Reachable only through a SyriTraSoapPort reference. It hands the request to
        /// base.Channel, which ClientBase creates on first use, so the first call on a new client
        /// also pays the cost of opening the channel.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        updateTimesWebResponse SyriTraSoapPort.updateTimesWeb(updateTimesWebRequest request) {
            return base.Channel.updateTimesWeb(request);
        }
        
        /// <summary>
        /// Example: updateTimesWeb("A1", "S1", xml, out code) builds a request with ArrID "A1",
        /// station "S1" and xmlString xml, sends it, then sets code from the response and returns
        /// its DataSet. xmlString is a string member, so any XML in it is escaped as text rather
        /// than embedded as markup.
        /// </summary>
        public System.Data.DataSet updateTimesWeb(string ArrID, string station, string xmlString, out int sqlcode) {
            // A new request object is built on each call, so nothing carries over between calls
            // through this variable.
            updateTimesWebRequest inValue = new updateTimesWebRequest();
            inValue.ArrID = ArrID;
            inValue.station = station;
            inValue.xmlString = xmlString;
            // The cast is the way to reach the explicit member from inside the class. Without it,
            // the name resolves to the public overloads, none of which takes a single request
            // object.
            updateTimesWebResponse retVal = ((SyriTraSoapPort)(this)).updateTimesWeb(inValue);
            // Runs only if the channel call returned. A fault, timeout or communication error
            // propagates out of this method before either value is handed back.
            sqlcode = retVal.sqlcode;
            // No check on sqlcode is made here, so the caller must interpret it together with the
            // returned DataSet.
            return retVal.updateTimesWebResult;
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        getDeltakerfromChipIDResponse SyriTraSoapPort.getDeltakerfromChipID(getDeltakerfromChipIDRequest request) {
            return base.Channel.getDeltakerfromChipID(request);
        }
        
        /// <summary>
        /// Sends only ChipID, with no Brukernavn or Passord, unlike most lookups in this class.
        /// </summary>
        public System.Data.DataSet getDeltakerfromChipID(string ChipID, out int sqlcode) {
            getDeltakerfromChipIDRequest inValue = new getDeltakerfromChipIDRequest();
            inValue.ChipID = ChipID;
            getDeltakerfromChipIDResponse retVal = ((SyriTraSoapPort)(this)).getDeltakerfromChipID(inValue);
            sqlcode = retVal.sqlcode;
            return retVal.getDeltakerfromChipIDResult;
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        getHotListPasseringerResponse SyriTraSoapPort.getHotListPasseringer(getHotListPasseringerRequest request) {
            return base.Channel.getHotListPasseringer(request);
        }
        
        /// <summary>
        /// CheckTime is passed as a string with no parsing or format check, so the format the
        /// server accepts must be met by the caller.
        /// </summary>
        public System.Data.DataSet getHotListPasseringer(string Brukernavn, string Passord, string ArrangementUID, string CheckTime, out int sqlcode) {
            getHotListPasseringerRequest inValue = new getHotListPasseringerRequest();
            inValue.Brukernavn = Brukernavn;
            inValue.Passord = Passord;
            inValue.ArrangementUID = ArrangementUID;
            inValue.CheckTime = CheckTime;
            getHotListPasseringerResponse retVal = ((SyriTraSoapPort)(this)).getHotListPasseringer(inValue);
            sqlcode = retVal.sqlcode;
            return retVal.getHotListPasseringerResult;
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        getHotListResponse SyriTraSoapPort.getHotList(getHotListRequest request) {
            return base.Channel.getHotList(request);
        }
        
        /// <summary>
        /// Takes only the three shared arguments and returns whatever DataSet the server sends for
        /// getHotList.
        /// </summary>
        public System.Data.DataSet getHotList(string Brukernavn, string Passord, string ArrangementUID, out int sqlcode) {
            getHotListRequest inValue = new getHotListRequest();
            inValue.Brukernavn = Brukernavn;
            inValue.Passord = Passord;
            inValue.ArrangementUID = ArrangementUID;
            getHotListResponse retVal = ((SyriTraSoapPort)(this)).getHotList(inValue);
            sqlcode = retVal.sqlcode;
            return retVal.getHotListResult;
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        RemoveFromHotListResponse SyriTraSoapPort.RemoveFromHotList(RemoveFromHotListRequest request) {
            return base.Channel.RemoveFromHotList(request);
        }
        
        /// <summary>
        /// The parameter and the request member are both spelled ArrrangementUID here. Startnummer
        /// is a string, so the server decides how it is matched.
        /// </summary>
        public System.Data.DataSet RemoveFromHotList(string Brukernavn, string Passord, string ArrrangementUID, string Startnummer, out int sqlcode) {
            RemoveFromHotListRequest inValue = new RemoveFromHotListRequest();
            inValue.Brukernavn = Brukernavn;
            inValue.Passord = Passord;
            // Assigns the member named ArrrangementUID on the request. Any other spelling would
            // not compile against that request type.
            inValue.ArrrangementUID = ArrrangementUID;
            inValue.Startnummer = Startnummer;
            RemoveFromHotListResponse retVal = ((SyriTraSoapPort)(this)).RemoveFromHotList(inValue);
            sqlcode = retVal.sqlcode;
            return retVal.RemoveFromHotListResult;
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        addToHotListResponse SyriTraSoapPort.addToHotList(addToHotListRequest request) {
            return base.Channel.addToHotList(request);
        }
        
        /// <summary>
        /// Has exactly the same parameter list as RemoveFromHotList, so calling the wrong one of
        /// the two compiles and silently does the opposite operation.
        /// </summary>
        public System.Data.DataSet addToHotList(string Brukernavn, string Passord, string ArrrangementUID, string Startnummer, out int sqlcode) {
            addToHotListRequest inValue = new addToHotListRequest();
            inValue.Brukernavn = Brukernavn;
            inValue.Passord = Passord;
            inValue.ArrrangementUID = ArrrangementUID;
            inValue.Startnummer = Startnummer;
            addToHotListResponse retVal = ((SyriTraSoapPort)(this)).addToHotList(inValue);
            sqlcode = retVal.sqlcode;
            return retVal.addToHotListResult;
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        getDeltakerPasseringerFromStartNummerResponse SyriTraSoapPort.getDeltakerPasseringerFromStartNummer(getDeltakerPasseringerFromStartNummerRequest request) {
            return base.Channel.getDeltakerPasseringerFromStartNummer(request);
        }
        
        /// <summary>
        /// Same arguments as getDeltakerFromStartNummer below. Only the operation called differs,
        /// and with it the DataSet that comes back.
        /// </summary>
        public System.Data.DataSet getDeltakerPasseringerFromStartNummer(string Brukernavn, string Passord, string ArrangementUID, string Startnummer, out int sqlcode) {
            getDeltakerPasseringerFromStartNummerRequest inValue = new getDeltakerPasseringerFromStartNummerRequest();
            inValue.Brukernavn = Brukernavn;
            inValue.Passord = Passord;
            inValue.ArrangementUID = ArrangementUID;
            inValue.Startnummer = Startnummer;
            getDeltakerPasseringerFromStartNummerResponse retVal = ((SyriTraSoapPort)(this)).getDeltakerPasseringerFromStartNummer(inValue);
            sqlcode = retVal.sqlcode;
            return retVal.getDeltakerPasseringerFromStartNummerResult;
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        getDeltakerFromStartNummerResponse SyriTraSoapPort.getDeltakerFromStartNummer(getDeltakerFromStartNummerRequest request) {
            return base.Channel.getDeltakerFromStartNummer(request);
        }
        
        /// <summary>
        /// Sends the shared credentials and ArrangementUID plus Startnummer, then splits the reply
        /// into sqlcode and DataSet like every overload here.
        /// </summary>
        public System.Data.DataSet getDeltakerFromStartNummer(string Brukernavn, string Passord, string ArrangementUID, string Startnummer, out int sqlcode) {
            getDeltakerFromStartNummerRequest inValue = new getDeltakerFromStartNummerRequest();
            inValue.Brukernavn = Brukernavn;
            inValue.Passord = Passord;
            inValue.ArrangementUID = ArrangementUID;
            inValue.Startnummer = Startnummer;
            getDeltakerFromStartNummerResponse retVal = ((SyriTraSoapPort)(this)).getDeltakerFromStartNummer(inValue);
            sqlcode = retVal.sqlcode;
            return retVal.getDeltakerFromStartNummerResult;
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        getResultatListeByKlasseResponse SyriTraSoapPort.getResultatListeByKlasse(getResultatListeByKlasseRequest request) {
            return base.Channel.getResultatListeByKlasse(request);
        }
        
        /// <summary>
        /// max is passed as text: a caller limiting the list to ten rows passes "10", which is
        /// copied into inValue.max and sent unchanged. No numeric check happens on the client side.
        /// </summary>
        public System.Data.DataSet getResultatListeByKlasse(string Brukernavn, string Passord, string ArrangementUID, string KlasseUID, string StasjonOppsettUID, string max, out int sqlcode) {
            getResultatListeByKlasseRequest inValue = new getResultatListeByKlasseRequest();
            inValue.Brukernavn = Brukernavn;
            inValue.Passord = Passord;
            inValue.ArrangementUID = ArrangementUID;
            inValue.KlasseUID = KlasseUID;
            // StasjonOppsettUID is set after KlasseUID. Assignment order here does not affect the
            // wire order, which comes from the request type's own attributes.
            inValue.StasjonOppsettUID = StasjonOppsettUID;
            inValue.max = max;
            getResultatListeByKlasseResponse retVal = ((SyriTraSoapPort)(this)).getResultatListeByKlasse(inValue);
            sqlcode = retVal.sqlcode;
            return retVal.getResultatListeByKlasseResult;
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        getNyligePasseringerByStationResponse SyriTraSoapPort.getNyligePasseringerByStation(getNyligePasseringerByStationRequest request) {
            return base.Channel.getNyligePasseringerByStation(request);
        }
        
        /// <summary>
        /// Like getNyligePasseringer but with an added StasjonOppsettUID. CheckTime and
        /// StasjonOppsettUID are both forwarded as plain strings.
        /// </summary>
        public System.Data.DataSet getNyligePasseringerByStation(string Brukernavn, string Passord, string ArrangementUID, string CheckTime, string StasjonOppsettUID, out int sqlcode) {
            getNyligePasseringerByStationRequest inValue = new getNyligePasseringerByStationRequest();
            inValue.Brukernavn = Brukernavn;
            inValue.Passord = Passord;
            inValue.ArrangementUID = ArrangementUID;
            inValue.CheckTime = CheckTime;
            inValue.StasjonOppsettUID = StasjonOppsettUID;
            getNyligePasseringerByStationResponse retVal = ((SyriTraSoapPort)(this)).getNyligePasseringerByStation(inValue);
            sqlcode = retVal.sqlcode;
            return retVal.getNyligePasseringerByStationResult;
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        getNyligePasseringerBigScreenResponse SyriTraSoapPort.getNyligePasseringerBigScreen(getNyligePasseringerBigScreenRequest request) {
            return base.Channel.getNyligePasseringerBigScreen(request);
        }
        
        /// <summary>
        /// Takes the same arguments as getNyligePasseringer; only the operation name differs.
        /// </summary>
        public System.Data.DataSet getNyligePasseringerBigScreen(string Brukernavn, string Passord, string ArrangementUID, string CheckTime, out int sqlcode) {
            getNyligePasseringerBigScreenRequest inValue = new getNyligePasseringerBigScreenRequest();
            inValue.Brukernavn = Brukernavn;
            inValue.Passord = Passord;
            inValue.ArrangementUID = ArrangementUID;
            inValue.CheckTime = CheckTime;
            getNyligePasseringerBigScreenResponse retVal = ((SyriTraSoapPort)(this)).getNyligePasseringerBigScreen(inValue);
            sqlcode = retVal.sqlcode;
            return retVal.getNyligePasseringerBigScreenResult;
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        getResultatListeBigScreenResponse SyriTraSoapPort.getResultatListeBigScreen(getResultatListeBigScreenRequest request) {
            return base.Channel.getResultatListeBigScreen(request);
        }
        
        /// <summary>
        /// LastKlasseNum is sent as a string. This overload keeps no record of it between calls, so
        /// a caller paging through classes must supply the value each time.
        /// </summary>
        public System.Data.DataSet getResultatListeBigScreen(string Brukernavn, string Passord, string ArrangementUID, string LastKlasseNum, out int sqlcode) {
            getResultatListeBigScreenRequest inValue = new getResultatListeBigScreenRequest();
            inValue.Brukernavn = Brukernavn;
            inValue.Passord = Passord;
            inValue.ArrangementUID = ArrangementUID;
            inValue.LastKlasseNum = LastKlasseNum;
            getResultatListeBigScreenResponse retVal = ((SyriTraSoapPort)(this)).getResultatListeBigScreen(inValue);
            sqlcode = retVal.sqlcode;
            return retVal.getResultatListeBigScreenResult;
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        getNyligePasseringerResponse SyriTraSoapPort.getNyligePasseringer(getNyligePasseringerRequest request) {
            return base.Channel.getNyligePasseringer(request);
        }
        
        /// <summary>
        /// Sends credentials, ArrangementUID and CheckTime. As with the other CheckTime overloads,
        /// the string is not interpreted here.
        /// </summary>
        public System.Data.DataSet getNyligePasseringer(string Brukernavn, string Passord, string ArrangementUID, string CheckTime, out int sqlcode) {
            getNyligePasseringerRequest inValue = new getNyligePasseringerRequest();
            inValue.Brukernavn = Brukernavn;
            inValue.Passord = Passord;
            inValue.ArrangementUID = ArrangementUID;
            inValue.CheckTime = CheckTime;
            getNyligePasseringerResponse retVal = ((SyriTraSoapPort)(this)).getNyligePasseringer(inValue);
            sqlcode = retVal.sqlcode;
            return retVal.getNyligePasseringerResult;
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        getPuljerResponse SyriTraSoapPort.getPuljer(getPuljerRequest request) {
            return base.Channel.getPuljer(request);
        }
        
        /// <summary>
        /// Takes only the three shared arguments, like getStasjonsOppsett, getKlasser,
        /// getResultatListe, getStartListe, getDeltakerListe, getStations and getHotList.
        /// </summary>
        public System.Data.DataSet getPuljer(string Brukernavn, string Passord, string ArrangementUID, out int sqlcode) {
            getPuljerRequest inValue = new getPuljerRequest();
            inValue.Brukernavn = Brukernavn;
            inValue.Passord = Passord;
            inValue.ArrangementUID = ArrangementUID;
            getPuljerResponse retVal = ((SyriTraSoapPort)(this)).getPuljer(inValue);
            sqlcode = retVal.sqlcode;
            return retVal.getPuljerResult;
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        getStasjonsOppsettResponse SyriTraSoapPort.getStasjonsOppsett(getStasjonsOppsettRequest request) {
            return base.Channel.getStasjonsOppsett(request);
        }
        
        /// <summary>
        /// Builds the request from the three shared arguments and returns the reply's DataSet.
        /// </summary>
        public System.Data.DataSet getStasjonsOppsett(string Brukernavn, string Passord, string ArrangementUID, out int sqlcode) {
            getStasjonsOppsettRequest inValue = new getStasjonsOppsettRequest();
            inValue.Brukernavn = Brukernavn;
            inValue.Passord = Passord;
            inValue.ArrangementUID = ArrangementUID;
            getStasjonsOppsettResponse retVal = ((SyriTraSoapPort)(this)).getStasjonsOppsett(inValue);
            sqlcode = retVal.sqlcode;
            return retVal.getStasjonsOppsettResult;
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        getKlasserResponse SyriTraSoapPort.getKlasser(getKlasserRequest request) {
            return base.Channel.getKlasser(request);
        }
        
        /// <summary>
        /// Same shape as getPuljer; the DataSet returned comes from the getKlasser operation.
        /// </summary>
        public System.Data.DataSet getKlasser(string Brukernavn, string Passord, string ArrangementUID, out int sqlcode) {
            getKlasserRequest inValue = new getKlasserRequest();
            inValue.Brukernavn = Brukernavn;
            inValue.Passord = Passord;
            inValue.ArrangementUID = ArrangementUID;
            getKlasserResponse retVal = ((SyriTraSoapPort)(this)).getKlasser(inValue);
            sqlcode = retVal.sqlcode;
            return retVal.getKlasserResult;
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        getResultatListeResponse SyriTraSoapPort.getResultatListe(getResultatListeRequest request) {
            return base.Channel.getResultatListe(request);
        }
        
        /// <summary>
        /// Returns the full getResultatListe DataSet, with no class filter or max, unlike
        /// getResultatListeByKlasse.
        /// </summary>
        public System.Data.DataSet getResultatListe(string Brukernavn, string Passord, string ArrangementUID, out int sqlcode) {
            getResultatListeRequest inValue = new getResultatListeRequest();
            inValue.Brukernavn = Brukernavn;
            inValue.Passord = Passord;
            inValue.ArrangementUID = ArrangementUID;
            getResultatListeResponse retVal = ((SyriTraSoapPort)(this)).getResultatListe(inValue);
            sqlcode = retVal.sqlcode;
            return retVal.getResultatListeResult;
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        getStartListeResponse SyriTraSoapPort.getStartListe(getStartListeRequest request) {
            return base.Channel.getStartListe(request);
        }
        
        /// <summary>
        /// Builds the request from the three shared arguments and splits the reply as usual.
        /// </summary>
        public System.Data.DataSet getStartListe(string Brukernavn, string Passord, string ArrangementUID, out int sqlcode) {
            getStartListeRequest inValue = new getStartListeRequest();
            inValue.Brukernavn = Brukernavn;
            inValue.Passord = Passord;
            inValue.ArrangementUID = ArrangementUID;
            getStartListeResponse retVal = ((SyriTraSoapPort)(this)).getStartListe(inValue);
            sqlcode = retVal.sqlcode;
            return retVal.getStartListeResult;
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        getDeltakerListeResponse SyriTraSoapPort.getDeltakerListe(getDeltakerListeRequest request) {
            return base.Channel.getDeltakerListe(request);
        }
        
        /// <summary>
        /// The returned DataSet is read from getDeltakerListeResult and sqlcode from the same
        /// response object.
        /// </summary>
        public System.Data.DataSet getDeltakerListe(string Brukernavn, string Passord, string ArrangementUID, out int sqlcode) {
            getDeltakerListeRequest inValue = new getDeltakerListeRequest();
            inValue.Brukernavn = Brukernavn;
            inValue.Passord = Passord;
            inValue.ArrangementUID = ArrangementUID;
            getDeltakerListeResponse retVal = ((SyriTraSoapPort)(this)).getDeltakerListe(inValue);
            sqlcode = retVal.sqlcode;
            return retVal.getDeltakerListeResult;
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        AddTagPairResponse SyriTraSoapPort.AddTagPair(AddTagPairRequest request) {
            return base.Channel.AddTagPair(request);
        }
        
        /// <summary>
        /// The only overload in this class that writes data using tags and a start number. It sends
        /// no credentials, only the five strings in AddTagPairRequest.
        /// </summary>
        public System.Data.DataSet AddTagPair(string arrangementID, string tag1, string tag2, string tag3, string startNumber, out int sqlcode) {
            AddTagPairRequest inValue = new AddTagPairRequest();
            inValue.arrangementID = arrangementID;
            inValue.tag1 = tag1;
            inValue.tag2 = tag2;
            inValue.tag3 = tag3;
            inValue.startNumber = startNumber;
            // The positional constructor of AddTagPairRequest would give the same message; the
            // field-by-field form is used here instead.
            AddTagPairResponse retVal = ((SyriTraSoapPort)(this)).AddTagPair(inValue);
            sqlcode = retVal.sqlcode;
            return retVal.AddTagPairResult;
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        getStationsResponse SyriTraSoapPort.getStations(getStationsRequest request) {
            return base.Channel.getStations(request);
        }
        
        /// <summary>
        /// Fills the three members of getStationsRequest and returns getStationsResult together
        /// with sqlcode.
        /// </summary>
        public System.Data.DataSet getStations(string Brukernavn, string Passord, string ArrangementUID, out int sqlcode) {
            getStationsRequest inValue = new getStationsRequest();
            inValue.Brukernavn = Brukernavn;
            inValue.Passord = Passord;
            inValue.ArrangementUID = ArrangementUID;
            getStationsResponse retVal = ((SyriTraSoapPort)(this)).getStations(inValue);
            sqlcode = retVal.sqlcode;
            return retVal.getStationsResult;
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        getArrangementResponse SyriTraSoapPort.getArrangement(getArrangementRequest request) {
            return base.Channel.getArrangement(request);
        }
        
        /// <summary>
        /// The only overload here without an ArrangementUID. It sends just Brukernavn and Passord.
        /// </summary>
        public System.Data.DataSet getArrangement(string Brukernavn, string Passord, out int sqlcode) {
            getArrangementRequest inValue = new getArrangementRequest();
            inValue.Brukernavn = Brukernavn;
            inValue.Passord = Passord;
            getArrangementResponse retVal = ((SyriTraSoapPort)(this)).getArrangement(inValue);
            // As in every overload, sqlcode is copied before the DataSet is returned, and both
            // come from the single response object retVal.
            sqlcode = retVal.sqlcode;
            return retVal.getArrangementResult;
        }
    }
}
#pragma warning restore 1591
