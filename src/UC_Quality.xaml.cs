/*
 * Settings panel for quality judgement: five radio buttons give a threshold level from 0 to 4, and
 * a pair of radio buttons turns judgement on or off. These values move between the controls, the
 * string slots in m_setupXmlStr and an XElement from Mars.JudgeXmlToXElement. btnOK sends them
 * through MainWindow.SendCommand. m_val mirrors the level last read from or written to the radios.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;

namespace ViT
{
    /// <summary>
    /// UC_Quality.xaml の相互作用ロジック
    /// </summary>
    public partial class UC_Quality : UserControl
    {
        MainWindow m_main;
        int m_val;
        /// <summary>
        /// Slot 0 holds the level as a digit, and slot 1 holds the on/off state as text.
        /// </summary>
        string[] m_setupXmlStr = new string[6];

        public UC_Quality(MainWindow main)
        {
            InitializeComponent();

            m_main = main;

            m_val = GetFiveRadioes(rdE, rdD, rdC, rdB, rdA);

            GetCtrlParams();
        }

        //------------------------------------------------
        //シナリオパラメータ受信処理
        //２値化と品質判定の閾値
        //------------------------------------------------
        public void GetScnPrms()
        {
            string[] ocrPrm = m_main.GetOcrPrms;
            string[] normalPrm = m_main.GetNormalPrms;

            //２値化
            {
                // Slot 0 takes the first character of normalPrm[9], and slot 1 takes the first
                // character of normalPrm[8]. An empty entry makes Substring throw.
                m_setupXmlStr[0] = normalPrm[9].Substring(0, 1);
                m_setupXmlStr[1] = normalPrm[8].Substring(0, 1);

                XElement normalEle = Mars.JudgeXmlToXElement(m_setupXmlStr);

                SetCtrlsFromXElement(normalEle   );
            }

        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // Commands are sent only while CheckRecevingImage returns false: the threshold first,
            // then the on/off flag.
            if (m_main.CheckRecevingImage() == false)
            {
                SendValuationThreshold();
                SendValuation();

                m_main.SetCommentTxt("設定をスキャナに送信しました");
            }
        }

        public void SendValuationThreshold()
        {
            //品質判定閾値
            string txt = "PQOKTH=";
            // The radios are read again here, so with rdB checked this sends PQOKTH=3.
            m_val = GetFiveRadioes(rdE, rdD, rdC, rdB, rdA);
            txt = txt + m_val;

            m_main.SendCommand(txt);

        }

        public void SendValuation()
        {
            //品質判定の有効無効
            string txt = "PQTX=";
            // IsChecked is nullable, so comparing it with true treats an unset state as off and
            // sends PQTX=0.
            if (true == rdEnabled.IsChecked)
            {
                txt = txt + "1"; //有効
            }
            else
            {
                txt = txt + "0";//無効
            }

            m_main.SendCommand(txt);

        }

        public Int32 GetValuation
        {
            get { return m_val; }
        }

        //---------------------------------
        //ラジオボタンでのバリエーション設定
        //---------------------------------
        private int SetValType()
        {
            int variation = 0;

            variation = GetFiveRadioes(rdE, rdD, rdC, rdB, rdA);

            return variation;
        }
        //各IDの５つのラジオボタン情報を数値に変換して渡す
        private int GetFiveRadioes(RadioButton rd0, RadioButton rd1, RadioButton rd2,
                                  RadioButton rd3, RadioButton rd4)
        {
            int result = 0;
            // The first checked button in the order rd0 to rd4 decides. With none checked the
            // result is 0, the same as rd0.
            if(rd0.IsChecked == true)
            {
                result = 0;
            }
            else 
                if(rd1.IsChecked == true)
            {
                result = 1;
            }
            else
                if (rd2.IsChecked == true)
            {
                result = 2;
            }
            else
                if (rd3.IsChecked == true)
            {
                result = 3;
            }
            else
                if (rd4.IsChecked == true)
            {
                result = 4;
            }
            return result;
        }

        //数値に応じて各IDに５つのラジオボタン情報を渡す
        private void SetFiveRadioes(string num, RadioButton rd0, RadioButton rd1, RadioButton rd2, RadioButton rd3, RadioButton rd4)
        {
            rd0.IsChecked = false;
            rd1.IsChecked = false;
            rd2.IsChecked = false;
            rd3.IsChecked = false;
            rd4.IsChecked = false;
            // Only the strings 0 to 4 check a button and update m_val. Anything else, such as 5 or
            // an empty string, leaves all five unchecked and m_val unchanged, and a later read
            // then gives 0.
            switch (num)
            {
                case "0":
                    m_val = Int32.Parse(num); rd0.IsChecked = true;
                    break;
                case "1":
                    m_val = Int32.Parse(num); rd1.IsChecked = true;
                    break;
                case "2":
                    m_val = Int32.Parse(num); rd2.IsChecked = true;
                    break;
                case "3":
                    m_val = Int32.Parse(num); rd3.IsChecked = true;
                    break;
                case "4":
                    m_val = Int32.Parse(num); rd4.IsChecked = true;
                    break;
                default:
                    break;
            }

        }
        //画面からパラメータ収集
        private void GetCtrlParams()
        {
            int variation = SetValType();

            m_setupXmlStr[0] = variation.ToString();
            // A bool? gives True or False here, or an empty string when it is unset.
            m_setupXmlStr[1] = rdEnabled.IsChecked.ToString();

        }
        //パラメータをXElementに変換
        public XElement SetXmlData()
        {
            GetCtrlParams();
            return Mars.JudgeXmlToXElement(m_setupXmlStr);
        }
        //現在の設定XElementから画面に反映する
        public void SetCtrlsFromXElement(XElement inputXel)
        {
            var AddXmlEl = from p in inputXel.Elements("Judge")
                        select p;
            // Without a Judge child, the values are read from inputXel itself. With Judge
            // children, each is applied in turn, so the last one wins. A missing
            // ValuationThreshold or ValuationEnabled element makes .Value throw.
            var Judge = inputXel.Element("Judge");

            if (Judge == null)
            {
                //現Xmlファイルへの対応

                SetFiveRadioes(inputXel.Element("ValuationThreshold").Value,
                               rdE, rdD, rdC, rdB, rdA);

                rdEnabled.IsChecked = MyConversion.StrToBool(inputXel.Element("ValuationEnabled").Value, false);
                rdDisabled.IsChecked = MyConversion.StrToBool(inputXel.Element("ValuationEnabled").Value, true);

                return;
            }
            foreach (var addXel in AddXmlEl)
            {
                SetFiveRadioes(addXel.Element("ValuationThreshold").Value,
                               rdE, rdD, rdC, rdB, rdA);

                rdEnabled.IsChecked = MyConversion.StrToBool(addXel.Element("ValuationEnabled").Value, false);
                rdDisabled.IsChecked = MyConversion.StrToBool(addXel.Element("ValuationEnabled").Value,true);
            }

        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            btnOK.IsEnabled = true;
            // In CONTINUE read mode the OK button is disabled, so nothing can be sent from this
            // panel.
            if (m_main.GetSetReadMode == Constants.ReadModes.CONTINUE)
            {
                btnOK.IsEnabled = false;
            }
        }

        private void rdDisabled_Checked(object sender, RoutedEventArgs e)
        {
            // Turning judgement off disables grpPQOK, and turning it on enables it again.
            grpPQOK.IsEnabled = false;
        }

        private void rdEnabled_Checked(object sender, RoutedEventArgs e)
        {
            grpPQOK.IsEnabled = true;
        }
    }
}
