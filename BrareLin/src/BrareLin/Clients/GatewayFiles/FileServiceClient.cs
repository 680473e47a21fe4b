namespace BrareLin.Clients.GatewayFiles {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class FileServiceClient : System.ServiceModel.ClientBase<BrareLin.Clients.GatewayFiles.IFileService>, BrareLin.Clients.GatewayFiles.IFileService {
        
        public FileServiceClient() {
        }
        
        public FileServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public FileServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public FileServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public FileServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public BrareLin.Clients.GatewayFiles.ServicePingResult Ping() {
            return base.Channel.Ping();
        }
        
        public System.Threading.Tasks.Task<BrareLin.Clients.GatewayFiles.ServicePingResult> PingAsync() {
            return base.Channel.PingAsync();
        }
        
        public void SendFile(BrareLin.Clients.GatewayFiles.FileResponse fileResponse) {
            base.Channel.SendFile(fileResponse);
        }
        
        public System.Threading.Tasks.Task SendFileAsync(BrareLin.Clients.GatewayFiles.FileResponse fileResponse) {
            return base.Channel.SendFileAsync(fileResponse);
        }
        
        public BrareLin.Clients.GatewayFiles.FileResponse GetFile(BrareLin.Clients.GatewayFiles.FileRequest fileRequest, bool includeContent) {
            return base.Channel.GetFile(fileRequest, includeContent);
        }
        
        public System.Threading.Tasks.Task<BrareLin.Clients.GatewayFiles.FileResponse> GetFileAsync(BrareLin.Clients.GatewayFiles.FileRequest fileRequest, bool includeContent) {
            return base.Channel.GetFileAsync(fileRequest, includeContent);
        }
        
        public System.Collections.Generic.List<BrareLin.Clients.GatewayFiles.FileResponse> GetFiles(string path, string searchPattern, bool includeContent) {
            return base.Channel.GetFiles(path, searchPattern, includeContent);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<BrareLin.Clients.GatewayFiles.FileResponse>> GetFilesAsync(string path, string searchPattern, bool includeContent) {
            return base.Channel.GetFilesAsync(path, searchPattern, includeContent);
        }
        
        public void ChangeTraceId(string traceId) {
            WcfUtility.UpsertMessageHeader<BrareLin.Clients.GatewayFiles.FileServiceClient, BrareLin.Clients.GatewayFiles.IFileService>(
                this, "TraceCorrelationId", "http://cloud.vendor.example/sollerio", traceId);
        }
        
        public void ChangeApplication(string application) {
            WcfUtility.UpsertMessageHeader<BrareLin.Clients.GatewayFiles.FileServiceClient, BrareLin.Clients.GatewayFiles.IFileService>(
                this, "TraceSourceApplication", "http://cloud.vendor.example/sollerio", application);
        }
        
        public void ChangeOrganizationId(string organizationId) {
            WcfUtility.UpsertMessageHeader<BrareLin.Clients.GatewayFiles.FileServiceClient, BrareLin.Clients.GatewayFiles.IFileService>(
                this, "OrganizationId", "http://cloud.vendor.example/sollerio", organizationId);
        }
    }
}
