// Stand-in for FTDI's driver wrapper (FTD2XX_NET.FTDI) and so for the USB measuring device, which
// this machine lacks: only the members ITS Lite calls. A device is a folder: the attached devices
// are the sub-folders of the folder named by the environment variable ITSLITE_DEVICES, each named
// by its serial number. A request "[ReqX]" is answered with the folder's file X.txt, a request
// naming a stored record (Meas=NAME) with NAME.txt; with no answer waiting, the next file put into
// the folder's push/ sub-folder is delivered (and used up), as a device pushes a new record.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace FTD2XX_NET
{
    public class FTDI
    {
        public enum FT_STATUS { FT_OK, FT_INVALID_HANDLE, FT_DEVICE_NOT_FOUND, FT_DEVICE_NOT_OPENED, FT_IO_ERROR }

        public class FT_DEVICE_INFO_NODE
        {
            public string SerialNumber;
            public string Description;
        }

        /// <summary>One open handle per device, as the driver allows.</summary>
        private static readonly HashSet<string> OpenSerials = new HashSet<string>();

        private string serial;
        private string waiting;

        private static string DevicesFolder
        {
            get { return Environment.GetEnvironmentVariable("ITSLITE_DEVICES") ?? string.Empty; }
        }

        private static string[] Devices()
        {
            return Directory.Exists(DevicesFolder)
                ? Directory.GetDirectories(DevicesFolder).Select(Path.GetFileName).OrderBy(x => x).ToArray()
                : new string[0];
        }

        private string Folder { get { return Path.Combine(DevicesFolder, serial); } }

        public bool IsOpen { get; private set; }

        public FT_STATUS GetNumberOfDevices(ref uint count)
        {
            count = (uint)Devices().Length;
            return FT_STATUS.FT_OK;
        }

        public FT_STATUS GetDeviceList(FT_DEVICE_INFO_NODE[] list)
        {
            var devices = Devices();
            for (int i = 0; i < list.Length && i < devices.Length; i++)
                list[i] = new FT_DEVICE_INFO_NODE { SerialNumber = devices[i], Description = "USB <-> Serial" };
            return FT_STATUS.FT_OK;
        }

        public FT_STATUS OpenBySerialNumber(string serialNumber)
        {
            lock (OpenSerials)
            {
                if (!Devices().Contains(serialNumber)) return FT_STATUS.FT_DEVICE_NOT_FOUND;
                if (!OpenSerials.Add(serialNumber)) return FT_STATUS.FT_DEVICE_NOT_OPENED;
            }
            serial = serialNumber;
            waiting = null;
            IsOpen = true;
            return FT_STATUS.FT_OK;
        }

        public FT_STATUS Close()
        {
            if (!IsOpen) return FT_STATUS.FT_DEVICE_NOT_OPENED;
            IsOpen = false;
            lock (OpenSerials) OpenSerials.Remove(serial);
            return FT_STATUS.FT_OK;
        }

        public FT_STATUS GetSerialNumber(out string serialNumber)
        {
            serialNumber = serial;
            return OpenStatus();
        }

        private FT_STATUS OpenStatus() { return IsOpen ? FT_STATUS.FT_OK : FT_STATUS.FT_DEVICE_NOT_OPENED; }

        public FT_STATUS SetBaudRate(uint baudRate) { return OpenStatus(); }
        public FT_STATUS SetDataCharacteristics(byte dataBits, byte stopBits, byte parity) { return OpenStatus(); }
        public FT_STATUS SetFlowControl(ushort flowControl, byte xon, byte xoff) { return OpenStatus(); }
        public FT_STATUS SetTimeouts(uint readTimeout, uint writeTimeout) { return OpenStatus(); }

        /// <summary>Takes a request and makes the device's answer to it wait.</summary>
        public FT_STATUS Write(string data, int length, ref uint bytesWritten)
        {
            if (!IsOpen) return FT_STATUS.FT_DEVICE_NOT_OPENED;
            if (!Directory.Exists(Folder)) return FT_STATUS.FT_IO_ERROR;
            var lines = data.Substring(0, Math.Min(length, data.Length)).Split('\n').Select(x => x.Trim()).ToList();
            string record = lines.Where(x => x.StartsWith("Meas=", StringComparison.OrdinalIgnoreCase)).Select(x => x.Substring(5)).FirstOrDefault();
            string section = lines.FirstOrDefault(x => x.StartsWith("[Req")) ?? string.Empty;
            string file = Path.Combine(Folder, (record ?? section.Trim('[', ']').Substring(Math.Min(3, section.Length))) + ".txt");
            waiting = File.Exists(file) ? File.ReadAllText(file) : null;
            bytesWritten = (uint)length;
            return FT_STATUS.FT_OK;
        }

        /// <summary>Length of the waiting answer; with none, the next pushed file becomes the answer.</summary>
        public FT_STATUS GetRxBytesAvailable(ref uint bytes)
        {
            if (!IsOpen) return FT_STATUS.FT_DEVICE_NOT_OPENED;
            if (!Directory.Exists(Folder)) return FT_STATUS.FT_IO_ERROR;
            string push = Path.Combine(Folder, "push");
            if (waiting == null && Directory.Exists(push))
            {
                var next = Directory.GetFiles(push).OrderBy(File.GetLastWriteTimeUtc).ThenBy(x => x).FirstOrDefault();
                if (next != null)
                {
                    waiting = File.ReadAllText(next);
                    File.Delete(next);
                }
            }
            bytes = waiting == null ? 0 : (uint)waiting.Length;
            return FT_STATUS.FT_OK;
        }

        public FT_STATUS Read(out string data, uint bytesToRead, ref uint bytesRead)
        {
            data = waiting ?? string.Empty;
            waiting = null;
            bytesRead = (uint)data.Length;
            return OpenStatus();
        }
    }
}
