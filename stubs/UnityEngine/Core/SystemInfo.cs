// Stand-in for Unity's UnityEngine.SystemInfo (engine not available here): read from this machine.
using System;
using System.IO;
using System.Linq;
using UnityEngine.Rendering;

namespace UnityEngine
{
    public static class SystemInfo
    {
        static string CpuInfo(string key)
        {
            string line = File.Exists("/proc/cpuinfo") ? File.ReadLines("/proc/cpuinfo").FirstOrDefault(l => l.StartsWith(key)) : null;
            return line?.Substring(line.IndexOf(':') + 1).Trim();
        }

        public static DeviceType deviceType => DeviceType.Desktop;
        public static string deviceName => Environment.MachineName;
        public static string deviceModel => File.Exists("/sys/devices/virtual/dmi/id/product_name") ? File.ReadAllText("/sys/devices/virtual/dmi/id/product_name").Trim() : "PC";
        public static string processorType => CpuInfo("model name") ?? Environment.GetEnvironmentVariable("PROCESSOR_IDENTIFIER") ?? "";
        public static int processorCount => Environment.ProcessorCount;
        public static int processorFrequency => (int)double.Parse(CpuInfo("cpu MHz") ?? "0", System.Globalization.CultureInfo.InvariantCulture);
        public static string graphicsDeviceName => "Stand-in";
        /// <summary>
        /// Always Null here; Unity gives Null only when running without graphics, and otherwise the
        /// graphics API in use.
        /// </summary>
        public static GraphicsDeviceType graphicsDeviceType => GraphicsDeviceType.Null;
    }
}
