/*
 * Raises two parameterless static events when WMI reports that a Win32_USBHub instance was created
 * or deleted. InitWatchers starts one watcher per direction, and each watcher routes EventArrived
 * to a private handler that fires the matching event. Subscribers learn only that a change
 * happened, not which device. Calling InitWatchers again starts another pair of watchers, so each
 * change would then be reported once per pair.
 */
using System.Management;

namespace CalriNia.USBDevices
{
    public static class UsbNotification
    {
        public static event DelegateDeviceEvent? OnDeviceAttached;
        public static event DelegateDeviceEvent? OnDeviceRemoved;

        public delegate void DelegateDeviceEvent();

        public static void InitWatchers()
        {
            // WITHIN 2 makes WMI poll every 2 seconds, so a notification can arrive up to about
            // that long after the device changes.
            ManagementEventWatcher deviceInsertedWatcher = new(new WqlEventQuery
                ("SELECT * FROM __InstanceCreationEvent WITHIN 2 WHERE TargetInstance ISA 'Win32_USBHub'"));
            deviceInsertedWatcher.EventArrived += new EventArrivedEventHandler(DeviceInsertedEvent);
            deviceInsertedWatcher.Start();

            ManagementEventWatcher deviceRemoveWatcher = new(new WqlEventQuery
                ("SELECT * FROM __InstanceDeletionEvent WITHIN 2 WHERE TargetInstance ISA 'Win32_USBHub'"));
            deviceRemoveWatcher.EventArrived += new EventArrivedEventHandler(DeviceRemoveEvent);
            deviceRemoveWatcher.Start();
        }

        private static void DeviceInsertedEvent(object sender, EventArrivedEventArgs e)
        {
            // With no subscribers the null-conditional call does nothing, and the WMI event is
            // dropped.
            OnDeviceAttached?.Invoke();
        }

        private static void DeviceRemoveEvent(object sender, EventArrivedEventArgs e)
        {
            OnDeviceRemoved?.Invoke();
        }
    }
}
