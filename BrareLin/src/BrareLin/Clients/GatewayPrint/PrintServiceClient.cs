namespace BrareLin.Clients.GatewayPrint {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class PrintServiceClient : System.ServiceModel.ClientBase<BrareLin.Clients.GatewayPrint.IPrintService>, BrareLin.Clients.GatewayPrint.IPrintService {
        
        public PrintServiceClient() {
        }
        
        public PrintServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public PrintServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public PrintServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public PrintServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public BrareLin.Clients.GatewayPrint.ServicePingResult Ping() {
            return base.Channel.Ping();
        }
        
        public System.Threading.Tasks.Task<BrareLin.Clients.GatewayPrint.ServicePingResult> PingAsync() {
            return base.Channel.PingAsync();
        }
        
        public BrareLin.Clients.GatewayPrint.PrinterInfoResult GetPrinters() {
            return base.Channel.GetPrinters();
        }
        
        public System.Threading.Tasks.Task<BrareLin.Clients.GatewayPrint.PrinterInfoResult> GetPrintersAsync() {
            return base.Channel.GetPrintersAsync();
        }
        
        public void PrintDocument(BrareLin.Clients.GatewayPrint.PrintRequest printRequest) {
            base.Channel.PrintDocument(printRequest);
        }
        
        public System.Threading.Tasks.Task PrintDocumentAsync(BrareLin.Clients.GatewayPrint.PrintRequest printRequest) {
            return base.Channel.PrintDocumentAsync(printRequest);
        }
        
        public void ChangeTraceId(string traceId) {
            WcfUtility.UpsertMessageHeader<BrareLin.Clients.GatewayPrint.PrintServiceClient, BrareLin.Clients.GatewayPrint.IPrintService>(
                this, "TraceCorrelationId", "http://cloud.vendor.example/sollerio", traceId);
        }
        
        public void ChangeApplication(string application) {
            WcfUtility.UpsertMessageHeader<BrareLin.Clients.GatewayPrint.PrintServiceClient, BrareLin.Clients.GatewayPrint.IPrintService>(
                this, "TraceSourceApplication", "http://cloud.vendor.example/sollerio", application);
        }
        
        public void ChangeOrganizationId(string organizationId) {
            WcfUtility.UpsertMessageHeader<BrareLin.Clients.GatewayPrint.PrintServiceClient, BrareLin.Clients.GatewayPrint.IPrintService>(
                this, "OrganizationId", "http://cloud.vendor.example/sollerio", organizationId);
        }
    }
}
