/*
 * When a Bluetooth GATT characteristic notification starts this background task, it decodes the
 * notified bytes into a HeartRateSample and shows a toast with the heart rate. Toasts are
 * throttled through a "_lastNotify" timestamp kept in the "AppSettings" local settings container,
 * which survives between task runs. The deferral taken first is released in the finally block, so
 * every path, including the early throttle return and exceptions, signals completion.
 */
using System;
using Newtonsoft.Json;
using Windows.ApplicationModel.Background;
using Windows.Data.Xml.Dom;
using Windows.Devices.Bluetooth.Background;
using Windows.Storage;
using Windows.UI.Notifications;
namespace PolarH7Background
{
    public sealed class HeartRateBackgroundTask : IBackgroundTask
    {
        private ApplicationDataContainer container;

        public async void Run(IBackgroundTaskInstance taskInstance)
        {
            // Run is async void, so the deferral tells the system the task is still working until
            // Complete is called.
            var deferral = taskInstance.GetDeferral();
            try
            {
                var details = (GattCharacteristicNotificationTriggerDetails)
                                                        taskInstance.TriggerDetails;
                // details.Value holds the raw characteristic payload that the parser decodes.
                var measurement = HeartRateParser.ProcessData(details.Value);

                ApplicationDataContainer localSettings = ApplicationData.Current.LocalSettings;
                if (localSettings.Containers.ContainsKey("AppSettings"))
                    container = localSettings.Containers["AppSettings"];
                else
                    container = localSettings.CreateContainer("AppSettings", ApplicationDataCreateDisposition.Always);

                // For example, a toast at 12:00:00 and a notification at 12:00:05 gives 5 seconds,
                // below 8, so no toast is shown and the stored time stays unchanged.
                if (container.Values.ContainsKey("_lastNotify") &&
                    (DateTime.Now - JsonConvert.DeserializeObject<DateTime>((string)container.Values["_lastNotify"])).TotalSeconds < 8)
                {
                    return;
                }

                // The time is stored as a JSON string so the comparison above can deserialize it
                // back into a DateTime.
                if (container.Values.ContainsKey("_lastNotify"))
                    container.Values["_lastNotify"] = JsonConvert.SerializeObject(DateTime.Now);
                else
                    container.Values.Add("_lastNotify", JsonConvert.SerializeObject(DateTime.Now));

                string message = string.Format("Heart rate changed to {0} .", measurement.HeartRateValue);
                XmlDocument toastXml = ToastNotificationManager.GetTemplateContent(ToastTemplateType.ToastText01);
                // ToastText01 has a single text element, which this XPath selects.
                IXmlNode node = toastXml.SelectSingleNode("/toast/visual/binding/text");
                node.InnerText = message;
                ToastNotification toast = new ToastNotification(toastXml);
                ToastNotifier notifier = ToastNotificationManager.CreateToastNotifier();
                notifier.Show(toast);
            }
            finally
            {
                deferral.Complete();
            }
        }
    }
}
