// Stand-in for the Windows Runtime: background tasks, as far as the tasks and their host use them.
using System.Threading.Tasks;

namespace Windows.ApplicationModel.Background
{
    public interface IBackgroundTask
    {
        void Run(IBackgroundTaskInstance taskInstance);
    }

    public interface IBackgroundTaskInstance
    {
        object TriggerDetails { get; }

        BackgroundTaskDeferral GetDeferral();
    }

    public sealed class BackgroundTaskDeferral
    {
        private readonly TaskCompletionSource completion = new TaskCompletionSource();

        /// <summary>Finishes when the task has called Complete.</summary>
        public Task Completed => completion.Task;

        public void Complete()
        {
            completion.TrySetResult();
        }
    }

    /// <summary>
    /// What the host hands to Run: the trigger's details, and one deferral that the host waits on.
    /// </summary>
    public sealed class BackgroundTaskInstance : IBackgroundTaskInstance
    {
        private readonly BackgroundTaskDeferral deferral = new BackgroundTaskDeferral();

        public BackgroundTaskInstance(object triggerDetails)
        {
            TriggerDetails = triggerDetails;
        }

        public object TriggerDetails { get; }

        /// <summary>Finishes when the task has completed its deferral.</summary>
        public Task Completed => deferral.Completed;

        public BackgroundTaskDeferral GetDeferral()
        {
            return deferral;
        }
    }
}

namespace Windows.Devices.Bluetooth.Background
{
    using Windows.Storage.Streams;

    public sealed class GattCharacteristicNotificationTriggerDetails
    {
        public GattCharacteristicNotificationTriggerDetails(IBuffer value)
        {
            Value = value;
        }

        /// <summary>The bytes of the characteristic's notification.</summary>
        public IBuffer Value { get; }
    }
}
