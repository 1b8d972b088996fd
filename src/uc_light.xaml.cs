/*
 * Drives a panel of camera lighting, shutter and GCV settings with six LED channels (A–F). Each
 * channel has a slider, an on/off flag in m_LED and a label whose yellow tint follows its
 * brightness. Values reach the controls from an XElement through GetXmlParams, from the main
 * window's normal parameters through GetScnPrms, or as ocrPrms strings through SetbaseXml. They
 * leave as command strings passed to MainWindow.SendCommand by SendParams, or as a Light XElement
 * built by SetXmlData. Clicking a label toggles a channel through ActionForLightChange, LEDAction
 * and SetLEDLabel; moving a slider recolours it through ActionForSliderValChange; these paths
 * share the three per-channel arrays, indexed 0–5.
 */
using System;




using System.Linq;


using System.Windows;

using System.Windows.Controls;



using System.Windows.Input;

using System.Windows.Media;


using System.Net.Sockets;



using System.Drawing;


using System.Xml.XPath;

using System.Xml.Linq;






namespace ViT

{
    /// <summary>
    /// UC_Light.xaml の相互作用ロジック
    /// </summary>
    public partial class UC_Light : UserControl
    {

        MainWindow m_main;

        /// <summary>
        /// Seven slots in fixed order: brightness CSV, light type, LED on/off CSV, shutter, GCV,
        /// read mode, Manu value; GetCtrlParams refreshes only the first five.
        /// </summary>
        private string[]     m_basicXmlStr = new string[7];
        /// <summary>
        /// Per-channel state, 1 meaning lit and 0 meaning off, as SetLEDLabel reads and writes it.
        /// </summary>
        private int[]        m_LED;
        private string[]     m_basicDeff;
        private byte[]       m_LEDbrightness;
        /// <summary>
        /// Alpha of each channel's yellow label brush; ActionForSliderValChange keeps it at twice
        /// the slider value.
        /// </summary>
        private byte[]       m_alphaChannles;
       

        public UC_Light(MainWindow main)

        {

            InitializeComponent();

            m_main = main;

            // Arrays are reference types, so this makes m_basicDeff the same array as
            // m_basicXmlStr, not a copy; later writes to either are seen through both.
            m_basicDeff = m_basicXmlStr;




            m_LED = new int[] { 1, 1, 1, 1, 1, 1 };
            // 200 is the alpha ActionForSliderValChange would compute for the starting brightness
            // of 100 (100 * 2).
            m_alphaChannles = new byte[] { 200,200,200,200,200,200 };
            m_LEDbrightness = new byte[] { 100, 100, 100, 100, 100, 100 };
            

            // Runs after InitializeComponent, because the combo boxes it fills are created there.
            SetCmbs();
        }


        /// <summary>
        /// Splits on every comma with no quoting or trimming, keeping empty fields: "10,20,,30"
        /// gives {"10","20","","30"}, and "" gives a single empty string. A null argument throws at
        /// str.Length.
        /// </summary>
        private string[] GetStrByCSVFormat(string str)
        {
            string temp = "";
            string diviedstr;
            int count = 0;
            for (int i = 0; i < str.Length; i++)
            {
                diviedstr = str.Substring(i, 1);
                if (diviedstr == ",") 
                {
                    count += 1;
                }
            }
            // The first pass counted the commas, so n commas always yield exactly n + 1 fields and
            // the second pass can never index past the end.
            string[] ret = new string[count + 1];

            count = 0;
            for (int i = 0; i < str.Length; i++)
            {
                diviedstr = str.Substring(i, 1);
                if (diviedstr != ",")
                {
                    temp += str.Substring(i, 1);
                }
                else
                {
                    ret[count] = temp;
                    count += 1;
                    temp = "";
                }
            }

            // The text after the last comma has no comma to trigger the store, so it is saved
            // here.
            ret[count] = temp;
            return ret;
        }

        private void SetCmbs()

        {

            // 撮影時の明るさ

            cmbLightType.Items.Add("内臓照明OFF(AGC=Enabled用)");
            // Items are addressed by index elsewhere: SendParams sends SelectedIndex, and
            // cmbLightType_SelectionChanged tests index 3 and anything above 6.
            cmbLightType.Items.Add("内臓照明ON(AGC=Enabled用)");
            cmbLightType.Items.Add("内臓照明OFF");
            cmbLightType.Items.Add("内臓照明ON(撮像時)");
                cmbLightType.Items.Add("外付け照明ON(撮像時)");
                cmbLightType.Items.Add("外付け照明ON(常時)");
                cmbLightType.Items.Add("外付け照明ON(読取トライ中)");
                cmbLightType.Items.Add("内臓・外付け照明ON(撮像時)");
                cmbLightType.Items.Add("内臓・外付け照明ON(常時)");
                cmbLightType.Items.Add("内臓・外付け照明ON(読取トライ中)");
                cmbLightType.Items.Add("内臓照明ON(常時)");
                cmbLightType.Items.Add("内臓照明ON(読取トライ中) ");
  

            cmbLightType.SelectedIndex = 0;

            cmbShutt.Items.Add("1/60");

            cmbShutt.Items.Add("1/125");

            cmbShutt.Items.Add("1/250");

            cmbShutt.Items.Add("1/500");

            cmbShutt.Items.Add("1/1000");

            cmbShutt.Items.Add("1/2000");

            cmbShutt.Items.Add("1/4000");

            cmbShutt.Items.Add("1/6000");
            cmbShutt.Items.Add("1/8000");
            cmbShutt.Items.Add("1/10000");

            // Index 1 is "1/125". The command sends this index, while the XML stores the item
            // text.
            cmbShutt.SelectedIndex = 1;

            cmbGCV.Items.Add("1");

            cmbGCV.Items.Add("2");

            cmbGCV.Items.Add("3");

            cmbGCV.Items.Add("4");

            cmbGCV.Items.Add("5");

            cmbGCV.Items.Add("6");

            cmbGCV.Items.Add("7");

            cmbGCV.Items.Add("8");

            cmbGCV.Items.Add("9");

            cmbGCV.Items.Add("10");

            cmbGCV.Items.Add("11");

            // Index 2 is the item "3". GCV is sent and stored by item text, not by index.
            cmbGCV.SelectedIndex = 2;

        }

        private void cmbLightType_SelectionChanged(object sender, SelectionChangedEventArgs e)

        {

            int index = cmbLightType.SelectedIndex;

            // Indexes 3 and 7–11 enable the per-LED grid. With the default index 0 it stays
            // disabled.
            if (index == 3 || index > 6)

            {

                gridLight.IsEnabled = true;

            }
            else

            {

                gridLight.IsEnabled = false;

            }

        }

        // Xml出力用
        public void SetbaseXml(string[] normalPrms, string[] ocrPrms)
        {
            int i = 0;
            m_basicXmlStr[i++] = ocrPrms[3];       // 明るさ
            m_basicXmlStr[i++] = ocrPrms[4];       // 点灯
            m_basicXmlStr[i++] = ocrPrms[5];       // 個別点灯
            m_basicXmlStr[i++] = ocrPrms[6];        // シャッター
            m_basicXmlStr[i++] = ocrPrms[7];       // GCV
            m_basicXmlStr[i++] = "1";       // 読取モード　常に設定時に持つ
            m_basicXmlStr[i++] = ocrPrms[8];       // Manu値
        }


        // カメラシリアルランプ　Onのときはstrs[n]=1
        private void setCamLed(string[] strs)
        {
            // Exactly six fields are read, so strs must hold at least six numeric strings.
            // Convert.ToInt16 throws on empty or non-numeric text.
            for (int i = 0; i < 6; i++)
            {
                m_LED[i] = Convert.ToInt16(strs[i]);
                // The flag is stored inverted on purpose, because ActionForLightChange toggles it
                // back. For input "1": m_LED becomes 0, SetLEDLabel takes its else branch, and the
                // channel ends lit with m_LED = 1. For input "0" the channel ends grey, "OFF" and
                // disabled.
                if (m_LED[i] == 0)
                {
                    m_LED[i] = 1;
                }
                else
                {
                    m_LED[i]= 0;
                }
                ActionForLightChange(i);
            }
        }

        //slider動作
        private void LEDAction(int index)
        {
            // Channels 0 and 1 also have a second label pair (A2, B2), which is copied from the
            // first after the update. Indexes outside 0–5 do nothing.
            switch (index)
            {
                case 0:
                    SetLEDLabel(sliderA, lblLightA ,lblLightValA,index);
                    lblLightA2.Background = lblLightA.Background;
                    lblLightValA2.Content = lblLightValA.Content;
                    break;
                                  
                case 1:
                    SetLEDLabel(sliderB, lblLightB, lblLightValB, index);
                    lblLightB2.Background = lblLightB.Background;
                    lblLightValB2.Content = lblLightValB.Content;
                    break;
                case 2:
                    SetLEDLabel(sliderC, lblLightC, lblLightValC, index);
                    break;
                case 3:
                    SetLEDLabel(sliderD, lblLightD, lblLightValD, index);
                    break;
                case 4:
                    SetLEDLabel(sliderE, lblLightE, lblLightValE, index);
                    break;
                case 5:
                    SetLEDLabel(sliderF, lblLightF, lblLightValF, index);
                    break;
            }
           
        }


        private void ActionForLightChange(int index)
        {

            LEDAction(index);
        }






        /// <summary>
        /// Toggles one channel. If lit, it turns it off: translucent black brush, "OFF" text,
        /// slider disabled. Otherwise it turns it on: yellow brush at the stored alpha, the slider
        /// value as a byte, slider enabled.
        /// </summary>
        private void SetLEDLabel(Slider slider, Label lightSerial,Label lightVal,int index)
            
        {
           
            SolidColorBrush mySolidColorBrush = new SolidColorBrush();
            if (m_LED[index] == 1)
            {
                mySolidColorBrush.Color = System.Windows.Media.Color.FromArgb(100, 00, 00, 00);

                m_LED[index] = 0;
                slider.IsEnabled = false;
                lightVal.Content = "OFF";

            }
            else
            {
                mySolidColorBrush.Color = System.Windows.Media.Color.FromArgb(m_alphaChannles[index], 0xFF, 0xFF, 0x00);
                lightVal.Content = (byte)slider.Value;
                m_LED[index] = 1;
                slider.IsEnabled = true; 
            }
            lightSerial.Background = mySolidColorBrush;
           
        }

        /// <summary>
        /// Sends five commands in this order: SHUTT, GCV, LIGHT, CAMled, CAMbrightness. With the
        /// defaults this is "SHUTT=1", "GCV=3", "LIGHT=0", "CAMled=1,1,1,1,1,1",
        /// "CAMbrightness=100,100,100,100,100,100".
        /// </summary>
        public void SendParams()
        {
            string exposerStr = "SHUTT=";
            string gcvStr = "GCV=";
            string sendParamStrCAmLedOn = "CAMled=";
            string sendParamStrCAmLedbright = "CAMbrightness=";
            string sendParamStrLight = "LIGHT=";

            exposerStr += cmbShutt.SelectedIndex;
            // Throws NullReferenceException if cmbGCV has no selection.
            gcvStr += cmbGCV.SelectedItem.ToString();
            sendParamStrCAmLedOn += m_LED[0] + "," + m_LED[1] + "," + m_LED[2] + "," + m_LED[3] + "," + m_LED[4] + "," + m_LED[5];
            // Slider values are formatted as doubles without rounding, so a fractional value is
            // sent with its decimals. GetCtrlParams rounds the same values for XML.
            sendParamStrCAmLedbright += sliderA.Value + "," + sliderB.Value + "," + sliderC.Value + "," + sliderD.Value + "," + sliderE.Value + "," + sliderF.Value;
            sendParamStrLight += cmbLightType.SelectedIndex;

            m_main.SendCommand(exposerStr);
            m_main.SendCommand(gcvStr);

            m_main.SendCommand(sendParamStrLight);
            m_main.SendCommand(sendParamStrCAmLedOn);
            m_main.SendCommand(sendParamStrCAmLedbright);
            m_basicDeff = m_basicXmlStr;
            m_main.SetCommentTxt("設定パラメータを送信しました");
        }
        
        /// <summary>
        /// Sets each slider first, which raises its ValueChanged handler and recolours the label,
        /// then stores the same strings as bytes. Convert.ToByte throws OverflowException above
        /// 255.
        /// </summary>
        private byte[] SetCamBrightness(string[] strs)
        {
            sliderA.Value = Convert.ToInt16(strs[0]);
            sliderB.Value = Convert.ToInt16(strs[1]);
            sliderC.Value = Convert.ToInt16(strs[2]);
            sliderD.Value = Convert.ToInt16(strs[3]);
            sliderE.Value = Convert.ToInt16(strs[4]);
            sliderF.Value = Convert.ToInt16(strs[5]);
            m_LEDbrightness[0] = Convert.ToByte(strs[0]);
            m_LEDbrightness[1] = Convert.ToByte(strs[1]);
            m_LEDbrightness[2] = Convert.ToByte(strs[2]);
            m_LEDbrightness[3] = Convert.ToByte(strs[3]);
            m_LEDbrightness[4] = Convert.ToByte(strs[4]);
            m_LEDbrightness[5] = Convert.ToByte(strs[5]);

            return m_LEDbrightness;
        }



        public XElement SetXmlData()
        {
            // GetCtrlParams must run before the element is built, so slots 0–4 reflect the
            // controls rather than stale values from SetbaseXml.
            GetCtrlParams(); //　最新値を得る　m_basicXmlStr完成

            // Only slots 0–4 are written. The read-mode and Manu slots never reach the XML, and
            // the inner "Light" child holds the light-type index.
            XElement xe = new XElement("Light",
                    new XElement("Brightness", m_basicXmlStr[0]),
                    new XElement("Light", m_basicXmlStr[1]),
                    new XElement("LED", m_basicXmlStr[2]),
                    new XElement("SHUTT", m_basicXmlStr[3]),
                    new XElement("GCV", m_basicXmlStr[4])
                    );
            
            return xe;
        }

        




        /// <summary>
        /// Expects Light elements directly under inputXel. Each one found is applied in turn, so
        /// with duplicates the last one wins. A missing child makes Element(...) return null, and
        /// .Value then throws.
        /// </summary>
        public void GetXmlParams(XElement inputXel)
        {
            var setting = from p in inputXel.Elements("Light") select p;
            foreach (XElement result in setting) 
            {
                string lightStr = result.Element("Brightness").Value;
                string[] retStrs = GetStrByCSVFormat(lightStr);                 
                SetCamBrightness(retStrs);
                // The light type is set after the brightness sliders and before setCamLed, so the
                // grid enable state and the LED labels settle in that sequence.
                cmbLightType.SelectedIndex = Convert.ToInt32(result.Element("Light").Value);
                string LEDstr = result.Element("LED").Value;
                retStrs = GetStrByCSVFormat(LEDstr);
                setCamLed(retStrs);
                // SHUTT holds the item text as GetCtrlParams wrote it (for example "1/125"), so
                // selection here is by matching text, not by index.
                cmbShutt.SelectedItem=result.Element("SHUTT").Value;
                cmbGCV.SelectedItem = result.Element("GCV").Value;
            }
           
        }

        /// <summary>
        /// Reads normalPrms by position: [3] brightness CSV, [4] light-type index, [5] LED flags,
        /// [6] shutter index, [7] GCV text.
        /// </summary>
        public void GetScnPrms() //シリアルポートで取得した時
        {
            string[] normalPrms = m_main.GetNormalPrms;
            
            string[] retStrs = MyCommon.PartionComma(normalPrms[3],6);
            sliderA.Value = Convert.ToInt32(retStrs[0]);
            sliderB.Value = Convert.ToInt32(retStrs[1]);
            sliderC.Value = Convert.ToInt32(retStrs[2]);
            sliderD.Value = Convert.ToInt32(retStrs[3]);
            sliderE.Value = Convert.ToInt32(retStrs[4]);
            sliderF.Value = Convert.ToInt32(retStrs[5]);
            cmbLightType.SelectedIndex = Convert.ToInt32(normalPrms[4]);
            retStrs = MyCommon.PartionComma(normalPrms[5], 6);
            for (int i = 0; i < 6; i++)
            {
                m_LEDbrightness[i]= Convert.ToByte(MyCommon.PartionComma(normalPrms[3], 6)[i]);
                m_LED[i] = Convert.ToByte(retStrs[i]);
            }
            // setCamLed replaces whatever the loop stored in m_LED, using its
            // inverted-then-toggled sequence, so the final flags match retStrs.
            setCamLed(retStrs);
                       
            // Unlike the XML path, the shutter comes as an index here, the same form SendParams
            // sends.
            cmbShutt.SelectedIndex = Convert.ToInt32(normalPrms[6]);
            cmbGCV.SelectedItem = normalPrms[7];
        }


  

        private void GetCtrlParams()
        { // Sliderから最新値をとる xml用

            int i = 0;
            string ledOnOffStr = m_LED[0].ToString() + "," + m_LED[1].ToString() + "," + m_LED[2].ToString() + "," + m_LED[3].ToString() + ","
                                            + m_LED[4].ToString() + "," + m_LED[5].ToString();
            // Math.Round defaults to rounding half to even, so 2.5 becomes 2 and 3.5 becomes 4.
            string brightStr = Math.Round(sliderA.Value) + "," + Math.Round(sliderB.Value) + "," + Math.Round(sliderC.Value) + "," + Math.Round(sliderD.Value) + ","
                                + Math.Round(sliderE.Value) + "," + Math.Round(sliderF.Value);

           int cmblightType = cmbLightType.SelectedIndex;

            m_basicXmlStr[i++] = brightStr;       // 明るさ
            m_basicXmlStr[i++] = cmblightType.ToString();       // 照明点灯
            m_basicXmlStr[i++] = ledOnOffStr;       // 個別点灯
            m_basicXmlStr[i++] = cmbShutt.SelectedItem.ToString();        // シャッター
            m_basicXmlStr[i++] = cmbGCV.SelectedItem.ToString();       // GCV
        }




        /// <summary>
        /// The null check covers the handler running before the constructor has created
        /// m_alphaChannles, because the arrays are assigned only after InitializeComponent.
        /// </summary>
        private void ActionForSliderValChange(Slider slider,Label lightSerial, Label lightVal,int index)
        {
           
            SolidColorBrush mySolidColorBrush = new SolidColorBrush();
            if (lightVal != null && m_alphaChannles != null)
            {
                // Alpha doubles the brightness: a slider value of 50 gives alpha 100, and 100
                // gives 200.
                m_alphaChannles[index] = (byte)(slider.Value  *2);
                lightVal.Content = (byte)slider.Value;
                m_LEDbrightness[index] = (byte)slider.Value;
                // An unlit channel keeps its grey brush. Only its stored alpha and brightness
                // change, and SetLEDLabel uses that alpha when the channel is switched on again.
                if (m_LED[index] == 1)
                {
                    mySolidColorBrush.Color = System.Windows.Media.Color.FromArgb(m_alphaChannles[index], 0xFF, 0xFF, 0x00);
                    lightSerial.Background = mySolidColorBrush;
                };

            }
        }




        private void lblLightA_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            ActionForLightChange(0);
        }

        private void lblLightValA_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            ActionForLightChange(0);
        }

        private void sliderA_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            ActionForSliderValChange(sliderA,lblLightA, lblLightValA, 0);
            // Channel A drives two label pairs, so both are refreshed from the same slider.
            // Channel B does the same.
            ActionForSliderValChange(sliderA,lblLightA2, lblLightValA2, 0);
        }

        private void lblLightB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            ActionForLightChange(1);
        }

        private void lblLightValB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            ActionForLightChange(1);
        }
               

        private void sliderB_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            ActionForSliderValChange(sliderB, lblLightB,lblLightValB, 1);
            ActionForSliderValChange(sliderB, lblLightB2, lblLightValB2, 1);
        }

        private void lblLightC_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            ActionForLightChange(2);
        }

        private void lblLightValC_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            ActionForLightChange(2);
        }

        private void sliderC_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            ActionForSliderValChange(sliderC, lblLightC,lblLightValC, 2);
        }

        private void lblLightD_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            ActionForLightChange(3);
        }

        private void lblLightValD_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            ActionForLightChange(3);
        }

        private void sliderD_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            ActionForSliderValChange(sliderD, lblLightD, lblLightValD, 3);
        }

        private void lblLightE_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            ActionForLightChange(4);
        }

        private void lblLightValE_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            ActionForLightChange(4);
        }

        private void sliderE_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            ActionForSliderValChange(sliderE, lblLightE, lblLightValE, 4);
        }

        private void lblLightF_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            ActionForLightChange(5);
        }

        private void lblLightValF_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            ActionForLightChange(5);
        }

        private void sliderF_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            ActionForSliderValChange(sliderF, lblLightF, lblLightValF, 5);
        }


        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // Parameters are sent only when CheckRecevingImage returns false. Otherwise the click
            // does nothing.
            if (!m_main.CheckRecevingImage())
            {
                SendParams();
            }
            
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            btnOK.IsEnabled = true;           
            // In CONTINUE read mode the OK button stays disabled, so SendParams cannot be reached
            // from this panel.
            if(m_main.GetSetReadMode==Constants.ReadModes.CONTINUE)
            {
                btnOK.IsEnabled = false;
            }
        }
    }

}
