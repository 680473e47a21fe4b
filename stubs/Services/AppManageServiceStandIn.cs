// Stand-in for the cloud AppManageService (a server that cannot be had here): the project's own
// contract served by a Mono ServiceHost, the published events kept in memory.
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Threading.Tasks;
using BrareLin.Clients.AppManage;

namespace Enterprise.StandIns
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Single)]
    public class AppManageServiceStandIn : IAppManageService
    {
        /// <summary>
        /// Each event as organization|sender|name|data|minutes to live.
        /// </summary>
        public List<string> PublishedEvents { get; } = new List<string>();

        /// <summary>
        /// How often the EvteTro setup was loaded.
        /// </summary>
        public int SetupLoads { get; private set; }

        public List<string> LastCallHeaders { get; private set; }

        public void PublishEvent(Guid organizationId, string sender, string eventName, string jsonEventData, double timeToLiveInMinutes)
        {
            LastCallHeaders = MessageHeaders.Trace();
            PublishedEvents.Add(string.Join("|", organizationId, sender, eventName, jsonEventData, timeToLiveInMinutes));
        }

        public Task PublishEventAsync(Guid organizationId, string sender, string eventName, string jsonEventData, double timeToLiveInMinutes)
        {
            PublishEvent(organizationId, sender, eventName, jsonEventData, timeToLiveInMinutes);
            return Task.FromResult(0);
        }

        public void LoadEvteTroSetup()
        {
            LastCallHeaders = MessageHeaders.Trace();
            SetupLoads++;
        }

        public Task LoadEvteTroSetupAsync()
        {
            LoadEvteTroSetup();
            return Task.FromResult(0);
        }
    }
}
