namespace BrareLin.Clients.GatewayPrint {
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using System.ServiceModel;
    using System.Threading.Tasks;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [ServiceContractAttribute(ConfigurationName="GatewayPrint.IPrintService")]
    public interface IPrintService {

        [OperationContractAttribute()]
        ServicePingResult Ping();
        [OperationContractAttribute()]
        Task<ServicePingResult> PingAsync();

        [OperationContractAttribute()]
        PrinterInfoResult GetPrinters();
        [OperationContractAttribute()]
        Task<PrinterInfoResult> GetPrintersAsync();

        [OperationContractAttribute()]
        void PrintDocument(PrintRequest printRequest);
        [OperationContractAttribute()]
        Task PrintDocumentAsync(PrintRequest printRequest);
    }

    [DataContractAttribute()]
    public partial class ServicePingResult {
        [DataMemberAttribute()]
        public string MachineName { get; set; }
        [DataMemberAttribute()]
        public DateTimeOffset Time { get; set; }
    }

    [DataContractAttribute()]
    public partial class PrinterInfoResult {
        [DataMemberAttribute()]
        public List<string> Printers { get; set; }
    }

    [DataContractAttribute()]
    public partial class PrintRequest {
        [DataMemberAttribute()]
        public string PrinterName { get; set; }
        [DataMemberAttribute()]
        public string DocumentName { get; set; }
        [DataMemberAttribute()]
        public byte[] Content { get; set; }
    }
}
