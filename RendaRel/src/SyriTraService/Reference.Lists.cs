namespace RendaRel.SyriTraService {
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="getResultatListeByKlasse", WrapperNamespace="http://results.example:5050/ResultsWeb/RESULTS", IsWrapped=true)]
    public partial class getResultatListeByKlasseRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.example:5050/ResultsWeb/RESULTS", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Brukernavn;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.example:5050/ResultsWeb/RESULTS", Order=1)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Passord;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.example:5050/ResultsWeb/RESULTS", Order=2)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ArrangementUID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.example:5050/ResultsWeb/RESULTS", Order=3)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string KlasseUID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.example:5050/ResultsWeb/RESULTS", Order=4)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string StasjonOppsettUID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.example:5050/ResultsWeb/RESULTS", Order=5)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string max;
        
        public getResultatListeByKlasseRequest() {
        }
        
        public getResultatListeByKlasseRequest(string Brukernavn, string Passord, string ArrangementUID, string KlasseUID, string StasjonOppsettUID, string max) {
            this.Brukernavn = Brukernavn;
            this.Passord = Passord;
            this.ArrangementUID = ArrangementUID;
            this.KlasseUID = KlasseUID;
            this.StasjonOppsettUID = StasjonOppsettUID;
            this.max = max;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="getResultatListeByKlasseResponse", WrapperNamespace="http://results.example:5050/ResultsWeb/RESULTS", IsWrapped=true)]
    public partial class getResultatListeByKlasseResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.example:5050/ResultsWeb/RESULTS", Order=0)]
        public System.Data.DataSet getResultatListeByKlasseResult;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.example:5050/ResultsWeb/RESULTS", Order=1)]
        public int sqlcode;
        
        public getResultatListeByKlasseResponse() {
        }
        
        public getResultatListeByKlasseResponse(System.Data.DataSet getResultatListeByKlasseResult, int sqlcode) {
            this.getResultatListeByKlasseResult = getResultatListeByKlasseResult;
            this.sqlcode = sqlcode;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="getNyligePasseringerByStation", WrapperNamespace="http://results.example:5050/ResultsWeb/RESULTS", IsWrapped=true)]
    public partial class getNyligePasseringerByStationRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.example:5050/ResultsWeb/RESULTS", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Brukernavn;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.example:5050/ResultsWeb/RESULTS", Order=1)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Passord;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.example:5050/ResultsWeb/RESULTS", Order=2)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ArrangementUID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.example:5050/ResultsWeb/RESULTS", Order=3)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string CheckTime;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.example:5050/ResultsWeb/RESULTS", Order=4)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string StasjonOppsettUID;
        
        public getNyligePasseringerByStationRequest() {
        }
        
        public getNyligePasseringerByStationRequest(string Brukernavn, string Passord, string ArrangementUID, string CheckTime, string StasjonOppsettUID) {
            this.Brukernavn = Brukernavn;
            this.Passord = Passord;
            this.ArrangementUID = ArrangementUID;
            this.CheckTime = CheckTime;
            this.StasjonOppsettUID = StasjonOppsettUID;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="getNyligePasseringerByStationResponse", WrapperNamespace="http://results.example:5050/ResultsWeb/RESULTS", IsWrapped=true)]
    public partial class getNyligePasseringerByStationResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.example:5050/ResultsWeb/RESULTS", Order=0)]
        public System.Data.DataSet getNyligePasseringerByStationResult;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.example:5050/ResultsWeb/RESULTS", Order=1)]
        public int sqlcode;
        
        public getNyligePasseringerByStationResponse() {
        }
        
        public getNyligePasseringerByStationResponse(System.Data.DataSet getNyligePasseringerByStationResult, int sqlcode) {
            this.getNyligePasseringerByStationResult = getNyligePasseringerByStationResult;
            this.sqlcode = sqlcode;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="getNyligePasseringerBigScreen", WrapperNamespace="http://results.example:5050/ResultsWeb/RESULTS", IsWrapped=true)]
    public partial class getNyligePasseringerBigScreenRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.example:5050/ResultsWeb/RESULTS", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Brukernavn;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.example:5050/ResultsWeb/RESULTS", Order=1)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Passord;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.example:5050/ResultsWeb/RESULTS", Order=2)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ArrangementUID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.example:5050/ResultsWeb/RESULTS", Order=3)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string CheckTime;
        
        public getNyligePasseringerBigScreenRequest() {
        }
        
        public getNyligePasseringerBigScreenRequest(string Brukernavn, string Passord, string ArrangementUID, string CheckTime) {
            this.Brukernavn = Brukernavn;
            this.Passord = Passord;
            this.ArrangementUID = ArrangementUID;
            this.CheckTime = CheckTime;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="getNyligePasseringerBigScreenResponse", WrapperNamespace="http://results.example:5050/ResultsWeb/RESULTS", IsWrapped=true)]
    public partial class getNyligePasseringerBigScreenResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.example:5050/ResultsWeb/RESULTS", Order=0)]
        public System.Data.DataSet getNyligePasseringerBigScreenResult;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.example:5050/ResultsWeb/RESULTS", Order=1)]
        public int sqlcode;
        
        public getNyligePasseringerBigScreenResponse() {
        }
        
        public getNyligePasseringerBigScreenResponse(System.Data.DataSet getNyligePasseringerBigScreenResult, int sqlcode) {
            this.getNyligePasseringerBigScreenResult = getNyligePasseringerBigScreenResult;
            this.sqlcode = sqlcode;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="getResultatListeBigScreen", WrapperNamespace="http://results.example:5050/ResultsWeb/RESULTS", IsWrapped=true)]
    public partial class getResultatListeBigScreenRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.example:5050/ResultsWeb/RESULTS", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Brukernavn;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.example:5050/ResultsWeb/RESULTS", Order=1)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Passord;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.example:5050/ResultsWeb/RESULTS", Order=2)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ArrangementUID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.example:5050/ResultsWeb/RESULTS", Order=3)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string LastKlasseNum;
        
        public getResultatListeBigScreenRequest() {
        }
        
        public getResultatListeBigScreenRequest(string Brukernavn, string Passord, string ArrangementUID, string LastKlasseNum) {
            this.Brukernavn = Brukernavn;
            this.Passord = Passord;
            this.ArrangementUID = ArrangementUID;
            this.LastKlasseNum = LastKlasseNum;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="getResultatListeBigScreenResponse", WrapperNamespace="http://results.example:5050/ResultsWeb/RESULTS", IsWrapped=true)]
    public partial class getResultatListeBigScreenResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.example:5050/ResultsWeb/RESULTS", Order=0)]
        public System.Data.DataSet getResultatListeBigScreenResult;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.example:5050/ResultsWeb/RESULTS", Order=1)]
        public int sqlcode;
        
        public getResultatListeBigScreenResponse() {
        }
        
        public getResultatListeBigScreenResponse(System.Data.DataSet getResultatListeBigScreenResult, int sqlcode) {
            this.getResultatListeBigScreenResult = getResultatListeBigScreenResult;
            this.sqlcode = sqlcode;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="getNyligePasseringer", WrapperNamespace="http://results.example:5050/ResultsWeb/RESULTS", IsWrapped=true)]
    public partial class getNyligePasseringerRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.example:5050/ResultsWeb/RESULTS", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Brukernavn;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.example:5050/ResultsWeb/RESULTS", Order=1)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Passord;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.example:5050/ResultsWeb/RESULTS", Order=2)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ArrangementUID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.example:5050/ResultsWeb/RESULTS", Order=3)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string CheckTime;
        
        public getNyligePasseringerRequest() {
        }
        
        public getNyligePasseringerRequest(string Brukernavn, string Passord, string ArrangementUID, string CheckTime) {
            this.Brukernavn = Brukernavn;
            this.Passord = Passord;
            this.ArrangementUID = ArrangementUID;
            this.CheckTime = CheckTime;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="getNyligePasseringerResponse", WrapperNamespace="http://results.example:5050/ResultsWeb/RESULTS", IsWrapped=true)]
    public partial class getNyligePasseringerResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.example:5050/ResultsWeb/RESULTS", Order=0)]
        public System.Data.DataSet getNyligePasseringerResult;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.example:5050/ResultsWeb/RESULTS", Order=1)]
        public int sqlcode;
        
        public getNyligePasseringerResponse() {
        }
        
        public getNyligePasseringerResponse(System.Data.DataSet getNyligePasseringerResult, int sqlcode) {
            this.getNyligePasseringerResult = getNyligePasseringerResult;
            this.sqlcode = sqlcode;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="getPuljer", WrapperNamespace="http://results.example:5050/ResultsWeb/RESULTS", IsWrapped=true)]
    public partial class getPuljerRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.example:5050/ResultsWeb/RESULTS", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Brukernavn;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.example:5050/ResultsWeb/RESULTS", Order=1)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Passord;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.example:5050/ResultsWeb/RESULTS", Order=2)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ArrangementUID;
        
        public getPuljerRequest() {
        }
        
        public getPuljerRequest(string Brukernavn, string Passord, string ArrangementUID) {
            this.Brukernavn = Brukernavn;
            this.Passord = Passord;
            this.ArrangementUID = ArrangementUID;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="getPuljerResponse", WrapperNamespace="http://results.example:5050/ResultsWeb/RESULTS", IsWrapped=true)]
    public partial class getPuljerResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.example:5050/ResultsWeb/RESULTS", Order=0)]
        public System.Data.DataSet getPuljerResult;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.example:5050/ResultsWeb/RESULTS", Order=1)]
        public int sqlcode;
        
        public getPuljerResponse() {
        }
        
        public getPuljerResponse(System.Data.DataSet getPuljerResult, int sqlcode) {
            this.getPuljerResult = getPuljerResult;
            this.sqlcode = sqlcode;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="getStasjonsOppsett", WrapperNamespace="http://results.example:5050/ResultsWeb/RESULTS", IsWrapped=true)]
    public partial class getStasjonsOppsettRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.example:5050/ResultsWeb/RESULTS", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Brukernavn;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.example:5050/ResultsWeb/RESULTS", Order=1)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Passord;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.example:5050/ResultsWeb/RESULTS", Order=2)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ArrangementUID;
        
        public getStasjonsOppsettRequest() {
        }
        
        public getStasjonsOppsettRequest(string Brukernavn, string Passord, string ArrangementUID) {
            this.Brukernavn = Brukernavn;
            this.Passord = Passord;
            this.ArrangementUID = ArrangementUID;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="getStasjonsOppsettResponse", WrapperNamespace="http://results.example:5050/ResultsWeb/RESULTS", IsWrapped=true)]
    public partial class getStasjonsOppsettResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.example:5050/ResultsWeb/RESULTS", Order=0)]
        public System.Data.DataSet getStasjonsOppsettResult;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.example:5050/ResultsWeb/RESULTS", Order=1)]
        public int sqlcode;
        
        public getStasjonsOppsettResponse() {
        }
        
        public getStasjonsOppsettResponse(System.Data.DataSet getStasjonsOppsettResult, int sqlcode) {
            this.getStasjonsOppsettResult = getStasjonsOppsettResult;
            this.sqlcode = sqlcode;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="getKlasser", WrapperNamespace="http://results.example:5050/ResultsWeb/RESULTS", IsWrapped=true)]
    public partial class getKlasserRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.example:5050/ResultsWeb/RESULTS", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Brukernavn;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.example:5050/ResultsWeb/RESULTS", Order=1)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Passord;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.example:5050/ResultsWeb/RESULTS", Order=2)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ArrangementUID;
        
        public getKlasserRequest() {
        }
        
        public getKlasserRequest(string Brukernavn, string Passord, string ArrangementUID) {
            this.Brukernavn = Brukernavn;
            this.Passord = Passord;
            this.ArrangementUID = ArrangementUID;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="getKlasserResponse", WrapperNamespace="http://results.example:5050/ResultsWeb/RESULTS", IsWrapped=true)]
    public partial class getKlasserResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.example:5050/ResultsWeb/RESULTS", Order=0)]
        public System.Data.DataSet getKlasserResult;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.example:5050/ResultsWeb/RESULTS", Order=1)]
        public int sqlcode;
        
        public getKlasserResponse() {
        }
        
        public getKlasserResponse(System.Data.DataSet getKlasserResult, int sqlcode) {
            this.getKlasserResult = getKlasserResult;
            this.sqlcode = sqlcode;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="getResultatListe", WrapperNamespace="http://results.example:5050/ResultsWeb/RESULTS", IsWrapped=true)]
    public partial class getResultatListeRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.example:5050/ResultsWeb/RESULTS", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Brukernavn;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.example:5050/ResultsWeb/RESULTS", Order=1)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Passord;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.example:5050/ResultsWeb/RESULTS", Order=2)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ArrangementUID;
        
        public getResultatListeRequest() {
        }
        
        public getResultatListeRequest(string Brukernavn, string Passord, string ArrangementUID) {
            this.Brukernavn = Brukernavn;
            this.Passord = Passord;
            this.ArrangementUID = ArrangementUID;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="getResultatListeResponse", WrapperNamespace="http://results.example:5050/ResultsWeb/RESULTS", IsWrapped=true)]
    public partial class getResultatListeResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.example:5050/ResultsWeb/RESULTS", Order=0)]
        public System.Data.DataSet getResultatListeResult;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.example:5050/ResultsWeb/RESULTS", Order=1)]
        public int sqlcode;
        
        public getResultatListeResponse() {
        }
        
        public getResultatListeResponse(System.Data.DataSet getResultatListeResult, int sqlcode) {
            this.getResultatListeResult = getResultatListeResult;
            this.sqlcode = sqlcode;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="getStartListe", WrapperNamespace="http://results.example:5050/ResultsWeb/RESULTS", IsWrapped=true)]
    public partial class getStartListeRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.example:5050/ResultsWeb/RESULTS", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Brukernavn;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.example:5050/ResultsWeb/RESULTS", Order=1)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Passord;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.example:5050/ResultsWeb/RESULTS", Order=2)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ArrangementUID;
        
        public getStartListeRequest() {
        }
        
        public getStartListeRequest(string Brukernavn, string Passord, string ArrangementUID) {
            this.Brukernavn = Brukernavn;
            this.Passord = Passord;
            this.ArrangementUID = ArrangementUID;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="getStartListeResponse", WrapperNamespace="http://results.example:5050/ResultsWeb/RESULTS", IsWrapped=true)]
    public partial class getStartListeResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.example:5050/ResultsWeb/RESULTS", Order=0)]
        public System.Data.DataSet getStartListeResult;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.example:5050/ResultsWeb/RESULTS", Order=1)]
        public int sqlcode;
        
        public getStartListeResponse() {
        }
        
        public getStartListeResponse(System.Data.DataSet getStartListeResult, int sqlcode) {
            this.getStartListeResult = getStartListeResult;
            this.sqlcode = sqlcode;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="getDeltakerListe", WrapperNamespace="http://results.example:5050/ResultsWeb/RESULTS", IsWrapped=true)]
    public partial class getDeltakerListeRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.example:5050/ResultsWeb/RESULTS", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Brukernavn;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.example:5050/ResultsWeb/RESULTS", Order=1)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Passord;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://results.example:5050/ResultsWeb/RESULTS", Order=2)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ArrangementUID;
        
        public getDeltakerListeRequest() {
        }
        
        public getDeltakerListeRequest(string Brukernavn, string Passord, string ArrangementUID) {
            this.Brukernavn = Brukernavn;
            this.Passord = Passord;
            this.ArrangementUID = ArrangementUID;
        }
    }
}
