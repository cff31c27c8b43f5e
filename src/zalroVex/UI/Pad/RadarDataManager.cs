/*
 * Receives text from a TCP peer on a background thread and hands it, one message per step, to a
 * callback on Unity's main thread. Each start method first closes any previous socket, client and
 * thread. It then creates a new TcpClient or Socket plus a background reader thread and stores the
 * callback; some also start a heartbeat. The readers fill one of three shared buffers: the string
 * list (locked), receivedText, or listBytes (locked). Update drains these each frame. The
 * callback's return value becomes isIdle, which decides whether further messages are delivered.
 * Raw received text can be appended to a timestamped log file when the config flag is set.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using System.Text;
using System.Xml;
using System.IO;
using Client.Utils;

namespace zalroVex.UI.Pad
{
    public class RadarDataManager : MonoSingleton<RadarDataManager>
    {
        /// <summary>
        /// The return value becomes isIdle. Returning false stops Update from delivering anything
        /// more until isIdle is set true again.
        /// </summary>
        public delegate bool BackMemoryStream(string stream);

        /// <summary>
        /// A 1 MiB receive buffer shared by every reader method and overwritten on each read.
        /// </summary>
        byte[] buf = new byte[1048576];//缓冲区

        /// <summary>
        /// Readers call AddFirst and Update takes Last, so the oldest message is delivered first.
        /// Created in Start.
        /// </summary>
        private LinkedList<string> list;//读取缓冲队列

        private Thread startThread; //监听线程
        public bool isIdle = true;//闲时 
        public int NulPos;
        public bool isProcessing = true;

        private Socket clientScoket;//原始socket
        /// <summary>
        /// Holds bytes of a message that is not yet complete, carried from one read to the next by
        /// the reader loops.
        /// </summary>
        private MemoryStream memoryStream = new MemoryStream();
        private Thread processTextThread;
        private IPEndPoint ipe;//远程主机服务器IP和端口号

        /// <summary>
        /// Only the TcpClient reader loops check this. startSocket_FlightScpe and
        /// startSocket_TrackMan loop until the socket throws or the peer closes.
        /// </summary>
        public bool isRunning = false;//是否继续进行线程

        TcpClient tcpClient;
        NetworkStream networkStream;

        public BackMemoryStream backMemoryStream;//回调 在update每次拿1条xml进行处理

        /// <summary>
        /// Set true by refreshFloderName and cleared by Update once the heartbeat reports a
        /// connection.
        /// </summary>
        private bool isRestConnected = true;//检测掉线重连的bool
        public bool isConnected = false;//连接状态
        /// <summary>
        /// The one-byte heartbeat payload; it holds a single zero byte.
        /// </summary>
        private byte[] tempbyte = new byte[1];//心跳包的临时buf

        private Socket tempSocket;//心跳包发送的临时socket
        private int type = 0;

        private int receivedPacketCount;//接受包数
        private int splitPacketCount;//拆条包数
        private int parsedPacketCount;//解析包数

        private StringBuilder sbTemp = new StringBuilder();
        List<int> listStr = new List<int>();

        public string strpath = string.Empty;
        /// <summary>
        /// Filled by startSocket_FlightScope_TcpClinetNew and split on '\0' by Update.
        /// </summary>
        StringBuilder receivedText = new StringBuilder();//TCP socket方法使用
        StringBuilder sb = new StringBuilder();

        /// <summary>
        /// Filled byte by byte by the byte-stream reader under a lock; Update removes one
        /// zero-terminated message at a time.
        /// </summary>
        LinkedList<byte> listBytes = new LinkedList<byte>();

        #region Unity  Monobehaviour
        //初始化数据队列
        void Start()
        {

            list = new LinkedList<string>();
        }

        #region 2016年09月09日17:52:45更新
        /// <summary>
        /// Update drains up to three sources each frame: the string queue, receivedText and listBytes. Each
        /// step checks isIdle, so a callback that returns false stops the steps after it.
        /// </summary>
        void Update()
        {
            // 处理解析的数据队列
            if (list != null && list.Count > 0 && isIdle)
            {
                // If no callback is set, isIdle stays false and the item stays queued.
                isIdle = false;
                lock (list)
                {
                    if (backMemoryStream != null)
                    {
                        // Last is the oldest entry, because readers insert at the front.
                        isIdle = backMemoryStream(list.Last.Value);
                        parsedPacketCount++;
                        // Removing after the callback means a callback that throws leaves the item
                        // queued, so it is tried again on a later frame.
                        try
                        {
                            list.RemoveLast();
                        }
                        catch (Exception ex)
                        {

                        }
                    }
                }
            }

            if (isConnected && isRestConnected)
            {
                isRestConnected = false;
            }

            // receivedText holds text messages ending in '\0'. For example, "AB\0C" hands over "AB" and
            // keeps "C" for later.
            if (isIdle && receivedText != null && receivedText.Length > 0)
            {
                string str = receivedText.ToString();
                NulPos = str.IndexOf('\0');
                if (NulPos != -1)
                {
                    string stream = str.Substring(0, NulPos);

                    if (stream.Length > 0)
                    {
                        try
                        {
                            isIdle = backMemoryStream(stream);
                            // The removal covers the message and its '\0'. If the callback throws,
                            // the removal is skipped, so the same message is offered again next
                            // frame.
                            receivedText.Remove(0, NulPos + 1);
                        }
                        catch (Exception ex)
                        {

                        }
                    }
                }
            }

            // Bytes are handled only once a zero byte is present, which marks a complete message.
            // For example, 41 42 00 43 delivers "AB" and keeps 43.
            if (isIdle)
            {
                string streamString = string.Empty;
                lock (listBytes)
                {
                    if (listBytes != null && listBytes.Count > 0 && listBytes.Contains(0))
                    {
                        // The array is sized to the whole buffer, but only the first i bytes,
                        // those before the first zero, are filled.
                        byte[] tempArray = new byte[listBytes.Count];
                        int i = 0;
                        foreach (var item in listBytes)
                        {
                            if (item != 0)
                            {
                                tempArray[i++] = item;
                            }
                            else
                            {
                                break;
                            }
                        }

                        // Removes the message bytes up to the first zero, and the next line
                        // removes the zero itself.
                        while (listBytes.First.Value != 0)
                        {
                            listBytes.RemoveFirst();
                        }
                        listBytes.RemoveFirst();

                        streamString = Encoding.UTF8.GetString(tempArray, 0, i);
                    }
                }
                // The callback runs outside the lock, so the reader thread can keep appending
                // while it works. A message with no bytes before its zero is consumed but not
                // delivered.
                if (streamString.Length > 0)

                    isIdle = backMemoryStream(streamString);
            }
        }
        #endregion
        //发送心跳包
        private void CheckConnect()
        {
            // Cancelling first keeps repeated starts from stacking heartbeats. The first beat
            // comes after 1 s, then one every 2 s.
            CancelInvoke("CheckNetConnect");
            InvokeRepeating("CheckNetConnect", 1f, 2f);
        }

        private void CheckNetConnect()
        {
            try
            {
                // A successful one-byte send sets isConnected. If the send throws, for example
                // because the socket is not connected yet, isConnected becomes false and the
                // heartbeat stops until CheckConnect runs again.
                if (tcpClient != null)
                {
                    tempSocket = tcpClient.Client;
                    tempSocket.Send(tempbyte);
                    isConnected = true;
                }
            }
            catch (Exception)
            {
                isConnected = false;
                CancelInvoke("CheckNetConnect");
            }

        }

        /// <summary>
        /// Clears the partial-XML builder and picks a new log path. isRunning is set before the
        /// reader starts, because the loop checks it on each pass.
        /// </summary>
        public void StartTask_TrackMan(String ip, int port, BackMemoryStream callBack)
        {
            sb.Remove(0, sb.Length);
            refreshFloderName();
            isRunning = true;
            TrackMam_tcpClient(ip, port, callBack);
        }
        #region filghtscope方法
        /// <summary>
        /// Same preparation as StartTask_TrackMan, but it reads through the byte-stream reader into
        /// listBytes.
        /// </summary>
        public void StartTask_FilghtScope(String ip, int port, BackMemoryStream callBack)
        {
            refreshFloderName();
            sb.Remove(0, sb.Length);
            isRunning = true;

            FlightScope_TcpClientNew(ip, port, callBack);
        }
        //新的基于byte的TCP方法
        public void FlightScope_TcpClientNew(String ip, int port, BackMemoryStream callBack)
        {
            #region 保证Scoket断开
            // Closes the socket, client and reader thread in that order, so the new thread never
            // shares a client with an old one.
            if (clientScoket != null)
            {
                clientScoket.Close();
                clientScoket = null;
            }
            if (tcpClient != null)
            {
                tcpClient.Close();
                tcpClient = null;
            }
            if (startThread != null)
            {
                startThread.Abort();
                startThread = null;
            }
            #endregion
            if (tcpClient == null && startThread == null)
            {
                tcpClient = new TcpClient();
                ipe = new IPEndPoint(IPAddress.Parse(ip), port);
                // The byte-stream reader feeds listBytes, which Update splits on zero bytes.
                startThread = new Thread(startSocket_FlightScope_TcpClinetNew_ByteStream);
                startThread.IsBackground = true;
                startThread.Start();
                // Starts the heartbeat while the reader thread is still connecting.
                CheckConnect();
                backMemoryStream = callBack;
            }
        }

        /// <summary>
        /// Text variant. Each read is decoded and added to receivedText, and Update splits receivedText on '\0'.
        /// </summary>
        public void startSocket_FlightScope_TcpClinetNew()
        {
            if (tcpClient != null)
            {
                try
                {
                    //开始连接
                    tcpClient.Connect(ipe);

                    // DontLinger lets Close return without waiting for unsent data.
                    tcpClient.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.DontLinger, true);

                    //获取数据
                    networkStream = tcpClient.GetStream();

                    if (tcpClient.Connected)
                    {
                        while (isRunning)
                        {
                            // Read blocks until data arrives. It returns 0 once the peer has
                            // closed, which ends the loop.
                            int receiveLength = networkStream.Read(buf, 0, buf.Length);
                            if (receiveLength <= 0)
                            {
                                break;
                            }
                            else
                            {
                                memoryStream.Write(buf, 0, receiveLength);
                                // The stream is reset after every read, so each decode covers
                                // exactly one read.
                                string tempStr = Encoding.UTF8.GetString(memoryStream.ToArray());
                                LogSave(tempStr);
                                receivedText.Append(tempStr);

                                memoryStream.Dispose();
                                memoryStream = new MemoryStream();
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Debug.Log("Connect Failed" + ex.ToString());
                }
            }
        }

        public void startSocket_FlightScope_TcpClinetNew_ByteStream()
        {
            if (tcpClient != null)
            {
                try
                {
                    //开始连接
                    tcpClient.Connect(ipe);

                    tcpClient.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.DontLinger, true);

                    //获取数据
                    networkStream = tcpClient.GetStream();

                    if (tcpClient.Connected)
                    {
                        while (isRunning)
                        {
                            // Read blocks until data arrives and returns 0 once the peer closes,
                            // which ends the loop.
                            int receiveLength = networkStream.Read(buf, 0, buf.Length);
                            LogSave(Encoding.UTF8.GetString(buf, 0, receiveLength));
                            if (receiveLength <= 0)
                            {
                                break;
                            }
                            else
                            {
                                LogSave(Encoding.UTF8.GetString(buf, 0, receiveLength));

                                lock (listBytes)
                                {
                                    // Bytes are appended under the same lock that Update takes, so
                                    // Update never sees a half-written read.
                                    for (int i = 0; i < receiveLength; i++)
                                    {
                                        listBytes.AddLast(buf[i]);
                                    }
                                }

                                // The 10 ms pause between reads spaces out the reader's turns on
                                // the listBytes lock.
                                Thread.Sleep(10);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Debug.Log("Connect Failed" + ex.ToString());
                }
            }
        }


        /// <summary>
        /// Raw Socket variant that reads with startSocket_FlightScpe. It starts no heartbeat and
        /// does not set isRunning.
        /// </summary>
        public void StartTask_FilghtScope_Scocekt(String ip, int port, BackMemoryStream callBack)
        {
            if (startThread != null)
            {
                startThread.Abort();
                startThread = null;
            }
            if (clientScoket != null)
            {
                clientScoket.Close();
                clientScoket = null;
            }
            if (tcpClient != null)
            {
                tcpClient.Close();
                tcpClient = null;
            }
            if (clientScoket == null && startThread == null)
            {
                clientScoket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                ipe = new IPEndPoint(IPAddress.Parse(ip), port);
                startThread = new Thread(startSocket_FlightScpe);
                startThread.IsBackground = true;
                startThread.Start();
                backMemoryStream = callBack;
            }
        }
        #endregion
        /// <summary>
        /// TcpClient variant whose reader splits the text on the XML declaration marker. It starts
        /// no heartbeat.
        /// </summary>
        public void FlightScope_TcpClient(String ip, int port, BackMemoryStream callBack)
        {
            #region 保证Scoket断开
            if (startThread != null)
            {
                startThread.Abort();
                startThread = null;
            }
            if (clientScoket != null)
            {
                clientScoket.Close();
                clientScoket = null;
            }
            if (tcpClient != null)
            {
                tcpClient.Close();
                tcpClient = null;
            }
            #endregion
            if (tcpClient == null && startThread == null)
            {
                tcpClient = new TcpClient();
                ipe = new IPEndPoint(IPAddress.Parse(ip), port);
                startThread = new Thread(startSocket_FlightScope_TcpClinet);
                startThread.IsBackground = true;
                startThread.Start();
                backMemoryStream = callBack;
            }
        }

        public void startSocket_FlightScope_TcpClinet()
        {
            if (tcpClient != null)
            {
                try
                {
                    //开始连接
                    tcpClient.Connect(ipe);

                    #region
                    tcpClient.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.DontLinger, true);
                    #endregion

                    //获取数据
                    networkStream = tcpClient.GetStream();

                    if (tcpClient.Connected)
                    {
                        while (isRunning)
                        {
                            int receiveLength = networkStream.Read(buf, 0, buf.Length);

                            #region  log

                            // Logging decodes the read separately from the parsing below.
                            MemoryStream _memoryStream = new MemoryStream();
                            _memoryStream.Write(buf, 0, receiveLength);
                            string _str = Encoding.UTF8.GetString(_memoryStream.ToArray());
                            LogSave(_str);
                            _memoryStream = new MemoryStream();
                            #endregion
                            if (receiveLength <= 0)
                            {
                                break;
                            }
                            else
                            {

                                // memoryStream already holds the piece left over from earlier
                                // reads, so the new bytes are joined to it before splitting.
                                memoryStream.Write(buf, 0, receiveLength);
                                string tempStr = Encoding.UTF8.GetString(memoryStream.ToArray());
                                string tempStr2 = "<?xml";
                                // For example, "<?xml A<?xml B<?xml C" splits into " A", " B" and
                                // " C". "<?xml A" and "<?xml B" are queued, and "<?xml C" is kept
                                // for the next read. With only one piece, nothing is queued.
                                string[] buffs = tempStr.Split(new string[] { tempStr2 }, StringSplitOptions.RemoveEmptyEntries);
                                if (buffs.Length > 0)
                                {
                                    lock (list)
                                    {
                                        // The first piece is queued only if the text starts with
                                        // the marker. Otherwise it is text before any marker and
                                        // is dropped.
                                        if (tempStr.StartsWith(tempStr2) && buffs.Length != 1)
                                        {
                                            list.AddFirst(tempStr2 + buffs[0]);
                                        }

                                        for (int i = 1; i < buffs.Length - 1; i++)
                                        {
                                            list.AddFirst(tempStr2 + buffs[i]);
                                        }
                                    }
                                }
                                memoryStream = new MemoryStream();
                                // The last piece may still be incomplete, so it is re-prefixed
                                // with the marker and kept to join with the next read.
                                byte[] tempbyte = Encoding.UTF8.GetBytes(tempStr2 + buffs[buffs.Length - 1]);
                                memoryStream.Write(tempbyte, 0, tempbyte.Length);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Debug.Log("Connect Failed" + ex.ToString());
                }
            }
        }

        /// <summary>
        /// Runs until the socket throws or the peer closes; there is no isRunning check. Text is decoded with
        /// Encoding.Default, unlike the UTF-8 readers.
        /// </summary>
        private void startSocket_FlightScpe()
        {
            if (clientScoket != null)
            {
                try
                {
                    //开始连接
                    clientScoket.Connect(ipe);
                    Debug.Log("connect Success");

                    if (clientScoket.Connected)
                    {
                        while (true)
                        {
                            int lenthFilghtSocpe = clientScoket.Receive(buf);
                            receivedPacketCount++;
                            if (lenthFilghtSocpe > 0)

                            {
                                string str = Encoding.Default.GetString(buf, 0, lenthFilghtSocpe);
                                LogSave(str);
                                // processStr returns a whole document, a document joined from
                                // earlier chunks, or an empty string. Only non-empty results are
                                // queued.
                                str = processStr(str);
                                if (str != string.Empty)
                                {
                                    lock (list)
                                    {
                                        list.AddFirst(str);
                                    }
                                }
                            }
                            else
                            {
                                break;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Debug.Log("Connect Failed" + ex.ToString());
                }
            }
        }
        #endregion
        #region TM方法
        /// <summary>
        /// If str parses as XML, it is returned unchanged. Otherwise the start and end markers
        /// drive assembly in sb. A start marker alone begins a new buffer, and an end marker alone
        /// completes an open buffer and returns it. Both markers cut out the span between them. A
        /// chunk with neither marker, or an end marker with nothing buffered, returns an empty
        /// string and leaves sb as it was.
        /// </summary>
        private string processStr_TrackMan(string str)
        {
            string tempStr = string.Empty;
            string matchStr = "<StrokeData xmlns:xsd";
            string matchStr2 = "</StrokeData>";
            XmlDocument doc = new XmlDocument();
            // With a null resolver, LoadXml does not fetch external resources such as DTDs.
            doc.XmlResolver = null;
            try
            {
                doc.LoadXml(str);
                if (doc.DocumentElement.Name != string.Empty)
                {
                    return str;
                }
            }
            catch (Exception ex)
            {
                if (str.Contains(matchStr) && !str.Contains(matchStr2))
                {
                    sb.Remove(0, sb.Length);
                    // Keeps everything from the start marker on and drops the text before it.
                    str = str.Substring(str.IndexOf(matchStr), str.Length - str.IndexOf(matchStr));
                    str = str.Trim();
                    sb.Append(str);
                }
                else if (!str.Contains(matchStr) && str.Contains(matchStr2))
                {
                    if (sb.Length != 0)
                    {
                        // Keeps text only up to the end of the closing tag, so bytes after it are
                        // dropped.
                        str = str.Substring(0, str.IndexOf(matchStr2) + matchStr2.Length);
                        str = str.Trim();

                        sb.Append(str);
                        tempStr = sb.ToString();
                        sb.Remove(0, sb.Length);
                        return tempStr;
                    }
                }
                else if (str.Contains(matchStr) && str.Contains(matchStr2))
                {
                    sb.Remove(0, sb.Length);
                    // For "xx<StrokeData xmlns:xsd…</StrokeData>yy", the start is index 2 and the
                    // length runs to the end index + 13 − 2. The result ends right after the
                    // closing tag, without "yy".
                    str = str.Substring(str.IndexOf(matchStr), str.IndexOf(matchStr2) + matchStr2.Length - str.IndexOf(matchStr));

                    sb.Append(str);
                    tempStr = sb.ToString();
                    sb.Remove(0, sb.Length);
                    return tempStr;
                }
            }
            return tempStr;
        }
        /// <summary>
        /// Tears down only the thread and tcpClient; clientScoket is left as it is. Unlike the
        /// FlightScope TcpClient starters, it also starts the heartbeat.
        /// </summary>
        private void TrackMam_tcpClient(String ip, int port, BackMemoryStream callBack)
        {
            #region 保证Scoket断开
            if (startThread != null)
            {
                startThread.Abort();
                startThread = null;
            }
            if (tcpClient != null)
            {
                tcpClient.Close();
                tcpClient = null;
            }

            #endregion

            sb.Remove(0, sb.Length);
            if (tcpClient == null && startThread == null)
            {
                tcpClient = new TcpClient();
                ipe = new IPEndPoint(IPAddress.Parse(ip), port);
                startThread = new Thread(startSocket_TrackMan_TcpClinet);
                startThread.IsBackground = true;
                startThread.Start();
                CheckConnect();
                backMemoryStream = callBack;
            }
        }

        private void startSocket_TrackMan_TcpClinet()
        {
            if (tcpClient != null)
            {
                try
                {
                    //开始连接
                    tcpClient.Connect(ipe);
                    Debug.Log("trackMan--tcpClient_Way-success");
                    #region
                    tcpClient.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.DontLinger, true);
                    #endregion

                    //获取数据
                    networkStream = tcpClient.GetStream();

                    if (tcpClient.Connected)
                    {
                        while (isRunning)

                        {
                            int receiveLength = networkStream.Read(buf, 0, buf.Length);

                            #region  log

                            MemoryStream _memoryStream = new MemoryStream();
                            _memoryStream.Write(buf, 0, receiveLength);
                            string _str = Encoding.UTF8.GetString(_memoryStream.ToArray());
                            LogSave(_str);
                            _memoryStream = new MemoryStream();
                            #endregion

                            if (receiveLength <= 0)
                            {
                                break;
                            }
                            else
                            {
                                // Zero bytes separate messages. For example, with "AB" left over
                                // and a read of "C\0DE", "ABC" is processed and queued and "DE" is
                                // kept.
                                receivedPacketCount++;
                                int lastPos = 0;

                                for (int i = 0; i < receiveLength; i++)
                                {
                                    if (buf[i] == (int)(0))
                                    {
                                        memoryStream.Write(buf, lastPos, i - lastPos);
                                        string tempbuddff = Encoding.UTF8.GetString(memoryStream.ToArray());
                                        tempbuddff = processStr_TrackMan(tempbuddff);
                                        splitPacketCount++;
                                        lock (list)
                                        {
                                            // Queued even when processStr_TrackMan returns an
                                            // empty string, so the callback can receive "".
                                            list.AddFirst(tempbuddff);
                                        }
                                        memoryStream = new MemoryStream();
                                        lastPos = i + 1;
                                    }
                                }

                                {
                                    // Bytes after the last zero, or the whole read if it has none,
                                    // wait in memoryStream for the next read.
                                    memoryStream.Write(buf, lastPos, receiveLength - lastPos);
                                }

                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Debug.Log("Connect Failed" + ex.ToString());
                }
            }
        }



        /// <summary>
        /// Raw Socket variant of the TrackMan reader, with no heartbeat.
        /// </summary>
        private void TrackMan_Socket(String ip, int port, BackMemoryStream callBack)
        {
            #region 保证Scoket断开
            if (startThread != null)
            {
                startThread.Abort();
                startThread = null;
            }
            if (clientScoket != null)
            {
                clientScoket.Close();
                clientScoket = null;
            }
            if (tcpClient != null)
            {
                tcpClient.Close();
                tcpClient = null;
            }
            #endregion
            if (clientScoket == null && startThread == null)
            {
                clientScoket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                ipe = new IPEndPoint(IPAddress.Parse(ip), port);
                startThread = new Thread(startSocket_TrackMan);
                startThread.IsBackground = true;
                startThread.Start();
                backMemoryStream = callBack;
            }
        }

        /// <summary>
        /// Treats each Receive result as one chunk for processStr_TrackMan. Zero bytes are not
        /// treated as separators here, and empty results are not queued.
        /// </summary>
        private void startSocket_TrackMan()
        {
            if (clientScoket != null)
            {
                try
                {
                    //开始连接
                    clientScoket.Connect(ipe);
                    Debug.Log("connect Success");
                    if (clientScoket.Connected)
                    {
                        while (true)
                        {
                            int lenthFilghtSocpe = clientScoket.Receive(buf);
                            receivedPacketCount++;
                            if (lenthFilghtSocpe > 0)
                            {
                                string str = Encoding.UTF8.GetString(buf, 0, lenthFilghtSocpe);
                                LogSave(str);
                                str = processStr_TrackMan(str);
                                splitPacketCount++;
                                if (str != string.Empty)
                                {
                                    lock (list)
                                    {
                                        list.AddFirst(str);
                                    }
                                }
                            }
                            else
                            {
                                break;
                            }
                        }

                    }
                }
                catch (Exception ex)
                {
                    Debug.Log("Connect Failed" + ex.ToString());
                }
            }
        }

        #endregion

        /// <summary>
        /// Flags are cleared first so the loops that check isRunning stop. The reader thread is
        /// then aborted and both connections closed. The queued strings are left in place.
        /// </summary>
        void OnDestroy()
        {
            isConnected = false;
            isRunning = false;
            if (startThread != null)
            {
                startThread.Abort();
                startThread = null;
            }
            if (clientScoket != null)
            {
                clientScoket.Close();
                clientScoket = null;
            }
            if (tcpClient != null)
            {
                tcpClient.Close();
                tcpClient = null;
            }
            sb.Remove(0, sb.Length);
        }
        public void EndTask()
        {
            // This does not destroy the component, so Update keeps running and still delivers any
            // messages already queued.
            OnDestroy();
            isRunning = false;
        }

        public void refreshFloderName()
        {
            // One log file per session, named to the second. Two starts within the same second
            // append to the same file.
            strpath = Application.dataPath + "/Data_log_" + System.DateTime.Now.ToString("yyyyMMddHHmmss") + ".txt";
            isRestConnected = true;
        }

        #region log方法
        /// <summary>
        /// Does nothing unless raw logging is enabled in config. The writer is opened in append
        /// mode and closed on each call, so every chunk reaches the file right away. k selects the
        /// target file; any k other than 0 or 1 writes nothing.
        /// </summary>
        private void LogSave(string str, int k = 0)
        {
            if (Base.It.ConfigData.isLogRawRadarData)
            {
                if (k == 0)
                {
                    StreamWriter sw = new StreamWriter(strpath, true);
                    //开始写入
                    sw.Write("\r\n--------------------------"
                                   + System.DateTime.Now.ToString() +
                      "-------------------------\r\n");

                    sw.Write(str);
                    sw.Write("\r\n---------------------------------------------------\r\n");
                    //关闭流
                    sw.Close();
                }
                else if (k == 1)
                {
                    StreamWriter sw = new StreamWriter("D:\\14.txt", true);
                    //开始写入
                    sw.Write("\r\n--------------------------"
                                   + System.DateTime.Now.ToString() +
                      "-------------------------\r\n");

                    sw.Write(str);
                    sw.Write("\r\n---------------------------------------------------\r\n");
                    //关闭流
                    sw.Close();
                }
            }
        }
        #endregion
        #region 废弃方法
        /// <summary>
        /// Uses the same sb as processStr_TrackMan. A chunk starting with the declaration and
        /// FlightScopeResult root but lacking the closing tag is buffered only if nothing is
        /// buffered yet. A later chunk holding the closing tag completes it. A chunk with neither,
        /// or one that has both but fails to parse, returns an empty string.
        /// </summary>
        private string processStr(string str)
        {
            string tempStr = string.Empty;
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;

            #region 方法1:StringBuilder + XML解析异常容错
            try
            {
                doc.LoadXml(str);
                if (doc.DocumentElement.Name != string.Empty)
                {
                    return str;
                }
            }
            catch (Exception ex)
            {
                if (str.StartsWith("<?xml version=\"1.0\"?>\r\n<FlightScopeResult ") && !str.Contains("</FlightScopeResult>"))
                {
                    if (sb.Length == 0)
                    {
                        sb.Append(str);
                    }
                }
                else if (!str.StartsWith("<?xml version=\"1.0\"?>\r\n<FlightScopeResult ") && str.Contains("</FlightScopeResult>"))
                {
                    if (sb.Length != 0)
                    {
                        sb.Append(str);
                        tempStr = sb.ToString();
                        sb.Remove(0, sb.Length);
                    }

                }
            }
            #endregion

            return tempStr;
        }
        #endregion
    }
}
