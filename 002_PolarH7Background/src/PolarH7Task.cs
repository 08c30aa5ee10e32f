/*
 * Runs when a GATT characteristic notification fires: it decodes the payload with
 * Helpers.ProcessData, opens or creates the AppSettings container, and shows a toast with the
 * heart rate. A serialized time under _lastNotify limits toasts to one per eight seconds. The
 * deferral holds the task open, and the finally block completes it on every path, including the
 * early return.
 */
using System;
using Windows.ApplicationModel.Background;
using Windows.Devices.Bluetooth.Background;
using Windows.Storage;
using Windows.Data.Xml.Dom;
using Windows.UI.Notifications;
using Newtonsoft.Json;

namespace PolarH7Background
{
    public sealed class PolarH7Task : IBackgroundTask
    {
        private ApplicationDataContainer container = null;

        async public void Run(IBackgroundTaskInstance taskInstance)
        {
            var deferral = taskInstance.GetDeferral();
            try
            {
                var details = (GattCharacteristicNotificationTriggerDetails)taskInstance.TriggerDetails;
                var hrm = Helpers.ProcessData(details.Value);

                var localSettings = ApplicationData.Current.LocalSettings;
                if (!localSettings.Containers.ContainsKey("AppSettings"))
                    container = localSettings.CreateContainer("AppSettings", ApplicationDataCreateDisposition.Always);
                else
                    container = localSettings.Containers["AppSettings"];

                // With a last toast at 10:00:00 and a notification at 10:00:05, the gap is 5
                // seconds, so nothing is shown and the stored time is kept.
                if (container.Values.ContainsKey("_lastNotify") &&
                    (DateTime.Now - JsonConvert.DeserializeObject<DateTime>((string)container.Values["_lastNotify"])).TotalSeconds < 8)
                    return;

                // The time is stored before the toast, so the eight-second window starts even if
                // showing the toast fails.
                if (!container.Values.ContainsKey("_lastNotify"))
                    container.Values.Add("_lastNotify", JsonConvert.SerializeObject(DateTime.Now));
                else
                    container.Values["_lastNotify"] = JsonConvert.SerializeObject(DateTime.Now);

                var template = ToastNotificationManager.GetTemplateContent(ToastTemplateType.ToastText01);
                template.SelectSingleNode("/toast/visual/binding/text").InnerText = string.Format("Heart rate changed to {0} .", hrm.HeartRateValue);
                var toast = new ToastNotification(template);
                var toastNotifier = ToastNotificationManager.CreateToastNotifier();
                toastNotifier.Show(toast);
            }
            finally
            {
                deferral.Complete();
            }
        }
    }
}
