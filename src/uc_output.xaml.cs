/*
 * Holds the output settings: where images and logs are saved, when images are saved automatically,
 * the image-count limit, which image the scanner sends and at what size. Event handlers copy
 * control values into private fields, and public getters hand those fields to other code.
 * SetXmlData refreshes m_setupXmlStr through GetCtrlParams and builds an "Output" element from it.
 * GetXmlParams loads such an element back into the controls and then reapplies the shared-path
 * rule through SetSaveImageLocation. btnOK_Click and SendOutImg send the OUTIMAGE command through
 * the main window.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml.Linq;
using System;
using System.Linq;

namespace ViT
{
    /// <summary>
    /// Output.xaml の相互作用ロジック
    /// </summary>
    public partial class UC_Output : UserControl
    {
        private string[] m_readingXmlStr = new string[2];
        /// <summary>
        /// GetCtrlParams fills indexes 0 to 8 and GetScnPrms clears the array before writing index
        /// 7, so index 9 stays unset.
        /// </summary>
        private string[] m_setupXmlStr = new string[10];   // 設定ファイルに書き込むための配列変数

        private MainWindow m_main;

        private string m_logPath = "";                      // ログの絶対パス
        private string m_saveImagePath = "";                // 画像保存場所の絶対パス
        /// <summary>
        /// Copied from cmbSaveType.SelectedIndex, so it ranges over the three items added in
        /// SetCmbs, 0 to 2.
        /// </summary>
        private int m_saveType = 0;                         // 0：出力画像 1：全体画像

        // 追加保存時の連番の上限下限
        private int m_saveImgMinNum = 2;
        /// <summary>
        /// CheckSaveImgNum uses these bounds for txtMaxImgNum. cmbSaveType_SelectionChanged resets
        /// the lower bound to 1, or to 2 for the combined save type.
        /// </summary>
        private int m_saveImgMaxNum = 999999;

        // 我ながら適当で頭が悪い代物だとは思っているけど、ガワの部分の改修はかなり避けたい
        private int m_autoSaveImgIndex = 0;

        // 画像保存数の最大数
        private int m_maxSaveImgNum = 10000;        // 適当な値

        // ログ保存場所と画像保存場所を一緒にする場合
        private bool m_isSaveImageToPathSameAsLog = false;

        // 画像のサイズを変更するための倍率
        private double m_imgRatio = 1.0;

        /// <summary>
        /// Rebuilt by the radioAffine and radioSource Checked handlers, so it tracks the radio
        /// state without sending anything.
        /// </summary>
        private string m_outImage = "OUTIMAGE=0";

        public UC_Output(MainWindow main)
        {
            m_main = main;

            // m_main is assigned first, so any handler that reaches the main window while
            // InitializeComponent builds the controls already has it.
            InitializeComponent();

            SetCmbs();

            // Assigning these boxes raises their TextChanged handlers when the text changes, which
            // filter the text and refresh m_logPath and m_saveImagePath.
            txtSaveLogLocation.Text = "";
            txtSaveImgLocation.Text = "Image";

        }
        /// <summary>
        /// The item order is significant: the selected index becomes m_autoSaveImgIndex and
        /// m_saveType. The item text is what SetXmlData stores and GetXmlParams selects by, so
        /// renaming an item breaks restoring older settings. Setting SelectedIndex raises
        /// SelectionChanged, which initialises those fields, for example m_saveType = 1 with a
        /// lower bound of 1.
        /// </summary>
        private void SetCmbs()
        {
            //cmbAutoSaveImg
            cmbAutoSaveImg.Items.Add("自動で画像保存をしない");
            cmbAutoSaveImg.Items.Add("自動で画像保存をする");
            cmbAutoSaveImg.Items.Add("NG時のみ自動で画像保存");
            cmbAutoSaveImg.SelectedIndex = 2;

            // 画像保存方法
            cmbSaveType.Items.Add("出力画像");
            cmbSaveType.Items.Add("スクリーンショット");
            cmbSaveType.Items.Add("出力画像 + スクリーンショット");
            cmbSaveType.SelectedIndex = 1;
        }

        public int GetSaveType
        {
            get { return m_saveType; }
        }
        public void GetScnPrms()
        {
            string[] xmlArray = m_main.GetNormalPrms;
            Array.Clear(m_setupXmlStr, 0, m_setupXmlStr.Length);
            // Only the first character of element 10 of the main window's parameters is kept, so
            // that string must not be empty or Substring throws.
            m_setupXmlStr[7] = xmlArray[10].Substring(0, 1);

            radioSource.IsChecked = MyConversion.BoolStrIntToBool(m_setupXmlStr[7], true);
            // The same value is converted with opposite defaults, so a value that cannot be read
            // checks radioAffine rather than radioSource.
            radioAffine.IsChecked = MyConversion.BoolStrIntToBool(m_setupXmlStr[7], false);
        }

        //*****************　ログ関係 ***********************************************
        // 画像保存場所
        // 設定時にも呼ばれる
        private void rectSaveImgFolder_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // The picker runs only while the box is explicitly unchecked; when images share the
            // log location, the image path comes from SetSaveImageLocation instead.
            if (checkboxSaveImageToPathSameAsLog.IsChecked == false)
            {
                string strDir = MySystem.SelectFolderDialog();

                if (strDir != null)
                {
                    // This assignment raises txtSaveImgLocation_TextChanged, which filters the
                    // text, so the next line copies the filtered path.
                    txtSaveImgLocation.Text = strDir;
                    m_saveImagePath = txtSaveImgLocation.Text;
                }
            }
        }
        // ログの保存場所
        private void rectSaveLogFolder_MouseUp(object sender, MouseButtonEventArgs e)
        {
            string strDir = MySystem.SelectFolderDialog();

            if (strDir != null)
            {
                // Assigning the text runs txtSaveLogLocation_TextChanged, which also recomputes
                // the shared image path.
                txtSaveLogLocation.Text = strDir; ;
                m_logPath = strDir;
            }
        }

        private void txtSaveLogLocation_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Writing Text inside its own TextChanged raises the event again. The recursion ends
            // once the filtered text equals the current text, because an unchanged value raises no
            // event.
            txtSaveLogLocation.Text = MyCheck.DirectoryCharacters(txtSaveLogLocation.Text);
            m_logPath = txtSaveLogLocation.Text;
            // Keeps the image path following the log path whenever the two locations are shared.
            SetSaveImageLocation();
        }


        public string GetLogPath
        {
            get { return m_logPath; }
        }

        private void txtSaveImgLocation_TextChanged(object sender, TextChangedEventArgs e)
        {
            //文字列をアレしてテキストボックスに表示
            txtSaveImgLocation.Text = MyCheck.DirectoryCharacters(txtSaveImgLocation.Text);
            m_saveImagePath = txtSaveImgLocation.Text;
        }

        //　テキストボックスのセキュリティや変換 ************
        //　最大連番数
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
            // txtの"-"　を変換　
            mainBox.Text = MyCheck.CheckStringIsInteger(mainBox.Text);
            // 範囲指定
            mainBox.Text = MyCheck.CheckNumberRange(mainBox.Text, min, max);

            return true;
        }

        private void txtMaxImgNum_LostFocus(object sender, RoutedEventArgs e)
        {
            CheckSaveImgNum();
        }

        /// <summary>
        /// Re-applies the current bounds, which depend on the save type, to the maximum-image-count
        /// box.
        /// </summary>
        private void CheckSaveImgNum()
        {
            if (false == CheckTxtboxNum(txtMaxImgNum, m_saveImgMinNum, m_saveImgMaxNum))
            {
                txtMaxImgNum.Text = "2";
            }
        }

        //******************　送信ボタン *******************
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // Sends only when CheckRecevingImage returns false.
            if (m_main.CheckRecevingImage() == false)
            {
                SendOutImg();
                m_main.SetCommentTxt("設定をスキャナに送信しました");
            }
        }

        public void SendOutImg()
        {
            // The number depends only on radioAffine, built the same way as m_outImage.
            string sendImgResult = "OUTIMAGE=" + MyConversion.BooltoInt((bool)radioAffine.IsChecked);
            m_main.SendCommand(sendImgResult);
        }


        public bool? GetWriteLogEnabled
        {
            get { return checkWriteLog.IsChecked; }
        }

        public int GetAutoSaveImg
        {
            get { return m_autoSaveImgIndex; }
        }

        public int GetmaxSaveImgNum
        {
            get { return m_maxSaveImgNum; }
        }

        // 設定ウィンドウを閉じる前にこの関数を呼ぶ
        private void GetCtrlParams()
        {
            m_setupXmlStr[0] = cmbAutoSaveImg.SelectedItem.ToString();
            m_setupXmlStr[1] = txtSaveImgLocation.Text;
            m_setupXmlStr[2] = checkWriteLog.IsChecked.ToString();
            m_setupXmlStr[3] = txtSaveLogLocation.Text;
            m_setupXmlStr[4] = txtMaxImgNum.Text;
            m_setupXmlStr[5] = checkboxSaveImageToPathSameAsLog.IsChecked.ToString();
            m_setupXmlStr[6] = cmbSaveType.SelectedItem.ToString();
            m_setupXmlStr[7] = radioSource.IsChecked.ToString();
            m_setupXmlStr[8] = GetFourRadioes(rbFull, rbHarf, rbQuarter, rbOneEight).ToString();

        }

        /// <summary>
        /// The first checked button wins. When none is checked the result is 0, the same value as
        /// rbFull.
        /// </summary>
        private int GetFourRadioes(RadioButton rd0, RadioButton rd1, RadioButton rd2, RadioButton rd3)
        {
            int size = 0;
            if (rd0.IsChecked == true)
            {
                size = 0;
            }
            else if (rd1.IsChecked == true)
            {
                size = 1;
            }
            else if (rd2.IsChecked == true)
            {
                size = 2;
            }
            else if (rd3.IsChecked == true)
            {
                size = 3;
            }

            return size;
        }

        public bool? GetCheckWriteLog
        {
            get { return checkWriteLog.IsChecked; }
        }

        public XElement SetXmlData()
        {
            // Refreshes the array first, so the element reflects the controls as they are now
            // rather than values left by earlier calls.
            GetCtrlParams();
            XElement xml = new XElement("Output",
                                            new XElement("AutoSaveImage", m_setupXmlStr[0]),                // 自動保存の方法
                                            new XElement("SaveImageLocation", m_setupXmlStr[1]),            // 画像保存場所
                                            new XElement("WriteLog", m_setupXmlStr[2]),                     // ログを書き出しするか
                                            new XElement("SaveLogLocation", m_setupXmlStr[3]),              // ログ保存場所
                                            new XElement("MaxImgNum", m_setupXmlStr[4]),                    // 上限画像保存数
                                            new XElement("SameAsLogFile", m_setupXmlStr[5]),                // 保存場所をログと同じにするか
                                            new XElement("SaveType", m_setupXmlStr[6]),                     // 保存するときに出力画像にするか全体画像にするか
                                            new XElement("OutImage", m_setupXmlStr[7]),                     // スキャナから出力する画像の種類 出力 or 全体
                                            new XElement("ImageSize", m_setupXmlStr[8])                     // スキャナから受け取る画像のサイズ
                                            );
            return xml;
        }

        // ファイラーに保存されているパラメータたくんを呼び出す
        public void GetXmlParams(XElement inputXel)
        {
            var xml = inputXel.Elements("Output").Select(p => p);

            foreach (XElement p in xml)
            {
                txtSaveLogLocation.Text = ".\\";
                txtSaveLogLocation.Text = p.Element("SaveLogLocation").Value;
                txtSaveImgLocation.Text = p.Element("SaveImageLocation").Value;

                // This selects an item only if the stored text equals one of the strings added in
                // SetCmbs.
                cmbAutoSaveImg.SelectedItem = p.Element("AutoSaveImage").Value;
                checkWriteLog.IsChecked = MyConversion.StrToBool(p.Element("WriteLog").Value, false);
                txtMaxImgNum.Text = p.Element("MaxImgNum").Value;
                checkboxSaveImageToPathSameAsLog.IsChecked = MyConversion.StrToBool(p.Element("SameAsLogFile").Value, false);
                cmbSaveType.SelectedItem = p.Element("SaveType").Value;
                radioSource.IsChecked = MyConversion.StrToBool(p.Element("OutImage").Value, false);
                radioAffine.IsChecked = MyConversion.StrToBool(p.Element("OutImage").Value, true);

                // The stored "0" to "3" comes from GetFourRadioes, and checking a button runs its
                // Checked handler, which sets the ratio and the size code.
                SetFourRadioes(p.Element("ImageSize").Value, rbFull, rbHarf, rbQuarter, rbOneEight);
            }

            // Runs after the loop, when the checkbox and both path boxes hold their loaded values.
            // It also runs when no "Output" element was found.
            SetSaveImageLocation();
        }
        private void SetFourRadioes(string num, RadioButton rd0, RadioButton rd1, RadioButton rd2, RadioButton rd3)
        {
            // All four are cleared first, so an unrecognised value leaves none checked.
            rd0.IsChecked = false;
            rd1.IsChecked = false;
            rd2.IsChecked = false;
            rd3.IsChecked = false;

            switch (num)
            {
                case "0": rd0.IsChecked = true; break;
                case "1": rd1.IsChecked = true; break;
                case "2": rd2.IsChecked = true; break;
                case "3": rd3.IsChecked = true; break;
                default: break;
            }
        }

        public bool getIsSaveImageToPathSameAsLog
        {
            get { return m_isSaveImageToPathSameAsLog; }
        }

        // 画像保存場所をログと同じにするか　or　違うにするか
        private void SetSaveImageLocation()
        {
            // Returns early if a handler runs before InitializeComponent has assigned the log box
            // field.
            if (txtSaveLogLocation == null)
            {
                return;
            }
            if ((bool)checkboxSaveImageToPathSameAsLog.IsChecked)
            {
                m_isSaveImageToPathSameAsLog = true;
                // Disabling the box and showing an arrow cursor match the guard in
                // rectSaveImgFolder_MouseUp, which ignores clicks in this state.
                txtSaveImgLocation.IsEnabled = false;
                rectSaveImgFolder.Cursor = Cursors.Arrow;
                // When sharing the log location, the image path is the dated log folder that
                // UC_Start.WriteLog uses, not the image text box. A later edit of the log path
                // recomputes it.
                m_saveImagePath = WriteText.AddNowTime(MyCheck.directoryConsistency(txtSaveLogLocation.Text));
                return;
            }
            m_isSaveImageToPathSameAsLog = false;
            txtSaveImgLocation.IsEnabled = true;
            rectSaveImgFolder.Cursor = Cursors.Hand;
            // When the locations are separate, the image path goes back to the image box text.
            m_saveImagePath = txtSaveImgLocation.Text;
        }

        public string GetSetSaveImgPath
        {
            get { return m_saveImagePath; }
            // A value set here lasts only until SetSaveImageLocation or an image-box event
            // replaces it.
            set { m_saveImagePath = value; }
        }

        private void cmbSaveType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            m_saveType = cmbSaveType.SelectedIndex;
            // For example, with the combined type (index 2) selected, a box holding "1" is
            // re-checked against the range 2 to 999999.
            m_saveImgMinNum = 1;
            if (cmbSaveType.SelectedIndex == 2)
            {
                m_saveImgMinNum = 2;
            }
            CheckSaveImgNum();
        }

        private void chckSameAsLogFile_Checked(object sender, RoutedEventArgs e)
        {
            SetSaveImageLocation();
        }

        private void chckSameAsLogFile_Unchecked(object sender, RoutedEventArgs e)
        {
            SetSaveImageLocation();
        }

        // 入ってきた画像を 1.0,0.5,0.25,0.125倍にするための比率
        public double GetImgRatio
        {
            get { return m_imgRatio; }       
        }

        private void rbFull_Checked(object sender, RoutedEventArgs e)
        {
            // Each size button pairs a size code for the main window with a ratio that halves at
            // each step: o1 is 1.0, o2 is 0.5, o3 is 0.25 and o4 is 0.125.
            m_main.GetSetRcvImgSize = "o1";
            m_imgRatio = 1.0;
        }

        private void rbHarf_Checked(object sender, RoutedEventArgs e)
        {
            m_main.GetSetRcvImgSize = "o2";
            m_imgRatio = 0.5;
        }

        private void rbQuarter_Checked(object sender, RoutedEventArgs e)
        {
            m_main.GetSetRcvImgSize = "o3";
            m_imgRatio = 0.25;
        }

        private void rbOneEight_Checked(object sender, RoutedEventArgs e)
        {
            m_main.GetSetRcvImgSize = "o4";
            m_imgRatio = 0.125;
        }

        private void cmbAutoSaveImg_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The raw index is stored: 0 means no automatic saving, 1 means always save, and 2
            // means save only on NG.
            m_autoSaveImgIndex = cmbAutoSaveImg.SelectedIndex;
        }

        private void txtMaxImgNum_TextChanged(object sender, TextChangedEventArgs e)
        {
            int maxImgNum;
            // Only text that parses changes the limit; otherwise the last parsed value stays.
            // Clamping happens on LostFocus, which rewrites the text and comes back through this
            // handler.
            if (int.TryParse(txtMaxImgNum.Text, out maxImgNum) == true)
            {
                m_maxSaveImgNum = maxImgNum;
            }
        }

        private void radioAffine_Checked(object sender, RoutedEventArgs e)
        {
            // Both handlers read radioAffine, so the string depends only on that button's state,
            // whichever handler fires.
            m_outImage = "OUTIMAGE=" + MyConversion.BooltoInt((bool)radioAffine.IsChecked);
        }

        private void radioSource_Checked(object sender, RoutedEventArgs e)
        {
            m_outImage = "OUTIMAGE=" + MyConversion.BooltoInt((bool)radioAffine.IsChecked);
        }

        /// <summary>
        /// Checking a button raises its Checked handler when its state changes, which refreshes
        /// m_outImage.
        /// </summary>
        public void SetOutImgAffine(bool isChecked)
        {
            if(isChecked){
                radioAffine.IsChecked = true;
                return;
            }

            radioSource.IsChecked = true;
        }



        public string GetOutimage
        {
            get { return m_outImage; }
        }

        //カメラ情報を読み込みモードの場合、入力できないように制限する
        private void ucOutput_Loaded(object sender, RoutedEventArgs e)
        {
            // Runs on every Loaded. The log group is editable only when the read mode is NONE.
            if (m_main.GetSetReadMode == Constants.ReadModes.NONE)       // 読み込みモードではない場合
            {
                grpLog.IsEnabled = true;
            }
            else
            {
                grpLog.IsEnabled = false;
            }
        }

        private void txtSaveImgLocation_LostFocus(object sender, RoutedEventArgs e)
        {
            // Copies the text as typed once the box loses focus.
            m_saveImagePath = txtSaveImgLocation.Text;
        }

        private void txtSaveLogLocation_LostFocus(object sender, RoutedEventArgs e)
        {
            // Unlike the TextChanged handler, this does not recompute the shared image path.
            m_logPath = txtSaveLogLocation.Text;
        }
    }
}
