namespace BrareLin.Clients.GatewayFiles {
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using System.ServiceModel;
    using System.Threading.Tasks;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [ServiceContractAttribute(ConfigurationName="GatewayFiles.IFileService")]
    public interface IFileService {

        [OperationContractAttribute()]
        ServicePingResult Ping();
        [OperationContractAttribute()]
        Task<ServicePingResult> PingAsync();

        [OperationContractAttribute()]
        void SendFile(FileResponse fileResponse);
        [OperationContractAttribute()]
        Task SendFileAsync(FileResponse fileResponse);

        [OperationContractAttribute()]
        FileResponse GetFile(FileRequest fileRequest, bool includeContent);
        [OperationContractAttribute()]
        Task<FileResponse> GetFileAsync(FileRequest fileRequest, bool includeContent);

        [OperationContractAttribute()]
        List<FileResponse> GetFiles(string path, string searchPattern, bool includeContent);
        [OperationContractAttribute()]
        Task<List<FileResponse>> GetFilesAsync(string path, string searchPattern, bool includeContent);
    }

    [DataContractAttribute()]
    public partial class ServicePingResult {
        [DataMemberAttribute()]
        public string MachineName { get; set; }
        [DataMemberAttribute()]
        public DateTimeOffset Time { get; set; }
    }

    [DataContractAttribute()]
    public partial class FileRequest {
        [DataMemberAttribute()]
        public string Path { get; set; }
    }

    [DataContractAttribute()]
    public partial class FileResponse {
        [DataMemberAttribute()]
        public string Path { get; set; }
        [DataMemberAttribute()]
        public long Length { get; set; }
        [DataMemberAttribute()]
        public byte[] Content { get; set; }
    }
}
