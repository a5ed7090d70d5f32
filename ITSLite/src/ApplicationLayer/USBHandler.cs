/*
 * Finds FTDI USB devices, reads their stored measurements, and keeps one listener thread per
 * connected device that passes incoming text to the shared DeviceProtocolProcessor. At startup,
 * every 10 s on the finder thread, and whenever CheckForNewDevice is called, each serial that is
 * neither open nor being started goes into _startingDevices and gets a Connector thread. The
 * connector opens the device briefly without a listener, requests the measurement list and each
 * protocol's measurements, then reopens the device with a listener, which adds it to _openDevices
 * and _threads. The request helpers open a device, write a CRC-framed message, poll for reply
 * bytes and close the device again. LockObj guards the device lists and the open calls, and
 * clearing _runThread stops every loop.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using DeviceHandler.ValueFinder;
using ITSLite.Properties;
using FTD2XX_NET;

namespace ITSLite.ApplicationLayer
{
    class USBHandler
    {
        private readonly ProPushController _controller;
        private readonly Log _log;
        private readonly DeviceProtocolProcessor deviceProcessor;
        /// <summary>
        /// Devices held by a listener. GetDeviceSerialNumber reads this list and _threads at the
        /// same index; the pairing holds because ConnectDevice adds both together and
        /// KillSingleThread removes both together.
        /// </summary>
        private readonly List<FTDI> _openDevices = new List<FTDI>();
        private readonly List<Thread> _threads = new List<Thread>(); 
        /// <summary>
        /// Serials whose connection sequence is in progress. CheckForNewDevice skips these so one
        /// device is not started twice, and SendToDevice adds its serial here while it borrows the
        /// device.
        /// </summary>
        private readonly List<string> _startingDevices = new List<string>(); 
        /// <summary>
        /// Cleared only by KillAllThreads; every loop and request helper checks it and stops early.
        /// </summary>
        private bool _runThread = true;
        /// <summary>
        /// Maps a serial to its parsed "Inline" value. Entries are only ever added, so each device
        /// is asked for this value only until one reply parses.
        /// </summary>
        private readonly Dictionary<String, int> inlineCache = new Dictionary<string, int>(); 
        /// <summary>
        /// Runs the first device scan synchronously, so connector threads may already be running
        /// when the constructor returns.
        /// </summary>
        public USBHandler(ProPushController controller, Log log)
        {
            this._log = log;
            this._controller = controller;
            deviceProcessor = new DeviceProtocolProcessor(controller);
            InitDevices();
        }

        
        private void InitDevices()
        {
            
            // Checks for the driver library in system32 before any FTDI call; without it an error
            // is shown and nothing else happens.
            if (File.Exists(System.Environment.GetEnvironmentVariable("SystemRoot") + "\\system32\\ftd2xx.dll"))
            {
                FTDI.FT_DEVICE_INFO_NODE[] deviceList = GetDeviceList();
                if (deviceList == null || deviceList.Length == 0)
                {
                    _log.LogInfo(_controller.LangHandlerAssist.NoDeviceFoundOnStartUp);
                    _controller.ShowInfo(_controller.LangHandlerAssist.NoDeviceFound,3000);
                    return;
                }
                // Runs one scan per listed device, but a single CheckForNewDevice pass already
                // starts every new serial, so later passes skip the serials now in
                // _startingDevices.
                for (int i = 0; i < deviceList.Length; i++)
                {
                    try
                    {
                        CheckForNewDevice();
                    }
                    catch (Exception e)
                    {
                        _controller.ShowErrorInfo(_controller.LangHandlerAssist.DetectedProblemsWithConn, e);
                    }
                }
            }
            else
            {
                _controller.ShowErrorInfo(_controller.LangHandlerAssist.NoDriverFound,null);
                _log.LogError(_controller.LangHandlerAssist.NoDriverFound);
            }
        }

        /// <summary>
        /// Opens a device by serial and configures it. With withListener it registers the device in
        /// _openDevices and starts a listener thread for it; otherwise the caller gets the open
        /// device and must close it. reconnect suppresses the log lines, and userInfos controls the
        /// popups. Every failure throws, and a device that opened but failed configuration is
        /// closed before the exception propagates.
        /// </summary>
        private FTDI ConnectDevice(string serialNr,bool reconnect, bool withListener, bool userInfos)
        {
            FTDI myFtdiDevice = new FTDI();
            // Serials shorter than two characters are rejected before any open attempt; for
            // example "" or "A" is logged and throws.
            if (serialNr.Length < 2)
            {
                _log.LogError(_controller.LangHandlerAssist.SerialIsNotCorrect + "\"" + serialNr + "\"");
                if (userInfos) _controller.ShowErrorInfo(_controller.LangHandlerAssist.CanNotConn);
                throw new Exception();
            }
            // Opening and registering under LockObj keeps other threads from changing _openDevices
            // or _threads halfway through a connect.
            lock (LockObj)
            {
                FTDI.FT_STATUS openStatus = myFtdiDevice.OpenBySerialNumber(serialNr);
                if (openStatus != FTDI.FT_STATUS.FT_OK)
                {
                    if (!reconnect)
                    {
                        _log.LogError(_controller.LangHandlerAssist.CanNotConnSerial + serialNr  + ", ErrorMsg: " + openStatus.ToString());
                        if (userInfos) _controller.ShowErrorInfo(_controller.LangHandlerAssist.CanNotConnSerial +serialNr + "!");
                    }
                    throw new Exception(_controller.LangHandlerAssist.ConnectionError);
                }



                
                try
                {
                    ConfigureDeviceConnection(myFtdiDevice,serialNr);
                    if (withListener) _openDevices.Add(myFtdiDevice);
                    if (!reconnect)
                    {
                        _log.LogInfo(_controller.LangHandlerAssist.ConnectedTo + serialNr);
                    }
                }
                catch (Exception e)
                {
                    _log.LogError(e.ToString(), e);
                    myFtdiDevice.Close();
                    throw;
                }
                // The listener starts only after configuration succeeded, so its thread never
                // reads from a device that is not set up.
                if (withListener) StartNewDeviceListener(myFtdiDevice);
            }
            return myFtdiDevice;
        }

        

        /// <summary>
        /// Sets 115200 baud, 8 data bits, no flow control, and 3000 ms read and write timeouts. If
        /// any step fails it shows an error and throws, and ConnectDevice closes the device.
        /// </summary>
        private void ConfigureDeviceConnection(FTDI device, string serial)
        {
            string serialOut;
            // The serial read back from the device is used in the messages; if it cannot be read,
            // the serial passed in is used instead.
            FTDI.FT_STATUS status = device.GetSerialNumber(out serialOut);
            if (status != FTDI.FT_STATUS.FT_OK) serialOut = serial;
            FTDI.FT_STATUS setMybaudRate = device.SetBaudRate(115200);
            if (setMybaudRate != FTDI.FT_STATUS.FT_OK)
            {
                _controller.ShowErrorInfo(_controller.LangHandlerAssist.CanNotConfigure + serialOut + ".");
                throw new Exception(_controller.LangHandlerAssist.CanNotSetBaudRat + serialOut);
            }

            // In FTD2XX_NET's constants the two zeros select one stop bit and no parity.
            FTDI.FT_STATUS setMyDataCharacteristics = device.SetDataCharacteristics(8, 0, 0);
            if (setMyDataCharacteristics != FTDI.FT_STATUS.FT_OK)
            {
                _controller.ShowErrorInfo(_controller.LangHandlerAssist.CanNotConfigure + serialOut + ".");
                throw new Exception(_controller.LangHandlerAssist.CanNotSetCharacteristics + serialOut);
            }

            FTDI.FT_STATUS setMyFlowControl = device.SetFlowControl(0, 0, 0);
            if (setMyFlowControl != FTDI.FT_STATUS.FT_OK)
            {
                _controller.ShowErrorInfo(_controller.LangHandlerAssist.CanNotConfigure+ serialOut + ".");
                throw new Exception(_controller.LangHandlerAssist.CanNotSetFlowControl + serialOut);
            }

            FTDI.FT_STATUS setMyTimeouts = device.SetTimeouts(3000, 3000);
            if (setMyTimeouts != FTDI.FT_STATUS.FT_OK)
            {
                _controller.ShowErrorInfo(_controller.LangHandlerAssist.CanNotConfigure + serialOut + ".");
                throw new Exception(_controller.LangHandlerAssist.CanNotSetTimeOut + serialOut);
            }
        }

        /// <summary>
        /// The thread is recorded in _threads before it starts, so KillAllThreads and
        /// GetDeviceSerialNumber can reach it. The only caller, ConnectDevice, holds LockObj here.
        /// </summary>
        private void StartNewDeviceListener(FTDI device)
        {
            ParameterizedThreadStart start = new ParameterizedThreadStart(Listener);
            Thread thread = new Thread(start) {Name = "Listner"};
            _threads.Add(thread);
            thread.Start(device);
        }

        /// <summary>
        /// Polls one device once a second until the device is closed or _runThread is cleared. If
        /// the byte count fails, it closes the device, waits 2 s and reconnects with a new
        /// listener, then unregisters its own thread and the old device object. If the reconnect
        /// fails, it reports the disconnect, unregisters and returns. When bytes arrive, it waits 1
        /// s, reads everything available and hands non-failed reads to the processor.
        /// </summary>
        private void Listener(Object deviceObj)
        {
            FTDI myFtdiDevice = (FTDI) deviceObj;
            uint receiveDataBytes = 0;
            uint readBytes = 0;
            string serial;
            // The serial is read once, while the handle is still open, because it is needed later
            // to reconnect after the handle is closed and to look up the inline flag.
            myFtdiDevice.GetSerialNumber(out serial);
                
                while (myFtdiDevice.IsOpen && _runThread)
                {
                   
                    FTDI.FT_STATUS status = myFtdiDevice.GetRxBytesAvailable(ref receiveDataBytes); //recive
                    if (status != FTDI.FT_STATUS.FT_OK)
                    {
                        // A device already closed elsewhere, for example by KillSingleThread, just
                        // ends this listener.
                        if (!myFtdiDevice.IsOpen) return;
                        try
                        {
                            lock (LockObj)
                            {
                                myFtdiDevice.Close();
                            }
                           
                        }
                        catch
                        { }
                        Thread.Sleep(2000);
                        try
                        {
                            ConnectDevice(serial, true, true, false);

                            // The ConnectDevice call above started a separate listener, so this
                            // thread removes itself and the old device object; the closed device
                            // then ends the while loop.
                            KillSingleThread(Thread.CurrentThread, myFtdiDevice);
                        }
                        catch
                        {
                            // User messages are skipped when the failure comes from KillAllThreads
                            // aborting this thread.
                            if ((Thread.CurrentThread.ThreadState & (ThreadState.AbortRequested | ThreadState.Aborted)) == 0)
                            {
                                _log.LogError(_controller.LangHandlerAssist.ErrorReadingAvailableBytes);
                                _log.LogInfo(_controller.LangHandlerAssist.DeviceDisconnectedLog);
                                _controller.ShowInfo(_controller.LangHandlerAssist.DeviceDisconnected);
                            }
                            KillSingleThread(Thread.CurrentThread, myFtdiDevice);
                            return;
                        }
                    }

                    if (receiveDataBytes != 0)
                    {
                        // The wait lets more of the message arrive; the byte count is taken again
                        // after it.
                        Thread.Sleep(1000);
                        myFtdiDevice.GetRxBytesAvailable(ref receiveDataBytes);
                        string result;

                        // Reads exactly the number of bytes counted after the wait.
                        FTDI.FT_STATUS readStatus = myFtdiDevice.Read(out result, receiveDataBytes, ref readBytes);
                        
                        if (readStatus != FTDI.FT_STATUS.FT_OK)
                        {
                            _log.LogError(_controller.LangHandlerAssist.CanNotReadBuffer);
                        }
                        else
                        {
                            _log.LogDebug(result);
                            Settings setting = Settings.Default;
                            if (deviceProcessor != null)
                            {
                                // The processor is shared by the device threads: its inline flag
                                // holds for one record at a time.
                                lock (deviceProcessor)
                                {
                                    // The inline flag is refreshed only for non-empty output; an
                                    // empty read is still passed on with the flag the last record
                                    // set.
                                    if(!String.IsNullOrEmpty(result)) 
                                        deviceProcessor.DeviceInline = IsInlineDevice(serial);

                                    deviceProcessor.ProcessDeviceOutput(result, true ,setting.language);
                                }
                            }
                        }
                       
                        // Both counters are reset so the next pass starts from zero.
                        receiveDataBytes = 0;
                        readBytes = 0;
                    }

                    Thread.Sleep(1000);
                }
        }

        /// <summary>
        /// This thread is not added to _threads, so KillAllThreads does not abort it; it ends
        /// through its own _runThread checks. Errors while creating or starting it are ignored.
        /// </summary>
        private void StartNewConnector(string serial)
        {
            try
            {
                ParameterizedThreadStart start = new ParameterizedThreadStart(Connector);
                Thread thread = new Thread(start) {Name = "Connector"};
                
                thread.Start(serial);
            }
            catch { }
        }

        /// <summary>
        /// Handles one newly found serial. It requests the measurement list and, for each protocol
        /// named in the reply, requests that protocol's measurements. Up to 5 attempts are made per
        /// protocol while the reply stays empty, and each non-empty reply goes to the processor. It
        /// then caches the inline flag and reconnects with a listener. The finally block always
        /// removes the serial from _startingDevices, so a later scan can try the device again.
        /// </summary>
        private void Connector(Object serialNrObj)
        {
            string serialNr = (string) serialNrObj;
            try
            {
                
                int connectionCounter = 0;
                // connectionCounter counts retries inside the request helpers, which give up and
                // return "" after 10. It is reset to 0 for each protocol below.
                string result = SendToDeviceNoInterupt(serialNr, "[ReqMeasList]\nReqTS=1\n\n\n" , ref connectionCounter);
                if (!_runThread) return;
                if (!String.IsNullOrEmpty(result))
                {
                    IEnumerable<string> protokols = deviceProcessor.GetProtocolList(result);
                    foreach (string protokol in protokols)
                    {
                        if (!_runThread) return;
                        if (String.IsNullOrEmpty(protokol)) continue;
                        result = "";
                        connectionCounter = 0;

                        int i = 0;
                        // For example, a device that keeps replying "" gets five attempts for a
                        // protocol; an exception instead ends the whole connector at once.
                        while (result == "" && i < 5 && _runThread)
                        {
                            try
                            {
                                result = SendToDeviceNoInteruptFast(serialNr, DeviceCommandos.GetReqMeas(protokol), ref connectionCounter);
                            }
                            catch
                            {
                                RemoveDeviceFromStartedList(serialNr);
                                return;
                            }
                             i++;
                        }
                        Settings setting = Settings.Default;
                        if (!String.IsNullOrEmpty(result))
                        {
                            lock (deviceProcessor)
                            {
                                deviceProcessor.DeviceInline = IsInlineDevice(serialNr);
                                deviceProcessor.ProcessDeviceOutput(result, false, setting.language);                      
                            }
                        }
                    }

                }


                // The inline flag is cached while no listener holds the device.
                IsInlineDevice(serialNr);
                // reconnect again with listener...
                FTDI myNewDevice = ConnectDevice(serialNr, false, true, true);
                // ConnectDevice throws rather than return a closed device, so this check normally
                // passes whenever the line is reached.
                if (myNewDevice != null && myNewDevice.IsOpen) _controller.ShowInfo(_controller.LangHandlerAssist.DeviceConnted);
            }
            catch (Exception e)
            {
                _controller.LogError(e.ToString(), e);
            }
            finally
            {
                 RemoveDeviceFromStartedList(serialNr);
            }
        }

        /// <summary>
        /// List.Remove drops only the first occurrence, so each Add to _startingDevices needs its
        /// own call here.
        /// </summary>
        private void RemoveDeviceFromStartedList(string serialNr)
        {
            // This list is shared with other threads, so it is changed under the lock.
            lock (LockObj)
                if (_startingDevices != null && _startingDevices.Count > 0) _startingDevices.Remove(serialNr);
        }

        /// <summary>
        /// The finder thread is not recorded in _threads and stops only once _runThread is cleared.
        /// </summary>
        public void DeviceFinderStarter()
        {
            Thread thread = new Thread(DeviceFinder) { Name = "Device Finder"};
            thread.Start();
        }

        private void DeviceFinder()
        {

            while (_runThread)
            {
                // The 10 s sleep comes before each scan, so the first scan runs 10 s after the
                // start, and a cleared _runThread is noticed only after the sleep.
                Thread.Sleep(10000);
                if (File.Exists(System.Environment.GetEnvironmentVariable("SystemRoot") + "\\system32\\ftd2xx.dll"))
                {
                    try
                    {
                        CheckForNewDevice();
                    }
                    catch (Exception e)
                    {
                        _controller.LogError(e.ToString(), e);
                    }
                }
            }
        }

        /// <summary>
        /// Under LockObj, compares the driver's device list with the open and starting devices and
        /// starts a connector for each serial that is in neither. It is called from InitDevices,
        /// from the finder thread and by way of the controller.
        /// </summary>
        public void CheckForNewDevice()
        {
            lock (LockObj)
            {
                FTDI.FT_DEVICE_INFO_NODE[] deviceList = GetDeviceList();
                if (deviceList == null || deviceList.Length == 0) return;
                // Returns early when nothing can be new. For example, with 2 listed and 2 open it
                // returns; with 3 listed, 1 open and 3 starting it also returns.
                if (deviceList.Length <= _openDevices.Count || !(deviceList.Length > _startingDevices.Count)) return;
                bool found = false;
                foreach (FTDI.FT_DEVICE_INFO_NODE device in deviceList)
                {
                    if (!_runThread) return;
                    // Empty serials are skipped. DeviceAlreadyConnected throws if an open device
                    // cannot report its serial, and that exception propagates to the caller.
                    if (_startingDevices.Contains(device.SerialNumber) || device.SerialNumber == "" || DeviceAlreadyConnected(device.SerialNumber))
                    {

                        continue;
                    }

                    // Repeats the open check per device. If an open device fails to report its
                    // serial, the whole scan ends without starting any further devices.
                    foreach (FTDI openDevice in _openDevices)
                    {
                        string serialNo;
                        FTDI.FT_STATUS state = openDevice.GetSerialNumber(out serialNo);
                        if (state != FTDI.FT_STATUS.FT_OK)
                        {
                            return;
                        }

                        if (device.SerialNumber == serialNo)
                        {
                            found = true;
                            break;
                        }

                    }
                    if (!found)
                    {
                        try
                        {
                            _startingDevices.Add(device.SerialNumber);
                            // The 1 s sleep happens while LockObj is held, so other threads
                            // waiting for the lock are delayed as well.
                            Thread.Sleep(1000);
                            
                            _controller.ShowInfo(_controller.LangHandlerAssist.DeviceDetected);
                            _controller.LogInfo(_controller.LangHandlerAssist.DeviceDetected + " , H.W. serial: " + device.SerialNumber);

                            StartNewConnector(device.SerialNumber);
                        }
                        catch (Exception e)
                        {
                            _controller.ShowErrorInfo(_controller.LangHandlerAssist.DetectedProblemsWithConn, e);
                        }
                    }
                    
                    // Reset so the next listed device is checked from scratch.
                    found = false;
                }
            }
        }

        /// <summary>
        /// Aborts every registered listener, then clears _runThread so the finder, the connectors
        /// and the request helpers stop at their next check. Devices are not closed here.
        /// </summary>
        public void KillAllThreads()
        {
            lock (LockObj)
                foreach (Thread thread in _threads)
                {
                    thread.Abort();
                }
            _runThread = false;
        }

        /// <summary>
        /// Removes the device from _openDevices and closes it, ignoring close errors, and removes
        /// the thread from _threads. The thread is not aborted; a listener ends when its loop sees
        /// the closed device.
        /// </summary>
        private void KillSingleThread(Thread thread, FTDI deviceToDelete)
        {
            lock (LockObj)
            {
                if (deviceToDelete != null)
                {
                    _openDevices.Remove(deviceToDelete);
                    try
                    {
                        deviceToDelete.Close();
                    }
                    catch { }
                }

                _threads.Remove(thread);
            }
        }

        /// <summary>
        /// Asks for the device count and fills an array of that size. A count of 0 gives an empty
        /// array, and either failing call returns null; only the second failure is shown to the
        /// user.
        /// </summary>
        private FTDI.FT_DEVICE_INFO_NODE[] GetDeviceList()
        {
            FTDI myFtdiDevice = new FTDI();

            uint ftdiDeviceCount = 0;
            FTDI.FT_STATUS ftStatus = myFtdiDevice.GetNumberOfDevices(ref ftdiDeviceCount);

            if (ftStatus != FTDI.FT_STATUS.FT_OK)
            {
                _log.LogError(_controller.LangHandlerAssist.CanNotDetectedDeviceNr);
                return null;
            }

            FTDI.FT_DEVICE_INFO_NODE[] ftdiDeviceList = new FTDI.FT_DEVICE_INFO_NODE[ftdiDeviceCount];

            ftStatus = myFtdiDevice.GetDeviceList(ftdiDeviceList);

            //  STATUS checking...
            if (ftStatus != FTDI.FT_STATUS.FT_OK)
            {
                _log.LogError(_controller.LangHandlerAssist.CanNotGetDeviceList);
                _controller.ShowErrorInfo(_controller.LangHandlerAssist.CanNotGetDeviceList);
                return null;

            }
            return ftdiDeviceList;
        }

        /// <summary>
        /// Returns false as soon as _runThread is cleared, and throws when an open device's serial
        /// cannot be read.
        /// </summary>
        private bool DeviceAlreadyConnected(string serialNr)
        {
            foreach (FTDI device in _openDevices)
            {
                if (!_runThread) return false;
                string serialNrToCompare;
                FTDI.FT_STATUS status = device.GetSerialNumber(out serialNrToCompare);
                if (status != FTDI.FT_STATUS.FT_OK)
                {
                    _controller.LogDebug(_controller.LangHandlerAssist.CanNotdetectSerialFromDevice);
                    throw new Exception();
                }
                if (serialNrToCompare == serialNr)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Asks each listener-held device for its device info. Index 0 is used every time because
        /// SendToDevice removes the device at index 0 and its reconnect appends it to the end. With
        /// devices A and B, the first pass queries A, leaving B, A; the second pass queries B.
        /// </summary>
        public List<string[]> GetDeviceInfo()
        {
            List<string[]> result = new List<string[]>();
            for (int i = 0; i < _openDevices.Count; i++)
            {
                string deviceInfo = GetConnectedDeviceInfo(0);

                if (!String.IsNullOrEmpty(deviceInfo))
                    result.Add(deviceProcessor.GetDeviceInfo(deviceInfo));
            }
            return result;
        }

        /// <summary>
        /// Retries every 300 ms until a non-empty reply arrives, at most 5 times and as long as a
        /// device is open.
        /// </summary>
        private string GetConnectedDeviceInfo(int deviceNumber)
        {
            string result = String.Empty;
            int tries = 0;
            // The post-increment allows tries 0 to 4, which is five requests. A null reply from
            // SendToDevice counts as empty.
            while(_openDevices.Count > 0 && String.IsNullOrEmpty(result) && tries++ < 5)
            {
                try
                {
                    result = SendToDevice(deviceNumber, "[ReqDevInfo]\nReqTS=2\n\n");
                }
                catch
                {
                    Thread.Sleep(300);
                }
                if (String.IsNullOrEmpty(result))
                {
                    Thread.Sleep(300);
                }
                
            }
            return result;
        }

        /// <summary>
        /// Uses the cache when it can. Otherwise it sends a device-info request through
        /// StartDeviceRequest, which opens the device without a listener, and parses the "Inline"
        /// value. Only an integer that parses is cached, so failed or unparsable replies are asked
        /// again on the next call. Only the value 1 gives true.
        /// </summary>
        private bool IsInlineDevice(string serialNr)
        {
            bool inline = false;
            if (DeviceInCache(serialNr))
            {
                inline = CheckInlineCacheFor(serialNr) == 1;
            }
            else
            {
                string result = StartDeviceRequest(serialNr, "[ReqDevInfo]\nReqTS=2\n\n");
                if (!String.IsNullOrEmpty(result))
                {
                    int inlineOut;
                    string value = ValueFinder.GetValue(result, "Inline");
                    if (Int32.TryParse(value, out inlineOut))
                    {
                        inline = inlineOut == 1;
                        AddToDeviceCache(serialNr, inlineOut);
                    }
                }
            }
            return inline;
        }

        private void AddToDeviceCache(string serialNr, int inlineValue)
        {
            // Dictionary.Add throws on an existing key; IsInlineDevice calls this only after a
            // cache miss.
            inlineCache.Add(serialNr, inlineValue);
        }

        private int CheckInlineCacheFor(string serialNr)
        {
            int value;
            // A missing serial leaves value at 0, which IsInlineDevice treats as not inline.
            inlineCache.TryGetValue(serialNr, out value);
            return value;
        }

        private bool DeviceInCache(string serialNr)
        {
            return inlineCache.ContainsKey(serialNr);
        }


        /// <summary>
        /// Borrows the listener-held device at index deviceNr. GetDeviceSerialNumber unregisters it
        /// and closes it, the device is reopened without a listener, sent the CRC-framed request
        /// and polled every 300 ms, and afterwards it is reopened with a listener. It returns ""
        /// when the serial or a connection is unavailable, and null on an exception or once
        /// _runThread is cleared.
        /// </summary>
        private string SendToDevice(int deviceNr, string request)
        {
            if (!_runThread) return null;

                try
                {
                    string serialNr = GetDeviceSerialNumber(deviceNr);
                    if (String.IsNullOrEmpty(serialNr))
                        return String.Empty;

                    FTDI  device = TryConnectWithoutListner(serialNr);
                    if (device == null) return String.Empty;
                     
                    // While the listener is gone the serial is missing from _openDevices, so
                    // without this entry CheckForNewDevice would start a connector for the device.
                    lock (LockObj) _startingDevices.Add(serialNr);
                    uint bytesWritten = 0;
                    request = CRCCalculator.CalculateFullMsg(request);
                    device.Write(request, request.Length, ref bytesWritten);

                    string result="";
                    // A device that never answers is given 10 polls, about 3 s.
                    int polls = 0;
                    while (device.IsOpen && _runThread && polls++ < 10)
                    {
                        Thread.Sleep(300);
                        uint receiveDataBytes = 0;
                        FTDI.FT_STATUS status = device.GetRxBytesAvailable(ref receiveDataBytes); //recive
                        if (status != FTDI.FT_STATUS.FT_OK)
                        {
                            // Closing the device on a failed count ends the polling loop through
                            // IsOpen.
                            device.Close();
                        }

                        if (receiveDataBytes != 0)
                        {
                            Thread.Sleep(1000);
                            uint readBytes = 0;
                            receiveDataBytes = 0;
                            status = device.GetRxBytesAvailable(ref receiveDataBytes); //recive
                            if (status != FTDI.FT_STATUS.FT_OK)
                            {
                                device.Close();
                            }

                            device.Read(out result, receiveDataBytes, ref readBytes);
                            // Closing the device after one read ends the loop with that reply.
                            device.Close();
                        }
                    }
                    if (device.IsOpen) device.Close();
                    try
                    {
                        // The finally block removes the serial even if reconnecting throws; that
                        // exception then reaches the outer catch, and null is returned.
                        TryConnectWithListner(serialNr);
                    }
                    finally
                    {
                        RemoveDeviceFromStartedList(serialNr);
                    }
                    return result;
                }
                catch (Exception e)
                {
                    _controller.LogError(e.ToString(),e);
                }
            return null;
        }

        private string StartDeviceRequest(string serialNr, string request)
        {
            int tryCounter = 0;
            // A fresh counter of 0 allows calls with counts 0 through 10, which is 11 attempts,
            // before the helper gives up with "".
            return SendToDeviceNoInteruptFast(serialNr, request, ref tryCounter);
        }

        /// <summary>
        /// Reads the serial of the device at this index, then unregisters and closes the device
        /// together with its listener entry so the caller can open it alone. Returns "" when the
        /// index is out of range or the serial cannot be read; in that case the device stays
        /// registered.
        /// </summary>
        private string GetDeviceSerialNumber(int deviceNr)
        {
            if (_openDevices.Count <= deviceNr) return String.Empty;
            Thread thread = _threads[deviceNr];
            FTDI device = _openDevices[deviceNr];
            string serialNr ;
            FTDI.FT_STATUS status = device.GetSerialNumber(out serialNr);
            if (status != FTDI.FT_STATUS.FT_OK) return String.Empty;
            KillSingleThread(thread, device);
            return serialNr;
        }

        /// <summary>
        /// If the listener connect fails, it waits 2 s and tries listener-less opens. If one of
        /// those succeeds the failure is swallowed; otherwise the original exception is rethrown.
        /// </summary>
        private void TryConnectWithListner(string serialNr)
        {
            if (!_runThread) return;
            try
            {
                ConnectDevice(serialNr, true , true, false);
            }
            catch
            {
                Thread.Sleep(2000);
                if (TryConnectWithoutListner(serialNr) != null) return;
                throw;
            }
        }

        /// <summary>
        /// Makes up to 10 attempts 2 s apart, about 20 s in all. On success it returns the open
        /// device, which the caller must close; otherwise it shows an error and returns null.
        /// </summary>
        private FTDI TryConnectWithoutListner(string serialNr)
        {
            if (!_runThread) return null;
            int i = 0;
            FTDI device = null;
            while (i < 10 && device == null)
            {
                try
                {
                    device = ConnectDevice(serialNr, true, false, false);
                }
                catch
                {
                    Thread.Sleep(2000);
                }
                i++;
            }
            if (device == null)_controller.ShowErrorInfo(_controller.LangHandlerAssist.CanNotConnSerial + serialNr + "!");

            return device;
        }

        /// <summary>
        /// Waits 2 s and opens the device without a listener, then for up to 5 polls writes the
        /// request every 2 s and checks for bytes; a reply closes the device, which ends the loop.
        /// A failed count closes the device and retries recursively with tryCounter + 1. Once the
        /// counter passes 10, it returns "" and removes the serial from _startingDevices.
        /// </summary>
        private string SendToDeviceNoInterupt(string serialNr, string msg, ref int tryCounter)
        {
            if (!_runThread) return null;
            if (tryCounter > 10)
            {
                _controller.LogDebug(_controller.LangHandlerAssist.DeviceHasProblems);
                _controller.ShowWarningInfo(_controller.LangHandlerAssist.DeviceHasProblems);
                RemoveDeviceFromStartedList(serialNr);
                return "";
            }
            try
            {
                Thread.Sleep(2000);
                FTDI device = TryConnectWithoutListner(serialNr);
                uint bytesWritten = 0;
                string fullMsg = CRCCalculator.CalculateFullMsg(msg);
                string readString = "";
                int polls = 0;
                while (device.IsOpen && _runThread && polls < 5)
                {
                    Thread.Sleep(2000);
                    device.Write(fullMsg, fullMsg.Length, ref bytesWritten);
                    uint receiveDataBytes = 0;
                    FTDI.FT_STATUS status = device.GetRxBytesAvailable(ref receiveDataBytes); //recive
                    if (status != FTDI.FT_STATUS.FT_OK)
                    {
                        if (!_runThread) return null;
                        device.Close();
                        tryCounter = tryCounter + 1;
                        Thread.Sleep(1000);
                        return SendToDeviceNoInterupt(serialNr, msg, ref tryCounter);
                    }

                    if (receiveDataBytes != 0)
                    {
                        // The 1 s wait lets the rest of the reply arrive before the byte count is
                        // taken again.
                        Thread.Sleep(1000);
                        uint readBytes = 0;
                        receiveDataBytes = 0;
                        status = device.GetRxBytesAvailable(ref receiveDataBytes); //recive
                        if (status != FTDI.FT_STATUS.FT_OK)
                        {
                            device.Close();
                            // A failed second count is reported to the caller as a lost
                            // connection.
                            throw new Exception(_controller.LangHandlerAssist.ConnectionLost);
                        }

                        device.Read(out readString, receiveDataBytes, ref readBytes);
                        device.Close();
                    }
                    polls++;
                }
                device.Close();
               return readString;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Writes the request once, then polls every 500 ms up to 15 times, about 7.5 s. A failed
        /// count closes the device and retries after 300 ms with tryCounter + 1. Returns "" when
        /// the open fails or after more than 10 retries. Unlike SendToDeviceNoInterupt, it never
        /// touches _startingDevices.
        /// </summary>
        private string SendToDeviceNoInteruptFast(string serialNr, string msg, ref int tryCounter)
        {
            if (!_runThread) return null;
            if (tryCounter > 10)
            {
                _controller.LogDebug(_controller.LangHandlerAssist.DeviceHasProblems);
                _controller.ShowWarningInfo(_controller.LangHandlerAssist.DeviceHasProblems);
                
                return "";
            }
            try
            {
                FTDI device = TryConnectWithoutListner(serialNr);
                if (device == null) return  String.Empty;
                
                uint bytesWritten = 0;
                string fullMsg = CRCCalculator.CalculateFullMsg(msg);
                device.Write(fullMsg, fullMsg.Length, ref bytesWritten);
                string readString = "";
                int polls = 0;
                while (device.IsOpen && _runThread && polls < 15)
                {
                    Thread.Sleep(500);
                    
                    uint receiveDataBytes = 0;
                    FTDI.FT_STATUS status = device.GetRxBytesAvailable(ref receiveDataBytes); //recive
                    if (status != FTDI.FT_STATUS.FT_OK)
                    {
                        device.Close();
                        tryCounter = tryCounter + 1;
                        Thread.Sleep(300);
                        return SendToDeviceNoInteruptFast(serialNr, msg, ref tryCounter);
                    }

                    if (receiveDataBytes != 0)
                    {
                        Thread.Sleep(1000);
                        uint readBytes = 0;
                        receiveDataBytes = 0;
                        status = device.GetRxBytesAvailable(ref receiveDataBytes); //recive
                        if (status != FTDI.FT_STATUS.FT_OK)
                        {
                            device.Close();
                            throw new Exception(_controller.LangHandlerAssist.ConnectionLost);
                        }

                        device.Read(out readString, receiveDataBytes, ref readBytes);
                        device.Close();
                    }
                    polls++;
                }
                device.Close();
                return readString;
            }
            catch(Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Static, so one lock is shared by every USBHandler instance and all of their threads.
        /// </summary>
        private static readonly object LockObj = new object();
    }
}
