// Stand-in for UTNotifications: accepts the calls and shows nothing; push gives no registration id (token).
using System;

namespace UTNotifications
{
    public class Manager
    {
        static Manager instance;
        public static Manager Instance { get { return instance ?? (instance = new Manager()); } }

        public Action<string, string> OnSendRegistrationId;   // (provider name, registration id): never called here

        public void Initialize(bool willHandleReceivedNotifications) { }
        public void CancelAllNotifications() { }
        public void ScheduleNotification(int triggerInSeconds, string title, string text, int id) { }
    }
}
