namespace BrareLin.Clients.AppManage {
    using System;
    using System.ServiceModel;
    using System.Threading.Tasks;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [ServiceContractAttribute(ConfigurationName="AppManage.IAppManageService")]
    public interface IAppManageService {

        [OperationContractAttribute()]
        void PublishEvent(Guid organizationId, string sender, string eventName, string jsonEventData, double timeToLiveInMinutes);
        [OperationContractAttribute()]
        Task PublishEventAsync(Guid organizationId, string sender, string eventName, string jsonEventData, double timeToLiveInMinutes);

        [OperationContractAttribute()]
        void LoadEvteTroSetup();
        [OperationContractAttribute()]
        Task LoadEvteTroSetupAsync();
    }
}
