/*
 * Drives a WPF start screen for a reader. It loads a product list CSV into three parallel arrays
 * and a three-number header, starts or stops single, continuous and externally synced reads, and
 * saves and restores its settings as XML. Each read button and StartAction reloads the product
 * list first, then calls ReadAction. ReadAction needs an image port connection and a successful
 * log setup before ReadAndChangeBtns decides whether to start or stop a mode. ModeProcess then
 * sets the buttons and, for a running mode, sends the separator command and passes the mode to the
 * main window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml.Linq;

namespace ViT
{
    /// <summary>
    /// UC_Start.xaml の相互作用ロジック
    /// </summary>
    public partial class UC_Start : UserControl
    {
        //まとまり④(品名リスト)で行う処理
        #region [品名リスト]

        //品名リスト用配列
        private string[] m_no = new string[] { "" };     //番号
        /// <summary>
        /// Parallel to m_no and m_name, so index i of each array describes the same product. All
        /// three hold one empty entry until GetProductList replaces them.
        /// </summary>
        private string[] m_number = new string[] { "" }; //品番
        private string[] m_name = new string[] { "" };   //品名

        //品名リスト規定の項目数用配列
        private int[] m_linkData = new int[] { 0, 1, 50 };

        //品名リスト用ウインドウ
        private ProductName m_productWindow;

        //getset:各品名リスト組立の順番列の取得
        public int[] GetLinkData
        {
            get
            {
                // Returns the field's array itself rather than a copy, so a caller holding it sees
                // later changes to its elements.
                return m_linkData;
            }
        }

        //getset:品名リスト品番or品名ラベル表示の取得
        public string[] GetProductsNo
        {
            get
            {
                return m_no;
            }
        }

        //getset:品名リスト品番or品名ラベル表示の取得
        public string[] GetProductsNumber
        {
            get
            {
                return m_number;
            }
        }

        //getset:品名リスト品名のテキスト取得
        public string[] GetProductsName
        {
            get
            {
                return m_name;
            }
        }

        //品名リスト読込処理
        public bool GetProductList()
        {    
            //品名リストのファイル存在確認
            if (!MyCSV.CheckExistFile(m_main.GetProductListPath, true, "品名リスト"))
            {
                // On a missing file the method returns without touching the arrays, so the list
                // from the previous successful load stays in use.
                return false;
            }
            //csv読み込み処理
            //品名リストの要素に行と列がそれぞれ「102」「3」以上使用されて無いと受け付けない
            string[,] productListForms = MyCSV.ReadCSV(m_main.GetProductListPath, 102, 3, "品名リスト");
            // Receives the three numbers from the first CSV row. The three arrays are then taken
            // from the CSV columns 0, 1 and 2, with the same second argument of 2 in each call.
            int[] tmpForms = new int[3];
            // When the CSV comes back with no cells, nothing is replaced and the method still
            // returns true.
            if (productListForms.Length > 0)
            {
                //数値以外の文字が入っていたら弾く
                tmpForms[0] = (int.TryParse(productListForms[0, 0], out tmpForms[0]) ? int.Parse(productListForms[0, 0]) : -1);
                tmpForms[1] = (int.TryParse(productListForms[0, 1], out tmpForms[1]) ? int.Parse(productListForms[0, 1]) : -1);
                tmpForms[2] = (int.TryParse(productListForms[0, 2], out tmpForms[2]) ? int.Parse(productListForms[0, 2]) : -1);
                if (tmpForms[0] >= 0 && tmpForms[1] >= 0 && tmpForms[2] >= 0)
                {
                    // The link data and the three arrays are only replaced once all three header
                    // numbers are valid, so a bad file never leaves them half updated.
                    m_linkData = tmpForms;
                    m_no = MyCSV.String2dimTo1dim(productListForms, 0, 2);
                    m_number = MyCSV.String2dimTo1dim(productListForms, 1, 2);
                    m_name = MyCSV.String2dimTo1dim(productListForms, 2, 2);
                }
                else
                {
                    //品名リスト内の数値以外の文字を検知したら、エラーを吐かせてuc_startの読み込み処理を中断
                    MessageBox.Show("品名リストのファイルのフォーマットが異なります。\n", "警告", MessageBoxButton.OK, MessageBoxImage.Warning);
                    // Callers in this file ignore this result, so a read still goes ahead with the
                    // previously loaded list after the warning.
                    return false;
                }
                    

                
            }
            // Also reached when the CSV was empty.
            return true;
        }

        //リンクごとに操作した時の処理
        public void StartAction(int index)
        {

            // Link index 1 starts continuous reading and 2 starts external sync. Index 0 and any
            // other value do nothing.
            switch (index)
            {
                case 0:
                    break;
                case 1:
                    GetProductList();
                    ReadAction(Constants.ReadModes.CONTINUE);
                    break;
                case 2:
                    GetProductList();
                    ReadAction(Constants.ReadModes.WATCH);
                    break;
            }

        }
        #endregion

        //まとまり①(データロガー設定)で行う処理
        #region [データロガー]
        //ログファイル用一時保存文字列
        private string m_logFileName;

        //ログファイルの名前定義
        private const string FILE_LAST_NAME = "log.csv";

        //getset:データロガーに保存するファイル名の取得
        public string GetFileName
        {
            get
            {
                return m_logFileName;
            }
        }
        //ログファイルへの書き出し処理
        
        private bool WriteLog()
        {
            string logDirectory = "";
            // The chosen log folder, passed through MyCheck.directoryConsistency, is the base to
            // which year and month folders are added.
            string defPath = MyCheck.directoryConsistency(m_main.GetLogPath);
            //ユーザーが選択したパスか、規定のパスに"年” ＼ "月”フォルダの規定パスを追加する
            logDirectory = WriteText.AddNowTime(defPath);
            //ログ用のファイル名生成
            m_logFileName = logDirectory + WriteText.GetTimeStamp() + FILE_LAST_NAME;
            //ログを出力する場合処理に入る
            bool isLogCreated = true;
            // The file name is built before this test, so m_logFileName changes on every read
            // start even when logging is off. In that case no file is created and the method
            // returns true.
            if (m_main.GetWriteLogEnabled.Value)
            {
                if (WriteText.CreateFile(m_logFileName, false, "ログファイル"))
                {
                    //ログ書き込み開始
                    isLogCreated = WriteText.writeHeader(m_logFileName, "時刻," + "シンボル" + "," + m_main.GetSetREADAREA1 + "," + m_main.GetSetREADAREA2 + "," + m_main.GetSetREADAREA3 + "," + m_main.GetSetREADAREA4 + ","+ "照合,印字品質,総合判定," + "OK総数,NG総数\r\n", "");
                    // The header has 11 columns: time, symbol, the four read areas, match, print
                    // quality, overall verdict and the OK and NG totals. If writing it fails, the
                    // image path is left alone, but the method still returns true, so reading
                    // starts anyway.
                    if (isLogCreated)
                    {
                        // Only when the output screen's option is set do images go to the same
                        // dated folder as the log.
                        if (m_main.GetUC.GetUCOutput.getIsSaveImageToPathSameAsLog)
                        {
                            //ユーザーが選択したパスか、 規定のパスに"年” ＼ "月”フォルダの規定パスを追加する
                            m_main.GetUC.GetUCOutput.GetSetSaveImgPath = logDirectory;
                        }
                    }
                }
                else
                {
                     //読み取りをやめる
                    MessageBox.Show("ログファイルの作成に失敗したため、読み取りを中止しました。", "警告", MessageBoxButton.OK, MessageBoxImage.Warning);
                    // Returning false here is the only way this method stops ReadAction from
                    // reaching ReadAndChangeBtns.
                    return false;
                }
            }
            return true;
        }
        #endregion

        //まとまり②(シリアルナンバー設定)で行う処理
        #region [シリアルナンバー]

        //シリアルナンバ設定用一時保存文字列
        private string[] m_setupXmlStr = new string[10];

        #endregion

        //まとまり③(その他設定)で行う処理
        #region [その他]
        //読み取り開始処理
        public void ReadAction(string mode)
        {
            // The port check comes first, so no log file is created for a read that is refused.
            if (m_main.getsetImageportConnected)
            {
                if (WriteLog())
                {
                    ReadAndChangeBtns(mode);
                }
            }
            else
            {
                MessageBox.Show("イメージリーダのImageportと接続されていないため、読み取りを行うことが出来ません。\n" + "読み取りを行う場合は、一度LAN接続を切断し、接続画面のPort(Image)にイメージリーダのImageportと同じ値を入力後、再度接続を試みてください。", "確認", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        //読み込み処理とボタン状態の切り替え
        public void ReadAndChangeBtns(string mode)
        {
            // Pressing a mode button while idle starts that mode once the pre-read checks pass.
            // Pressing it while a read is running stops it instead.
            if (m_main.GetSetReadMode == Constants.ReadModes.NONE && mode != Constants.ReadModes.NONE)
            {
                // The checks run in order and stop at the first failure. CheckPreRead may show a
                // confirmation dialog, so it runs only after the main window checks pass. On any
                // failure the shared read mode is left unchanged.
                if (!m_main.CheckuCOMFROM() || !m_main.CheckDictionary() || !CheckPreRead(mode))
                {
                    return;
                }
                // Read areas are fetched only once every check has passed, just before the mode
                // starts.
                m_main.GetReadAreas();
                ModeProcess(mode);
            }
            else if (m_main.GetSetReadMode != Constants.ReadModes.NONE && mode != Constants.ReadModes.NONE)
            {
                // While a read is running, pressing the watch button with no image being received
                // stops at once. Any other press sets the shared mode to WAITTING instead of
                // stopping here.
                if (mode == Constants.ReadModes.WATCH && m_main.GetRcvImgState == Constants.RcvImgState.NONE)
                {
                    ModeProcess(Constants.ReadModes.NONE);
                }
                else
                {
                    m_main.GetSetReadMode = Constants.ReadModes.WAITTING;
                }
            }
            else if (m_main.GetSetReadMode == Constants.ReadModes.WAITTING && mode != Constants.ReadModes.NONE)
            {
                //modeそのまま
                return;
            }
            else if (m_main.GetSetReadMode == Constants.ReadModes.NONE && mode == Constants.ReadModes.NONE)
            {
                // With nothing running, a NONE request just resets the controls through the
                // default branch of ModeProcess.
                ModeProcess(Constants.ReadModes.NONE);
            }
        }

        //モード毎の処理
        private void ModeProcess(string mode)
        {
            // The mode display is updated for every mode, including NONE, before the buttons
            // change.
            m_main.UpdataCurrentModeView(mode);
            switch (mode)
            {
                // A single read disables all three buttons and the expander and resets both
                // labels. They are enabled again only through the default branch.
                case Constants.ReadModes.SINGLE:
                    m_main.CheckTestmode(m_isTestmode);
                    btnContinue.Content = "連続読取";
                    btnWatch.Content = "外部同期";
                    btnRead.IsEnabled = false;
                    btnWatch.IsEnabled = false;
                    btnContinue.IsEnabled = false;
                    m_main.ChangeExpenderEnable(false);

                    break;
                // btnContinue stays enabled so that a second press reaches the stop branch of
                // ReadAndChangeBtns.
                case Constants.ReadModes.CONTINUE:
                    m_main.CheckTestmode(m_isTestmode);
                    btnContinue.Content = "連続読取中";
                    btnRead.IsEnabled = false;
                    btnWatch.IsEnabled = false;
                    btnContinue.IsEnabled = true;
                    checkTestMode.IsEnabled = false;
                    break;
                // btnWatch stays enabled for the same reason, letting a second press stop or end
                // the wait.
                case Constants.ReadModes.WATCH:
                    m_main.CheckTestmode(m_isTestmode);
                    btnWatch.Content = "同期待ち中";
                    btnRead.IsEnabled = false;
                    btnWatch.IsEnabled = true;
                    btnContinue.IsEnabled = false;
                    checkTestMode.IsEnabled = false;
                    break;
                // Stopping forces test mode off, clears the receive and read states, and enables
                // every control. It returns before the separator command, so nothing is sent to
                // the reader when stopping.
                default:
                    m_main.CheckTestmode(false);
                    m_main.GetSetReceiveState = Constants.ReceiveStates.NONE;
                    m_main.GetSetReadMode = Constants.ReadModes.NONE;
                    btnContinue.Content = "連続読取";
                    btnWatch.Content = "外部同期";
                    cmbSeparate.IsEnabled = true;
                    btnRead.IsEnabled = true;
                    btnWatch.IsEnabled = true;
                    btnContinue.IsEnabled = true;
                    checkTestMode.IsEnabled = true;
                    m_main.ChangeExpenderEnable(true);
                    checkTestMode.IsEnabled = true;
                    return;
            }

            // GetSetSeparate holds the combo index as text, written by
            // cmbSeparate_SelectionChanged. With "[FS]" selected, index 3, this sends "SEPA=3".
            m_main.SendCommand("SEPA=" + m_main.GetSetSeparate);

            // The main window is given the mode only after the separator command has been sent.
            m_main.ReadAction(mode);
            cmbSeparate.IsEnabled = false;//"なし"にするとデータマトリクスが表示できないため
            checkTestMode.IsEnabled = false;

        }
        #endregion

        #region [メンバ変数]
        //本体ウインドウ
        private MainWindow m_main;
        //NGがでた場合は画像を削除するフラグ
        private bool m_isReadCaseNG;
        /// <summary>
        /// Mirrors checkTestMode through its Checked and Unchecked handlers and is passed to
        /// CheckTestmode when a mode starts.
        /// </summary>
        private bool m_isTestmode;

        //品名リスト用ファイルパス
        private string m_productListPath = "";
        /// <summary>
        /// Updated when the checkbox is clicked and after settings are loaded from XML.
        /// </summary>
        private bool m_isViewProductName;
        #endregion

        #region [コンストラクタ]
        public UC_Start(MainWindow main)
        {
            // Assigned first, because setting SelectedIndex and Text below can raise change
            // handlers in this class that read m_main.
            m_main = main;

            InitializeComponent();

            // The order of these items defines the index sent in the SEPA command and stored in
            // the XML. Index 0, "なし", triggers the confirmation in CheckPreRead.
            cmbSeparate.Items.Add("なし");
            cmbSeparate.Items.Add("&");
            cmbSeparate.Items.Add(",");
            cmbSeparate.Items.Add("[FS]");
            cmbSeparate.Items.Add("[GS]");
            cmbSeparate.Items.Add("[SP]");

            // Index 3, "[FS]", is the default separator.
            cmbSeparate.SelectedIndex = 3;
            txtProductListPath.Text = "productList.csv";
            m_productListPath = txtProductListPath.Text;
            // Pushes the initial checkbox states for frame and text display to the main window.
            SetCtrls();
        }


        #endregion

        public XElement SetXmlData()
        {
            // Refreshes the string array from the controls so the XML reflects the current screen.
            SetXmlStr();
            return Mars.StartXmlToXElement(m_setupXmlStr);
        }

        #region[コントロールイベント]

        private void cmbSeparate_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Stores the position in the list, not the separator text itself.
            m_main.GetSetSeparate = cmbSeparate.SelectedIndex.ToString();
        }

        private void btnRead_Click(object sender, RoutedEventArgs e)
        {
            // Every read button reloads the product list first, so edits made since the last read
            // take effect.
            GetProductList();
            ReadAction(Constants.ReadModes.SINGLE);

        }

        private void btnContinue_Click(object sender, RoutedEventArgs e)
        {
            GetProductList();
            ReadAction(Constants.ReadModes.CONTINUE);

        }

        private void btnWatch_Click(object sender, RoutedEventArgs e)
        {

            GetProductList();
            ReadAction(Constants.ReadModes.WATCH);

        }


        //読み取り開始前処理
        private bool CheckPreRead(string mode)
        {
            //通常動作の場合のみ
            if (cmbSeparate.SelectedIndex == 0 && mode != Constants.ReadModes.NONE)
            {
                // OK continues with no separator, and Cancel aborts the start.
                MessageBoxResult result = MessageBox.Show("セパレータがなしに設定されています。\n" + "読取結果を正しく表示出来ませんが、読み取りを続行しますか？", "確認", MessageBoxButton.OKCancel, MessageBoxImage.Warning);
                if (result == MessageBoxResult.Cancel)
                {
                    return false;
                }
            }

            if (mode != Constants.ReadModes.NONE)
            {
                // Resets the shared mode to NONE and sends the separator as its combo index before
                // the mode is started.
                m_main.GetSetReadMode = Constants.ReadModes.NONE;
                m_main.SendCommand("SEPA=" + cmbSeparate.SelectedIndex);
            }
            return true;
        }

        private void checkStopNG_MouseEnter(object sender, MouseEventArgs e)
        {
            // Shows the hint in the main window's comment area while the pointer is over the
            // checkbox.
            m_main.txtComment.Text = "NGが出た場合、以降OKが出ても画像を更新しなくなります。";
        }

        //getset:読み込み画像保存の取得
        public bool GetReadCaseNG
        {
            get
            {
                return m_isReadCaseNG;
            }
        }

        //getset:テストモードの設定取得
        public bool GetIsTestMode
        {
            get
            {
                return m_isTestmode;
            }
        }

        //テストモード選択
        private void checkTestMode_Checked(object sender, RoutedEventArgs e)
        {
            m_isTestmode = true;
        }
        private void checkTestMode_Unchecked(object sender, RoutedEventArgs e)
        {
            m_isTestmode = false;
        }
        #endregion

        //本体からのコマンドを解析クラス注用の取得処理
        public void GetXmlParams(XElement inputXel)
        {
            // The XML comes in two shapes. If it has "Read" children, each one is applied in turn
            // and the last one's values remain. Otherwise the values are read straight from
            // inputXel.
            IEnumerable<XElement> readElements = inputXel.Elements("Read").Select(p => p);
            XElement readElement = inputXel.Element("Read");
            //正しくelement取得出来たら
            try
            {
                if (readElement == null)
                {
                    // A missing element makes Element return null, and the exception lands in the
                    // catch below. Controls set before that point keep their new values.
                    if (inputXel.Element("ProductListPath").Value.Length == 0)
                    {
                        txtProductListPath.Text = "productList.csv";
                    }
                    else
                    {
                        txtProductListPath.Text = inputXel.Element("ProductListPath").Value;
                    }
                   
                    chkViewRect.IsChecked = MyConversion.StrToBool(inputXel.Element("ViewRect").Value);
                    chkViewTxt.IsChecked = MyConversion.StrToBool(inputXel.Element("ViewTxt").Value);
                    chckViewProductName.IsChecked = MyConversion.StrToBool(inputXel.Element("ViewProductName").Value);
                    checkCaseNG.IsChecked = MyConversion.StrToBool(inputXel.Element("ReadCaseNG").Value);
                    checkTestMode.IsChecked = MyConversion.StrToBool(inputXel.Element("isTestMode").Value);
                    // A non-numeric separator also ends in the catch, after the checkboxes have
                    // already been set.
                    cmbSeparate.SelectedIndex = int.Parse(inputXel.Element("Separate").Value);

                }
                else
                {
                    foreach (XElement element in readElements)
                    {

                        if (element.Element("ProductListPath").Value.Length == 0)
                        {
                            txtProductListPath.Text = "productList.csv";
                        }
                        else
                        {
                            txtProductListPath.Text = element.Element("ProductListPath").Value;
                        }

                        chkViewRect.IsChecked = MyConversion.StrToBool(element.Element("ViewRect").Value);
                        chkViewTxt.IsChecked = MyConversion.StrToBool(element.Element("ViewTxt").Value);
                        chckViewProductName.IsChecked = MyConversion.StrToBool(element.Element("ViewProductName").Value);
                        checkCaseNG.IsChecked = MyConversion.StrToBool(element.Element("ReadCaseNG").Value);
                        checkTestMode.IsChecked = MyConversion.StrToBool(element.Element("isTestMode").Value);
                        cmbSeparate.SelectedIndex = int.Parse(element.Element("Separate").Value);

                    }
                }
                // Reached only when every element was read, so the field and main window stay as
                // before on a failed load.
                m_isViewProductName = (bool)chckViewProductName.IsChecked;
                SetCtrls();

            }//Element:Read内の値が使用所定の型ではない時
            catch
            {
                // Every exception is swallowed and only this message is written to the console.
                Console.WriteLine("xmlファイル(Element:Start)の構造が違います");
            }
        }

        public void GetScnPrms()
        {
            string[] normalPrm = m_main.GetNormalPrms;
            string[] subStrs;
            //XMLファイル作成用文字列を初期化
            SetXmlStr();

            // The array is first filled from the current controls, then only slot 1, the
            // separator, is replaced by the first part of entry 15 of the main window's normal
            // parameters. The round trip through XML therefore changes the separator and leaves
            // the other settings as they are.
            subStrs = MyCommon.PartionComma(normalPrm[15], 2);
            m_setupXmlStr[1] = subStrs[0];

            XElement xel = Mars.StartXmlToXElement(m_setupXmlStr);
            GetXmlParams(xel);
        }

        //入力コマンド用配列書き換え処理
        private void SetXmlStr()
        {
            // Slot order is 0 NG flag, 1 separator index, 2 test mode, 3 text view, 4 frame view,
            // 5 product name view and 6 list path. Slots 7 to 9 are not written here. Nullable
            // bool ToString gives "True" or "False".
            try
            {
                //m_isCaseNGReadはチェックボックスの選択isChecked
                m_setupXmlStr[0] = checkCaseNG.IsChecked.ToString();
                m_setupXmlStr[1] = cmbSeparate.SelectedIndex.ToString();
                m_setupXmlStr[2] = checkTestMode.IsChecked.ToString();
                m_setupXmlStr[3] = chkViewTxt.IsChecked.ToString();
                m_setupXmlStr[4] = chkViewRect.IsChecked.ToString();
                m_setupXmlStr[5] = chckViewProductName.IsChecked.ToString();
                m_setupXmlStr[6] = txtProductListPath.Text;
            }
            catch
            {
            }

        }


        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Same steps as SetXmlData: refresh the array, then convert it.
        /// </summary>
        public XElement SetXml()
        {
            SetXmlStr();
            return Mars.StartXmlToXElement(m_setupXmlStr);
        }
        #region ファイルパス変更時の処理
        //パスの最後に".csv"の有無の確認
        private void txtProductListPath_LostFocus(object sender, RoutedEventArgs e)
        {
            //空文字なら
            if (txtProductListPath.Text.Length == 0)
            {
                // An empty path falls back to the default file name before the extension check.
                txtProductListPath.Text = "productList.csv";
            }
            //文字数が4文字以上なら
            if (txtProductListPath.Text.Length > 4)
            {
                //最後の文字列を抜き出す
                if (txtProductListPath.Text.Substring(txtProductListPath.Text.Length - 4, 4) != ".csv")
                {
                    txtProductListPath.Text += ".csv";
                }
            }
            else
            {
                txtProductListPath.Text += ".csv";
            }
            m_productListPath = txtProductListPath.Text;
        }

        //パス名に使えない文字の確認
        private void txtProductList_TextChanged(object sender, TextChangedEventArgs e)
        {
            txtProductListPath.Text = MyCheck.DirectoryCharacters(txtProductListPath.Text);
            m_productListPath = txtProductListPath.Text;
        }
        private void txtProductListPath_TextChanged(object sender, TextChangedEventArgs e)
        {
            txtProductListPath.Text = MyCheck.DirectoryCharacters(txtProductListPath.Text);
            m_productListPath = txtProductListPath.Text;
            // This handler also copies the path into the main window's GetLogFilePath.
            m_main.GetLogFilePath = m_productListPath;
        }

        //フォルダー参照用ダイアログ起動処理
        private void rectFolder_MouseLeftButtonUp_1(object sender, MouseButtonEventArgs e)
        {
            string selectFileName=MySystem.SelectFileDialog();
            // A null result means the dialog was cancelled and the path is left unchanged.
            if (selectFileName!=null)
            {
                txtProductListPath.Text = selectFileName;
                m_productListPath = selectFileName;
            }
        }

        //getset:品名リストのファイルパスの取得
        public string GetProductListPath
        {
            get
            {
                return m_productListPath;
            }
        }
        #endregion

        //品名リスト編集ボタンが押されたときの処理
        private void btnEdit_Click(object sender, RoutedEventArgs e)
        {
            //品名リスト編集用のウインドウ表示
            m_productWindow = new ProductName(m_main);   
            m_productWindow.Title = "品名リスト";

            // A new window is created on each press, and ShowDialog blocks this screen until it is
            // closed.
            m_productWindow.ShowDialog();
        }

        //枠自動検出設定の取得、実行
        private void chkViewRect_Click(object sender, RoutedEventArgs e)
        {
            m_main.SetViewRect = (bool)chkViewRect.IsChecked;
        }

        //テキスト表示設定の取得、実行
        private void chkViewTxt_Click(object sender, RoutedEventArgs e)
        {
            m_main.SetViewText = (bool)chkViewTxt.IsChecked;
        }
        /// <summary>
        /// Used by the constructor and after loading XML, so the main window's frame and text
        /// display match the checkboxes.
        /// </summary>
        private void SetCtrls()
        {
            m_main.SetViewRect = (bool)chkViewRect.IsChecked;
            m_main.SetViewText =(bool)chkViewTxt.IsChecked;
        }
       
        //品名リスト品番or品名ラベル表示選択の取得
        private void chckViewProductName_Click(object sender, RoutedEventArgs e)
        {
            m_isViewProductName = (bool)chckViewProductName.IsChecked;
        }

        //品名リスト品番or品名ラベル表示選択の取得
        public bool GetisViewProductName
        {
            get
            {
                return m_isViewProductName;
            }
        }

        private void checkCaseNG_Checked(object sender, RoutedEventArgs e)
        {
            // The flag mirrors checkCaseNG and is exposed through GetReadCaseNG.
            m_isReadCaseNG = true;
        }

        private void checkCaseNG_Unchecked(object sender, RoutedEventArgs e)
        {
            m_isReadCaseNG = false;
        }





    }
}
