/*
 * Runs the panel that connects to the scanner. It checks the typed IP address and the data and
 * image ports, asks MainWindow to open one or two TCP clients, and switches the controls between
 * the connected and disconnected states. m_setupXmlStr holds a copy of the control values: the
 * change handlers refresh it through SetXmlStr, SetXmlData turns it into an XElement, and
 * GetXmlParams loads such an element back into the controls. On connect, btnConnect_Click fetches
 * and sends the setup parameters, checks that the scanner's image port matches, and then runs the
 * chosen start action.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;

using System.Net;
using System.Net.Sockets;
using System.Windows.Controls;

using System.Xml.Linq;


namespace ViT
{
    /// <summary>
    /// UC_Connect.xaml の相互作用ロジック
    /// </summary>
    public partial class UC_Connect : System.Windows.Controls.UserControl
    {


        //接続指令
        private const string HEAD = "";
        private const string TERM = "0D";
        private const string IPADRESS = "192.168.209.10";

        /// <summary>
        /// Slots used: 0 IP, 1 data port, 2 image port, 3 auto-connect flag, 4 first-action text,
        /// and 7 the scanner start mode written by GetScnPrms. The rest stay unset.
        /// </summary>
        private string[] m_setupXmlStr = new string[10];
        /// <summary>
        /// Stays false while InitializeComponent runs, so change handlers fired during XAML loading
        /// return early from SetXmlStr instead of reading controls that may not exist yet.
        /// </summary>
        private bool m_isInitial;
        private MainWindow m_main;
        private bool m_isCheckImgport;

        private class ProcessList
        {
            public const string SOURCE = "PROCESS=0";
            public const string PROCESS1 = "PROCESS=1";
            public const string PROCESS2 = "PROCESS=2";
            public const string PROCESS3 = "PROCESS=3";
            public const string RESULT = "PROCESS=7";
        }
        /// <summary>
        /// The first action is stored by its text, but GetStartReadIndex is read by its index.
        /// Index 0 "-" means no action, 1 switches to continuous reading and 2 to external sync, so
        /// this item order must not change.
        /// </summary>
        public UC_Connect(MainWindow main)
        {
            m_main = main;
            m_isInitial=false;
            InitializeComponent();
            m_isInitial = true;

            cmbStartAction.Items.Add("-");
            cmbStartAction.Items.Add("連続読取に切り替える");
            cmbStartAction.Items.Add("外部同期に切り替える");
            cmbStartAction.SelectedIndex = 0;

            SetIP();
        }
        /// <summary>
        /// Fills both the default port and IP into the text boxes and into slots 0 and 1 directly,
        /// so the array holds them even if no text-changed handler runs.
        /// </summary>
        private void SetIP()
        {
            m_setupXmlStr[1] = "27110";
            m_setupXmlStr[0] = IPADRESS;
            txtPort.Text = "27110";
            txtIPAdress.Text = IPADRESS;
        }

        /// <summary>
        /// Disconnecting is refused while MainWindow is in the IMAGE receive state, so an image
        /// transfer in progress is not cut off.
        /// </summary>
        private void btnLANconnect_Click(object sender, RoutedEventArgs e)
        {
            if (m_main.GetSetReceiveState == Constants.ReceiveStates.IMAGE)
            {
                MessageBox.Show("画像受信中のため切断出来ません。", "警告", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }
            Disconnect();

        }

        /// <summary>
        /// Returns true only when every needed connection is open. Any parse error shows a message
        /// box and returns false before any connection is tried.
        /// </summary>
        public bool StartConnection()
        {
            IPAddress ipAddress;
            int port = 0;
            int imgPort=0;
            m_isCheckImgport = true;
            bool sts = IPAddress.TryParse(txtIPAdress.Text, out ipAddress);
            if (!sts)
            {
                MessageBox.Show("IP addressの形式が正しくありません");
                return false;
            }
            sts = Int32.TryParse(txtPort.Text, out port);
            if (!sts)
            {
                MessageBox.Show("ポート番号(data)の形式が正しくありません");
                return false;
            }
            sts = Int32.TryParse(txtImgPort.Text, out imgPort);
            if (!sts)
            {
                MessageBox.Show("ポート番号(image)の形式が正しくありません");
                return false;
            }

            // With equal ports, for example 27110 and 27110, one client in slot 0 carries both
            // commands and images. With 27110 and 27111, slot 0 connects to the data port and slot
            // 1 to the image port.
            if ( port == imgPort)
            {
                if (m_main.Connect(ipAddress, port, 0))
                {
                    m_main.SetClientNumForCommand = 0;
                    m_main.SetClientNumForImg = 0;
                    SetConnectState();
                    return true;
                }
                else
                {
                    m_main.SetCommentTxt(ipAddress.ToString() + ":" + port + "に通信接続できませんでした");
                }
            }
            else
            {
                if (m_main.Connect(ipAddress, port, 0))
                {
                    if (m_main.Connect(ipAddress, imgPort, 1))
                    {
                        m_main.SetClientNumForCommand = 0;
                        m_main.SetClientNumForImg = 1;
                        SetConnectState();
                        return true;
                    }
                    else
                    {
                        // If the data connection succeeded but the image one failed, the data
                        // connection is torn down first, so a half-open state is not left behind.
                        Disconnect();
                        m_main.SetCommentTxt(ipAddress.ToString() + ":" + imgPort + "(image)と通信接続できませんでした");
                    }

                }
                else
                {
                    m_main.SetCommentTxt(ipAddress.ToString() + ":" + port + "(data)に通信接続できませんでした");
                }

            }
            return false;

        }

        /// <summary>
        /// The UI reset and the read mode going back to NONE happen only when ActDisconnection
        /// reports success. On failure the controls stay in their connected state. Only the cursor
        /// is always restored.
        /// </summary>
        public void Disconnect()
        {
            this.Cursor = System.Windows.Input.Cursors.Wait;
            if (m_main.ActDisconnection())
            {
                SetDisconnectState();
                m_main.GetSetReadMode = Constants.ReadModes.NONE;
            }
            this.Cursor = System.Windows.Input.Cursors.Arrow;
        }
        private void SetConnectState()
        {
            btnConnect.IsEnabled = false;
            btnDisconnect.IsEnabled = true;
            txtIPAdress.IsEnabled = false;
            txtPort.IsEnabled = false;
            txtImgPort.IsEnabled = false;
        }

        /// <summary>
        /// The final result depends only on whether the scanner's PORTIMG parameter equals the
        /// image-port text. A mismatch warns the user and returns false. The result is also stored
        /// on MainWindow as getsetImageportConnected.
        /// </summary>
        public bool CheckImgport()
        {
            if (txtImgPort.Text != txtPort.Text || m_main.GetNormalPrms[(int)MyArray.NORMAL.PORTIMG] == null)
            {
                m_isCheckImgport = true;
            }
            if (m_main.GetNormalPrms[(int)MyArray.NORMAL.PORTIMG] != txtImgPort.Text)
            {
                MessageBox.Show("スキャナのポート番号(image)[" + m_main.GetNormalPrms[(int)MyArray.NORMAL.PORTIMG] + "]とツールのポート番号(image)[" + txtImgPort.Text + "]が一致していなかったため、画像受信用のポートに接続できませんでした（読み取りを行うことができません）。\n", "警告", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                m_isCheckImgport = false;

            }
            else
            {
                m_isCheckImgport = true;
            }
            m_main.getsetImageportConnected = m_isCheckImgport;
            return m_isCheckImgport;
        }
        /// <summary>
        /// Reverses SetConnectState and clears the image-port check flag.
        /// </summary>
        private void SetDisconnectState()
        {
            btnConnect.IsEnabled = true;
            btnDisconnect.IsEnabled = false;
            txtIPAdress.IsEnabled = true;
            txtPort.IsEnabled = true;
            txtImgPort.IsEnabled = true;
            m_isCheckImgport = false;

        }
        /// <summary>
        /// Index of the chosen first action, where 0 means none (see the constructor's item order).
        /// </summary>
        public  int GetStartReadIndex
        {
            get { return cmbStartAction.SelectedIndex; }
        }

        /// <summary>
        /// Refreshes the array from the controls before converting it, so the XElement reflects
        /// their current state. Before initialization finishes, SetXmlStr does nothing and the
        /// array stays as it was.
        /// </summary>
        public XElement SetXmlData()
        {
            SetXmlStr(m_isInitial);
            XElement setupXml = Mars.ConnectXmlToXElement(m_setupXmlStr);
            return setupXml;
        }
        /// <summary>
        /// Accepts two layouts: fields directly under inputXel, or under one or more Start
        /// children. With several Start elements, each one is applied in turn and the last wins.
        /// The address and port boxes are only overwritten while they are enabled, which means
        /// disconnected. A missing child makes .Value throw, the catch only logs, and any fields
        /// set before the failure keep their new values.
        /// </summary>
        public void GetXmlParams(XElement inputXel)
        {
            var startElements = from p in inputXel.Elements("Start") select p;
            var startElement = inputXel.Element("Start");
            try
            {
                if (startElement == null)
                {
                    if (txtIPAdress.IsEnabled)
                    {
                        txtIPAdress.Text = inputXel.Element("IPAdress").Value;
                        txtPort.Text = inputXel.Element("Port").Value;
                        txtImgPort.Text = inputXel.Element("ImagePort").Value;
                    
                    }
                    checkAutoConnect.IsChecked = MyConversion.StrToBool(inputXel.Element("AutoConnect").Value, false);
                    cmbStartAction.SelectedItem = inputXel.Element("FirstAction").Value;
                }
                else
                {
                    foreach (var setupXml in startElements)
                    {
                        if (txtIPAdress.IsEnabled)
                        {
                            txtIPAdress.Text = setupXml.Element("IPAdress").Value;
                            txtPort.Text = setupXml.Element("Port").Value;
                            txtImgPort.Text = setupXml.Element("ImagePort").Value;
                        }
                        checkAutoConnect.IsChecked = MyConversion.StrToBool(setupXml.Element("AutoConnect").Value, false);
                        cmbStartAction.SelectedItem = setupXml.Element("FirstAction").Value;
                    }
                }
            }
            catch
            {
                Console.WriteLine("xmlファイル(XElemnt:Connect)の構造が違います");
            }
        }
        /// <summary>
        /// Syncs only when the text parses as an integer, so partial input such as "27a" leaves the
        /// previously stored port in place.
        /// </summary>
        private void txtPort_TextChanged(object sender, TextChangedEventArgs e)
        {
            int port = 0;
            bool sts = Int32.TryParse(txtPort.Text, out port);
            if (sts)
            {
                SetXmlStr(m_isInitial);
            }
        }
        private void txtIPAdress_TextChanged(object sender, TextChangedEventArgs e)
        {
            SetXmlStr(m_isInitial);
        }
        /// <summary>
        /// Copies all five control values into slots 0 to 4. The empty catch swallows failures such
        /// as a null SelectedItem, in which case the slots written before the failure keep their
        /// new values.
        /// </summary>
        private void SetXmlStr(bool isInitial)
        {
            if (!isInitial)
            {
                return;
            }
            try
            {
                m_setupXmlStr[0] = txtIPAdress.Text;
                m_setupXmlStr[1] = txtPort.Text;
                m_setupXmlStr[2] = txtImgPort.Text;
                m_setupXmlStr[3] = checkAutoConnect.IsChecked.ToString();
                m_setupXmlStr[4] = cmbStartAction.SelectedItem.ToString();
            }
            catch
            { }
        }

        private void txtXmlfileName_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            SetXmlStr(m_isInitial);
        }

        private void cmbStartRead_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            SetXmlStr(m_isInitial);
        }

        private void checkAutoConnect_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            SetXmlStr(m_isInitial);
        }
        /// <summary>
        /// Write-only; it toggles just the disconnect button.
        /// </summary>
        public bool SetConnectionBtnEnabeld
        {
            set { btnDisconnect.IsEnabled = value; }
        }


        /// <summary>
        /// スキャナへの接続要求
        /// </summary>
        private void btnConnect_Click(object sender, RoutedEventArgs e)
        {
            // Order matters: connect, set the receive state to SETUP, fetch the scanner
            // parameters, then send the initial setup. The image-port check and the start action
            // run only if the setup send succeeds, and a failed send disconnects. Nothing happens
            // while an image is being received.
            this.Cursor = System.Windows.Input.Cursors.Wait;
            if (!m_main.CheckRecevingImage())
            {
                if (StartConnection())
                {
                    m_main.GetSetReceiveState = Constants.ReceiveStates.SETUP;
                    m_main.GetScnrAllPrms();
                    if (m_main.SendIniParamSetup(true))
                    {
                        if (CheckImgport())
                        {
                            m_main.GetUC.GetUCStart.StartAction(cmbStartAction.SelectedIndex);
                        }
                    }else
                    {
                        this.Disconnect();
                    }
                }
            }
            this.Cursor = System.Windows.Input.Cursors.Arrow;
        }

        /// <summary>
        /// Marks the receive state as SETUP before sending, as btnConnect_Click does, then sends
        /// the text over MainWindow's stream framed by HEAD and TERM.
        /// </summary>
        private void SendCommands(string contents)
        {
            NetworkStream networkStream = m_main.GetTcp;
            m_main.GetSetReceiveState = Constants.ReceiveStates.SETUP;
            m_main.SendStringTCP(networkStream, HEAD, contents, TERM, Constants.Common.CHARACER_TYPE);
            Console.WriteLine(contents);
        }

        private void rectangle1_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
        }

        /// <summary>
        /// Returns false only for a null box. An empty box becomes "0", and the text is then passed
        /// through MyCheck's integer and range helpers with min and max, written back to the box
        /// each time.
        /// </summary>
        private bool CheckTxtboxNum(TextBox mainBox, int min, int max)
        {
            if (mainBox == null)
            {
                return false;
            }
            if (mainBox.Text == "")
            {
                mainBox.Text = "0";
            }
            mainBox.Text = MyCheck.CheckStringIsInteger(mainBox.Text);
            mainBox.Text = MyCheck.CheckNumberRange(mainBox.Text, min, max);
            return true;
        }
        /// <summary>
        /// Maps a link label to an index, for example "読取エリア3" to 3. Unknown text falls back to 0,
        /// the same value as "シンボル".
        /// </summary>
        private int ListDataStringToInt(string linkData)
        {
            switch (linkData)
            {
                case "シンボル":
                    return 0;
                case "読取エリア1":
                    return 1;
                case "読取エリア2":
                    return 2;
                case "読取エリア3":
                    return 3;
                case "読取エリア4":
                    return 4;
                default:
                    return 0;

            }
        }
        /// <summary>
        /// Acts only when the read mode is NONE and a client socket exists. A socket that reports
        /// not connected goes through Disconnect, so the controls return to the disconnected state.
        /// </summary>
        private void SetConnectionBtns()
        {
            if (m_main.GetSetReadMode != Constants.ReadModes.NONE)
            {
                return;
            }
            Socket socket = m_main.GetClient;
            if (socket == null)
            {
                return;
            }
            if (socket.Connected)
            {
                btnConnect.IsEnabled = false;
                btnDisconnect.IsEnabled = true;
            }
            else
            {
                Disconnect();
            }

        }
        /// <summary>
        /// Stores the scanner's STARTMODE in slot 7, rebuilds an XElement from the whole array, and
        /// feeds it back through GetXmlParams to refresh the controls.
        /// </summary>
        public void GetScnPrms()
        {
            string[] param = m_main.GetNormalPrms;
            m_setupXmlStr[7] = param[(int)MyArray.NORMAL.STARTMODE];

            XElement setupXml = Mars.ConnectXmlToXElement(m_setupXmlStr);
            GetXmlParams(setupXml);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            SetConnectionBtns();
        }

        /// <summary>
        /// Passes true directly, so unlike the other handlers it syncs even before m_isInitial is
        /// set.
        /// </summary>
        private void checkAutoConnect_Checked(object sender, RoutedEventArgs e)
        {
            SetXmlStr(true);
        }
    }

}
