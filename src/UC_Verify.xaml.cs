/*
 * Edits and sends the verification settings of four read areas: for each area a group of three
 * radio buttons picks a type 0, 1 or 2, and a text box holds the string used with type 2 (preset).
 * Settings come in from the main window's OCR parameters or from XML through GetXmlParams. They
 * are copied into m_setupXmlStr for writing back to XML and are sent to the scanner as OCRVERIDATA
 * commands through MainWindow.SendCommand. The start button runs a preset entry that zeroes the
 * DOUT outputs, fills the text boxes from the main window's read results and later restores the
 * normal DOUT values. From the OK button, settings that include type 2 go through the Waring
 * confirmation dialog before they are sent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Threading;
using System.Xml.Linq;
using System.Collections;
using MessageBox = System.Windows.Forms.MessageBox;
using MessageBoxButtons = System.Windows.Forms.MessageBoxButtons;
using MessageBoxIcon = System.Windows.Forms.MessageBoxIcon;
using MessageBoxDefaultButton = System.Windows.Forms.MessageBoxDefaultButton;

namespace ViT
{
	/// <summary>
	/// UC_Verify.xaml の相互作用ロジック
	/// </summary>
	public partial class UC_Verify : UserControl
	{
        #region メンバ変数

        private MainWindow m_main;
        private static ManualResetEvent m_responceDone = new ManualResetEvent(false);
        /// <summary>
        /// Type per area, index 0 for area 1: 0, 1 or 2 for the first, second or third radio
        /// button, as read by GetThreeRadioes.
        /// </summary>
        private int[] m_veriType = new int[4];
        /// <summary>
        /// Preset string per area. SetPreset replaces the whole array, while the TextChanged
        /// handlers write into whichever array is current.
        /// </summary>
        private string[] m_preset = new string[4];
        private bool m_isPreset;
        private Waring m_waringWindow;
        /// <summary>
        /// Slots 0 to 3 hold the four types as text and slots 4 to 7 the four preset strings; this
        /// is the layout passed to Mars.VerifyXmlToXElement. Slots 8 and 9 are never written here.
        /// </summary>
        private string[] m_setupXmlStr = new string[10];
        private string[] m_autoPresets = new string[4];
        #endregion

        #region 共通メソッド
        public UC_Verify(MainWindow main)
        {
            m_main = main;
            // The controls must exist before SetPreset, SetViewNames and GetCtrlParams read them.
            // GetCtrlParams then stores the starting control state, which UserControl_Loaded can
            // restore.
            InitializeComponent();
            lblWarining.Visibility = Visibility.Hidden;
            SetPreset();
            SetViewNames();
            GetCtrlParams();
        }
        /// <summary>
        /// Loads the settings from the main window's OCR parameter entries 37 to 40, one entry per
        /// area. Each is split into two parts: the first goes to the type slot and the second to
        /// the text slot, so entry 38 fills slots 1 and 5. The strings become XML and are applied
        /// through GetXmlParams. The radios and text boxes are then read back so that m_veriType
        /// and m_preset match what was applied.
        /// </summary>
        public void GetScnPrms()
        {
            string[] str = m_main.GetOcrPrms;
            string[] tmp;
            tmp = MyCommon.PartionComma(str[37], 2);
            m_setupXmlStr[4] = tmp[1];
            m_setupXmlStr[0] = tmp[0];
            tmp = MyCommon.PartionComma(str[38], 2);
            m_setupXmlStr[5] = tmp[1];
            m_setupXmlStr[1] = tmp[0];
            tmp = MyCommon.PartionComma(str[39], 2);
            m_setupXmlStr[6] = tmp[1];
            m_setupXmlStr[2] = tmp[0];
            tmp = MyCommon.PartionComma(str[40], 2);
            m_setupXmlStr[7] = tmp[1];
            m_setupXmlStr[3] = tmp[0];
            XElement xel = Mars.VerifyXmlToXElement(m_setupXmlStr);
            GetXmlParams(xel);
            m_veriType = SetVeriType();
            SetPreset();
        }
        /// <summary>
        /// 各LABELの表示に読取範囲名を割り当てる。
        /// </summary>
        private void SetViewNames()
        {
            lblReadArea1.Content = m_main.GetSetREADAREA1;
            lblReadArea2.Content = m_main.GetSetREADAREA2;
            lblReadArea3.Content = m_main.GetSetREADAREA3;
            lblReadArea4.Content = m_main.GetSetREADAREA4;
            lblReadArea1a.Content = m_main.GetSetREADAREA1;
            lblReadArea2a.Content = m_main.GetSetREADAREA2;
            lblReadArea3a.Content = m_main.GetSetREADAREA3;
            lblReadArea4a.Content = m_main.GetSetREADAREA4;
        }
        #endregion

        #region エラー処理系メソッド
        /// <summary>
        /// Moves area index (1 to 4) back to the OFF radio and clears its stored type, so a preset
        /// with no string is not kept.
        /// </summary>
        private void CanselPreset(int index)
        {
            switch (index)
            {
                case 1: rdReadArea1OFF.IsChecked = true;
                    break;
                case 2: rdReadArea2OFF.IsChecked = true;
                    break;
                case 3: rdReadArea3OFF.IsChecked = true;
                    break;
                case 4: rdReadArea4OFF.IsChecked = true;
                    break;
                default:
                    break;
            }
            // The radio change alone does not update m_veriType, so the array entry is reset here
            // as well.
            m_veriType[index - 1] = 0;
        }

        /// <summary>
        /// The types and strings are re-read from the controls first, so the checks below see what
        /// is on screen.
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            m_veriType = SetVeriType();
            SetPreset();
            int errorproc = 0;

            // Only the first area with preset chosen and an empty string is reported. That area is
            // switched to OFF and the click ends without sending anything.
            for (int i = 0; i < 4; i++)
            {
                if (m_veriType[i] == 2 && m_preset[i].Length == 0)
                {
                    errorproc = i + 1;
                    System.Windows.MessageBox.Show("読取範囲" + errorproc + "の照合対象が「プリセット」に設定されていますが、照合する文字列が未設定です。\n照合文字列を入力してから再度「OK」をクリックして下さい。", "警告", MessageBoxButton.OK, MessageBoxImage.Warning);
                    CanselPreset(errorproc);
                    return;
                }

            }

            // With any preset area, the strings must be confirmed in the dialog, which also does
            // the sending. Without one, the settings are sent directly. In both branches nothing
            // happens while the main window reports that an image is being received.
            if (m_veriType[0] == 2 || m_veriType[1] == 2 || m_veriType[2] == 2 || m_veriType[3] == 2)
            {
                if (!m_main.CheckRecevingImage())
                {
                    CheckVisualConfirmation();
                    return;
                }
            }
            else
            {
                if (!m_main.CheckRecevingImage())
                {
                    SendVeriCharacters();
                    m_main.SetCommentTxt("設定をスキャナに送信しました");
                    lblWarining.Visibility = Visibility.Hidden;
                    FinishObjectEntry();
                }
            }
        }
        #endregion

        #region　プロパティ
        /// <summary>
        /// 照合条件を取得
        /// </summary>
        public int[] GetVeriType
        {
            get { return m_veriType; }
        }
        #endregion

        #region ボタンクリックイベント

        /// <summary>
        /// ３ボタンの状態から照合条件を取得する
        /// </summary>
        private int GetThreeRadioes(RadioButton rd1, RadioButton rd2, RadioButton rd3)
        {
            int threeIndex = 0;
            if (rd1.IsChecked == true)
            {
                threeIndex = 0;
            }
            else if (rd2.IsChecked == true)
            {
                threeIndex = 1;
            }
            else if (rd3.IsChecked == true)
            {
                threeIndex = 2;
            }
            return threeIndex;
        }

        /// <summary>
        /// 照合条件を格納
        /// </summary>
        private int[] SetVeriType()
        {
            return new int[4]{GetThreeRadioes(rdReadArea1OFF, rdReadArea1Sysmbol, rdReadArea1Preset),
                              GetThreeRadioes(rdReadArea2OFF, rdReadArea2Sysmbol, rdReadArea2Preset),
                              GetThreeRadioes(rdReadArea3OFF, rdReadArea3Sysmbol, rdReadArea3Preset),
                              GetThreeRadioes(rdReadArea4OFF, rdReadArea4Sysmbol, rdReadArea4Preset)
                             };
        }
        /// <summary>
        /// Passing false only unchecks the preset radio. If that radio was the checked one, no
        /// radio in the group stays checked and the area reads back as type 0.
        /// </summary>
        public void SetAllPreset(bool isPre1, bool isPre2, bool isPre3, bool isPre4)
        {
            rdReadArea1Preset.IsChecked = isPre1;
            rdReadArea2Preset.IsChecked = isPre2;
            rdReadArea3Preset.IsChecked = isPre3;
            rdReadArea4Preset.IsChecked = isPre4;
            m_veriType = SetVeriType();
        }

        #endregion

        #region INIファイル(XML)情報取得メソッド
        /// <summary>
        /// XMLファイルを取得。\nこの情報からこのプロジェクトの設定を取り出す
        /// </summary>
        public void GetXmlParams(XElement inputXel)
        {
            IEnumerable<XElement> childXml = from p in inputXel.Elements("Verify") select p;
            XElement testXel = inputXel.Element("Verify");
            try
            {
                // If an expected element is missing, .Value throws on null. The catch only writes
                // to the console, and controls already set before the failure keep their new
                // values.
                if (testXel == null)
                {
                    SetThreeRadioes(inputXel.Element("VeriTarget1").Value, rdReadArea1OFF, rdReadArea1Sysmbol, rdReadArea1Preset);
                    SetThreeRadioes(inputXel.Element("VeriTarget2").Value, rdReadArea2OFF, rdReadArea2Sysmbol, rdReadArea2Preset);
                    SetThreeRadioes(inputXel.Element("VeriTarget3").Value, rdReadArea3OFF, rdReadArea3Sysmbol, rdReadArea3Preset);
                    SetThreeRadioes(inputXel.Element("VeriTarget4").Value, rdReadArea4OFF, rdReadArea4Sysmbol, rdReadArea4Preset);
                    txtReadArea1.Text = inputXel.Element("VeriData1").Value;
                    txtReadArea2.Text = inputXel.Element("VeriData2").Value;
                    txtReadArea3.Text = inputXel.Element("VeriData3").Value;
                    txtReadArea4.Text = inputXel.Element("VeriData4").Value;
                }
                else
                {
                    foreach (XElement child in childXml)
                    {
                        SetThreeRadioes(child.Element("VeriTarget1").Value, rdReadArea1OFF, rdReadArea1Sysmbol, rdReadArea1Preset);
                        SetThreeRadioes(child.Element("VeriTarget2").Value, rdReadArea2OFF, rdReadArea2Sysmbol, rdReadArea2Preset);
                        SetThreeRadioes(child.Element("VeriTarget3").Value, rdReadArea3OFF, rdReadArea3Sysmbol, rdReadArea3Preset);
                        SetThreeRadioes(child.Element("VeriTarget4").Value, rdReadArea4OFF, rdReadArea4Sysmbol, rdReadArea4Preset);
                        txtReadArea1.Text = child.Element("VeriData1").Value;
                        txtReadArea2.Text = child.Element("VeriData2").Value;
                        txtReadArea3.Text = child.Element("VeriData3").Value;
                        txtReadArea4.Text = child.Element("VeriData4").Value;
                    }
                }
            }
            catch
            {
                Console.WriteLine("xmlファイル(XElemnt:Verify)の構造が違います");
            }
        }

        /// <summary>
        /// Clears all three radios first, so a value other than "0", "1" or "2" leaves the group
        /// empty, and GetThreeRadioes then reads it as 0.
        /// </summary>
        private void SetThreeRadioes(string num, RadioButton rd1, RadioButton rd2, RadioButton rd3)
        {
            rd1.IsChecked = false;
            rd2.IsChecked = false;
            rd3.IsChecked = false;
            switch (num)
            {
                case "0": rd1.IsChecked = true;
                    break;
                case "1": rd2.IsChecked = true;
                    break;
                case "2": rd3.IsChecked = true;
                    break;
                default:
                    break;
            }
        }

        #endregion

        #region　コマンドメソッド
        /// <summary>
        /// 照合条件と照合する文字列送信
        /// </summary>
        public void SendVeriCharacters()
        {
            // The types are re-read from the radios, but the strings come from m_preset as kept by
            // the TextChanged handlers. The command is "OCRVERIDATA=" area "," type, with "," and
            // the string added for type 2. For example, area 2 as preset with "ABC" gives
            // OCRVERIDATA=2,2,ABC.
            m_veriType = SetVeriType();
            int index = 0;
            for (int i = 0; i < 4; i++)
            {
                index = i + 1;
                // A preset area with an empty string gets no command at all, so the scanner keeps
                // its previous setting for that area.
                if (m_veriType[i] == 2 && m_preset[i].Length != 0)
                {
                    m_main.SendCommand("OCRVERIDATA=" + index + "," + m_veriType[i] + "," + m_preset[i]);
                }
                else if (m_veriType[i] != 2)
                {
                    m_main.SendCommand("OCRVERIDATA=" + index + "," + m_veriType[i]);
                }
            }
        }

        #endregion
        #region プリセット後の入力確認関係メソッド
        /// <summary>
        /// 現物の入力の最終確認
        /// </summary>
        private bool CheckVisualConfirmation()
        {
            // The dialog is modal and shows the four strings next to the read area names.
            // GetChecked tells whether the user confirmed them.
            m_waringWindow = new Waring(m_main);
            m_waringWindow.Title = "警告";
            m_waringWindow.SetReadResult1 = txtReadArea1.Text;
            m_waringWindow.SetReadResult2 = txtReadArea2.Text;
            m_waringWindow.SetReadResult3 = txtReadArea3.Text;
            m_waringWindow.SetReadResult4 = txtReadArea4.Text;
            m_waringWindow.SetReadArea1 = m_main.GetSetREADAREA1;
            m_waringWindow.SetReadArea2 = m_main.GetSetREADAREA2;
            m_waringWindow.SetReadArea3 = m_main.GetSetREADAREA3;
            m_waringWindow.SetReadArea4 = m_main.GetSetREADAREA4;
            m_waringWindow.ShowDialog();
            if (m_waringWindow.GetChecked)
            {
                string logTime = DateTime.Now.Hour.ToString() + "時" + DateTime.Now.Minute.ToString() + "分" + DateTime.Now.Second.ToString() + "秒";
                // The line goes to the result log of the last read. Before any read there is no log
                // yet and the presets are sent without it; a log that can't be created stops the
                // send. The method still returns true because the user confirmed.
                string logFile = m_main.GetUC.GetUCStart.GetFileName;
                if (logFile == null || WriteText.CreateFile(logFile, false, "ログファイル"))
                {
                    m_main.GetSetReceiveState = Constants.ReceiveStates.OCRRESULT;
                    m_main.ChangeExpenderEnable(true);
                    // Restores the normal DOUT outputs before the settings are sent.
                    ChangeNormalPresetMode();
                    btnStart.Content = "現物登録";
                    
                    SendParams();
                    // Records the sent state in m_setupXmlStr, so a later reload of the control
                    // restores these strings rather than older ones.
                    GetCtrlParams();
                    if (logFile != null)
                    {
                        WriteText.WriteString(logFile, "プリセット登録," + txtReadArea1.Text + "," + txtReadArea2.Text + "," + txtReadArea3.Text + "," + txtReadArea4.Text + "\r\n", logTime);
                    }
                    m_isPreset = false;
                    System.Windows.Forms.MessageBox.Show("設定をスキャナに送信しました", "確認", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.None, System.Windows.Forms.MessageBoxDefaultButton.Button2);
                    lblWarining.Visibility = Visibility.Hidden;
                    
                }
                return true;
            }
            // When the user does not confirm, nothing is sent. The visible label makes
            // UserControl_Loaded put back the stored strings when the control is next loaded.
            lblWarining.Visibility = Visibility.Visible;
            return false;
        }

        /// <summary>
        /// 警告ウィンドウ表示
        /// </summary>
        private void WatchMode()
        {
            m_waringWindow = new Waring(m_main);
            m_waringWindow.Title = "警告";
            m_waringWindow.ShowDialog();
        }


        /// <summary>
        /// Same command format as SendVeriCharacters, but the strings are re-read from the text
        /// boxes first. The main window's read mode is NONE while the commands go out, and the
        /// caller's mode is set back afterwards. A preset area with an empty string is skipped.
        /// </summary>
        public void SendParams()
        {
            SetPreset();
            int countID = 0;
            bool[] isSend = new bool[4] { false, false, false, false };
            string preReadmode = m_main.GetSetReadMode;
            m_main.GetSetReadMode = Constants.ReadModes.NONE;
            for (int i = 0; i < 4; i++)
            {
                if (m_veriType[i] == 2 && m_preset[i].Length == 0)
                {
                    continue;
                }
                else
                {
                    countID = i + 1;
                    if (m_veriType[i] != 2)
                    {
                        m_main.SendCommand("OCRVERIDATA=" + countID + "," + m_veriType[i]);
                        isSend[i] = true;
                    }
                    else if (m_veriType[i] == 2)
                    {
                        m_main.SendCommand("OCRVERIDATA=" + countID + "," + 2 + ',' + m_preset[i]);
                        isSend[i] = true;
                    }
                }
            }

            m_main.GetSetReadMode = preReadmode;
            m_main.SetCommentTxt("設定をスキャナに送信しました");
        }

        #endregion

        #region プリセット情報関係メソッド
        public void SetPreset()
        {
            m_preset = new string[4] { txtReadArea1.Text, txtReadArea2.Text, txtReadArea3.Text, txtReadArea4.Text };
        }

        public string[] GetPreset
        {
            get { return m_preset; }
        }
        #endregion

        #region 設定情報を書き出す用メソッド

        /// <summary>
        /// コントロールの設定値を配列に格納
        /// </summary>
        private void GetCtrlParams()
        {
            int[] tmp = SetVeriType();
            m_setupXmlStr[0] = tmp[0].ToString();
            m_setupXmlStr[1] = tmp[1].ToString();
            m_setupXmlStr[2] = tmp[2].ToString();
            m_setupXmlStr[3] = tmp[3].ToString();
            m_setupXmlStr[4] = txtReadArea1.Text;
            m_setupXmlStr[5] = txtReadArea2.Text;
            m_setupXmlStr[6] = txtReadArea3.Text;
            m_setupXmlStr[7] = txtReadArea4.Text;
        }

        #region　設定XML作成メソッド
        /// <summary>
        /// Builds the XML from the controls as they are now, not from the last values sent or
        /// loaded.
        /// </summary>
        public XElement SetXmlData()
        {
            GetCtrlParams();
            return Mars.VerifyXmlToXElement(m_setupXmlStr);
        }
        #endregion

        #endregion

        #region 表示関係メソッド

        #region コントロールイベント
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The label is visible while preset read results have not been confirmed. On reload,
            // those results are replaced with the strings in slots 4 to 7 of m_setupXmlStr.
            if (lblWarining.Visibility == Visibility.Visible)
            {
                SetReadAreaFromXMl();
                lblWarining.Visibility = Visibility.Hidden;
            }
            SetViewNames();
            btnOK.IsEnabled = true;
            btnStart.IsEnabled = true;
            // In CONTINUE read mode both buttons stay disabled, so neither a send nor a preset
            // entry can start.
            if (m_main.GetSetReadMode == Constants.ReadModes.CONTINUE)
            {
                btnOK.IsEnabled = false;
                btnStart.IsEnabled = false;
            }
        }

        private void SetReadAreaFromXMl()
        {
            txtReadArea1.Text = m_setupXmlStr[4];
            txtReadArea2.Text = m_setupXmlStr[5];
            txtReadArea3.Text = m_setupXmlStr[6];
            txtReadArea4.Text = m_setupXmlStr[7];
        }
        public bool GetSetIsPreset
        {
            get { return m_isPreset; }
            set
            { m_isPreset = value; }
        }

        /// <summary>
        /// Leaves preset entry: clears the flag, restores the normal DOUT outputs, re-enables the
        /// expander, resets the start button text and sets the receive state back to OCRRESULT.
        /// </summary>
        private void FinishObjectEntry()
        {
            m_isPreset = false;
            ChangeNormalPresetMode();
            m_main.ChangeExpenderEnable(true);
            btnStart.Content = "現物入力";
            m_main.GetSetReceiveState = Constants.ReceiveStates.OCRRESULT;
            lblWarining.Visibility = Visibility.Hidden;
        }
        /// <summary>
        /// The button text is the state. When it shows キャンセル, a WATCH-mode entry is pending and the
        /// click ends it.
        /// </summary>
        private void btnStart_Click(object sender, RoutedEventArgs e)
        {
            if (m_main.CheckRecevingImage()) return;
            if ((string)btnStart.Content == "キャンセル")
            {
                FinishObjectEntry();
                return;
            }
            // SEPA is sent with the main window's separator value before either mode branch. In
            // any read mode other than WATCH or NONE, the method ends here with the expander left
            // disabled.
            m_isPreset = true;
            m_main.ChangeExpenderEnable(false);
            m_main.SendCommand("SEPA=" + m_main.GetSetSeparate);
            if (m_main.GetSetReadMode == Constants.ReadModes.WATCH)
            {
                btnStart.Content = "キャンセル";
                // The mode is NONE only while the DOUT commands are sent, then WATCH is set back
                // and the receive state waits for a PRESET result.
                m_main.GetSetReadMode = Constants.ReadModes.NONE;
                m_main.SendCommand("DOUT1=0");
                m_main.SendCommand("DOUT2=0");
                m_main.SendCommand("DOUT3=0");
                m_main.GetSetReadMode = Constants.ReadModes.WATCH;
                m_main.GetSetReceiveState = Constants.ReceiveStates.PRESET;
                return;
            }
            if (m_main.GetSetReadMode == Constants.ReadModes.NONE)
            {
                m_main.SendCommand("DOUT1=0");
                m_main.SendCommand("DOUT2=0");
                m_main.SendCommand("DOUT3=0");
                m_main.GetSetReceiveState = Constants.ReceiveStates.PRESET;
                // In NONE mode the preset read runs right away. The outputs are restored and the
                // text boxes are filled from the main window's results before the image is
                // requested.
                m_main.SendPreset("g");
                ChangeNormalPresetMode();
                m_main.ChangeExpenderEnable(true);
                SetResultText();
                m_main.SendGetImage();
            }
        }
        /// <summary>
        /// Shows read results as preset candidates. The visible label marks them as unconfirmed
        /// until OK sends them or a reload restores the stored strings.
        /// </summary>
        public void SetPresetCtrl()
        {
            SetResultText();
            btnOK.IsEnabled = true;
            lblWarining.Visibility = Visibility.Visible;
        }
        public void SetResultText()
        {
            // Result entries 1 to 4 map to areas 1 to 4; entry 0 is not used here.
            txtReadArea1.Text = m_main.GetResultText[1];
            txtReadArea2.Text = m_main.GetResultText[2];
            txtReadArea3.Text = m_main.GetResultText[3];
            txtReadArea4.Text = m_main.GetResultText[4];
        }
        /// <summary>
        /// Sends the main window's normal DOUT values, taken from parameters 11 to 13, to outputs 1
        /// to 3 while the read mode is NONE, then puts the previous mode back.
        /// </summary>
        public void ChangeNormalPresetMode()
        {
            string[] strDOUT = m_main.GetNormalPrms;
            string[] outPort = new string[3];
            string prevStr = m_main.GetSetReadMode;
            m_main.GetSetReadMode = Constants.ReadModes.NONE;
            outPort[0] = strDOUT[11];
            outPort[1] = strDOUT[12];
            outPort[2] = strDOUT[13];
            m_main.SendCommand("DOUT1=" + outPort[0]);
            m_main.SendCommand("DOUT2=" + outPort[1]);
            m_main.SendCommand("DOUT3=" + outPort[2]);
            m_main.GetSetReadMode = prevStr;
            btnOK.IsEnabled = true;
        }

        #endregion

        #region テキストボックステキスト入力イベント
        /// <summary>
        /// Keeps m_preset in step with typing, so SendVeriCharacters sends the shown text without
        /// calling SetPreset.
        /// </summary>
        private void txtReadArea1_TextChanged(object sender, TextChangedEventArgs e)
        {
            m_preset[0] = txtReadArea1.Text;
        }

        private void txtReadArea2_TextChanged(object sender, TextChangedEventArgs e)
        {
            m_preset[1] = txtReadArea2.Text;
        }

        private void txtReadArea3_TextChanged(object sender, TextChangedEventArgs e)
        {
            m_preset[2] = txtReadArea3.Text;
        }

        private void txtReadArea4_TextChanged(object sender, TextChangedEventArgs e)
        {
            m_preset[3] = txtReadArea4.Text;
        }
        #endregion

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
        }


        #endregion
    }
}
