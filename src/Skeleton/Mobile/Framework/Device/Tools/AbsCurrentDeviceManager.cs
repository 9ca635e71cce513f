/*
 * Abstract contract for facts about the running device: OS name and version, device type, three
 * memory figures, two identifiers and an SDK level. A subclass supplies every value, and the error
 * report reads DeviceType, OS and OSVersion from it.
 */
using System;

namespace Skeleton.Mobile.Framework.Device.Tools
{
    public abstract class AbsCurrentDeviceManager
    {
        public abstract string OS { get; }

        public abstract string OSVersion { get; }

        public abstract string DeviceType { get; }

        public abstract ulong AvailableMemory { get; }

        public abstract ulong TotalMemory { get; }

        public abstract ulong UsingMemory { get; }

        public abstract string UniqueDeviceId { get; }

        public abstract string PushNotificationPlatformId { get; }

        public abstract int SdkInt { get; }
    }
}
