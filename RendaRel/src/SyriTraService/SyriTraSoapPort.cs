using System;
using System.CodeDom.Compiler;
using System.ServiceModel;
using System.Xml.Serialization;

namespace RendaRel.SyriTraService
{
	[System.ServiceModel.ServiceContractAttribute(Namespace="http://ws.example:5050/SyriTraWeb/SYRITRA", ConfigurationName="SyriTraService.SyriTraSoapPort")]
	[GeneratedCode("System.ServiceModel", "4.0.0.0")]
	public interface SyriTraSoapPort
	{
		[XmlSerializerFormat(SupportFaults = true)]
		[OperationContract(Action="http://ws.example:5050/SyriTraWeb/SyriTra/updateTimesWeb", ReplyAction="*")]
		[FaultContract(typeof(string), Action="http://ws.example:5050/SyriTraWeb/SyriTra/updateTimesWeb", Name="error")]
		updateTimesWebResponse updateTimesWeb(updateTimesWebRequest request);
		[FaultContract(typeof(string), Action="http://ws.example:5050/SyriTraWeb/SyriTra/getDeltakerfromChipID", Name="error")]
		[XmlSerializerFormat(SupportFaults = true)]
		[OperationContract(Action="http://ws.example:5050/SyriTraWeb/SyriTra/getDeltakerfromChipID", ReplyAction="*")]
		getDeltakerfromChipIDResponse getDeltakerfromChipID(getDeltakerfromChipIDRequest request);
		[FaultContract(typeof(string), Action="http://ws.example:5050/SyriTraWeb/SyriTra/getHotListPasseringer", Name="error")]
		[XmlSerializerFormat(SupportFaults = true)]
		[OperationContract(Action="http://ws.example:5050/SyriTraWeb/SyriTra/getHotListPasseringer", ReplyAction="*")]
		getHotListPasseringerResponse getHotListPasseringer(getHotListPasseringerRequest request);
		[OperationContract(Action="http://ws.example:5050/SyriTraWeb/SyriTra/getHotList", ReplyAction="*")]
		[FaultContract(typeof(string), Action="http://ws.example:5050/SyriTraWeb/SyriTra/getHotList", Name="error")]
		[XmlSerializerFormat(SupportFaults = true)]
		getHotListResponse getHotList(getHotListRequest request);
		[XmlSerializerFormat(SupportFaults = true)]
		[OperationContract(Action="http://ws.example:5050/SyriTraWeb/SyriTra/RemoveFromHotList", ReplyAction="*")]
		[FaultContract(typeof(string), Action="http://ws.example:5050/SyriTraWeb/SyriTra/RemoveFromHotList", Name="error")]
		RemoveFromHotListResponse RemoveFromHotList(RemoveFromHotListRequest request);
		[FaultContract(typeof(string), Action="http://ws.example:5050/SyriTraWeb/SyriTra/addToHotList", Name="error")]
		[XmlSerializerFormat(SupportFaults = true)]
		[OperationContract(Action="http://ws.example:5050/SyriTraWeb/SyriTra/addToHotList", ReplyAction="*")]
		addToHotListResponse addToHotList(addToHotListRequest request);
		[OperationContract(Action="http://ws.example:5050/SyriTraWeb/SyriTra/getDeltakerPasseringerFromStartNummer", ReplyAction="*")]
		[FaultContract(typeof(string), Action="http://ws.example:5050/SyriTraWeb/SyriTra/getDeltakerPasseringerFromStartNummer", Name="error")]
		[XmlSerializerFormat(SupportFaults = true)]
		getDeltakerPasseringerFromStartNummerResponse getDeltakerPasseringerFromStartNummer(getDeltakerPasseringerFromStartNummerRequest request);
		[FaultContract(typeof(string), Action="http://ws.example:5050/SyriTraWeb/SyriTra/getDeltakerFromStartNummer", Name="error")]
		[OperationContract(Action="http://ws.example:5050/SyriTraWeb/SyriTra/getDeltakerFromStartNummer", ReplyAction="*")]
		[XmlSerializerFormat(SupportFaults = true)]
		getDeltakerFromStartNummerResponse getDeltakerFromStartNummer(getDeltakerFromStartNummerRequest request);
		[OperationContract(Action="http://ws.example:5050/SyriTraWeb/SyriTra/getResultatListeByKlasse", ReplyAction="*")]
		[FaultContract(typeof(string), Action="http://ws.example:5050/SyriTraWeb/SyriTra/getResultatListeByKlasse", Name="error")]
		[XmlSerializerFormat(SupportFaults = true)]
		getResultatListeByKlasseResponse getResultatListeByKlasse(getResultatListeByKlasseRequest request);
		[OperationContract(Action="http://ws.example:5050/SyriTraWeb/SyriTra/getNyligePasseringerByStation", ReplyAction="*")]
		[FaultContract(typeof(string), Action="http://ws.example:5050/SyriTraWeb/SyriTra/getNyligePasseringerByStation", Name="error")]
		[XmlSerializerFormat(SupportFaults = true)]
		getNyligePasseringerByStationResponse getNyligePasseringerByStation(getNyligePasseringerByStationRequest request);
		[XmlSerializerFormat(SupportFaults = true)]
		[OperationContract(Action="http://ws.example:5050/SyriTraWeb/SyriTra/getNyligePasseringerBigScreen", ReplyAction="*")]
		[FaultContract(typeof(string), Action="http://ws.example:5050/SyriTraWeb/SyriTra/getNyligePasseringerBigScreen", Name="error")]
		getNyligePasseringerBigScreenResponse getNyligePasseringerBigScreen(getNyligePasseringerBigScreenRequest request);
		[XmlSerializerFormat(SupportFaults = true)]
		[OperationContract(Action="http://ws.example:5050/SyriTraWeb/SyriTra/getResultatListeBigScreen", ReplyAction="*")]
		[FaultContract(typeof(string), Action="http://ws.example:5050/SyriTraWeb/SyriTra/getResultatListeBigScreen", Name="error")]
		getResultatListeBigScreenResponse getResultatListeBigScreen(getResultatListeBigScreenRequest request);
		[XmlSerializerFormat(SupportFaults = true)]
		[OperationContract(Action="http://ws.example:5050/SyriTraWeb/SyriTra/getNyligePasseringer", ReplyAction="*")]
		[FaultContract(typeof(string), Action="http://ws.example:5050/SyriTraWeb/SyriTra/getNyligePasseringer", Name="error")]
		getNyligePasseringerResponse getNyligePasseringer(getNyligePasseringerRequest request);
		[XmlSerializerFormat(SupportFaults = true)]
		[OperationContract(Action="http://ws.example:5050/SyriTraWeb/SyriTra/getPuljer", ReplyAction="*")]
		[FaultContract(typeof(string), Action="http://ws.example:5050/SyriTraWeb/SyriTra/getPuljer", Name="error")]
		getPuljerResponse getPuljer(getPuljerRequest request);
		[OperationContract(Action="http://ws.example:5050/SyriTraWeb/SyriTra/getStasjonsOppsett", ReplyAction="*")]
		[XmlSerializerFormat(SupportFaults = true)]
		[FaultContract(typeof(string), Action="http://ws.example:5050/SyriTraWeb/SyriTra/getStasjonsOppsett", Name="error")]
		getStasjonsOppsettResponse getStasjonsOppsett(getStasjonsOppsettRequest request);
		[FaultContract(typeof(string), Action="http://ws.example:5050/SyriTraWeb/SyriTra/getKlasser", Name="error")]
		[OperationContract(Action="http://ws.example:5050/SyriTraWeb/SyriTra/getKlasser", ReplyAction="*")]
		[XmlSerializerFormat(SupportFaults = true)]
		getKlasserResponse getKlasser(getKlasserRequest request);
		[OperationContract(Action="http://ws.example:5050/SyriTraWeb/SyriTra/getResultatListe", ReplyAction="*")]
		[FaultContract(typeof(string), Action="http://ws.example:5050/SyriTraWeb/SyriTra/getResultatListe", Name="error")]
		[XmlSerializerFormat(SupportFaults = true)]
		getResultatListeResponse getResultatListe(getResultatListeRequest request);
		[XmlSerializerFormat(SupportFaults = true)]
		[OperationContract(Action="http://ws.example:5050/SyriTraWeb/SyriTra/getStartListe", ReplyAction="*")]
		[FaultContract(typeof(string), Action="http://ws.example:5050/SyriTraWeb/SyriTra/getStartListe", Name="error")]
		getStartListeResponse getStartListe(getStartListeRequest request);
		[XmlSerializerFormat(SupportFaults = true)]
		[OperationContract(Action="http://ws.example:5050/SyriTraWeb/SyriTra/getDeltakerListe", ReplyAction="*")]
		[FaultContract(typeof(string), Action="http://ws.example:5050/SyriTraWeb/SyriTra/getDeltakerListe", Name="error")]
		getDeltakerListeResponse getDeltakerListe(getDeltakerListeRequest request);
		[XmlSerializerFormat(SupportFaults = true)]
		[OperationContract(Action="http://ws.example:5050/SyriTraWeb/SyriTra/AddTagPair", ReplyAction="*")]
		[FaultContract(typeof(string), Action="http://ws.example:5050/SyriTraWeb/SyriTra/AddTagPair", Name="error")]
		AddTagPairResponse AddTagPair(AddTagPairRequest request);
		[FaultContract(typeof(string), Action="http://ws.example:5050/SyriTraWeb/SyriTra/getStations", Name="error")]
		[XmlSerializerFormat(SupportFaults = true)]
		[OperationContract(Action="http://ws.example:5050/SyriTraWeb/SyriTra/getStations", ReplyAction="*")]
		getStationsResponse getStations(getStationsRequest request);
		[XmlSerializerFormat(SupportFaults = true)]
		[OperationContract(Action="http://ws.example:5050/SyriTraWeb/Syritra/getArrangement", ReplyAction="*")]
		[FaultContract(typeof(string), Action="http://ws.example:5050/SyriTraWeb/Syritra/getArrangement", Name="error")]
		getArrangementResponse getArrangement(getArrangementRequest request);
	}
}
