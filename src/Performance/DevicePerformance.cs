/*
 * Classifies the device once, when Instance is first used, by its system memory. Callers can then
 * ask whether the device is at or below a given class.
 */
using UnityEngine;

namespace Performance
{
    public enum DevicePerformanceClass
    {
        Slow,
        Medium,
        Fast
    }

    public class DevicePerformance
    {
        public static readonly DevicePerformance Instance = new DevicePerformance();

        /// <summary>
        /// First taken from the device's memory: under 2 GB Slow, under 4 GB Medium, else Fast.
        /// </summary>
        public DevicePerformanceClass PerformanceClass;

        private DevicePerformance()
        {
            int memory = SystemInfo.systemMemorySize;
            PerformanceClass = memory < 2048 ? DevicePerformanceClass.Slow
                : memory < 4096 ? DevicePerformanceClass.Medium
                : DevicePerformanceClass.Fast;
        }

        public bool ClassSlowerEqual(DevicePerformanceClass performanceClass)
        {
            // Compares by enum order, Slow < Medium < Fast. Given Medium, this is true on Slow and
            // Medium devices and false on Fast.
            return PerformanceClass <= performanceClass;
        }
    }
}
