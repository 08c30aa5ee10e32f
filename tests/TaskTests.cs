/*
 * Drives each task as the host does and checks that it toasts the first reading, stays silent
 * right after, and toasts again once the stored _lastNotify time is set nine seconds back.
 */
using System;
using System.IO;
using Newtonsoft.Json;
using PolarH7Background;
using Windows.ApplicationModel.Background;
using Windows.Devices.Bluetooth.Background;
using Windows.Storage;
using Xunit;
using Buffer = Windows.Storage.Streams.Buffer;

// One class, so that the tasks, which share the settings and the console, never run in parallel.
public class TaskTests
{
    // Runs the task once, as the host does for one notification, and returns what it printed.
    private static string Notify(IBackgroundTask task, params byte[] bytes)
    {
        var output = new StringWriter();
        var console = Console.Out;
        // The stub notifier writes toasts to the console, so redirecting it captures them; the
        // finally restores it even when the task throws.
        Console.SetOut(output);
        try
        {
            var instance = new BackgroundTaskInstance(
                new GattCharacteristicNotificationTriggerDetails(new Buffer(bytes)));
            task.Run(instance);
            instance.Completed.Wait();
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    [Theory]
    [InlineData(typeof(HeartRateBackgroundTask))]
    [InlineData(typeof(PolarH7Task))]
    public void ShowsAtMostOneToastEveryEightSeconds(Type taskType)
    {
        var settings = ApplicationData.Current.LocalSettings;
        // Both theory cases share ApplicationData.Current, so the earlier run's time is removed
        // first; the check is needed because the indexer throws before any task has created
        // AppSettings.
        if (settings.Containers.ContainsKey("AppSettings"))
            settings.Containers["AppSettings"].Values.Remove("_lastNotify");
        var task = (IBackgroundTask)Activator.CreateInstance(taskType);

        Assert.Equal("Toast: Heart rate changed to 72 ." + Environment.NewLine, Notify(task, 0x00, 72));
        Assert.Equal("", Notify(task, 0x00, 80));

        // Nine seconds back is one past the eight-second gap, stored as a JSON date string.
        settings.Containers["AppSettings"].Values["_lastNotify"] =
            JsonConvert.SerializeObject(DateTime.Now.AddSeconds(-9));
        Assert.Equal("Toast: Heart rate changed to 300 ." + Environment.NewLine,
            Notify(task, 0x09, 0x2C, 0x01, 0x10, 0x00));
    }
}
