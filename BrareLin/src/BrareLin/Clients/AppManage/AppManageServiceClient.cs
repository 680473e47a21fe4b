namespace BrareLin.Clients.AppManage {
  [System.Diagnostics.DebuggerStepThrough()]
  [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
  public class AppManageServiceClient : System.ServiceModel.ClientBase<IAppManageService>, IAppManageService {
    public AppManageServiceClient() {
    }
    
    public AppManageServiceClient(string endpointConfigurationName) : 
            base(endpointConfigurationName) {
    }
    
    public AppManageServiceClient(string endpointConfigurationName, string remoteAddress) : 
            base(endpointConfigurationName, remoteAddress) {
    }
    
    public AppManageServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
            base(endpointConfigurationName, remoteAddress) {
    }
    
    public AppManageServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
            base(binding, remoteAddress) {
    }
    
    public void PublishEvent(System.Guid organizationId, string sender, string eventName, string jsonEventData, double timeToLiveInMinutes) {
      base.Channel.PublishEvent(organizationId, sender, eventName, jsonEventData, timeToLiveInMinutes);
    }
    
    public System.Threading.Tasks.Task PublishEventAsync(System.Guid organizationId, string sender, string eventName, string jsonEventData, double timeToLiveInMinutes) {
      return base.Channel.PublishEventAsync(organizationId, sender, eventName, jsonEventData, timeToLiveInMinutes);
    }
    
    public void LoadEvteTroSetup() {
      base.Channel.LoadEvteTroSetup();
    }
    
    public System.Threading.Tasks.Task LoadEvteTroSetupAsync() {
      return base.Channel.LoadEvteTroSetupAsync();
    }
  }
}
