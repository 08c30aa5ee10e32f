// Plays the background-task host: the task named by its entry point is created and run once for
// each notification, one line of hex bytes on standard input.
using System;
using PolarH7Background;
using Windows.ApplicationModel.Background;
using Windows.Devices.Bluetooth.Background;
using Buffer = Windows.Storage.Streams.Buffer;

var taskType = typeof(HeartRateBackgroundTask).Assembly.GetType(args[0], throwOnError: true);
string line;
while ((line = Console.ReadLine()) != null)
{
    var task = (IBackgroundTask)Activator.CreateInstance(taskType);
    var instance = new BackgroundTaskInstance(
        new GattCharacteristicNotificationTriggerDetails(new Buffer(Convert.FromHexString(line.Trim()))));
    task.Run(instance);
    instance.Completed.Wait();
}
