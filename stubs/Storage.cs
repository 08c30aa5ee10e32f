// Stand-in for the Windows Runtime: app settings and buffers. Settings are kept in memory for the
// life of the process.
using System;
using System.Collections.Generic;

namespace Windows.Storage
{
    public enum ApplicationDataCreateDisposition
    {
        Always,
    }

    public sealed class ApplicationData
    {
        public static ApplicationData Current { get; } = new ApplicationData();

        public ApplicationDataContainer LocalSettings { get; } = new ApplicationDataContainer();
    }

    public sealed class ApplicationDataContainer
    {
        private readonly Dictionary<string, ApplicationDataContainer> containers =
            new Dictionary<string, ApplicationDataContainer>();

        public IReadOnlyDictionary<string, ApplicationDataContainer> Containers => containers;

        public IDictionary<string, object> Values { get; } = new Dictionary<string, object>();

        /// <summary>Returns the named container, creating it when it does not exist yet.</summary>
        public ApplicationDataContainer CreateContainer(string name, ApplicationDataCreateDisposition disposition)
        {
            if (!containers.TryGetValue(name, out var container))
                containers.Add(name, container = new ApplicationDataContainer());
            return container;
        }
    }
}

namespace Windows.Storage.Streams
{
    public interface IBuffer
    {
        uint Length { get; }
    }

    /// <summary>A buffer over a byte array, so that a host can hand bytes to a task.</summary>
    public sealed class Buffer : IBuffer
    {
        internal readonly byte[] Bytes;

        public Buffer(byte[] bytes)
        {
            Bytes = bytes;
        }

        public uint Length => (uint)Bytes.Length;
    }

    public sealed class DataReader
    {
        private readonly byte[] bytes;
        private int position;

        private DataReader(byte[] bytes)
        {
            this.bytes = bytes;
        }

        public static DataReader FromBuffer(IBuffer buffer)
        {
            return new DataReader(((Buffer)buffer).Bytes);
        }

        /// <summary>Fills value with the next value.Length bytes of the buffer.</summary>
        public void ReadBytes(byte[] value)
        {
            Array.Copy(bytes, position, value, 0, value.Length);
            position += value.Length;
        }
    }
}
