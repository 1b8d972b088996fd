/*
 * Runs a WPF window that talks to a scanner over up to two TCP sockets, one for commands and one
 * for images, picked by m_clientNumForCommand and m_clientNumForImg. A background receive thread
 * starts an asynchronous receive into the shared m_buffer on the socket named by
 * m_clientNumForCommunication. It waits for the callback's event, then routes the data by
 * m_receiveState to the log, setup parameters, command acknowledgements, OCR results, preset
 * results or image packets. Request methods set that state, send, and wait up to 1.5 seconds on
 * m_responceDone, which the routing sets once the expected reply arrives. A read result triggers
 * an image request; the image state machine fills m_srcArray, and Postprocess draws it on the UI
 * thread and wakes a second thread that picks the next read and auto-saves.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

using System.Net;
using System.Net.Sockets;
using System.Threading;

using System.Diagnostics;

using System.Text;
using System.Windows.Threading;
using System.Windows.Markup;

using System.Windows.Documents;

using System.Xml.Linq;
using System.Collections;

using System.Reflection;

namespace ViT
{
#region MainWindow Class
/// <summary>
/// MainWindow.xaml の相互作用ロジック
/// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Holder of every user control shown in the two content areas; it is built with this
        /// window so the controls can call back into it.
        /// </summary>
        private MyUserControls m_myUC;

        /// <summary>
        /// Filled from the OCR control's GetAllParams in the constructor and again when client 0
        /// connects.
        /// </summary>
        private string[] m_updatedXmlStr;

        private string m_timeStamp;
        private string m_filePath;

        private bool m_isViewText;
        private bool m_isViewRect;

        private TcpClient m_objSck;
        /// <summary>
        /// Signals shared between the socket callbacks and the waiting threads; being static, they
        /// belong to the class rather than to one window.
        /// </summary>
        private static ManualResetEvent m_connectDone = new ManualResetEvent(false);
        NetworkStream m_objStm;
        /// <summary>
        /// Set by ReceiveCallback when the command client is the communicating one; ReceiveThread
        /// waits on it and resets it before handling the packet.
        /// </summary>
        private static ManualResetEvent m_receiveDone = new ManualResetEvent(false);
        /// <summary>
        /// Counterpart of m_receiveDone for packets read while the image client is the
        /// communicating one.
        /// </summary>
        private static ManualResetEvent m_receiveImgDone = new ManualResetEvent(false);
        private static ManualResetEvent m_sendDone = new ManualResetEvent(false);
        /// <summary>
        /// Set by Postprocess once a non-preset image has been shown; PreProcessThread waits on it
        /// to run the next read step and the auto save.
        /// </summary>
        private static ManualResetEvent m_nextActionDone = new ManualResetEvent(false);
        private static ManualResetEvent m_synrDone = new ManualResetEvent(false);
        /// <summary>
        /// Text of the whole receive buffer from the last receive, decoded in ReceiveCallback;
        /// SendCommand(string) clears it before sending and returns it afterwards.
        /// </summary>
        private static string m_response = "";
        /// <summary>
        /// Released by ReturnResponces in the SETUP, PRESET and Responce states; every Send*
        /// request method waits on it for at most 1500 ms and then resets it.
        /// </summary>
        private static ManualResetEvent m_responceDone = new ManualResetEvent(false);

        private bool[] m_isMatches = new bool[4];

        /// <summary>
        /// Item-name tables and value tables for the scanner's normal and OCR parameters;
        /// SetScanerParams fills the value tables from status replies. Index 0 of m_normalPrms
        /// holds the COMFROM value, index 2 the AGC value, 11 to 13 the DOUT values and 17 the
        /// label count, as the methods below use them.
        /// </summary>
        string[] m_ocrPrmItems = new string[Constants.Common.OCR_PARAMS_NUM];
        string[] m_normalPrmItems = new string[Constants.Common.NORMAL_PARAMS_NUM];
        string[] m_normalPrms = new string[Constants.Common.NORMAL_PARAMS_NUM];
        string[] m_ocrPrms = new string[Constants.Common.OCR_PARAMS_NUM];
        string m_regularExpression = "";

        string[] m_no = { "" };
        string[] m_number = { "" };
        string[] m_name = { "" };
        DateTime m_dtNom = DateTime.Now;

        /// <summary>
        /// Interface names compared in SetReadImgSize; Connect sets m_communicationType to LAN.
        /// </summary>
        private class CommunicationType
        {
            public const string DEFAULT = "インターフェイスを選んで下さい";
            public const string USB = "USB(Bluetooth)";
            public const string RS_232C = "RS-232C";
            public const string LAN = "LAN";
        }

        /// <summary>
        /// Remote port per client slot, indexed like m_client; both slots share the single
        /// m_remoteIP.
        /// </summary>
        private int[] m_remotePort;
        private IPAddress m_remoteIP;

        string m_receiveState;
        string m_receiveImageState;
        /// <summary>
        /// Pixel data of the last image; Mars.GetImgData replaces it with data cut out of
        /// m_srcArray, and the FINISH step rotates and reverses it before display.
        /// </summary>
        byte[] m_imgArray = new byte[2304000];

        int m_bitmapLength;
        string m_communicationType;
        System.Windows.Size m_imageSize;
        /// <summary>
        /// Result of searching the first image packet for the IMG marker.
        /// </summary>
        int m_BufIndex;
        string m_readmode;
        bool m_isViewCaseOfNG;
        int m_clientNumForSetup;
        bool m_continueMode;
        private int m_packetSize = Constants.Common.RECEIVESIZE;

        private Thread m_t1;
        private Thread m_t2;

        bool m_isImageportConnected;

        bool m_isCorrectResponce;
        bool m_isFoundStr;
        string m_findStr;

        /// <summary>
        /// Index of the socket currently used for sends and whose receive ReceiveThread waits on;
        /// SendGetImage switches it to the image client and Postprocess switches it back to the
        /// command client.
        /// </summary>
        public int m_clientNumForCommunication;

        int m_clientNumForImg;
        int m_imgPort;

        /// <summary>
        /// Byte count returned by the last EndReceive; zero means the peer closed the connection,
        /// and ReceiveResultText ignores such a receive.
        /// </summary>
        int m_receivedSize;

        private string[] m_rsltOCR = new String[9];

        private Point[] m_rsltRectangel = new Point[4];

        /// <summary>
        /// Write offset into m_srcArray while image packets are copied in; reset to 0 when the
        /// HEAD1 marker is found.
        /// </summary>
        private int m_srcindex;
        /// <summary>
        /// Number of packets the bitmap should need, computed in the HEAD2 step; the IMAGEDATA step
        /// stops once m_srcindex reaches BufferSize times this value.
        /// </summary>
        private double m_packetSum;
        /// <summary>
        /// Offset of the pixel data inside the received bitmap, read from its header and passed to
        /// Mars.GetImgData.
        /// </summary>
        private int m_headerLength;
        /// <summary>
        /// Screen position and size of grid_main, kept up to date by grid_main_SizeChanged and
        /// Postprocess and used for auto-saved screenshots.
        /// </summary>
        private Point m_gridPt;
        private System.Windows.Size m_gridSize;

        //ウインドウ処理
        LoginForm m_loginWindow;
        bool m_isAccountChecked;
        /// <summary>
        /// Image size command sent after "i" in SendGetImage; "o2", "o3" and "o4" also make
        /// actVarThreshold divide coordinates by 2, 4 and 8.
        /// </summary>
        private string m_RcvImgSize = "o1";
        bool m_isOCRmode;
        /// <summary>
        /// Passes the socket to ReceiveCallback as the async state; BeginReceiving reads into the
        /// shared m_buffer, and BufferSize sets the packet math in the HEAD2 and IMAGEDATA steps.
        /// </summary>
        public class StateObject
        {
            // Size of receive buffer.
            public const int BufferSize = Constants.Common.RECEIVESIZE;
            // Receive buffer.
            public Byte[] buffer = new Byte[BufferSize];
            // Received data string.
            public StringBuilder sb = new StringBuilder();
            // Client socket.
            public Socket workSocket = null;
        }
        /// <summary>
        /// Two socket slots; Connect treats slot 0 as the main command connection, enabling the
        /// setup panels and starting PreProcessThread only for it.
        /// </summary>
        private Socket[] m_client = new Socket[2];
        int m_clientNumForCommand;
        /// <summary>
        /// Fields of the last parsed result, indexed by ResultView.ResultIndex; WriteLog writes
        /// every entry, and ViewResult stores the pass and error counters back into it.
        /// </summary>
        private String[] m_resultText = new string[10];

        /// <summary>
        /// Single receive buffer shared by every receive; ReturnResponces clears it after each
        /// dispatch, so bytes past m_receivedSize are zeros when the next packet is decoded.
        /// </summary>
        byte[] m_buffer = new byte[Constants.Common.RECEIVESIZE];

        private class TextFonts
        {
            public const string Verdana = "Verdana";
            public const string HGS = "HGSSoeiKakupoptai";
        }

        // ASCII Codes for bitmap data
        // I = 0x49 = 73, M = 0x4D = 77, G = 0x47 = 71, Ent= 0x0D = 13
        byte[] IMG = { 73, 77, 71, 13 };

        /// <summary>
        /// Set from MyCheck.CheckRemainData each time SetScanerParams handles a setup reply.
        /// </summary>
        string m_remainData = "";
        private string[] OCRCommandNames = new string[30];
        private string isOCRmode = "0";

        /// <summary>
        /// Builds the user controls first, because SetControls below reaches into the start control
        /// through m_myUC. Then sets the idle receive states, loads parameter name tables, places
        /// the image and connection panels, and writes the assembly description and file version
        /// into the title.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();

            m_myUC = new MyUserControls(this);

            m_objSck = new TcpClient();
            m_remotePort = new int[2];

            btn_connect.Focus();
            SetControls(false);
            // Seeds the COMFROM slot with "0" so CheckuCOMFROM and CheckComfromParam have a value
            // before any status reply arrives.
            m_normalPrms[0] = "0";

            m_receiveImageState = Constants.RcvImgState.NONE;
            m_readmode = Constants.ReadModes.NONE;
            m_receiveState = Constants.ReceiveStates.TEXT;


            // Name tables sized to match the value arrays, so Mars.GetScnPrms can pair each name
            // with a slot.
            m_normalPrmItems = Mars.SetNormalPrmItems(m_normalPrms.Length);
            m_ocrPrmItems = Mars.SetOcrPrmItems(m_ocrPrms.Length);

            m_updatedXmlStr = m_myUC.GetUCOCR.GetAllParams();

            ccImageAndLog.Content = m_myUC.GetUCImage;
            ccCtrlArea.Content = m_myUC.GetUCConnect;

            expConnect.IsExpanded = true;
            expOther.IsExpanded = true;
            expSetup.IsEnabled = false;
            expStart.IsEnabled = false;
            expStart.IsExpanded = false;

            FileVersionInfo myFileVersionInfo = FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location);
            this.Title = myFileVersionInfo.FileDescription + " " + myFileVersionInfo.FileVersion;
        }
        public MyUserControls GetUC
        {
            get { return m_myUC; }
        }
        /// <summary>
        /// Enables or disables the setup, other and start expanders together from the connection
        /// state.
        /// </summary>
        public void ChangeExpenderEnable(bool isConnect)
        {
            expSetup.IsEnabled = isConnect;
            expOther.IsEnabled = isConnect;
            expStart.IsEnabled = isConnect;
        }
        /// <summary>
        /// Shows the connection label for client 0: it does nothing when the slot is empty, shows
        /// the not-connected text in red when the socket is no longer connected, and otherwise
        /// shows a blue text chosen by the read mode, falling back to the connected text.
        /// </summary>
        public void UpdataCurrentModeView(string mode)
        {
            if (m_client[0] == null) return;

            if (!m_client[0].Connected)
            {
                lblConnectState.Content = "未接続";
                lblConnectState.Foreground = Brushes.Red;
                return;
            }
            lblConnectState.Foreground = Brushes.Blue;
            switch (mode)
            {
                case Constants.ReadModes.WATCH:
                    lblConnectState.Content = "同期待ち中";
                    break;
                case Constants.ReadModes.CONTINUE:
                    lblConnectState.Content = "連続読取中";
                    break;
                case Constants.ReadModes.SINGLE:
                    lblConnectState.Content = "読取中";
                    break;
                default:
                    lblConnectState.Content = "接続中";
                    break;
            }
        }
        public bool getsetImageportConnected
        {
            get { return m_isImageportConnected; }
            set { this.m_isImageportConnected = value; }
        }
        /// <summary>
        /// Endless receive loop on its own thread. Each pass starts one receive on the socket named
        /// by m_clientNumForCommunication, blocks until ReceiveCallback signals, resets the event,
        /// stops if Disconnect flagged that client, and hands the packet to ReturnResponces. When
        /// the communication index matches neither client, the pass does nothing and loops again.
        /// When the command and image indices are equal, the first branch is always taken.
        /// Exceptions are logged with m_srcindex and the buffer is cleared so the next pass starts
        /// from zeros.
        /// </summary>
        private void ReceiveThread()
        {
            while (true)
            {
                if (m_client[m_clientNumForCommand] != null)
                    try
                    {
                        if (m_clientNumForCommunication == m_clientNumForCommand)
                        {
                            BeginReceiving(m_client[m_clientNumForCommand], Constants.Common.RECEIVESIZE);
                            // Resetting right after the wait makes the next receive block again
                            // instead of falling through on the old signal.
                            m_receiveDone.WaitOne();
                            m_receiveDone.Reset();
                            // Disconnect sets this flag before closing the socket, so the thread
                            // ends on the first wake-up after a disconnect.
                            if (m_isDisconnect[m_clientNumForCommand]) break;
                            ReturnResponces();
                        }
                        else if (m_clientNumForCommunication == m_clientNumForImg)
                        {
                            BeginReceiving(m_client[m_clientNumForImg], Constants.Common.RECEIVESIZE);
                            m_receiveImgDone.WaitOne();
                            m_receiveImgDone.Reset();
                            if (m_isDisconnect[m_clientNumForImg]) break;
                            ReturnResponces();
                        }
                    }
                    catch
                    {
                        Console.WriteLine(m_srcindex.ToString() + "(ReceiveThread)");
                        Array.Clear(m_buffer, 0, m_buffer.Length);
                    }
            }
        }
        /// <summary>
        /// Routes one received packet by m_receiveState and ends by clearing m_buffer. That clear
        /// matters because ReceiveCallback decodes the whole buffer, so any leftover bytes from a
        /// longer earlier packet would show up in the next text.
        /// </summary>
        private void ReturnResponces()
        {
            switch (m_receiveState)
            {
                case Constants.ReceiveStates.OCRRESULT:
                    ReceiveResultText(m_buffer);
                    break;
                case Constants.ReceiveStates.IMAGE:
                    ReceiveBmp_tcp(m_buffer);
                    break;
                case Constants.ReceiveStates.TEXT:
                    // The log is a UI control and this runs on the receive thread, so the write is
                    // marshalled to the dispatcher.
                    Dispatcher.Invoke(DispatcherPriority.Normal,
                    new Action<string, Brush, bool>(DisplayLog), m_response, Brushes.Green, false);
                    break;
                // Status replies can span several packets: each packet adds parameters, but the
                // waiter is released only once the end marker or the find string appears. With
                // "?6" and end marker "**** END ****", packets before the marker just accumulate
                // and the caller keeps waiting until the marker or the 1500 ms timeout.
                case Constants.ReceiveStates.SETUP:
                    SetScanerParams(m_response);
                    m_isCorrectResponce = CheckResponce(m_response, m_responceText); //ACKまで読込
                    m_isFoundStr = CheckResponce(m_response, m_findStr);
                    if (!m_isCorrectResponce && !m_isFoundStr) break;
                    m_responceDone.Set();
                    break;
                // In watch mode a preset result immediately requests its image; when idle it
                // releases the waiting SendPreset; other modes neither request nor release.
                case Constants.ReceiveStates.PRESET:
                    ReceivePreset(m_buffer);
                    if (m_readmode == Constants.ReadModes.WATCH)
                    {
                        SendGetImage();
                        break;
                    }
                    else if (m_readmode == Constants.ReadModes.NONE)
                        m_responceDone.Set();
                    break;
                // A single packet always releases the waiter; the flag only records whether the
                // expected acknowledgement text was inside it.
                case Constants.ReceiveStates.Responce:
                    m_isCorrectResponce = CheckResponce(m_response, m_responceText); //ACKまで読込
                    m_responceDone.Set();
                    break;
                default:
                    break;
            }
            Array.Clear(m_buffer, 0, m_buffer.Length);
        }
        /// <summary>
        /// Sends a command and waits for its "ACK," echo; it refuses and returns null unless the
        /// read mode is idle or watch. The receive state is swapped to Responce and restored
        /// afterwards. For "DOUT1=0" the expected text is "ACK,DOUT1=0". The return value is the
        /// raw decoded text, which stays "" when nothing arrived before the timeout.
        /// </summary>
        public string SendCommand(string data)
        {
            if (m_readmode != Constants.ReadModes.NONE && m_readmode != Constants.ReadModes.WATCH) return null;
            m_isCorrectResponce = false;
            m_preReceiveState = m_receiveState;
            m_receiveState = Constants.ReceiveStates.Responce;
            m_response = "";
            m_responceText = "ACK," + data;
            SendStringTCP(m_objStm, Constants.Common.HEAD, data, Constants.Common.TERM, Constants.Common.CHARACER_TYPE);
            // The wait result is not checked; after 1500 ms the method goes on with whatever reply
            // text and state the receive side left.
            m_responceDone.WaitOne(1500);
            m_responceDone.Reset();
            m_receiveState = m_preReceiveState;
            return m_response;
        }
        /// <summary>
        /// Like SendCommand(string) but with no read-mode check and a caller-chosen expected text;
        /// returns whether the reply contained it. SendIniParamSetup uses it with texts such as
        /// "ACK=D" for "AGC=D".
        /// </summary>
        public bool SendCommand(string data, string veri)
        {
            m_isCorrectResponce = false;
            m_preReceiveState = m_receiveState;
            m_receiveState = Constants.ReceiveStates.Responce;
            m_responceText = veri;
            SendStringTCP(m_objStm, Constants.Common.HEAD, data, Constants.Common.TERM, Constants.Common.CHARACER_TYPE);
            m_responceDone.WaitOne(1500);
            m_responceDone.Reset();
            m_receiveState = m_preReceiveState;

            return m_isCorrectResponce;
        }
        /// <summary>
        /// Sends without changing m_receiveState, so the reply goes to whichever branch of
        /// ReturnResponces the current state selects; it waits up to 1500 ms on the same event.
        /// </summary>
        public bool SendPreset(string data)
        {
            m_isCorrectResponce = false;
            SendStringTCP(m_objStm, Constants.Common.HEAD, data, Constants.Common.TERM, Constants.Common.CHARACER_TYPE);
            m_responceDone.WaitOne(1500);
            m_responceDone.Reset();

            return m_isCorrectResponce;
        }
        /// <summary>
        /// Asks for a multi-packet status listing and waits until the end marker is seen; m_findStr
        /// is cleared so only the end marker can release the waiter. Returns whether the marker
        /// arrived within 1500 ms.
        /// </summary>
        public bool SendStatusCommand(string data, string endStr)
        {
            m_findStr = null;
            m_isCorrectResponce = false;
            m_preReceiveState = m_receiveState;
            m_receiveState = Constants.ReceiveStates.SETUP; //ステータス取得コマンド
            m_responceText = endStr;
            SendStringTCP(m_objStm, Constants.Common.HEAD, data, Constants.Common.TERM, Constants.Common.CHARACER_TYPE);
            m_responceDone.WaitOne(1500);
            m_responceDone.Reset();
            m_receiveState = m_preReceiveState;

            return m_isCorrectResponce;
        }

        /// <summary>
        /// Same as the two-argument form, but the waiter is also released when findStr shows up,
        /// and the result is whether findStr was found rather than the end marker.
        /// </summary>
        public bool SendStatusCommand(string data, string endStr, string findStr)
        {
            m_findStr = findStr;
            m_isFoundStr = false;
            m_isCorrectResponce = false;
            m_preReceiveState = m_receiveState;
            m_receiveState = Constants.ReceiveStates.SETUP;
            m_responceText = endStr;
            SendStringTCP(m_objStm, Constants.Common.HEAD, data, Constants.Common.TERM, Constants.Common.CHARACER_TYPE);
            m_responceDone.WaitOne(1500);
            m_responceDone.Reset();
            m_receiveState = m_preReceiveState;

            return m_isFoundStr;
        }
        /// <summary>
        /// Plain substring test: null on either side gives false, and an empty findStr gives true
        /// because IndexOf of an empty string returns 0.
        /// </summary>
        bool CheckResponce(string str, string findStr)
        {
            if (findStr == null || str == null) return false;
            int position = str.IndexOf(findStr);
            if (position >= 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Parses a preset reply into m_resultText using the current separator and received length,
        /// and refreshes the preset control on the UI thread unless the read mode is idle.
        /// </summary>
        private void ReceivePreset(byte[] buf)
        {
            m_rsltOCR = null;
            m_resultText = ResultView.SetRslt(buf, m_separeta, m_receivedSize);
            
            if (m_readmode != Constants.ReadModes.NONE)
            {
                 Dispatcher.Invoke(DispatcherPriority.Normal,
                    new Action(m_myUC.GetUCPreset.SetPresetCtrl));
            }
        }
        
        /// <summary>
        /// Parses setup parameters from one status packet. The last line of the previous packet
        /// (m_last) is put back in front, so a line cut between packets is parsed whole.
        /// Mars.GetScnPrms receives the reader too, so it may consume further lines. The loop stops
        /// once the summed line lengths pass the carried length plus the received byte count, which
        /// bounds it to roughly the real data. On that early return m_last keeps its old value.
        /// </summary>
        void SetScanerParams(string receiveData)
        {
            receiveData = m_last + receiveData;
            int precnt = m_last.Length + m_receivedSize;
            StringReader sr = new StringReader(receiveData);
            m_remainData = MyCheck.CheckRemainData(receiveData);
            string line = "";
            int cnt = 0;
            while (sr.Peek() > -1)
            {
                line = sr.ReadLine();
                m_normalPrms = Mars.GetScnPrms(line, m_normalPrmItems, sr, m_normalPrms);
                m_ocrPrms = Mars.GetScnPrms(line, m_ocrPrmItems, sr, m_ocrPrms);
                cnt += line.Length;
                if (cnt > precnt)
                {
                    return;
                }
            }
            sr.Close();
            m_last = line;
            
        }
       
        /// <summary>
        /// Shows a raw pixel array at the current image size: channel 1 is Gray8 with a stride of
        /// the width, anything else is Bgr24 with a stride of three times the width. For 640 by 480
        /// the array must hold 307,200 bytes for gray or 921,600 for colour, or WritePixels throws.
        /// A zero width or height skips drawing.
        /// </summary>
        public void RenewResultImage(byte[] array, int channel)
        {
            if (m_imageSize.Width > 0 && m_imageSize.Height > 0)
            {
                if (channel == 1)
                {
                    WriteableBitmap wb8bpp = new WriteableBitmap(
                                (int)m_imageSize.Width, (int)m_imageSize.Height,
                                96.0, 96.0,
                                PixelFormats.Gray8,
                                null);

                    wb8bpp.WritePixels(
                        new Int32Rect(0, 0, (int)m_imageSize.Width, (int)m_imageSize.Height),
                    array, (int)m_imageSize.Width, 0);
                    
                    m_myUC.GetUCImage.UpdataImage(wb8bpp);
                }
                else
                {
                    WriteableBitmap wb = new WriteableBitmap(
                                (int)m_imageSize.Width, (int)m_imageSize.Height,
                                96.0, 96.0,
                                PixelFormats.Bgr24,
                                null);

                    wb.WritePixels(
                        new Int32Rect(0, 0, (int)m_imageSize.Width, (int)m_imageSize.Height),
                    array, (int)m_imageSize.Width * 3, 0);                    
                    
                    m_myUC.GetUCImage.UpdataImage(wb);
                }
            }
            // Null restores the inherited cursor.
            Cursor = null;
        }
        public void SetCommentTxt(string str)
        {
            txtComment.Text = str;
        }
        /// <summary>
        /// Enables the read group of the start control only while connected.
        /// </summary>
        public void SetControls(bool isconnect)
        {
            SolidColorBrush scb = new SolidColorBrush();
            if (isconnect)
                scb.Color = Color.FromArgb(255, 0, 0, 0);
            else
                scb.Color = Color.FromArgb(100, 0, 0, 0);
            m_myUC.GetUCStart.grpRead.IsEnabled = isconnect;
        }
        /// <summary>
        /// Connects one client slot by LAN, but only if it is empty or no longer connected; an
        /// already connected slot returns false. On success the receive thread is started if it is
        /// not running yet, and the disconnect flag is cleared. Slot 0 also reloads the OCR
        /// parameters, starts PreProcessThread once, and opens the setup and start panels. A failed
        /// connect empties the slot and shows the connection panel; exceptions are logged and give
        /// false.
        /// </summary>
        public bool Connect(IPAddress ip, int port, int clientNum)
        {

            m_clientNumForSetup = clientNum;
            m_communicationType = CommunicationType.LAN;
            try
            {
                if (m_client[m_clientNumForSetup] == null || !m_client[m_clientNumForSetup].Connected)
                {
                    m_remoteIP = ip;
                    m_remotePort[m_clientNumForSetup] = port;
                    if (ConnectClient(m_clientNumForSetup))
                    {
                        StartReceiveThread(m_clientNumForSetup);
                        m_isDisconnect[m_clientNumForSetup] = false;

                        if (clientNum == 0)
                        {
                            m_updatedXmlStr = m_myUC.GetUCOCR.GetAllParams();

                            txtComment.Text = "スキャナと通信接続しました";
                            if (m_t1 == null)
                            {
                                m_t1 = new Thread(new ThreadStart(PreProcessThread));
                                m_t1.Start();
                            }
                            expSetup.IsEnabled = true;
                            expStart.IsExpanded = true;
                            expSetup.IsExpanded = true;
                            expOther.IsExpanded = true;
                            btnResult.IsEnabled = true;
                            btnPreset.IsEnabled = true;
                            expStart.IsEnabled = true;

                            btn_connect.Focus();
                        }
                        return true;
                    }
                    else
                    {
                        m_client[m_clientNumForSetup] = null;
                        RenewContentCtrl(m_myUC.GetUCConnect);
                    }
                }
            }
            catch (System.Exception ex)
            {
                Console.WriteLine(ex.ToString() + "(Connect)");
            }
            return false;
        }
        /// <summary>
        /// Closes one client slot. The disconnect flag is set first so the receive thread ends on
        /// its next wake-up. The socket is disconnected with reuse, disposed and dropped, and the
        /// connection label, panels and result buttons return to the not-connected state. It
        /// touches controls, so it must run on the UI thread.
        /// </summary>
        public void Disconnect(int clientNum)
        {
            if (m_client[clientNum] == null) return;

            m_isDisconnect[clientNum] = true;
            m_client[clientNum].Disconnect(true);
            m_client[clientNum].Dispose();
            SetControls(false);
            txtComment.Text = "スキャナとの通信接続を終了しました";
            m_client[clientNum] = null;
            Console.WriteLine("m_client[" + clientNum + "] is disconnected");

            lblConnectState.Content = "未接続";
            lblConnectState.Foreground = Brushes.Red;
            expSetup.IsEnabled = false;
            btnResult.IsEnabled = false;
            btnPreset.IsEnabled = false;
            expStart.IsEnabled = false;
        }

        /// <summary>
        /// Clears the receive event for the client being set up, using m_clientNumForSetup, which
        /// Connect has just set to the same index. Only the first connection creates the receive
        /// thread and marks the window as connected; later connections share that thread.
        /// </summary>
        private void StartReceiveThread(int clientNum)
        {
            if (m_clientNumForSetup == 0)
                m_receiveDone.Reset();
            else if (m_clientNumForSetup == 1)
                m_receiveImgDone.Reset();
            
            if (m_t2 == null)
            {
                SetControls(true);
                lblConnectState.Content = "接続中";
                lblConnectState.Foreground = Brushes.Blue;
                m_packetSize = SetReadImgSize(m_communicationType); //設定情報から一度に受信するデータサイズの設定
                m_t2 = new Thread(new ThreadStart(ReceiveThread));
                m_t2.Start();
            }
        }

        /// <summary>
        /// Starts an asynchronous connect and polls Connected without sleeping until it succeeds or
        /// Elapsed.Seconds reaches 1, so the wait is at most about one second. A new socket is
        /// created only when the slot is empty.
        /// </summary>
        public bool ConnectClient(int num)
        {
            IPEndPoint remoteEP = new IPEndPoint(m_remoteIP, m_remotePort[num]);
            if (m_client[num] == null)
                m_client[num] = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            m_client[num].BeginConnect(remoteEP, new AsyncCallback(ConnectCallback), m_client[num]);
            Stopwatch sw = new Stopwatch();
            sw.Start();

            do
            {
                if (m_client[num].Connected)
                {
                    return true;
                }
            } while (sw.Elapsed.Seconds < 1);
            return false;
        }
        /// <summary>
        /// Completes the connect started in ConnectClient; on failure the error is only logged, so
        /// ConnectClient sees Connected stay false and gives up after its time limit.
        /// </summary>
        private void ConnectCallback(IAsyncResult ar)
        {
            try
            {
                Socket client = (Socket)ar.AsyncState;
                client.EndConnect(ar);

                Console.WriteLine("Socket connected to {0}",
                    client.RemoteEndPoint.ToString());

                m_connectDone.Set();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString() + "(ConnectCallback)");
            }

        }
        /// <summary>
        /// Posts one receive of receiveSize bytes into the shared m_buffer at offset 0, so
        /// receiveSize must not exceed m_buffer's RECEIVESIZE length; callers pass exactly that. A
        /// failure to start is only logged, and the caller then waits on its event with no receive
        /// pending.
        /// </summary>
        private void BeginReceiving(Socket client, int receiveSize)
        {
            try
            {
                StateObject state = new StateObject();
                state.workSocket = client;
                client.BeginReceive(m_buffer, 0, receiveSize, 0, new AsyncCallback(ReceiveCallback), state);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString() + "(BeginReceiving)");
            }
        }
        /// <summary>
        /// Finishes a receive, records its size, decodes the buffer and wakes ReceiveThread on the
        /// event that matches the communication index at this moment.
        /// </summary>
        private void ReceiveCallback(IAsyncResult ar)
        {
            try
            {
                StateObject state = (StateObject)ar.AsyncState;
                Socket client = state.workSocket;

                m_receivedSize = client.EndReceive(ar);
                // The whole buffer is decoded with code page 932, not just the received bytes; the
                // zero bytes after them become NUL characters, which DisplayLog strips.
                m_response = Encoding.GetEncoding(932).GetString(m_buffer);

                if (m_clientNumForCommunication == m_clientNumForCommand)
                {
                    m_receiveDone.Set();
                }
                else
                {
                    m_receiveImgDone.Set();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString() + "(ReceiveCallback)");
            }
        }
        public int GetReceivedSize()
        {
            return m_receivedSize;
        }
        public string GetSetSeparate
        {
            get { return m_separeta; }
            set { m_separeta = value; }
        }

        /// <summary>
        /// Handles an OCR result packet: an empty receive is skipped, otherwise the fields are
        /// parsed and shown, and the matching image is requested right away.
        /// </summary>
        private void ReceiveResultText(byte[] buf)
        {
            if (m_receivedSize == 0) return;
            m_rsltOCR = null;
            m_resultText = ResultView.SetRslt(buf, m_separeta, m_receivedSize);
            ViewResult(m_resultText);
            SendGetImage();
        }

        /// <summary>
        /// Pushes one parsed result into the result control and updates the pass and error totals,
        /// which grow only while below 99,999,999 and only for a judge of exactly "OK" or "NG". The
        /// new totals are also written back into the results array so the log line carries them.
        /// When the product name option is on, part of one field is cut out and looked up in the
        /// product list.
        /// </summary>
        private void ViewResult(string[] results)
        {
            int sumOK = m_myUC.GetUCResult.GetSetSumOK;
            int sumNG = m_myUC.GetUCResult.GetSetSumNG;
            string productName = "-";

            results[(int)ResultView.ResultIndex.VALUATION] = ResultView.ConvertNumToEng(results[(int)ResultView.ResultIndex.VALUATION]);
            m_myUC.GetUCResult.SetDecoded = results[(int)ResultView.ResultIndex.DECODE_SYMBOL];
            m_myUC.GetUCResult.SetReadArea1 = results[(int)ResultView.ResultIndex.READ_AREA1];
            m_myUC.GetUCResult.SetReadArea2 = results[(int)ResultView.ResultIndex.READ_AREA2];
            m_myUC.GetUCResult.SetReadArea3 = results[(int)ResultView.ResultIndex.READ_AREA3];
            m_myUC.GetUCResult.SetReadArea4 = results[(int)ResultView.ResultIndex.READ_AREA4];
            m_myUC.GetUCResult.SetVerification = MyConversion.ConvertCharacter(results[(int)ResultView.ResultIndex.VERIFICATION],"-","");
            m_myUC.GetUCResult.SetValuation = results[(int)ResultView.ResultIndex.VALUATION];
            m_myUC.GetUCResult.GetSetJudge = MyConversion.ConvertCharacter(results[(int)ResultView.ResultIndex.JUDGE], "-", "");
            if (sumOK < 99999999 && m_myUC.GetUCResult.GetSetJudge == "OK") sumOK++;
            m_myUC.GetUCResult.GetSetSumOK = sumOK;
            results[(int)ResultView.ResultIndex.PASS_COUNTER] = sumOK.ToString();

            if (sumNG < 99999999 && m_myUC.GetUCResult.GetSetJudge == "NG") sumNG++;
            m_myUC.GetUCResult.GetSetSumNG = sumNG; 
            results[(int)ResultView.ResultIndex.ERROR_COUNTER] = sumNG.ToString();
            

            if (m_myUC.GetUCStart.GetisViewProductName)
            {
                // linkData holds the field index, a 1-based start position and a length. With
                // field "AB12345", start 3 and length 4 the name is "1234"; with length 10 it is
                // cut to the end as "12345"; with start 9 nothing is left and the name is "".
                int[] linkData = m_myUC.GetUCStart.GetLinkData;
                int startPosition = linkData[1] - 1;
                if (startPosition + linkData[2] <= results[linkData[0]].Length)
                {
                    productName = results[linkData[0]].Substring(startPosition, linkData[2]);
                }
                else
                if(results[linkData[0]].Length-startPosition>0)
                {
                    productName = results[linkData[0]].Substring(startPosition, results[linkData[0]].Length - startPosition);
                }
                else
                {
                    productName = "";
                }
                m_myUC.GetUCResult.GetSetProductName = 
                    CompareProductList(m_myUC.GetUCStart.GetProductsNumber, productName, m_myUC.GetUCStart.GetProductsName);
            }
            else
            {
                m_myUC.GetUCResult.GetSetProductName = "-";
            }
            m_myUC.GetUCResult.GetSetSumOK = sumOK;
            m_myUC.GetUCResult.GetSetSumNG = sumNG;
 
            // The final refresh of the result control runs on the dispatcher because this method
            // is reached from the receive thread.
            Dispatcher.Invoke(DispatcherPriority.Normal,
                new Action(m_myUC.GetUCResult.SetResults));
        }
        /// <summary>
        /// Linear search of paired arrays: returns the name at the first index whose number
        /// matches, or the not-found text. productNames must be at least as long as productNumbers.
        /// </summary>
        private static string CompareProductList(string[] productNumbers, string productNumber, string[] productNames)
        {

            for (int i = 0; i < productNumbers.Length; i++)
            {
                if (productNumbers[i] == productNumber)
                {
                    return productNames[i];
                }
            }
            return "該当無し";
        }

        public bool SetViewCaseOfNG
        {
            set { m_isViewCaseOfNG = value; }
        }
        /// <summary>
        /// Requests the image for the result just received: it moves communication to the image
        /// client and sends the output image setting ("OUTIMAGE=0" for decode symbol "BR"), the
        /// mode, the image command and the size. Only after the last send does it switch to IMAGE
        /// and HEAD1, because SendText refuses to send while the image state is not NONE.
        /// </summary>
        public void SendGetImage()
        {
            m_receiveState = Constants.ReceiveStates.NONE;
            m_clientNumForCommunication = m_clientNumForImg;
            if (m_clientNumForCommand != m_clientNumForImg) m_receiveDone.Reset();
            if (m_resultText[(int)ResultView.ResultIndex.DECODE_SYMBOL] == "BR")
            {
                SendText("OUTIMAGE=0");
            }
            else
            {
                SendText(GetUC.GetUCOutput.GetOutimage);
            }

            SendText("MODE=1");
            SendText("i");
            SendText(m_RcvImgSize);
            m_receiveState = Constants.ReceiveStates.IMAGE;
            m_receiveImageState = Constants.RcvImgState.HEAD1;
        }
        public string GetSetRcvImgSize
        {
            get { return m_RcvImgSize; }
            set { m_RcvImgSize = value; }
        }
        /// <summary>
        /// Completes an asynchronous send and signals m_sendDone; send errors are only logged.
        /// </summary>
        private static void SendCallback(IAsyncResult ar)
        {
            try
            {
                Socket client = (Socket)ar.AsyncState;
                int bytesSent = client.EndSend(ar);
                m_sendDone.Set();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString() + "(SendCallback)");
            }
        }
        /// <summary>
        /// Sends the read trigger "g" unless an image is being received.
        /// </summary>
        public void SendSync()
        {
            if (m_receiveImageState != Constants.RcvImgState.NONE) return;
            SendStringTCP(m_objStm, Constants.Common.HEAD, "g", Constants.Common.TERM, Constants.Common.CHARACER_TYPE);
        }
        /// <summary>
        /// Sends a command unless an image is being received; false means it was blocked by that
        /// check or by SendStringTCP.
        /// </summary>
        public bool SendText(string data)
        {
            if (m_receiveImageState != Constants.RcvImgState.NONE) return false;
            SendStringTCP(m_objStm, Constants.Common.HEAD, data, Constants.Common.TERM, Constants.Common.CHARACER_TYPE);
            return true;
        }
        /// <summary>
        /// Encodes the command with head, terminator and character type, and queues it on the
        /// socket named by m_clientNumForCommunication. It returns false when that slot is empty or
        /// not connected, or when BeginSend throws. True means only that the send was queued.
        /// </summary>
        public bool SendStringTCP(NetworkStream tcp, string head, string command, string term, string type)
        {
            byte[] buffer = MyConversion.ConvertSendData(head, command, term, type);

            if (m_client[m_clientNumForCommunication] == null || !m_client[m_clientNumForCommunication].Connected) return false;
            try
            {
                m_client[m_clientNumForCommunication].BeginSend(buffer, 0, buffer.Length, 0,
                new AsyncCallback(SendCallback), m_client[m_clientNumForCommunication]);
                return true;
            }
            catch (System.Exception ex)
            {
                Console.WriteLine(ex.ToString() + ":(SendStringTCP)");
                return false;
            }
        }


        /// <summary>
        /// Same as SendStringTCP for raw bytes: head, command and terminator are joined in that
        /// order into one send.
        /// </summary>
        public bool SendBinaryTCP(NetworkStream tcp, byte[] head, byte[] command, byte[] term)
        {
            byte[] wdata = head.Concat(command).ToArray();

            wdata = wdata.Concat(term).ToArray();

            if (m_client[m_clientNumForCommunication] == null || !m_client[m_clientNumForCommunication].Connected) return false;
             try
            {
                m_client[m_clientNumForCommunication].BeginSend(wdata, 0, wdata.Length, 0,
                    new AsyncCallback(SendCallback), m_client[m_clientNumForCommunication]);
                return true;
            }
            catch (System.Exception ex)
            {
                Console.WriteLine(ex.ToString() + ":(SendStringTCP)");
                return false;
            }
        }
        /// <summary>
        /// Chooses the receive size per interface: RECEIVESIZE for LAN, RECEIVESIZE_232C for USB or
        /// RS-232C, and 0 for any other value.
        /// </summary>
        int SetReadImgSize(string type)
        {
            int value = 0;
            if (type == CommunicationType.LAN)
            {
                value = Constants.Common.RECEIVESIZE;
            }
            else if (type == CommunicationType.USB || type == CommunicationType.RS_232C)
            {
                value = Constants.Common.RECEIVESIZE_232C;
            }
            return value;

        }
        /// <summary>
        /// Image receive state machine, one packet per call. HEAD1 looks for the IMG marker, HEAD2
        /// reads the bitmap header, IMAGEDATA appends packets to m_srcArray, and FINISH converts
        /// and shows the image. Any unexpected header or size drops the state to NONE, after which
        /// later packets are ignored.
        /// </summary>
        private void ReceiveBmp_tcp(byte[] bytes)
        {
            if (m_buffer == null) return;
            switch (m_receiveImageState)
            {
                // Final step: clears the progress bar, rotates the pixels by 180 degrees, reverses
                // the array, marks the image as loaded and runs Postprocess on the UI thread.
                case Constants.RcvImgState.FINISH:
                    Dispatcher.Invoke(DispatcherPriority.Normal, new Action<double>(SetProgressValue), 0);
                    m_imgArray = ImageProcessing.RotateBytes(m_imgArray, (int)m_imageSize.Width, (int)m_imageSize.Height, 180);
                    m_imgArray = ImageProcessing.ReverseImageArray(m_imgArray, (int)m_imageSize.Width, (int)m_imageSize.Height);
                    m_myUC.GetUCImage.SetIsLoadImage = true;
                    Dispatcher.Invoke(DispatcherPriority.Normal,new Action(Postprocess));
                    break;
                case Constants.RcvImgState.HEAD1:
                    // Moves on only when the helper returns 4; any other result leaves the state
                    // at HEAD1 to check the next packet.
                    m_BufIndex = MyCommon.GetTargetIndexInBytes(m_buffer, IMG);
                    if (m_BufIndex == 4)
                    {
                        m_receiveImageState = Constants.RcvImgState.HEAD2;
                        m_srcindex = 0;
                    }
                    break;
                case Constants.RcvImgState.HEAD2:
                    // The header packet is accepted only when bytes 1 and 2 hold the expected
                    // values; otherwise the receive is abandoned.
                    if (m_buffer[1] == 66 && m_buffer[2] == 77)
                    {
                        m_bitmapLength = Mars.Read_head2(m_buffer);
                        m_imageSize = Mars.Read_size(m_buffer);
                        m_headerLength = Mars.Read_offset(m_buffer);

                        // Packets expected for the whole bitmap. With a buffer size of 1,024 and a
                        // length of 10,000 bytes this is ceil(10000 / 1023) = 10, and the copy
                        // ends once 10,240 bytes are in.
                        m_packetSum = Math.Ceiling(m_bitmapLength / (double)(StateObject.BufferSize - 1));
                        // Abandons the receive when that many packets could not fit into
                        // m_srcArray.
                        if (StateObject.BufferSize * m_packetSum > m_srcArray.Length)
                        {
                            m_receiveImageState = Constants.RcvImgState.NONE;
                            break;
                        }
                        // The header packet itself is copied to the start of m_srcArray, so header
                        // offsets stay valid for Mars.GetImgData.
                        Array.Copy(m_buffer, 0, m_srcArray, 0, m_receivedSize);
                        m_srcindex += m_receivedSize;
                        m_receiveImageState = Constants.RcvImgState.IMAGEDATA;
                    }
                    else
                    {
                        m_receiveImageState = Constants.RcvImgState.NONE;
                    }
                    break;
                case Constants.RcvImgState.IMAGEDATA:
                    // The copy is clamped to the space left in m_srcArray so the last packet
                    // cannot overrun it.
                    int copySize = Math.Min(m_receivedSize, m_srcArray.Length - m_srcindex);
                    if (copySize < 0) copySize = 0;
                    Array.Copy(m_buffer, 0, m_srcArray, m_srcindex, copySize);
                    m_srcindex += copySize;
                    // Finishes when the array is full or the expected packet total has arrived;
                    // the recursive call runs the FINISH step at once instead of waiting for
                    // another packet.
                    if (m_srcindex >= m_srcArray.Length)
                    {
                        m_imgArray = Mars.GetImgData(m_srcArray, m_headerLength);
                        m_receiveImageState = Constants.RcvImgState.FINISH;
                        ReceiveBmp_tcp(bytes);
                        break;
                    }
                    if (m_srcindex >= StateObject.BufferSize * m_packetSum)
                    {
                        m_imgArray = Mars.GetImgData(m_srcArray, m_headerLength);
                        m_receiveImageState = Constants.RcvImgState.FINISH;
                        ReceiveBmp_tcp(bytes);
                        break;
                    }
                    // Percentage of the header's bitmap length copied so far; the progress bar is
                    // updated on the UI thread.
                    double progressValue = (double)m_srcindex / (double)m_bitmapLength * 100;
                    Dispatcher.Invoke(DispatcherPriority.Normal, new Action<double>(SetProgressValue), progressValue);
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Applies a variable threshold to the current image inside an area and shows the result as
        /// grayscale. Start point, area and mask are given at full resolution and are divided by 2,
        /// 4 or 8 for size codes "o2", "o3" and "o4"; "o1" or any other code leaves them unchanged.
        /// With "o3", a start of (400, 200) and an area of 80 by 40 become (100, 50) and 20 by 10.
        /// The image size passed on is the received size, unscaled.
        /// </summary>
        public void actVarThreshold(Point startPt, System.Windows.Size areaSize, System.Windows.Size maskSize, bool invert)
        {
            System.Windows.Size size = new System.Windows.Size(m_imageSize.Width, m_imageSize.Height);
            Point fPt = startPt;
            System.Windows.Size aSize = areaSize;
            System.Windows.Size mSize = maskSize;
            double ratio = m_myUC.GetUCOutput.GetImgRatio;

            switch (m_RcvImgSize)
            {
                case "o1":
                    break;
                case "o2":
                    fPt = new Point(startPt.X / 2, startPt.Y / 2);
                    aSize = new System.Windows.Size(areaSize.Width / 2, areaSize.Height / 2);
                    mSize = new System.Windows.Size(maskSize.Width / 2, maskSize.Height / 2);
                    break;
                case "o3":
                    fPt = new Point(startPt.X / 4, startPt.Y / 4);
                    aSize = new System.Windows.Size(areaSize.Width / 4, areaSize.Height / 4);
                    mSize = new System.Windows.Size(maskSize.Width / 4, maskSize.Height / 4);
                    break;
                case "o4":
                    fPt = new Point(startPt.X / 8, startPt.Y / 8);
                    aSize = new System.Windows.Size(areaSize.Width / 8, areaSize.Height / 8);
                    mSize = new System.Windows.Size(maskSize.Width / 8, maskSize.Height / 8);
                    break;
            }
            // The inverted path thresholds a copy made by ImageProcessing.invert, and both paths
            // use the same fixed threshold arguments.
            if (invert)
            {
                byte[] invimg = ImageProcessing.invert(m_imgArray);
                invimg = ImageProcessing.varThreshold(invimg, fPt, size, aSize, mSize, 0.7, 2.0, "dark");
                RenewResultImage(invimg, 1);
            }
            else
            {
                byte[] img = ImageProcessing.varThreshold(m_imgArray, fPt, size, aSize, mSize, 0.7, 2.0, "dark");
                RenewResultImage(img, 1);
            }
        }
        /// <summary>
        /// Sets the progress bar directly, so it must run on the UI thread; the receive thread
        /// calls it through the dispatcher.
        /// </summary>
        public void SetProgressValue(double value)
        {
            this.progressBar.Value = value;
        }

        /// <summary>
        /// Image ratio captured at the end of each Postprocess, read back through
        /// GetViewImgSizeRatio.
        /// </summary>
        private double m_viewImgSizeRatio = 1;
        public double GetViewImgSizeRatio
        {
            get { return m_viewImgSizeRatio; }
        }

        /// <summary>
        /// Runs on the UI thread after an image is complete. It records the grid position, shows
        /// the image, hands communication back to the command client and clears the image state,
        /// which lets SendText work again, then draws the overlays. For a preset in watch mode the
        /// next packet is routed as a preset; a preset outside watch mode just clears the preset
        /// flag. Neither preset path writes the log or wakes PreProcessThread.
        /// </summary>
        void Postprocess()
        {
            m_gridPt = grid_main.PointToScreen(new Point(0, 0));
            RenewResultImage(m_imgArray, 1);
            m_clientNumForCommunication = m_clientNumForCommand;
            m_receiveImageState = Constants.RcvImgState.NONE;
            DrawRectAndText();
            m_viewImgSizeRatio = GetUC.GetUCOutput.GetImgRatio;
            
            if (GetUC.GetUCPreset.GetSetIsPreset)
            {
                if (m_readmode == Constants.ReadModes.WATCH)
                {
                    m_receiveState = Constants.ReceiveStates.PRESET;
                    return;
                }
                else
                {
                    m_receiveState = Constants.ReceiveStates.NONE;
                    GetUC.GetUCPreset.GetSetIsPreset = false;
                    return;
                }
            }
            // Writes the log before waking PreProcessThread, so AutoSave there sees the new
            // m_timeStamp and m_filePath.
            WriteLog();
            m_nextActionDone.Set();
            Console.WriteLine("Finish PostProcess");
           
        }
        public string GetRcvImgState
        {
            get { return this.m_receiveImageState; }
        }
        /// <summary>
        /// Builds a time text with tenths of a second (Millisecond / 100, so 14:05:07.380 gives
        /// "7.3" seconds), shows it in the comment box and stores it in m_timeStamp as the base
        /// name for auto-saved files. An empty save path becomes the current directory. When
        /// logging is on and the file can be created, one line is written: the timestamp, then
        /// every result field followed by a comma, then a line break.
        /// </summary>
        private void WriteLog()
        {
            string timestamp = DateTime.Now.Hour + "時" + DateTime.Now.Minute + "分" + DateTime.Now.Second + "."
                    + (DateTime.Now.Millisecond / 100).ToString() + "秒";
            txtComment.Text = timestamp + "に画像を受信しました";
            m_timeStamp = WriteText.GetTimeStamp() + timestamp;
            m_filePath = m_myUC.GetUCOutput.GetSetSaveImgPath;
            if (m_filePath.Length == 0) m_filePath = ".\\";
            
            if (m_myUC.GetUCOutput.GetCheckWriteLog == true)
            {
                if (WriteText.CreateFile(m_myUC.GetUCStart.GetFileName, false, "ログファイル"))
                {
                    WriteText.WriteString(m_myUC.GetUCStart.GetFileName, "", m_timeStamp);
                    for (int i = 0; i < m_resultText.Length; i++)
                    {
                        WriteText.WriteString(m_myUC.GetUCStart.GetFileName, m_resultText[i] + ",", "");
                    }
                    WriteText.WriteString(m_myUC.GetUCStart.GetFileName, "\r\n", "");
                }

            }
        }

        /// <summary>
        /// Refreshes the OCR read-area points, then draws rectangles and result text on the image
        /// when those views are switched on.
        /// </summary>
        private void DrawRectAndText()
        {
            m_myUC.GetUCOCR.SetReadAreaPts();
            Point[] firstPt = GetRectFpt();
            Point[] lastPt = GetRectLpt();
            bool[] ocrEnabled = m_myUC.GetUCOCR.GetOcrEnabled;
            if (m_isViewRect)
                m_myUC.GetUCImage.DrawResultRect(m_resultText, firstPt, lastPt, m_myUC.GetUCOutput.GetImgRatio, ocrEnabled);

            if (m_isViewText)
                MyDraw.DrawResltTxt(m_myUC.GetUCImage.imgMain, m_resultText, m_myUC.GetUCOutput.GetImgRatio);
        }

        /// <summary>
        /// Top-left corners: slot 0 is the overall read area, found from centre fields 1 and 2
        /// minus half of size fields 3 and 4, clamped at 0. Centre (100, 80) with size 50 by 30
        /// gives (75, 65); integer division makes width 51 also subtract 25. Slots 1 to 4 are read
        /// directly from fields 6 and 7, 10 and 11, 14 and 15, 18 and 19. A non-numeric field makes
        /// int.Parse throw.
        /// </summary>
        private Point[] GetRectFpt()
        {
            Point[] ptArr = new Point[5];
            string[] readRect = m_myUC.GetUCOCR.GetOcr1XmlStr;
            int n = 0;
            ptArr[0].X = int.Parse(readRect[1]) - (int.Parse(readRect[3]) / 2);
            ptArr[0].Y = int.Parse(readRect[2]) - (int.Parse(readRect[4]) / 2);
            //画像範囲内に矩形を表示する
            if (ptArr[0].X < 0) ptArr[0].X = 0;
            if (ptArr[0].Y < 0) ptArr[0].Y = 0;

            for (int i = 0; i < 4; i++)
            {
                n = 4 * i;
                ptArr[i+1].X = int.Parse(readRect[6 + n]);
                ptArr[i+1].Y = int.Parse(readRect[7 + n]);
            }
            return ptArr;
        }

        /// <summary>
        /// Bottom-right corners matching GetRectFpt: slot 0 is centre plus half size, clamped to
        /// fixed maxima, so the example there gives (125, 95); slots 1 to 4 come from fields 8 and
        /// 9, 12 and 13, 16 and 17, 20 and 21.
        /// </summary>
        private Point[] GetRectLpt()
        {
            Point[] ptArr = new Point[5];
            string[] readRect = m_myUC.GetUCOCR.GetOcr1XmlStr;
            int n = 0;
            ptArr[0].X = int.Parse(readRect[1]) + (int.Parse(readRect[3]) / 2);
            ptArr[0].Y = int.Parse(readRect[2]) + (int.Parse(readRect[4]) / 2);
            //画像範囲内に矩形を表示する
            if (ptArr[0].X > 1919) ptArr[0].X = 1919;
            if (ptArr[0].Y > 1199) ptArr[0].Y = 1199;

            for (int i = 0; i < 4; i++)
            {
                n = 4 * i;
                ptArr[i+1].X = int.Parse(readRect[8 + n]);
                ptArr[i+1].Y = int.Parse(readRect[9 + n]);
            }
            return ptArr;
        }

        public byte[] GetImgArray
        {
            get { return m_imgArray; }
        }

        /// <summary>
        /// Decides the step after a finished read, on PreProcessThread. If stop-on-NG is set and
        /// the judge is "NG", the mode is forced to idle. A single read returns to idle, restores
        /// the DOUT outputs and updates the start buttons. Continuous and watch modes start the
        /// next read. Any other mode returns to idle.
        /// </summary>
        void NextAction(string mode)
        {
            if (m_myUC.GetUCStart.GetReadCaseNG && m_resultText[(int)ResultView.ResultIndex.JUDGE] == "NG")
            {
                Dispatcher.Invoke(DispatcherPriority.Normal,
                    new Action<string>(SetCommentTxt), "NGのため撮像を停止しました");
                mode = Constants.ReadModes.NONE;
            }
            switch (mode)
            {
                case Constants.ReadModes.SINGLE:
                    m_readmode = Constants.ReadModes.NONE;
                    m_receiveState = Constants.ReceiveStates.NONE;
                    CheckTestmode(false);
                    Dispatcher.Invoke(DispatcherPriority.Normal,
                         new Action<string>(m_myUC.GetUCStart.ReadAndChangeBtns), m_readmode);
                    break;
                case Constants.ReadModes.CONTINUE:
                    ReadAction(mode);
                    break;
                case Constants.ReadModes.WATCH:
                    ReadAction(mode);
                    break;
                default:
                    m_readmode = Constants.ReadModes.NONE;
                    m_receiveState = Constants.ReceiveStates.NONE;
                    Dispatcher.Invoke(DispatcherPriority.Normal,
                          new Action<string>(m_myUC.GetUCStart.ReadAndChangeBtns), m_readmode);
                    break;
            }
        }
        /// <summary>
        /// Sets the three DOUT outputs either to 0 or to the stored parameters 11, 12 and 13. The
        /// read mode is set to idle around the sends because SendCommand(string) refuses in single
        /// or continuous mode, and it is restored afterwards.
        /// </summary>
        public void CheckTestmode(bool isTestmode)
        {
            string preReadmode = m_readmode;
            m_readmode = Constants.ReadModes.NONE;
            if (isTestmode)
            {
                SendCommand("DOUT1=0");
                SendCommand("DOUT2=0");
                SendCommand("DOUT3=0");
            }
            else
            {
                SendCommand("DOUT1=" + GetNormalPrms[11]);
                SendCommand("DOUT2=" + GetNormalPrms[12]);
                SendCommand("DOUT3=" + GetNormalPrms[13]);
            }
            m_readmode = preReadmode;
        }
        /// <summary>
        /// Saves either every image, only images whose judge is not exactly "OK" (an empty judge
        /// counts), or none, following the output settings.
        /// </summary>
        void AutoSave(string filePath)
        {
            switch (m_myUC.GetUCOutput.GetAutoSaveImg)
            {
                case AutoSaveSetting.AUTOSAVE_ALL:
                    SelectAutoSaveType(filePath, m_myUC.GetUCOutput.GetSaveType);
                    break;
                case AutoSaveSetting.AUTOSAVE_ERROR:
                    if (m_resultText[(int)ResultView.ResultIndex.JUDGE] != "OK")
                    {
                        SelectAutoSaveType(filePath, m_myUC.GetUCOutput.GetSaveType);
                    }
                    break;
                case AutoSaveSetting.AUTOSAVE_NONE:
                    // none
                    break;
            }
        }
        /// <summary>
        /// Makes sure the target folder exists, warning and stopping if it cannot be created, then
        /// saves the raw bitmap, a screenshot, or both, named after m_timeStamp. In the combined
        /// case the screenshot is written only if the bitmap was saved. After a successful save
        /// older files are pruned down to the configured maximum count.
        /// </summary>
        void SelectAutoSaveType(string filePath,int saveType)
        {
            bool isSaved = false;
            filePath = MyCheck.directoryConsistency(filePath);
            if (!System.IO.Directory.Exists(filePath))
            {
                try
                {
                    System.IO.Directory.CreateDirectory(filePath);
                }
                catch (Exception)
                {
                    MessageBox.Show("下記のフォルダの作成に失敗しました。自動画像保存の保存先を変更して下さい。\n"
                        + filePath, "確認", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
            }

            if (saveType == AutoSaveSetting.SAVE_BINARY)
                isSaved = WriteText.WriteBytes(filePath + m_timeStamp + ".bmp",
                            Mars.GetBitmap(m_srcArray, m_RcvImgSize), "自動画像保存");
            else if (saveType == AutoSaveSetting.SAVE_SCREEN_SHOT)
                isSaved = MySave.SaveScreenShot(filePath + m_timeStamp + "_ss.jpg",
                            m_myUC.GetUCImage.GetImgSrc, m_gridPt, m_gridSize);
            else
            {
                isSaved = WriteText.WriteBytes(filePath + m_timeStamp + ".bmp",
                            Mars.GetBitmap(m_srcArray, m_RcvImgSize), "自動画像保存");
                if (isSaved)
                {
                    MySave.SaveScreenShot(filePath + m_timeStamp + "_ss.jpg", m_myUC.GetUCImage.GetImgSrc, m_gridPt, m_gridSize);
                }
            }
            if (isSaved)
            {
                MySave.DeleteLastRenewFile(filePath, m_myUC.GetUCOutput.GetmaxSaveImgNum);
            }
        }
        public bool SetViewRect
        {
            set { m_isViewRect = value; }
        }
        /// <summary>
        /// Turns two corners into a rectangle inset by the line thickness. A side that would pass
        /// the limit is replaced by the limit itself. For (10, 10) to (60, 40) with thickness 2 the
        /// result is x 12, y 12, 48 by 28; with maxWidth 50 the width becomes 50 - 2 = 48. Abs
        /// keeps sizes non-negative when the thickness exceeds a side: side 1 with thickness 3
        /// gives 2.
        /// </summary>
        public Rect SetDrawRectangle(Point fpt, Point lpt, int maxWidth, int maxHeight, int thickness)
        {
            double clmn;
            double rw;
            clmn = Math.Abs(fpt.X - lpt.X);
            rw = Math.Abs(fpt.Y - lpt.Y);

            if (maxWidth < fpt.X + clmn) clmn = maxWidth;
            if (maxHeight < fpt.Y + rw) rw = maxHeight;

            Rect rect = new Rect(fpt.X + thickness, fpt.Y + thickness, Math.Abs(clmn - thickness), Math.Abs(rw - thickness));

            return rect;
        }
        public bool SetViewText
        {
            get { return m_isViewText; }
            set { m_isViewText = value; }
        }
        /// <summary>
        /// Reads the peer address from the TcpClient's underlying socket; the cast assumes an IP
        /// endpoint.
        /// </summary>
        private IPAddress GetRemoteIPAddress(TcpClient client)
        {
            IPEndPoint ep = (IPEndPoint)client.Client.RemoteEndPoint;
            return ep.Address;
        }

        /// <summary>
        /// Each panel button swaps the control area through RenewContentCtrl.
        /// </summary>
        private void btnSetup_Click(object sender, RoutedEventArgs e)
        {
            RenewContentCtrl(m_myUC.GetUCOCR);
        }
        private void btnConnect_Click(object sender, RoutedEventArgs e)
        {
            RenewContentCtrl(m_myUC.GetUCConnect);
        }
        /// <summary>
        /// Leaves external-sync watch mode: sets the mode to idle, updates the start buttons and
        /// shows a modal notice. DisplayLog calls it, so any text logged while watching ends watch
        /// mode; it opens a dialog, so it must run on the UI thread.
        /// </summary>
        public void CheangeWatchTopNone()
        {
            if (m_readmode == Constants.ReadModes.WATCH)
            {
                m_readmode = Constants.ReadModes.NONE;
                m_myUC.GetUCStart.ReadAndChangeBtns(m_readmode);

                var Win = new Notice(this);
                Win.Title = "警告";
                Win.SetContents = "外部同期モードを解除しました。再度外部同期モードにする場合は、「開始ページ」から設定を行って下さい。";
                Win.ShowDialog();
            }
        }
        //記録 
        public void DisplayLog(string text, Brush color, bool isNewLine)
        {
            // Appends received text to the terminal log in the given colour, skipping every NUL
            // character so the buffer's zero padding does not reach the log, then scrolls to the
            // end.
            CheangeWatchTopNone();
            string buffer = "";
            for (int i = 0; i < text.Length; i++)
            {
                if (text.Substring(i, 1) != "\0")
                {
                    buffer += text.Substring(i, 1);
                }
            }
            new TextRange(m_myUC.GetUCLog.rtxt_log.Document.ContentEnd, m_myUC.GetUCLog.rtxt_log.Document.ContentEnd)
            {
                Text = buffer
            }.ApplyPropertyValue(TextElement.ForegroundProperty, color);

            m_myUC.GetUCLog.rtxt_log.ScrollToEnd();
        }
        private void btnRead_Click(object sender, RoutedEventArgs e)
        {
            RenewContentCtrl(m_myUC.GetUCFile);
        }
        /// <summary>
        /// F5 starts a single read, the same as clicking the camera image.
        /// </summary>
        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.F5)
            {
                SingleTrigger();
            }
        }
        /// <summary>
        /// Starts a single read only when idle and client 0 is flagged as connected; the product
        /// list is reloaded first so the name lookup in ViewResult uses current data.
        /// </summary>
        private void SingleTrigger()
        {
            if (m_readmode != Constants.ReadModes.NONE) return;
            if (!this.m_isDisconnect[0])
            {
                m_myUC.GetUCStart.GetProductList();
                m_myUC.GetUCStart.ReadAction(Constants.ReadModes.SINGLE);

            }
        }
        /// <summary>
        /// Reading needs COMFROM 1 or 2. Any other stored value asks the user; on yes it sends
        /// "COMFROM=2", updates the local copy and allows reading, on no it blocks reading.
        /// </summary>
        public bool CheckuCOMFROM()
        {
            if (m_normalPrms[0] != "1" && m_normalPrms[0] != "2")
            {
                MessageBoxResult result = MessageBox.Show("読み取りを行う場合は、COMFROM=2（もしくは1）にする必要があります。\n"
                    + "COMFROM=2に変更してもよろしいですか?", "確認", MessageBoxButton.YesNo, MessageBoxImage.Question);
                if (result == MessageBoxResult.Yes)
                {
                    SendCommand("COMFROM=2");
                    SetCOMFROM(2);
                    return true;
                }
                else
                {
                    return false;
                }

            }
            else
            {
                return true;
            }
        }
        /// <summary>
        /// OCR parameters 48, 49 and 50 must each be "omc". Every dictionary that fails is listed
        /// in one warning and reading is refused.
        /// </summary>
        public bool CheckDictionary()
        {
            string errorMessage = "";
            if (m_ocrPrms[48] != "omc"){errorMessage += "・industrial.omc\n";}
            if (m_ocrPrms[49] != "omc") { errorMessage += "・ocrb.omc\n"; }
            if (m_ocrPrms[50] != "omc") { errorMessage += "・dotprint.omc\n"; }
            if (errorMessage != "")
            {
                MessageBox.Show("スキャナ内に下記の辞書ファイルが見つからなかったため、読み取りを中止します。\n" + errorMessage
                    , "警告", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }
            return true;
        }
        //受信画像データを返す
        byte[] m_srcArray = new byte[2304000 + 3840];
        /// <summary>
        /// Exposes the raw received bitmap, header included, which the image receive fills; its
        /// fixed length is the limit checked in the HEAD2 step and the source for auto-saved
        /// bitmaps.
        /// </summary>
        public byte[] GetSrcArray
        {
            get { return m_srcArray; }
        }

        private void btnOCR_Click(object sender, RoutedEventArgs e)
        {
            RenewContentCtrl(m_myUC.GetUCOCR);
        }
        private void btnResult_Click(object sender, RoutedEventArgs e)
        {
            RenewContentCtrl(m_myUC.GetUCResult);
        }
        /// <summary>
        /// Stores a new COMFROM value locally; only 0, 1 and 2 are accepted, others are ignored
        /// without notice.
        /// </summary>
        public void SetCOMFROM(int val)
        {
            if (0 <= val && val < 3)
                m_normalPrms[0] = val.ToString();
        }
        /// <summary>
        /// Shows a panel in the control area, puts the image control back in the image area and
        /// hides the read rectangle; the terminal button replaces the image area with the log
        /// afterwards.
        /// </summary>
        private void RenewContentCtrl(ContentControl ctrl)
        {
            ccCtrlArea.Content = ctrl;
            ccCtrlArea.Visibility = System.Windows.Visibility.Visible;
            ccImageAndLog.Content = m_myUC.GetUCImage;
            m_myUC.GetUCImage.readRectVisibility = Visibility.Hidden;
        }
        /// <summary>
        /// Gathers each control's settings into one "Params" root and saves it to the path; any
        /// exception is logged and gives false.
        /// </summary>
        public bool ExportXml(string filePath)
        {
            XElement[] xe = new XElement[9];
            try
            {
                xe[1] = m_myUC.GetUCConnect.SetXmlData();
                xe[2] = m_myUC.GetUCPreset.SetXmlData();
                xe[4] = m_myUC.GetUCJudge.SetXmlData();
                xe[5] = m_myUC.GetUCOutput.SetXmlData();
                xe[6] = m_myUC.GetUCOCR.SetXmlData();
                xe[7] = m_myUC.GetUCLight.SetXmlData();
                xe[8] = m_myUC.GetUCStart.SetXmlData();


                xe[0] = new XElement("Params", xe[1], xe[2], xe[3], xe[4], xe[5], xe[6], xe[7], xe[8]);
                xe[0].Save(filePath);
                return true;
            }
            catch(Exception ex)
            {
                Console.WriteLine(ex.ToString()+"(ExportXml)");
                return false;
            }
        }
        /// <summary>
        /// Returns true and warns while an image is being received, so callers can block an
        /// operation during the receive.
        /// </summary>
        public bool CheckRecevingImage()
        {
            if (m_receiveImageState != Constants.RcvImgState.NONE)
            {
                MessageBox.Show("画像受信中のため操作出来ません", "警告", MessageBoxButton.OK, MessageBoxImage.Warning);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Loads settings from an XML file into every control and then the window's own options. A
        /// missing file or any error while reading shows a warning and returns false, and controls
        /// read before the failure keep their new values.
        /// </summary>
        public bool ImportXml(string filePath)
        {
            if (!File.Exists(filePath))
            {
                MessageBox.Show("Setup.xmlファイルが見つかりませんでした"
                                            , "警告"
                                            , MessageBoxButton.OK
                                            , MessageBoxImage.Warning);
                return false;
            }
            
            try
            {
                XElement inputXel = XElement.Load(filePath);
                m_myUC.GetUCConnect.GetXmlParams(inputXel);
                m_myUC.GetUCStart.GetXmlParams(inputXel);
                m_myUC.GetUCPreset.GetXmlParams(inputXel);
                m_myUC.GetUCJudge.SetCtrlsFromXElement(inputXel);
                m_myUC.GetUCOutput.GetXmlParams(inputXel);
                m_myUC.GetUCOCR.SetCtrlsFromXml(inputXel);
                m_myUC.GetUCLight.GetXmlParams(inputXel);
                m_myUC.GetUCFile.GetXmlParams(inputXel);
                GetXmlParams(inputXel);
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show("設定ファイルの読み取りに失敗しました。XMLファイルの構造が異なる可能性があります。"
                    , "警告"
                    , MessageBoxButton.OK
                    , MessageBoxImage.Warning);
                return false;
            }
        }
         /// <summary>
         /// Reads the account-check flag from each "Option" element, so the last one wins. An
         /// Option without an "Account" child throws, which ImportXml reports as a malformed file.
         /// </summary>
         void GetXmlParams(XElement inputXel)
        {
            IEnumerable<XElement> option = from p in inputXel.Elements("Option") select p;
            foreach (XElement xe in option)
            {
                m_isAccountChecked = MyConversion.StrToBool(xe.Element("Account").Value, false);
            }
        }
        /// <summary>
        /// Shuts down for closing: client 0 first gets its settings restored through
        /// SendIniParamSetup(false), and if that returns false nothing is closed and false is
        /// returned. Then client 1 is closed and both worker threads are aborted.
        /// </summary>
        public bool ActDisconnection()
        {
            if (m_client[0] != null)
            {
                if (SendIniParamSetup(false))
                {
                    Disconnect(0);
                }
                else
                {
                    return false;
                }
            }
            if (m_client[1] != null)
            {
                Disconnect(1);
            }
            if (m_t1 != null) { m_t1.Abort(); m_t1 = null; }
            if (m_t2 != null) { m_t2.Abort(); m_t2 = null; }
            return true;

        }
        /// <summary>
        /// A false result from ActDisconnection keeps the window open.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!ActDisconnection())
            {
                e.Cancel = true;
            }
            
        }
        /// <summary>
        /// Startup order: load Setup.xml from the working directory, require a login when the
        /// account flag is set, then connect automatically if chosen. With client 0 present, the
        /// routing is set to SETUP, all scanner parameters are read and the OCR setup is applied.
        /// Reading starts only if the image port checks out; declining the OCR setup disconnects
        /// again.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            string str = "Setup.xml";
            ImportXml(str);
            if (m_isAccountChecked && !OpenLogin())
            {
                Close();
                return;
            }
            if (m_myUC.GetUCConnect.checkAutoConnect.IsChecked.Value)
            {
                m_myUC.GetUCConnect.StartConnection();
            }
            

            if (m_client[0] != null)
            {
                m_receiveState = Constants.ReceiveStates.SETUP;
                GetScnrAllPrms();

                if (SendIniParamSetup(true))
                {
                    if (GetUC.GetUCConnect.CheckImgport())
                    {
                        m_myUC.GetUCStart.StartAction(m_myUC.GetUCConnect.GetStartReadIndex);
                    }
                }
                else
                {
                    m_myUC.GetUCConnect.Disconnect();
                }
            }
        }
        /// <summary>
        /// Shows the login dialog modally; only an unlocked result lets the window continue
        /// loading.
        /// </summary>
        private bool OpenLogin()
        {
            m_loginWindow = new LoginForm();
            m_loginWindow.ShowDialog();
            if (m_loginWindow.GetisUnlock) return true;
            else return false;
        }
        /// <summary>
        /// Sends four status queries, each waiting up to 1500 ms for its end marker while
        /// SetScanerParams fills the parameter arrays, and only then lets each control read those
        /// arrays. Timeouts do not fail the method; only an exception returns false.
        /// </summary>
        public bool GetScnrAllPrms()
        {
            try
            {
                SendStatusCommand("?6", "**** END ****");
                SendStatusCommand("?scnprm", "$$$");
                SendStatusCommand("?ocr1", "**** END ****");
                SendStatusCommand("?ocrdic", "**** END ****");

                m_myUC.GetUCOCR.GetScnPrms();
                m_myUC.GetUCLight.GetScnPrms();
                m_myUC.GetUCJudge.GetScnPrms();
                m_myUC.GetUCOutput.GetScnPrms();
                m_myUC.GetUCPreset.GetScnPrms();
                m_myUC.GetUCConnect.GetScnPrms();
                
                m_myUC.GetUCStart.GetScnPrms();
                return true;
            }
            catch (System.Exception ex)
            {
                Console.WriteLine(ex.ToString() + "(GetScnrAllPrms)");
                return false;
            }
        }
        /// <summary>
        /// Re-reads the read-area listing; any exception is ignored.
        /// </summary>
        public void GetReadAreas()
        {
            try
            {
                SendStatusCommand("?ocr1", "**** END ****");
            }
            catch
            {

            }
        }
        /// <summary>
        /// Switches the scanner into or out of OCR mode after asking the user. On connect, yes
        /// sends five settings and success follows only the last acknowledgement, while no returns
        /// false so the caller disconnects. On disconnect the dialog appears only when OCR
        /// parameters were loaded and OCR mode is on. Yes restores stored values, no keeps the
        /// scanner as it is and returns true, and cancel returns false, which keeps the window
        /// open. The receive state is left at SETUP.
        /// </summary>
        public bool SendIniParamSetup(bool isConnect)
        {
            bool isSuccess = true;
            m_receiveState = Constants.ReceiveStates.SETUP;
            string command;
            if (isConnect)
            {
                MessageBoxResult result = MessageBox.Show("OCRモードを有効にしますか？\n"
                                            + "「はい」を選択した場合、自動で下記の設定に変更します。\n"
                                            + "「いいえ」を選択した場合、接続を中止します。\n"
                                            + "　・オートゲインを無効にします。\n"
                                            + "　・シンボル読取上限枚数を1枚にします。\n"
                                            + "　・総合判定の内容を出力文字列の末尾に付加します。\n"
                                            + "　・読取結果をLANとRS-232Cから出力します。\n"
                                            , "確認", MessageBoxButton.YesNo, MessageBoxImage.Question);
                if (result == MessageBoxResult.Yes)
                {
                    m_isOCRmode = true;
                    SendCommand("MVMODE=1", "ACK,MVMODE=1");
                    SendCommand("AGC=D", "ACK=D");
                    SendCommand("LABELS=1", "ACK,LABELS=1");
                    SendCommand("COMFROM=2", "ACK,COMFROM=2");
                    isSuccess = SendCommand("GONGTX=1", "ACK,GONGTX=1");
                }
                else if (result == MessageBoxResult.No)
                {
                    return false;
                }
            }
            else
            {
                if (m_ocrPrms[0]!=null && m_isOCRmode)
                {
                    string agcParam = CheckAgcParam(),
                    comfromParam = CheckComfromParam();
                    MessageBoxResult result = MessageBox.Show("OCRモードを無効にしますか?\n"
                        + "「はい」を選択した場合、自動で下記の設定に変更します。\n"
                        + "「いいえ」を選択した場合、MVFConfigで読取結果が正常に表示されない可能性があります。\n"
                        + agcParam
                        + "　・シンボル読取上限枚数を" + m_normalPrms[17] + "枚にします。\n"
                        + "　・総合判定の内容を出力文字列に付加しません。\n"
                        + comfromParam
                        + "　・出力画像を「原画像」にします。"
                        , "確認", MessageBoxButton.YesNoCancel, MessageBoxImage.Question);

                    if (result == MessageBoxResult.Yes)
                    {
                        m_isOCRmode = false;
                        // The remaining restores are sent only when the MVMODE=0 acknowledgement
                        // arrives; without it they are skipped and isSuccess stays true.
                        if (SendCommand("MVMODE=0", "ACK,MVMODE=0"))
                        {
                            SendCommand("AGC=" + m_normalPrms[2]);
                            command = "GONGTX=0";
                            SendCommand("LABELS=" + m_normalPrms[17]);
                            SendCommand("COMFROM=" + m_normalPrms[0]);
                            SendCommand("OUTIMAGE=0");
                            isSuccess = SendCommand(command, "ACK," + command);
                        }
                    }
                    else if (result == MessageBoxResult.Cancel)
                       return false;
                }
            }
            Console.WriteLine(isSuccess.ToString());
            return isSuccess;
        }
        /// <summary>
        /// Builds the dialog line for the stored AGC value "D", "E" or "T"; any other value adds no
        /// line.
        /// </summary>
        private string CheckAgcParam()
        {
            string str = "";
            if (m_normalPrms[2] == "D")
            {
                str = "　・オートゲインを無効にします。\n";
            }
            else if (m_normalPrms[2] == "E")
            {
                str = "　・オートゲインを有効にします。\n";
            }
            else if (m_normalPrms[2] == "T")
            {
                str = "　・オートゲインをテーブルモードにします。\n";
            }
            return str;
        }
        /// <summary>
        /// Builds the dialog line for the stored COMFROM value "0", "1" or "2"; any other value
        /// adds no line.
        /// </summary>
        private string CheckComfromParam()
        {
            string str = "";
            if (m_normalPrms[0] == "0")
            {
                str = "　・RS-232Cからのみ読取結果を出力します。\n";
            }
            else if (m_normalPrms[0] == "1")
            {
                str = "　・LANからのみ読取結果を出力します。\n";
            }
            else if (m_normalPrms[0] == "2")
            {
                str = "　・RS-232CとLANから読取結果を出力します。\n";
            }
            return str;
        }
        /// <summary>
        /// Pushes the settings of the OCR, light, judge, preset and output controls in a fixed
        /// order, provided the current communication slot holds a socket; otherwise the user is
        /// told to connect first.
        /// </summary>
        public void SendAllParams()
        {
            if (m_client[m_clientNumForCommunication] != null)
            {
                m_myUC.GetUCOCR.SendParams();
                m_myUC.GetUCLight.SendParams();
                m_myUC.GetUCJudge.SendValuationThreshold();
                m_myUC.GetUCPreset.SendVeriCharacters();
                m_myUC.GetUCPreset.SendParams();
                m_myUC.GetUCJudge.SendValuation();
                m_myUC.GetUCOutput.SendOutImg();

            }
            else
            {
                MessageBox.Show("スキャナにパラメータを送信出来ませんでした。スキャナと通信可能な状態にして下さい。");
            }
        }

        private void btnRegistor_Click(object sender, RoutedEventArgs e)
        {
            RenewContentCtrl(m_myUC.GetUCPreset);
        }
        private void btnBrightness_Click(object sender, RoutedEventArgs e)
        {
            RenewContentCtrl(m_myUC.GetUCLight);
        }

        private void btnTerminal_Click(object sender, RoutedEventArgs e)
        {
            RenewContentCtrl(m_myUC.GetUCTerminal);
            ccImageAndLog.Content = m_myUC.GetUCLog;
        }
        private void btnOutput_Click_1(object sender, RoutedEventArgs e)
        {
            RenewContentCtrl(m_myUC.GetUCOutput);
        }
        private void btnJudge_Click(object sender, RoutedEventArgs e)
        {
            RenewContentCtrl(m_myUC.GetUCJudge);
        }
        /// <summary>
        /// Default captions for the four read areas.
        /// </summary>
        private string m_readArea1 = "読取範囲1";
        private string m_readArea2 = "読取範囲2";
        private string m_readArea3 = "読取範囲3";
        private string m_readArea4 = "読取範囲4";

        public string GetSetREADAREA1
        {
            get { return m_readArea1; }
            set { m_readArea1 = value; }
        }
        public string GetSetREADAREA2
        {
            get { return m_readArea2; }
            set { m_readArea2 = value; }
        }
        public string GetSetREADAREA3
        {
            get { return m_readArea3; }
            set { m_readArea3 = value; }
        }
        public string GetSetREADAREA4
        {
            get { return m_readArea4; }
            set { m_readArea4 = value; }
        }
        public string GetSetReceiveState
        {
            get { return m_receiveState; }
            set { m_receiveState = value; }
        }

        /// <summary>
        /// Continuous-mode flag kept for other controls; nothing here reads it.
        /// </summary>
        public bool GetSetContinueMode
        {
            get { return this.m_continueMode; }
            set { this.m_continueMode = value; }
        }

        /// <summary>
        /// Always returns slot 0, the main command connection.
        /// </summary>
        public Socket GetClient
        {
            get { return this.m_client[0]; }
        }
        public NetworkStream GetTcp
        {
            get { return m_objStm; }
        }
        public string[] GetResultText
        {
            get { return m_resultText; }
        }

        public Visibility readRectVisibility
        {
            set { m_myUC.GetUCImage.readRectVisibility = value; }
        }
        string m_logFilePath = ".";
        public string GetLogFilePath
        {
            get { return m_logFilePath; }
            set { m_logFilePath = value; }
        }
        public string GetLogPath
        {
            get { return m_myUC.GetUCOutput.GetLogPath; }
        }
        public bool? GetWriteLogEnabled
        {
            get { return m_myUC.GetUCOutput.GetWriteLogEnabled; }
        }

        /// <summary>
        /// Both slots start as disconnected so SingleTrigger and ReceiveThread treat them as closed
        /// until Connect clears the flag.
        /// </summary>
        bool[] m_isDisconnect = { true, true };
        /// <summary>
        /// Text a reply must contain for the current Responce or SETUP request to count as correct.
        /// </summary>
        string m_responceText = "";
        /// <summary>
        /// Receive state saved by the Send* methods and restored after their wait.
        /// </summary>
        string m_preReceiveState = "";
        public int SetClientNumForCommand
        {
            set { m_clientNumForCommand = value; }
        }
        public int SetClientNumForImg
        {
            set { m_clientNumForImg = value; }
        }

        private Stopwatch m_stopWatch = new Stopwatch();

        public int GetValuation
        {
            get { return m_myUC.GetUCJudge.GetValuation; }
        }

        public string SetRegularExpression
        {
            set { m_regularExpression = value; }
        }
        public string GetRegularExpression
        {
            get { return m_regularExpression; }
        }
        public int[] GetVeriType
        {
            get { return m_myUC.GetUCPreset.GetVeriType; }
        }
        public string GetProductListPath
        {
            get { return m_myUC.GetUCStart.GetProductListPath; }
        }

        /// <summary>
        /// Last line of the previous status packet, put back in front of the next one by
        /// SetScanerParams.
        /// </summary>
        string m_last = "";
        public string[] GetNormalPrms
        {
            get { return m_normalPrms; }
        }
        public string[] GetOcrPrms
        {
            get { return m_ocrPrms; }
        }

        /// <summary>
        /// Separator passed to ResultView.SetRslt when splitting result and preset replies.
        /// </summary>
        string m_separeta = "3";

        public Point[] GetRightlowerPts
        {
            get { return m_myUC.GetUCOCR.GetRightlowerPts; }
        }
        public Point[] GetLeftupPts
        {
            get { return m_myUC.GetUCOCR.GetLeftupPts; }
        }

        private void btnSetupFile_Click(object sender, RoutedEventArgs e)
        {

        }

        private void btnStartup_Click(object sender, RoutedEventArgs e)
        {
            RenewContentCtrl(m_myUC.GetUCStartup);
        }
        /// <summary>
        /// Starts a read cycle: outside watch mode it sends the trigger "g", while watch mode waits
        /// for an externally triggered result. The next packet is routed as an OCR result. In
        /// continuous mode the chain result, image, Postprocess, PreProcessThread, NextAction leads
        /// back here.
        /// </summary>
        public void ReadAction(string mode)
        {
            if (mode != Constants.ReadModes.WATCH)
            {
                SendStringTCP(m_objStm, Constants.Common.HEAD, "g", Constants.Common.TERM, Constants.Common.CHARACER_TYPE);
            }
            GetSetReceiveState = Constants.ReceiveStates.OCRRESULT;
            m_readmode = mode;
        }

        /// <summary>
        /// Worker started once by Connect: each time Postprocess signals a finished image it exits
        /// if client 0 is flagged as disconnected, otherwise it runs the next read step, pauses 100
        /// ms and auto-saves into the folder WriteLog recorded.
        /// </summary>
        private void PreProcessThread()
        {
            while (true)
            {
                m_nextActionDone.WaitOne();
                m_nextActionDone.Reset();
                if (this.m_isDisconnect[0]) return;
                NextAction(m_readmode);
                System.Threading.Thread.Sleep(100);
                AutoSave(m_filePath);
            }
        }
        /// <summary>
        /// Keeps the grid's screen position and size current for screenshots taken during auto
        /// save.
        /// </summary>
        private void grid_main_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            m_gridPt = grid_main.PointToScreen(new Point(0, 0));
            m_gridSize = new System.Windows.Size(grid_main.ActualWidth, grid_main.ActualHeight);
        }

        
        public string GetSetReadMode
        {
            get { return m_readmode; }
            set { m_readmode = value; }
        }

        /// <summary>
        /// Clicking the camera image starts a single read, the same as F5.
        /// </summary>
        private void imgCamera_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            SingleTrigger();
        }

        private void btnStart_Click(object sender, RoutedEventArgs e)
        {
            RenewContentCtrl(m_myUC.GetUCStart);
        }

        /// <summary>
        /// Resizing the window redraws the OCR read areas so they follow the image scale.
        /// </summary>
        private void Window_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            m_myUC.GetUCOCR.RenewReadArea();
        }
    }
#endregion
}
