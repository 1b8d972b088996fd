/*
 * Edits OCR settings for a scanner: a base symbol given by centre and two side lengths, and four
 * read areas, each with a rectangle and its own recognition options. Symbol mode, symbol geometry,
 * rectangles and area names live in m_Ocr1XmlStr, and per-area options live in m_Ocr2XmlStr, one
 * row per area. GetScnPrms or SetCtrlsFromXml fills both arrays, and SetXmlData turns them back
 * into XML. Change handlers write the selected row through SetCtrls2ToXml, and m_isUpdating mutes
 * them while SetCtrlFromXmlArray loads a row. OK sends everything as text commands through the
 * host window, and coordinate LostFocus handlers check values, rebuild m_fpts and m_lpts, and
 * redraw the rectangles.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Xml.Linq;


namespace ViT
{
    /// <summary>
    /// UC_OCR.xaml の相互作用ロジック
    /// </summary>
    public partial class UC_OCR : UserControl
    {
        //文字データ取得コマンド用初期定数
        private const string HEAD = "";
        private const string TERM = "0D";
        private const string CHARACER_TYPE = "shift-jis";

        //読取エリア枠書く取得方式
        public const string BTNDRAWRECT_ITEM1 = "範囲をマウスで指定";
        private const string BTNDRAWRECT_ITEM2 = "自動取得";
        public const string BTNDRAWRECT_ITEM3 = "決定";

        private const string ID_LED = "LED";
        private const string ID_BRIGHTNESS = "Brightness";
        private const string ID_LIGHTTYPE = "LightType";
        private const string ID_SHUTT = "Shutt";
        private const string ID_GCV = "GCV";
        private const string ID_OUTIMG = "OutImg";
        /// <summary>
        /// Name of the child element that SetCtrlsFromXml reads for the coordinate mode in each
        /// OCRReadArea element.
        /// </summary>
        private const string ID_BASESYMBOL = "BaseSymbol";


        /// <summary>
        /// Symbol and rectangle settings as strings. Slot [0] is the coordinate mode (the
        /// cmbBaseSymbol index), [1] and [2] are the symbol centre X and Y, [3] and [4] are the
        /// full symbol side lengths, and [5] is the character height value from the scanner. Each
        /// read area then takes four slots for left-upper X, Y and right-lower X, Y, from [6]-[9]
        /// for area 1 through [18]-[21] for area 4, and [22]-[25] hold the four area names.
        /// </summary>
        private string[] m_Ocr1XmlStr = new string[30];
        /// <summary>
        /// Per-area options, where the row is read area 0-3 (the cmbSelectArea index). Columns: 0
        /// enabled, 1 character height, 2 dictionary, 3 white-on-black polarity, 4 and 5 minimum
        /// and maximum character width, 6 noise rejection, 7 and 8 start and end character counts,
        /// 9 regular expression, 10 row union. Flags are kept as strings and turned back into bools
        /// through MyConversion when loaded or sent.
        /// </summary>
        private string[,] m_Ocr2XmlStr = new string[4, 11];

        private string[] m_basicXmlStr = new string[7];  //OCR基本パラメータ参照・送信用

        /// <summary>
        /// Snapshots compared by CheckRenewParams. m_OCR2Deff is retaken after every send, so from
        /// then on it holds the per-area values last sent rather than the start-up ones.
        /// </summary>
        private string[] m_basicDeff;
        private bool     m_isSettedXmlStr;
        private string[] m_OCR1Deff;
        private string[,] m_OCR2Deff;

        /// <summary>
        /// Host window, used for scanner commands, the last scanner reply, the image control that
        /// draws the rectangles, the status text and the shared area names.
        /// </summary>
        private MainWindow      m_main;
        /// <summary>
        /// Visibility flags handed to the image control on tab change and unload: index 0 is the
        /// symbol, 1-4 are the read areas and 5 is the character-height rectangle, matching the
        /// indexes DrawReadArea uses.
        /// </summary>
        private bool[]      m_isAreasVisibilty = new bool[6]; // 表示/非表示の状態として使用
        /// <summary>
        /// Starts true so that per-area handlers raised before any row has been loaded store
        /// nothing; SetCtrlFromXmlArray sets it while filling the controls and clears it when done.
        /// </summary>
        private bool        m_isUpdating = true;
        private bool[]      CheckSendParams = new bool[6];
        private bool        m_isDrawRect;
        /// <summary>
        /// Rectangle corners handed to the image control, index 0 the symbol and 1-4 the read
        /// areas; SetReadAreaPts fills them from the text boxes.
        /// </summary>
        private Point[]     m_fpts = new Point[5];
        private Point[]     m_lpts = new Point[5];
        private Point       m_fpt, m_lpt;
        private double      m_symbolAngle;
        /// <summary>
        /// Which rectangles the image control shows, indexed like m_isAreasVisibilty.
        /// SelectViewAreas and DisplayRect change index 0 to follow the coordinate mode, and index
        /// 5 stays false.
        /// </summary>
        private bool[] m_isEnabled   = new Boolean[6] { true, true, true, true, true, false };
        /// <summary>
        /// Enabled state reported through GetOcrEnabled. Index [0] comes from the coordinate mode
        /// and [1]-[4] from column 0 of each area row, which is why an area's flag sits one index
        /// above its row. They are refreshed by GetScnPrms and after each send.
        /// </summary>
        private bool[] m_ocrEnabled = new bool[5];


        /// <summary>
        /// Builds the control, fills the combo boxes, and takes copies of the parameter arrays that
        /// CheckRenewParams later compares against.
        /// </summary>
        public UC_OCR(MainWindow main)
        {
            // Assigned before anything else, since the selection handlers of the combo boxes
            // filled in SetCmbs call into m_main, for example through SetHelp.
            m_main = main;

            InitializeComponent();

            m_isSettedXmlStr = false;

            // The dictionary and expression selections are made before cmbSelectArea gets its
            // index, while m_isUpdating is still true, so their handlers store nothing.
            SetCmbs();
            // Runs after SetCmbs so that m_Ocr1XmlStr[0] holds the default coordinate mode 0,
            // along with the boxes' initial text, when the copies below are taken.
            SetOCR1XmlParams();
            m_isSettedXmlStr = true;

            m_isDrawRect = false;

            // Copies, so that later edits of the live arrays can be told from these values.
            m_basicDeff = (string[])m_basicXmlStr.Clone();
            m_OCR1Deff = (string[])m_Ocr1XmlStr.Clone();
            m_OCR2Deff = (string[,])m_Ocr2XmlStr.Clone();

            btnVarthreshold.Visibility = Visibility.Hidden;
        }

        //************パラメータ取得メソッド（共通）***********************************************************************************
        private string GetCheckingDemo()
        {
            return DemoList.DEMO1;
        }

        /// <summary>
        /// Item order fixes what each index means elsewhere. In cmbReadAreaNo, 0 is a prompt, 1 the
        /// symbol and 2-5 the areas, so its handler passes index minus one (-1, 0, 1-4) to
        /// DrawReadArea. In cmbBaseSymbol, 0 means absolute and 1 symbol-relative coordinates. The
        /// cmbSelectArea index is the m_Ocr2XmlStr row.
        /// </summary>
        private void SetCmbs()
        {
            cmbReadAreaNo.Items.Add("設定する項目を選択して下さい");
            cmbReadAreaNo.Items.Add("シンボル");
            cmbReadAreaNo.Items.Add("読取エリア１");
            cmbReadAreaNo.Items.Add("読取エリア２");
            cmbReadAreaNo.Items.Add("読取エリア３");
            cmbReadAreaNo.Items.Add("読取エリア４");
            cmbReadAreaNo.SelectedIndex = 0;

            cmbBaseSymbol.Items.Add("絶対座標 (画像左上(0,0))");
            cmbBaseSymbol.Items.Add("相対座標 (シンボルの中心)");
            cmbBaseSymbol.SelectedIndex = 0;

            cmbDictionary.Items.Add("ocrb");
            cmbDictionary.Items.Add("industrial");
            cmbDictionary.Items.Add("dotprint");
            // Index 1 selects industrial, the same text cmbDictionary_LostFocus falls back to.
            cmbDictionary.SelectedIndex = 1;

            cmbExpression.Items.Add("");
            cmbExpression.Items.Add(".*");
            cmbExpression.Items.Add(@"[(][0-9]{2}[)][0-9]{14}");
            // Index 1 selects .*, the pattern also used elsewhere when the expression is blank.
            cmbExpression.SelectedIndex = 1;

            cmbSelectArea.Items.Add("読取エリア1");
            cmbSelectArea.Items.Add("読取エリア2");
            cmbSelectArea.Items.Add("読取エリア3");
            cmbSelectArea.Items.Add("読取エリア4");
            cmbSelectArea.SelectedIndex = 0;
        }

        /// <summary>
        /// Switches the image control between capturing a mouse rectangle and showing the stored
        /// ones. The index is -1 for none, 0 for the symbol, 1-4 for a read area, or 5 for the
        /// character height.
        /// </summary>
        private void DrawReadArea(int index, bool isDrow)
        {
            // Runs before the early return so that index -1 also clears the status text.
            SetHelp(index);

            if (index < 0)
            {
                m_main.GetUC.GetUCImage.GetSetDrawRect = false;
                return;
            }

            // When drawing, the image control is told which rectangle the next mouse capture
            // belongs to; otherwise capture stops and the flags in m_isAreasVisibilty are
            // reapplied.
            if (isDrow)
            {
                m_main.GetUC.GetUCImage.SetDrawReadAreaIndex = index;
                m_main.GetUC.GetUCImage.GetSetDrawRect = true;
            }
            else
            {
                m_main.GetUC.GetUCImage.GetSetDrawRect = false;
                //setup Readareas visible
                m_main.GetUC.GetUCImage.ReadAreasVisibility(m_isAreasVisibilty);

            }
        }

        /// <summary>
        /// Toggles character-height pen mode. The argument is the current m_isDrawRect value, so
        /// true ends drawing and false starts it. SetReadAreaPram calls it with true once a height
        /// has been captured, and the tab handler does the same when the first tab is shown during
        /// drawing.
        /// </summary>
        public void GetRectPts(bool drawingRect)
        {
            if (drawingRect == true)
            {
                m_isDrawRect = false;
                imgIconPen.Source = new BitmapImage(new Uri("../Images/pen_1.png", UriKind.Relative));

                // Index 5 with false turns off mouse capture and restores the stored visibility.
                DrawReadArea(5, false);
                m_main.SetCommentTxt("");

            }
            else
            {
                m_isDrawRect = true;
                imgIconPen.Source = new BitmapImage(new Uri("../Images/pen_2.png", UriKind.Relative));
                // Index 5 asks the image control to capture the character-height rectangle, which
                // SetReadAreaPram case 5 then receives.
                DrawReadArea(5, true);
            }
        }

        /// <summary>
        /// Receives a rectangle captured on the image, fpt being the upper-left and lpt the
        /// lower-right point, and writes it into the boxes for the target number: 0 symbol, 1-4
        /// areas, 5 character height.
        /// </summary>
        public void SetReadAreaPram(int number, Point fpt, Point lpt)
        {
            // Width and height are truncated to whole pixels before use.
            int w = (int)(lpt.X - fpt.X);
            int h = (int)(lpt.Y - fpt.Y);

            switch (number)
            {
                case 0: //シンボル
                    // w / 2 is integer division, so for fpt (100,50) and lpt (301,150), w is 201,
                    // h is 100 and the centre is (200,100).
                    Point center = new Point(w / 2 + fpt.X, h / 2 + fpt.Y);

                    txtBaseCenterX.Text = center.X.ToString();
                    txtBaseCenterY.Text = center.Y.ToString();

                    // The longer side always goes to Length1, a rule the Length LostFocus handlers
                    // also keep; for the example above, Length1 is 201 and Length2 is 100.
                    if (w > h)
                    {
                        txtBaseLength1.Text = w.ToString();
                        txtBaseLength2.Text = h.ToString();
                    }
                    else
                    {
                        txtBaseLength1.Text = h.ToString();
                        txtBaseLength2.Text = w.ToString();
                    }
                    break;

                case 1: // 読み取りエリア１
                    txtLeftupPtX1.Text = fpt.X.ToString();
                    txtLeftupPtY1.Text = fpt.Y.ToString();
                    txtRightlowerPtX1.Text = lpt.X.ToString();
                    txtRightlowerPtY1.Text = lpt.Y.ToString();
                    break;

                case 2: // 読み取りエリア2
                    txtLeftupPtX2.Text = fpt.X.ToString();
                    txtLeftupPtY2.Text = fpt.Y.ToString();
                    txtRightlowerPtX2.Text = lpt.X.ToString();
                    txtRightlowerPtY2.Text = lpt.Y.ToString();
                    break;

                case 3: // 読み取りエリア3
                    txtLeftupPtX3.Text = fpt.X.ToString();
                    txtLeftupPtY3.Text = fpt.Y.ToString();
                    txtRightlowerPtX3.Text = lpt.X.ToString();
                    txtRightlowerPtY3.Text = lpt.Y.ToString();
                    break;

                case 4: // 読取エリア４
                    txtLeftupPtX4.Text = fpt.X.ToString();
                    txtLeftupPtY4.Text = fpt.Y.ToString();
                    txtRightlowerPtX4.Text = lpt.X.ToString();
                    txtRightlowerPtY4.Text = lpt.Y.ToString();
                    break;

                case 5: // 文字高さ
                    // Zero or negative heights, from a click or an upward drag, are ignored.
                    // Larger heights are capped at 600, the same upper bound txtHeight_LostFocus
                    // applies.
                    if (h > 0)
                    {
                        if (h > 600)
                        {
                            h = 600;
                        }
                        txtHeight.Text = h.ToString();
                        // Ends pen mode after a single capture; the rectangles flagged in
                        // m_isEnabled are shown again next.
                        GetRectPts(true);

                        //OCRリードエリアアレイ
                        m_main.GetUC.GetUCImage.ReadAreasVisibility(m_isEnabled);
                    }
                    break;
            }
        }

        private void SetCharacterHeight()
        {

        }

        //***********************OCR1含むチェック方式パラメータ***********************************************************************************
        public string[,] GetSetParamsXmlStr
        {
            // Returns the live per-area array, not a copy, so a caller's edits change what is sent
            // and saved; the setter replaces the array that every method here works on.
            get { return m_Ocr2XmlStr; }
            set { m_Ocr2XmlStr = value; }
        }

        /// <summary>
        ///  スキャナからシンボルと読取エリアの座標を取得する
        /// </summary>
        public void GetScnReadAres()
        {
            //スキャナから、文字取り込みに関する設定値を得る


            string[] scnOcrPrms = m_main.GetOcrPrms;
            // Only the symbol and rectangle slots are refreshed here from the last scanner reply,
            // in the layout GetScnPrms reads; m_Ocr2XmlStr and the controls are not updated by
            // this method.
            string[] tempOcrPrms;
            // Only the coordinate slots 0-21 are cleared, so the area names in 22-25 and the
            // per-area settings survive a reload of the coordinates from the scanner.
            Array.Clear(m_Ocr1XmlStr, 0, 22);

            //画像タブで、エリア読み取りに必要なパラメータ
            m_Ocr1XmlStr[0] = scnOcrPrms[45];//By pass

            // OCR 読み取りエリア　１
            tempOcrPrms = MyCommon.PartionComma(scnOcrPrms[46], 5);
            // Element [46] is a five-value comma list: centre X, centre Y, two half side lengths
            // and the character height.
            m_Ocr1XmlStr[1] = tempOcrPrms[0];//シンボル座標
            m_Ocr1XmlStr[2] = tempOcrPrms[1];//シンボル座標

            // The scanner holds half lengths, which SendOCR1ToScnr produces by halving, so they
            // are doubled here: a reply of 960,600,100,50,30 gives lengths 200 and 100.
            // Int32.Parse throws on text that is not a whole number.
            m_Ocr1XmlStr[3] = (Int32.Parse(tempOcrPrms[2]) * 2).ToString();//シンボルサイズ
            m_Ocr1XmlStr[4] = (Int32.Parse(tempOcrPrms[3]) * 2).ToString();//シンボルサイズ

            m_Ocr1XmlStr[5] = tempOcrPrms[4];//文字高さ①読取エリアに送るプロトコル値（シンボルサイズに関連）

            // Elements [5] to [8] each carry one read area's four corner values in the order
            // left-upper X, Y, then right-lower X, Y.
            tempOcrPrms = MyCommon.PartionComma(scnOcrPrms[5], 4);
            m_Ocr1XmlStr[6] = tempOcrPrms[0];
            m_Ocr1XmlStr[7] = tempOcrPrms[1];
            m_Ocr1XmlStr[8] = tempOcrPrms[2];
            m_Ocr1XmlStr[9] = tempOcrPrms[3];

            tempOcrPrms = MyCommon.PartionComma(scnOcrPrms[6], 4);
            m_Ocr1XmlStr[10] = tempOcrPrms[0];
            m_Ocr1XmlStr[11] = tempOcrPrms[1];
            m_Ocr1XmlStr[12] = tempOcrPrms[2];
            m_Ocr1XmlStr[13] = tempOcrPrms[3];

            tempOcrPrms = MyCommon.PartionComma(scnOcrPrms[7], 4);
            m_Ocr1XmlStr[14] = tempOcrPrms[0];
            m_Ocr1XmlStr[15] = tempOcrPrms[1];
            m_Ocr1XmlStr[16] = tempOcrPrms[2];
            m_Ocr1XmlStr[17] = tempOcrPrms[3];

            tempOcrPrms = MyCommon.PartionComma(scnOcrPrms[8], 4);
            m_Ocr1XmlStr[18] = tempOcrPrms[0];
            m_Ocr1XmlStr[19] = tempOcrPrms[1];
            m_Ocr1XmlStr[20] = tempOcrPrms[2];
            m_Ocr1XmlStr[21] = tempOcrPrms[3];
        }

        /// <summary>
        /// Loads every OCR setting from the last scanner reply into both arrays, then fills the
        /// controls through the same XML path used for a saved file. Reply indexes: [1]-[4] area
        /// enable flags, [5]-[8] rectangles, [9]-[12] dictionaries, [13]-[16] polarity, [17]-[20]
        /// heights, [21]-[24] width pairs, [25]-[28] expressions, [29]-[32] noise, [33]-[36] edit
        /// pairs, [41]-[44] row union, [45] mode and [46] symbol.
        /// </summary>
        public void GetScnPrms()
        {
            //スキャナから、文字取り込みに関する設定値を得る

            string[] scnOcrPrms = m_main.GetOcrPrms;
            string[] tempOcrPrms;
            // Slots from 22 upward, including the area names, keep their values through this
            // clear.
            Array.Clear(m_Ocr1XmlStr, 0, 22);
            // Array.Clear on a rectangular array counts cells in row-major order across rows;
            // every cell of the array is assigned again below.
            Array.Clear(m_Ocr2XmlStr, 0, 40);

            //画像タブで、エリア読み取りに必要なパラメータ
            m_Ocr1XmlStr[0] = scnOcrPrms[45];//By pass

            // OCR 読み取りエリア　１
            tempOcrPrms = MyCommon.PartionComma(scnOcrPrms[46], 5);
            m_Ocr1XmlStr[1] = tempOcrPrms[0];//シンボル座標
            m_Ocr1XmlStr[2] = tempOcrPrms[1];//シンボル座標
            m_Ocr1XmlStr[3] = (Int32.Parse(tempOcrPrms[2]) * 2).ToString();//シンボルサイズ
            m_Ocr1XmlStr[4] = (Int32.Parse(tempOcrPrms[3]) * 2).ToString();//シンボルサイズ

            m_Ocr1XmlStr[5] = tempOcrPrms[4];//文字高さ①読取エリアに送るプロトコル値（シンボルサイズに関連）

            tempOcrPrms = MyCommon.PartionComma(scnOcrPrms[5], 4);
            m_Ocr1XmlStr[6] = tempOcrPrms[0];
            m_Ocr1XmlStr[7] = tempOcrPrms[1];
            m_Ocr1XmlStr[8] = tempOcrPrms[2];
            m_Ocr1XmlStr[9] = tempOcrPrms[3];

            tempOcrPrms = MyCommon.PartionComma(scnOcrPrms[6], 4);
            m_Ocr1XmlStr[10] = tempOcrPrms[0];
            m_Ocr1XmlStr[11] = tempOcrPrms[1];
            m_Ocr1XmlStr[12] = tempOcrPrms[2];
            m_Ocr1XmlStr[13] = tempOcrPrms[3];

            tempOcrPrms = MyCommon.PartionComma(scnOcrPrms[7], 4);
            m_Ocr1XmlStr[14] = tempOcrPrms[0];
            m_Ocr1XmlStr[15] = tempOcrPrms[1];
            m_Ocr1XmlStr[16] = tempOcrPrms[2];
            m_Ocr1XmlStr[17] = tempOcrPrms[3];

            tempOcrPrms = MyCommon.PartionComma(scnOcrPrms[8], 4);
            m_Ocr1XmlStr[18] = tempOcrPrms[0];
            m_Ocr1XmlStr[19] = tempOcrPrms[1];
            m_Ocr1XmlStr[20] = tempOcrPrms[2];
            m_Ocr1XmlStr[21] = tempOcrPrms[3];

            //画像タブで、エリア読み取りに直接的に関係しないが記録もしたい（XMLファイルには記録する、スキャナには送らない）パラメータ
            m_Ocr2XmlStr[0, 0] = MyConversion.IntToStrbool(Convert.ToInt32(scnOcrPrms[1]));
            // A non-numeric flag makes Convert.ToInt32 throw, which leaves the arrays part-filled.
            m_Ocr2XmlStr[1, 0] = MyConversion.IntToStrbool(Convert.ToInt32(scnOcrPrms[2]));
            m_Ocr2XmlStr[2, 0] = MyConversion.IntToStrbool(Convert.ToInt32(scnOcrPrms[3]));
            m_Ocr2XmlStr[3, 0] = MyConversion.IntToStrbool(Convert.ToInt32(scnOcrPrms[4]));

            m_Ocr2XmlStr[0, 1] = scnOcrPrms[17];//文字高さ  ④文字高さを判断した結果の値（スキャナ側で判断した名残のプロトコル項目とのこと）
            m_Ocr2XmlStr[1, 1] = scnOcrPrms[18];
            m_Ocr2XmlStr[2, 1] = scnOcrPrms[19];
            m_Ocr2XmlStr[3, 1] = scnOcrPrms[20];

            m_Ocr2XmlStr[0, 2] = (scnOcrPrms[9]);//辞書
            m_Ocr2XmlStr[1, 2] = (scnOcrPrms[10]);
            m_Ocr2XmlStr[2, 2] = (scnOcrPrms[11]);
            m_Ocr2XmlStr[3, 2] = (scnOcrPrms[12]);

            m_Ocr2XmlStr[0, 3] = MyConversion.IntToStrbool(Convert.ToInt32(scnOcrPrms[13]));//黒地白文字
            m_Ocr2XmlStr[1, 3] = MyConversion.IntToStrbool(Convert.ToInt32(scnOcrPrms[14]));
            m_Ocr2XmlStr[2, 3] = MyConversion.IntToStrbool(Convert.ToInt32(scnOcrPrms[15]));
            m_Ocr2XmlStr[3, 3] = MyConversion.IntToStrbool(Convert.ToInt32(scnOcrPrms[16]));

            // Width and edit settings arrive as one min,max or start,end list per area and are
            // split into two columns; for example, 5,30 gives column 4 the value 5 and column 5
            // the value 30.
            tempOcrPrms = MyCommon.PartionComma(scnOcrPrms[21], 2);
            m_Ocr2XmlStr[0, 4] = tempOcrPrms[0];//認識文字幅
            m_Ocr2XmlStr[0, 5] = tempOcrPrms[1];//認識文字幅

            tempOcrPrms = MyCommon.PartionComma(scnOcrPrms[22], 2);
            m_Ocr2XmlStr[1, 4] = tempOcrPrms[0];
            m_Ocr2XmlStr[1, 5] = tempOcrPrms[1];
            tempOcrPrms = MyCommon.PartionComma(scnOcrPrms[23], 2);
            m_Ocr2XmlStr[2, 4] = tempOcrPrms[0];
            m_Ocr2XmlStr[2, 5] = tempOcrPrms[1];
            tempOcrPrms = MyCommon.PartionComma(scnOcrPrms[24], 2);
            m_Ocr2XmlStr[3, 4] = tempOcrPrms[0];
            m_Ocr2XmlStr[3, 5] = tempOcrPrms[1];

            m_Ocr2XmlStr[0, 6] = scnOcrPrms[29];//ノイズ除去
            m_Ocr2XmlStr[1, 6] = scnOcrPrms[30];
            m_Ocr2XmlStr[2, 6] = scnOcrPrms[31];
            m_Ocr2XmlStr[3, 6] = scnOcrPrms[32];

            tempOcrPrms = MyCommon.PartionComma(scnOcrPrms[33], 2);
            m_Ocr2XmlStr[0, 7] = tempOcrPrms[0];
            m_Ocr2XmlStr[0, 8] = tempOcrPrms[1];

            tempOcrPrms = MyCommon.PartionComma(scnOcrPrms[34], 2);
            m_Ocr2XmlStr[1, 7] = tempOcrPrms[0];
            m_Ocr2XmlStr[1, 8] = tempOcrPrms[1];
            tempOcrPrms = MyCommon.PartionComma(scnOcrPrms[35], 2);
            m_Ocr2XmlStr[2, 7] = tempOcrPrms[0];
            m_Ocr2XmlStr[2, 8] = tempOcrPrms[1];
            tempOcrPrms = MyCommon.PartionComma(scnOcrPrms[36], 2);
            m_Ocr2XmlStr[3, 7] = tempOcrPrms[0];
            m_Ocr2XmlStr[3, 8] = tempOcrPrms[1];

            m_Ocr2XmlStr[0, 9] = scnOcrPrms[25];//正規表現
            m_Ocr2XmlStr[1, 9] = scnOcrPrms[26];
            m_Ocr2XmlStr[2, 9] = scnOcrPrms[27];
            m_Ocr2XmlStr[3, 9] = scnOcrPrms[28];

            //文字切り出し方法　バーチャル情報追加　2012.5.28
            m_Ocr2XmlStr[0, 10] = MyConversion.IntToStrbool(Convert.ToInt32(scnOcrPrms[41]));
            m_Ocr2XmlStr[1, 10] = MyConversion.IntToStrbool(Convert.ToInt32(scnOcrPrms[42]));
            m_Ocr2XmlStr[2, 10] = MyConversion.IntToStrbool(Convert.ToInt32(scnOcrPrms[43]));
            m_Ocr2XmlStr[3, 10] = MyConversion.IntToStrbool(Convert.ToInt32(scnOcrPrms[44]));


            // The enabled flags are taken from the values just loaded: the mode string for the
            // symbol and column 0 for each area, with false whenever a value cannot be read.
            m_ocrEnabled[0] = MyConversion.BoolStrIntToBool(m_Ocr1XmlStr[0], false);
            m_ocrEnabled[1] = MyConversion.StrToBool(m_Ocr2XmlStr[0, 0], false);
            m_ocrEnabled[2] = MyConversion.StrToBool(m_Ocr2XmlStr[1, 0], false);
            m_ocrEnabled[3] = MyConversion.StrToBool(m_Ocr2XmlStr[2, 0], false);
            m_ocrEnabled[4] = MyConversion.StrToBool(m_Ocr2XmlStr[3, 0], false);

            // Round-trips through XML so that SetCtrlsFromXml fills the controls, which also
            // copies the boxes back into m_Ocr1XmlStr. Slot [5] is not among the copied slots, so
            // the scanner's height value stays.
            XElement xel = Mars.OCRXMLToXElement(m_Ocr1XmlStr, m_Ocr2XmlStr);
            SetCtrlsFromXml(xel);

        }

        /// <summary>
        /// Live array, not a copy, so callers see later edits.
        /// </summary>
        public string[] GetOcr1XmlStr
        {
            get { return m_Ocr1XmlStr; }
        }

        /// <summary>
        /// Live flags: index 0 for the symbol, 1-4 for the read areas.
        /// </summary>
        public bool[] GetOcrEnabled
        {
            get { return m_ocrEnabled; }
        }

        /// <summary>
        /// OCR1に関する設定値をXml変数に取得する
        /// </summary>
        private void SetOCR1XmlParams()
        {
            //画像タブで、エリア読み取りに必要なパラメータ
            m_Ocr1XmlStr[0] = cmbBaseSymbol.SelectedIndex.ToString();//By pass

            //OCRリードエリアTEMP（表示用レジスタ）
            m_Ocr1XmlStr[1] = txtBaseCenterX.Text;
            // Values are copied as typed, with no number check; the LostFocus handlers are what
            // keep the boxes numeric.
            m_Ocr1XmlStr[2] = txtBaseCenterY.Text;
            m_Ocr1XmlStr[3] = txtBaseLength1.Text;
            m_Ocr1XmlStr[4] = txtBaseLength2.Text;

            // Area n's four corners go to slots 4n+2 to 4n+5, so area 2 uses [10]-[13]. Slot [5]
            // is not written, so the scanner's height value there is kept.
            m_Ocr1XmlStr[6] = txtLeftupPtX1.Text;
            m_Ocr1XmlStr[7] = txtLeftupPtY1.Text;
            m_Ocr1XmlStr[8] = txtRightlowerPtX1.Text;
            m_Ocr1XmlStr[9] = txtRightlowerPtY1.Text;

            m_Ocr1XmlStr[10] = txtLeftupPtX2.Text;
            m_Ocr1XmlStr[11] = txtLeftupPtY2.Text;
            m_Ocr1XmlStr[12] = txtRightlowerPtX2.Text;
            m_Ocr1XmlStr[13] = txtRightlowerPtY2.Text;

            m_Ocr1XmlStr[14] = txtLeftupPtX3.Text;
            m_Ocr1XmlStr[15] = txtLeftupPtY3.Text;
            m_Ocr1XmlStr[16] = txtRightlowerPtX3.Text;
            m_Ocr1XmlStr[17] = txtRightlowerPtY3.Text;

            m_Ocr1XmlStr[18] = txtLeftupPtX4.Text;
            m_Ocr1XmlStr[19] = txtLeftupPtY4.Text;
            m_Ocr1XmlStr[20] = txtRightlowerPtX4.Text;
            m_Ocr1XmlStr[21] = txtRightlowerPtY4.Text;

            // The names are stored too, so the saved XML carries them.
            m_Ocr1XmlStr[22] = txtReadArea1Name.Text;
            m_Ocr1XmlStr[23] = txtReadArea2Name.Text;
            m_Ocr1XmlStr[24] = txtReadArea3Name.Text;
            m_Ocr1XmlStr[25] = txtReadArea4Name.Text;

        }


        /// <summary>
        /// OCR2に関する設定値をXml変数に取得する
        /// </summary>
        private void SetCtrls2ToXml(int index, bool isTyped)
        {
            // Skipped while SetCtrlFromXmlArray loads a row. Setting, say, txtHeight raises
            // TextChanged while the other boxes still show the previous row, and without this
            // return those stale values would be written into the newly selected row.
            if (m_isUpdating)
            {
                return;
            }

            // Copies every per-area control into row index, whichever control changed. The index
            // comes from cmbSelectArea, so an index of -1 throws here and is caught below.
            try
            {
                //画像タブで、エリア読み取りに直接的に関係しないが記録もしたい（XMLファイルには記録する、スキャナには送らない）パラメータ
                //文字取り出し設定タブでセットした、文字切り出しに必要なパラメータ（スキャナに送る）
                m_Ocr2XmlStr[index, 0] = checkEnabled.IsChecked.ToString();
                m_Ocr2XmlStr[index, 1] = txtHeight.Text;
                // Polarity is taken from radioWhite alone; its IsChecked text is what
                // SendOCR2ToScnr converts for OCRPOL.
                m_Ocr2XmlStr[index, 3] = radioWhite.IsChecked.ToString();//radioWhiteの状態で判断

                m_Ocr2XmlStr[index, 4] = txtMinSection.Text;
                m_Ocr2XmlStr[index, 5] = txtMaxSection.Text;
                m_Ocr2XmlStr[index, 6] = txtNoizeReject.Text;

                m_Ocr2XmlStr[index, 7] = txtEditFpt.Text;
                m_Ocr2XmlStr[index, 8] = txtEditLpt.Text;
                //正規表現は送信時に特定の書式に加工する（送信データ標準書式参照）
                m_Ocr2XmlStr[index, 10] = checkReadOthers.IsChecked.ToString();

                // SelectedIndex -1 means a typed name that is not in the list, so the typed text
                // is stored; otherwise the chosen item is stored.
                if (cmbDictionary.SelectedIndex == -1)
                {
                    m_Ocr2XmlStr[index, 2] = cmbDictionary.Text.ToString();
                }
                else
                {
                    m_Ocr2XmlStr[index, 2] = cmbDictionary.SelectedItem.ToString();
                }


                // isTyped is true only from KeyUp, where the typed text is wanted. From selection
                // events the chosen item is stored, and if nothing is selected, the exception is
                // caught below after the other columns have been written.
                if (isTyped)
                {
                    m_Ocr2XmlStr[index, 9] = cmbExpression.Text.ToString();
                }
                else
                {
                    m_Ocr2XmlStr[index, 9] = cmbExpression.SelectedItem.ToString();
                }
            }
            catch (Exception e)
            {
                // Failures are only written to the console; the row keeps whatever columns were
                // set before the failure.
                Console.WriteLine(e.ToString() + "(SetCtrls2ToXml)");
            }
        }

        /// <summary>
        /// Shows row index of m_Ocr2XmlStr in the per-area controls, with m_isUpdating set so that
        /// the change handlers this raises do not write back.
        /// </summary>
        private void SetCtrlFromXmlArray(int index)
        {
            m_isUpdating = true;

            // The area combo is moved to the row first, so it names the area whose values follow.
            cmbSelectArea.SelectedIndex = index;

            // StrToBool falls back to its second argument, so a missing or unreadable flag shows
            // as unchecked.
            checkEnabled.IsChecked = MyConversion.StrToBool(m_Ocr2XmlStr[index, 0], false);
            txtHeight.Text = m_Ocr2XmlStr[index, 1];

            cmbDictionary.Text = m_Ocr2XmlStr[index, 2];

            radioBlack.IsChecked = MyConversion.StrToBool(m_Ocr2XmlStr[index, 3], true);
            radioWhite.IsChecked = MyConversion.StrToBool(m_Ocr2XmlStr[index, 3], false);

            //m_Ocr2XmlStr[index, 4],[5][6]=スキャナに送る上下左右文字幅最大最小
            txtMinSection.Text = m_Ocr2XmlStr[index, 4];
            txtMaxSection.Text = m_Ocr2XmlStr[index, 5];
            txtNoizeReject.Text = m_Ocr2XmlStr[index, 6];

            //m_Ocr2XmlStr[index, 7],[8]=スキャナに送る読み出し開始位置文字数
            txtEditFpt.Text = m_Ocr2XmlStr[index, 7];
            txtEditLpt.Text = m_Ocr2XmlStr[index, 8];

            //正規表現は送信時に特定の書式に加工する（送信データ標準書式参照）
            cmbExpression.Text = m_Ocr2XmlStr[index, 9];

            checkReadOthers.IsChecked = MyConversion.StrToBool(m_Ocr2XmlStr[index, 10], false);

            // From here on, control changes are stored into the selected row again.
            m_isUpdating = false;
        }

        /// <summary>
        /// Boolを戻します。
        /// </summary>
        /// <param name="isEnabled">Bool値</param>
        /// <returns>結果</returns>
        private bool ReverseBool(bool isEnabled)
        {
            if (isEnabled)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Splits a comma-separated string into its fields. The first pass counts commas to size
        /// the array, and the second collects the characters between them. For a,,b the result is
        /// a, an empty string and b; an empty input gives one empty field, and quoting is not
        /// handled.
        /// </summary>
        private string[] GetStrByCSVFormat(string str)
        {
            string inStr = "";
            string inChar;
            Int32 inCommaCount = 0;

            for (int i = 0; i < str.Length; i++)
            {
                inChar = str.Substring(i, 1);

                if (inChar == ",")
                {
                    inCommaCount++;
                }
            }

            // n commas always give n + 1 fields, so the last write below stays inside the array.
            string[] strSet = new string[inCommaCount + 1];
            inCommaCount = 0;

            for (int i = 0; i < str.Length; i++)
            {
                inChar = str.Substring(i, 1);
                if (inChar != ",")
                {
                    inStr += str.Substring(i, 1);
                }
                else
                {
                    strSet[inCommaCount] = inStr;
                    inCommaCount++;

                    inStr = "";
                }
            }
            // Stores the text after the last comma, or the whole string when there is no comma.
            strSet[inCommaCount] = inStr;

            return strSet;
        }

        /// <summary>
        /// xmlのセーブファイルからコントロールに条件を設定する
        /// </summary>
        /// <param name="inputXel">xml情報</param>
        public void SetCtrlsFromXml(XElement inputXel)
        {
            // Accepts either a parent that holds an OCR element or the OCR element itself.
            XElement xel = inputXel.Element("OCR");
            if (xel == null)
            {
                xel = inputXel;
            }

            // Each OCRReadArea found overwrites the boxes, so the last one wins. A missing child
            // element makes .Value throw, and nothing here catches it.
            IEnumerable<XElement> evCfgs = from p in xel.Elements("OCRReadArea") select p;

            // 基準シンボルの座標を入力 image 原点　0 Default
            foreach (var ocrCfgs in evCfgs)
            {
                // Int32.Parse throws unless the BaseSymbol element holds a whole number.
                cmbBaseSymbol.SelectedIndex = Int32.Parse(ocrCfgs.Element(ID_BASESYMBOL).Value);
                txtBaseCenterX.Text = ocrCfgs.Element("BaseCenterX").Value;
                txtBaseCenterY.Text = ocrCfgs.Element("BaseCenterY").Value;

                txtBaseLength1.Text = ocrCfgs.Element("BaseLength1").Value;
                txtBaseLength2.Text = ocrCfgs.Element("BaseLength2").Value;

                txtLeftupPtX1.Text = ocrCfgs.Element("LeftupperX1").Value;
                txtLeftupPtY1.Text = ocrCfgs.Element("LeftupperY1").Value;
                txtRightlowerPtX1.Text = ocrCfgs.Element("RightlowerX1").Value;
                txtRightlowerPtY1.Text = ocrCfgs.Element("RightlowerY1").Value;

                txtLeftupPtX2.Text = ocrCfgs.Element("LeftupperX2").Value;
                txtLeftupPtY2.Text = ocrCfgs.Element("LeftupperY2").Value;
                txtRightlowerPtX2.Text = ocrCfgs.Element("RightlowerX2").Value;
                txtRightlowerPtY2.Text = ocrCfgs.Element("RightlowerY2").Value;

                txtLeftupPtX3.Text = ocrCfgs.Element("LeftupperX3").Value;
                txtLeftupPtY3.Text = ocrCfgs.Element("LeftupperY3").Value;
                txtRightlowerPtX3.Text = ocrCfgs.Element("RightlowerX3").Value;
                txtRightlowerPtY3.Text = ocrCfgs.Element("RightlowerY3").Value;

                txtLeftupPtX4.Text = ocrCfgs.Element("LeftupperX4").Value;
                txtLeftupPtY4.Text = ocrCfgs.Element("LeftupperY4").Value;
                txtRightlowerPtX4.Text = ocrCfgs.Element("RightlowerX4").Value;
                txtRightlowerPtY4.Text = ocrCfgs.Element("RightlowerY4").Value;

                txtReadArea1Name.Text = ocrCfgs.Element("ReadArea1Name").Value;
                txtReadArea2Name.Text = ocrCfgs.Element("ReadArea2Name").Value;
                txtReadArea3Name.Text = ocrCfgs.Element("ReadArea3Name").Value;
                txtReadArea4Name.Text = ocrCfgs.Element("ReadArea4Name").Value;
            }

            // Mirrors the freshly filled boxes into m_Ocr1XmlStr.
            SetOCR1XmlParams();


            // The OCRParam element must exist, since the loop below reads from it.
            var  xmlCfgs = xel.Element("OCRParam");

            // 文字認識領域
            for (int i = 0; i < 4; i++)
            {

                // Area i reads the element named ReadArea1 to ReadArea4, into the columns listed
                // for m_Ocr2XmlStr.
                switch (i)
                {
                    case 0:
                        evCfgs = from p in xmlCfgs.Elements("ReadArea1") select p;
                         break;

                    case 1:
                        evCfgs = from p in xmlCfgs.Elements("ReadArea2") select p;
                        break;

                    case 2:
                        evCfgs = from p in xmlCfgs.Elements("ReadArea3") select p;
                        break;

                    case 3:
                        evCfgs = from p in xmlCfgs.Elements("ReadArea4") select p;
                        break;
                }

                // Values go straight into the array, not through the controls. An area with no
                // matching element keeps its previous row.
                foreach (var ocrCfgs in evCfgs)
                {
                    m_Ocr2XmlStr[i, 0] = ocrCfgs.Element("Enabled").Value;
                    m_Ocr2XmlStr[i, 1] = ocrCfgs.Element("Height").Value;
                    m_Ocr2XmlStr[i, 2] = ocrCfgs.Element("Dictionary").Value;
                    m_Ocr2XmlStr[i, 3] = ocrCfgs.Element("Porality").Value; 
                    m_Ocr2XmlStr[i, 4] = ocrCfgs.Element("MinSection").Value;
                    m_Ocr2XmlStr[i, 5] = ocrCfgs.Element("MaxSection").Value;
                    m_Ocr2XmlStr[i, 6] = ocrCfgs.Element("NoizeReject").Value;
                    m_Ocr2XmlStr[i, 7] = ocrCfgs.Element("EditFpt").Value;
                    m_Ocr2XmlStr[i, 8] = ocrCfgs.Element("EditLpt").Value;
                    m_Ocr2XmlStr[i, 9] = ocrCfgs.Element("Expression").Value;
                    m_Ocr2XmlStr[i, 10] = ocrCfgs.Element("RowUnion").Value;

                }

            }

            // Only now do the controls show the loaded values, starting with the first area.
            SetCtrlFromXmlArray(0);
        }


        private int ConvertStringtoInt(string str)
        {
            // AllowThousands alone permits group separators but no sign or surrounding spaces:
            // 1,200 gives 1200, while -5 or a padded 5 throws FormatException.
            int result = int.Parse(str, System.Globalization.NumberStyles.AllowThousands);
            return result;
        }


        private string[] SetStrings(string[] inStrs, string[] outStrs)
        {
            for (int i = 0; i < outStrs.Length; i++)
            {
                outStrs[i++] = inStrs[i++];
            }

            return outStrs;
        }

        /// <summary>
        /// XMLファイルセーブの前段階、コントロールから条件を得る
        /// </summary>
        /// <returns>結果</returns>
        public XElement SetXmlData()
        {
            //文字切り出し方法　バーチャル情報追加　2012.5.28
            SetOCR1XmlParams();

            // m_Ocr2XmlStr needs no refresh here because the change handlers keep it current.
            XElement xel = Mars.OCRXMLToXElement(m_Ocr1XmlStr, m_Ocr2XmlStr);

            return xel;
        }

        /// <summary>
        /// 読み取り領域選択コンボボックスで選択項目が変更された時
        /// </summary>
        /// <param name="sender">オブジェクト</param>
        /// <param name="e">選択項目変更イベント</param>
        private void cmbSelectArea_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectedIndex is -1 while SetViewNames clears and refills the list, and there is no
            // row to load then.
            if (cmbSelectArea.SelectedIndex < 0) { return; }

            SetCtrlFromXmlArray(cmbSelectArea.SelectedIndex);

            // Group enablement follows the enabled flag of the row just loaded.
            grpBasic.IsEnabled = checkEnabled.IsChecked.Value;
            grpDetail.IsEnabled = checkEnabled.IsChecked.Value;

        }

        /// <summary>
        /// 正規表現ボックスでキーが押された時
        /// </summary>
        /// <param name="sender">オブジェクト</param>
        /// <param name="e">キー押下イベント</param>
        private void cmbExpression_KeyUp(object sender, KeyEventArgs e)
        {
            // Stores on every key release, so a typed pattern reaches the row without any
            // selection change.
            SetCtrls2ToXml(cmbSelectArea.SelectedIndex, true);
        }

        public int GetSelectedTabIndex
        {
            get { return tabControl1.SelectedIndex; }
        }

        /// <summary>
        /// タブ選択が変更された時
        /// </summary>
        /// <param name="sender">オブジェクト</param>
        /// <param name="e">選択項目変更イベント</param>
        private void tabControl1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Showing the first tab while pen mode is on clears the height-rectangle flag and ends
            // pen mode, so no capture is left pending.
            if (tabControl1.SelectedIndex == 0)
            {
                if (m_isDrawRect)
                {
                    m_isAreasVisibilty[5] = false;
                    m_main.GetUC.GetUCImage.SetIsReadAreaVisibilty = m_isAreasVisibilty;

                    GetRectPts(true);
                }

            }
            else if (tabControl1.SelectedIndex == 1)
            {
                // Resets the target picker to the prompt, whose handler stops any mouse capture.
                cmbReadAreaNo.SelectedIndex = 0;
            }
        }

        private void tabControl1_MouseEnter(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// Sends one area's row as nine NAME=area,value commands. A row whose expression cell is
        /// null, such as a row never loaded, is skipped entirely.
        /// </summary>
        private void SendOCR2ToScnr(int ReadAreaNumber)
        {
            if (m_Ocr2XmlStr[ReadAreaNumber, 9] != null)
            {
                if (m_Ocr2XmlStr[ReadAreaNumber, 9].Length < 1)
                {
                    // An empty expression becomes .* in the row itself, so what is saved
                    // afterwards matches what was sent.
                    m_Ocr2XmlStr[ReadAreaNumber, 9] = ".*";
                }

                //文字タブで取得される値
                // Scanner area numbers are 1-based, while rows are 0-based.
                int num = ReadAreaNumber + 1;

                // 読取領域を使用する設定にする。
                m_main.SendCommand("OCRENA=" + num + "," + MyConversion.StrboolToInt(m_Ocr2XmlStr[ReadAreaNumber, 0]));
                // 文字高さ
                m_main.SendCommand("OCRHEIGHT=" + num + "," + m_Ocr2XmlStr[ReadAreaNumber, 1]);
                // 語群
                m_main.SendCommand("OCRDIC=" + num + "," + m_Ocr2XmlStr[ReadAreaNumber, 2]);
                // 白文字認識
                m_main.SendCommand("OCRPOL=" + num + "," + MyConversion.StrboolToInt(m_Ocr2XmlStr[ReadAreaNumber, 3]));
                // 認識文字幅[最小,最大]
                m_main.SendCommand("OCRSEC=" + num + "," + m_Ocr2XmlStr[ReadAreaNumber, 4] + "," + m_Ocr2XmlStr[ReadAreaNumber, 5]);
                //ノイズ除去（ドットプリント数）
                m_main.SendCommand("OCRNOREJ=" + num + "," + m_Ocr2XmlStr[ReadAreaNumber, 6]);
                //どこから読むか[読開始位置文字数、終了位置文字数]
                m_main.SendCommand("OCREDIT=" + num + "," + m_Ocr2XmlStr[ReadAreaNumber, 7] + "," + m_Ocr2XmlStr[ReadAreaNumber, 8]);
                // 正規表現
                m_main.SendCommand("OCREXP=" + num + "," + m_Ocr2XmlStr[ReadAreaNumber, 9]);

                //文字切り出し方法　バーチャル情報追加　2012.5.28
                m_main.SendCommand("OCRROWUNION=" + num + "," + MyConversion.StrboolToInt(m_Ocr2XmlStr[ReadAreaNumber, 10]));

                // Snapshot taken after sending, so CheckRenewParams measures changes since the
                // last send.
                m_OCR2Deff = (string[,])m_Ocr2XmlStr.Clone();

                // 表示有効設定用
                m_ocrEnabled[ReadAreaNumber + 1] = MyConversion.StrToBool(m_Ocr2XmlStr[ReadAreaNumber, 0], false);
            }
        }

        /// <summary>
        /// Sends the coordinate mode, the symbol centre with half side lengths, and the four
        /// rectangles taken straight from the boxes.
        /// </summary>
        private void SendOCR1ToScnr()
        {
            // Integer division drops odd remainders, so a Length1 of 201 is sent as 100 and comes
            // back from GetScnPrms as 200. int.Parse throws on text that is not a whole number.
            int w = int.Parse(txtBaseLength1.Text) / 2;
            int h = int.Parse(txtBaseLength2.Text) / 2;
            string[] basicForScnr = new string[5];

            basicForScnr[0] = txtBaseCenterX.Text;
            basicForScnr[1] = txtBaseCenterY.Text;
            basicForScnr[2] = w.ToString();
            basicForScnr[3] = h.ToString();

            //文字タブで取得される値
            m_main.SendCommand("OCRSYMBOL=" + cmbBaseSymbol.SelectedIndex.ToString());
            m_main.SendCommand("OCRBASE=" + basicForScnr[0] + "," + basicForScnr[1] + "," + basicForScnr[2] + "," + basicForScnr[3] + "," + basicForScnr[4]);

            // 読み取り領域 １
            m_main.SendCommand("OCRAREA=1," + txtLeftupPtX1.Text + "," + txtLeftupPtY1.Text + "," + txtRightlowerPtX1.Text + "," + txtRightlowerPtY1.Text);
            // 読み取り領域 ２
            m_main.SendCommand("OCRAREA=2,"+ txtLeftupPtX2.Text + "," + txtLeftupPtY2.Text + "," + txtRightlowerPtX2.Text + "," + txtRightlowerPtY2.Text);
            // 読み取り領域 ３
            m_main.SendCommand("OCRAREA=3,"+ txtLeftupPtX3.Text + "," + txtLeftupPtY3.Text + "," + txtRightlowerPtX3.Text + "," + txtRightlowerPtY3.Text);
            // 読み取り領域 ４
            m_main.SendCommand("OCRAREA=4,"+ txtLeftupPtX4.Text + "," + txtLeftupPtY4.Text + "," + txtRightlowerPtX4.Text + "," + txtRightlowerPtY4.Text);

            // Refreshes the same baseline that SendOCR2ToScnr refreshes.
            m_OCR2Deff = (string[,])m_Ocr2XmlStr.Clone();

            // シンボル有効設定用
            m_ocrEnabled[0] = MyConversion.BoolStrIntToBool(cmbBaseSymbol.SelectedIndex.ToString(), false);
        }

        /// <summary>
        /// Returns true when nothing differs from the snapshots and false at the first difference.
        /// For the per-area array it compares columns 0 to 9 of each row.
        /// </summary>
        public bool CheckRenewParams()
        {
            for (int i = 0; i < m_basicXmlStr.Length; i++)
            {
                if (m_basicDeff[i] != m_basicXmlStr[i])
                    return false;
            }

            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 10; j++)
                {
                    if (m_OCR2Deff[i, j] != m_Ocr2XmlStr[i, j])
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// 取得ボタンが押された時
        /// </summary>
        /// <param name="sender">オブジェクト</param>
        /// <param name="e">クリックイベント</param>
        private void btnGetParams_Click(object sender, RoutedEventArgs e)
        {
            m_main.GetSetReceiveState = Constants.ReceiveStates.OCRPARAMS;

            // The receive state is set before the query goes out, so the reply is handled as OCR
            // parameters.
            m_main.SendText("?OCR1");
        }

        /// <summary>
        /// 最大文字数が変更された時
        /// </summary>
        /// <param name="sender">オブジェクト</param>
        /// <param name="e">テキストボックス変更イベント</param>
        private void txtMaxSection_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Like every per-area change handler below, this rewrites the whole selected row from
            // the controls, not only the changed column.
            SetCtrls2ToXml(cmbSelectArea.SelectedIndex, false);
        }

        /// <summary>
        /// 項目選択チェックボックスが押された時
        /// </summary>
        /// <param name="sender">オブジェクト</param>
        /// <param name="e">クリックイベント</param>
        private void checkEnabled_Click(object sender, RoutedEventArgs e)
        {
            // Stores the row first, then enables or disables the input groups to match the new
            // flag.
            SetCtrls2ToXml(cmbSelectArea.SelectedIndex, false);

            grpBasic.IsEnabled = checkEnabled.IsChecked.Value;
            grpDetail.IsEnabled = checkEnabled.IsChecked.Value;
        }

        /// <summary>
        /// 文字高さ文字数が変更された時
        /// </summary>
        /// <param name="sender">オブジェクト</param>
        /// <param name="e">テキストボックス変更イベント</param>
        private void txtHeight_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The height is stored as typed; txtHeight_LostFocus applies the 1 to 600 range.
            SetCtrls2ToXml(cmbSelectArea.SelectedIndex, false);
        }


        /// <summary>
        /// 辞書ボックスで選択項目が変更された時
        /// </summary>
        /// <param name="sender">オブジェクト</param>
        /// <param name="e">選択項目変更イベント</param>
        private void cmbDictionary_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Fires for list selections; typed dictionary names are stored by
            // cmbDictionary_LostFocus.
            SetCtrls2ToXml(cmbSelectArea.SelectedIndex, false);
        }

        /// <summary>
        /// Both radio buttons store the row, but only radioWhite's state is recorded.
        /// </summary>
        private void radioBlack_Click(object sender, RoutedEventArgs e)
        {
            SetCtrls2ToXml(cmbSelectArea.SelectedIndex, false);
        }

        private void radioWhite_Click(object sender, RoutedEventArgs e)
        {
            SetCtrls2ToXml(cmbSelectArea.SelectedIndex, false);
        }

        /// <summary>
        /// 認識文字幅（最小）が変更された時
        /// </summary>
        /// <param name="sender">オブジェクト</param>
        /// <param name="e">テキストボックス変更イベント</param>
        private void txtMinSection_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Stored per keystroke; keeping the minimum at or below the maximum happens on
            // LostFocus.
            SetCtrls2ToXml(cmbSelectArea.SelectedIndex, false);
        }

        /// <summary>
        /// ノイズ除去(ドット・プリント数)が変更された時
        /// </summary>
        /// <param name="sender">オブジェクト</param>
        /// <param name="e">テキストボックス変更イベント</param>
        private void txtNoizeReject_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The 0 to 10000 range is applied on LostFocus.
            SetCtrls2ToXml(cmbSelectArea.SelectedIndex, false);
        }


        /// <summary>
        /// 切り出し開始位置が変更された時
        /// </summary>
        /// <param name="sender">オブジェクト</param>
        /// <param name="e">テキストボックス変更イベント</param>
        private void txtEditFpt_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The limit of 51 on start plus end is applied on LostFocus.
            SetCtrls2ToXml(cmbSelectArea.SelectedIndex, false);
        }

        /// <summary>
        /// 切り出し終了位置が変更された時
        /// </summary>
        /// <param name="sender">オブジェクト</param>
        /// <param name="e">テキストボックス変更イベント</param>
        private void txtEditLpt_TextChanged(object sender, TextChangedEventArgs e)
        {
            SetCtrls2ToXml(cmbSelectArea.SelectedIndex, false);
        }

        /// <summary>
        /// The symbol and all four rectangles go first, then the options of areas 1 to 4 in order.
        /// </summary>
        public void SendParams()
        {
            //シンボル
            SendOCR1ToScnr();
            //文字取り込み領域
            SendOCR2ToScnr(0);
            SendOCR2ToScnr(1);
            SendOCR2ToScnr(2);
            SendOCR2ToScnr(3);
        }

        /// <summary>
        /// Returns true when the arrays differ in length or in any element, the opposite sense to
        /// CheckRenewParams; {a,b} against {a,c} gives true.
        /// </summary>
        public bool isUpdatedParams(string[] str1, string[] str2)
        {
            if (str1.Length != str2.Length)
            {
                return true;
            }
            for (int i = 0; i < str1.Length; i++)
            {
                if (str1[i] != str2[i])
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 画像タブ、OCRタブ共通情報を取得する
        /// </summary>
        public string[] GetAllParams()
        {
            string[] allPrms;

            // Refreshes m_Ocr1XmlStr from the boxes before it is flattened.
            SetOCR1XmlParams();

            allPrms = KeepXmlArray();

            return allPrms;
        }

        /// <summary>
        /// Flattens the arrays into one array of length 7 + 30 + 44 = 81: basic values at 0-6,
        /// m_Ocr1XmlStr at 7-36, then row r, column c of m_Ocr2XmlStr at 37 + 10r + c for columns 0
        /// to 9.
        /// </summary>
        private string[] KeepXmlArray()
        {
            Int32 indexCount = 0;
            string[] sendCmdArray = new string[(m_basicXmlStr.Length + m_Ocr1XmlStr.Length + m_Ocr2XmlStr.Length)];

            //基本パラ
            for (int i = 0; i < m_basicXmlStr.Length; i++)
            {
                sendCmdArray[indexCount] = m_basicXmlStr[i];
                indexCount++;
            }

            for (int i = 0; i < m_Ocr1XmlStr.Length; i++)
            {
                sendCmdArray[indexCount] = m_Ocr1XmlStr[i];
                indexCount++;
            }

            for (int k = 0; k < 4; k++)
            {
                for (int j = 0; j < 10; j++)
                {
                    sendCmdArray[indexCount] = m_Ocr2XmlStr[k, j];
                    indexCount++;
                }
            }
            //xml用に          
            return sendCmdArray;
        }

        /// <summary>
        /// 正規表現(正規表現の設定)が選択された時
        /// </summary>
        /// <param name="sender">オブジェクト</param>
        /// <param name="e">テキストボックス変更イベント</param>
        private void cmbExpression_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A selection from the list stores the chosen item; typed text goes through the KeyUp
            // path.
            SetCtrls2ToXml(cmbSelectArea.SelectedIndex, false);
        }

        /// <summary>
        /// Live array filled by SetReadAreaPts, index 0 for the symbol and 1-4 for the areas.
        /// </summary>
        public Point[] GetRightlowerPts
        {
            get { return m_lpts; }
        }

        public Point[] GetLeftupPts
        {
            get { return m_fpts; }
        }

        /// <summary>
        /// Rebuilds m_fpts and m_lpts from the text boxes. The symbol rectangle is the centre minus
        /// and plus half of each length, with only its upper-left corner clamped to 0-1919 and
        /// 0-1199: centre (50,600) with lengths 200 and 100 gives left -50, clamped to 0, and right
        /// 150. Area corners are parsed as typed, and a non-numeric box throws.
        /// </summary>
        public void SetReadAreaPts()
        {
            int bseSymX = Int32.Parse(txtBaseCenterX.Text);
            int bseSymY = Int32.Parse(txtBaseCenterY.Text);
            int bseSymW = Int32.Parse(txtBaseLength1.Text);
            int bseSymH = Int32.Parse(txtBaseLength2.Text);

            /// シンボル枠の開始座標
            /// 0 シンボル, 1～４　読取エリアＮｏ（５　未使用）が座標の配列番号
            m_fpts[0].X = CheckIntMinMAx((bseSymX - ( bseSymW / 2 )), 0, 1919);
            m_fpts[1].X = Convert.ToInt32(txtLeftupPtX1.Text);
            m_fpts[2].X = Convert.ToInt32(txtLeftupPtX2.Text);
            m_fpts[3].X = Convert.ToInt32(txtLeftupPtX3.Text);
            m_fpts[4].X = Convert.ToInt32(txtLeftupPtX4.Text);

            m_fpts[0].Y = CheckIntMinMAx((bseSymY - ( bseSymH / 2 )), 0, 1199);
            m_fpts[1].Y = Convert.ToInt32(txtLeftupPtY1.Text);
            m_fpts[2].Y = Convert.ToInt32(txtLeftupPtY2.Text);
            m_fpts[3].Y = Convert.ToInt32(txtLeftupPtY3.Text);
            m_fpts[4].Y = Convert.ToInt32(txtLeftupPtY4.Text);


            /// シンボル枠の終了座標
            /// 0 シンボル, 1～４　読取エリアＮｏ（５　未使用）が座標の配列番号
            m_lpts[0].X = (bseSymX + (bseSymW / 2));
            m_lpts[1].X = Convert.ToInt32(txtRightlowerPtX1.Text);
            m_lpts[2].X = Convert.ToInt32(txtRightlowerPtX2.Text);
            m_lpts[3].X = Convert.ToInt32(txtRightlowerPtX3.Text);
            m_lpts[4].X = Convert.ToInt32(txtRightlowerPtX4.Text);

            m_lpts[0].Y = (bseSymY + (bseSymH / 2));
            m_lpts[1].Y = Convert.ToInt32(txtRightlowerPtY1.Text);
            m_lpts[2].Y = Convert.ToInt32(txtRightlowerPtY2.Text);
            m_lpts[3].Y = Convert.ToInt32(txtRightlowerPtY3.Text);
            m_lpts[4].Y = Convert.ToInt32(txtRightlowerPtY4.Text);
        }

        /// <summary>
        /// 数値を最小値と最大値の範囲内に収めてその値を返す
        /// </summary>        
        /// <param name="num">数値</param>
        /// <param name="min">最小値</param>
        /// <param name="max">最大値</param>
        /// <returns></returns>        
        private int CheckIntMinMAx(int num, int min, int max)
        {
            // Clamps num to [min, max]: with 0 and 1919, -50 gives 0, 2000 gives 1919, and 300
            // stays 300.
            if (num < min)
            {
                return min;
            }
            else if (num > max)
            {
                return max;
            }
            else
            {
                return num;
            }
        }

        /// <summary>
        /// Each coordinate LostFocus handler follows the same order: check the box against its
        /// partner, rebuild every corner, redraw, then reapply visibility. The check comes first
        /// because SetReadAreaPts parses every box and throws on non-numeric text.
        /// </summary>
        private void txtLeftupPtX1_LostFocus(object sender, RoutedEventArgs e)
        {
            // Returns early while the partner box is null.
            if (txtRightlowerPtX1 == null)
                return;

            // A left-upper X is checked against 0 up to the current right-lower X, so editing one
            // side does not invert the rectangle.
            CheckTxtboxNum(txtLeftupPtX1, 0, Convert.ToInt32(txtRightlowerPtX1.Text));
            SetReadAreaPts();
            m_main.GetUC.GetUCImage.SetDrawRect(m_fpts, m_lpts);

            /// 読取領域枠の表示／非表示をセットし表示する
            m_main.GetUC.GetUCImage.ReadAreasVisibility(m_isEnabled);

        }

        private void txtRightlowerPtX1_LostFocus(object sender, RoutedEventArgs e)
        {
            if (txtLeftupPtX1 == null)
                return;

            // A right-lower X is checked against the left-upper X up to 1919, the X bound used
            // throughout.
            CheckTxtboxNum(txtRightlowerPtX1, Convert.ToInt32(txtLeftupPtX1.Text), 1919);
            SetReadAreaPts();
            m_main.GetUC.GetUCImage.SetDrawRect(m_fpts, m_lpts);

            /// 読取領域枠の表示／非表示をセットし表示する
            m_main.GetUC.GetUCImage.ReadAreasVisibility(m_isEnabled);
        }

        private void txtLeftupPtY1_LostFocus(object sender, RoutedEventArgs e)
        {
            if (txtRightlowerPtY1 == null)
                return;

            // Y values use the same scheme, with 1199 as the upper bound.
            CheckTxtboxNum(txtLeftupPtY1, 0, Convert.ToInt32(txtRightlowerPtY1.Text));
            SetReadAreaPts();
            m_main.GetUC.GetUCImage.SetDrawRect(m_fpts, m_lpts);

            /// 読取領域枠の表示／非表示をセットし表示する
            m_main.GetUC.GetUCImage.ReadAreasVisibility(m_isEnabled);
        }

        private void txtRightlowerPtY1_LostFocus(object sender, RoutedEventArgs e)
        {
            if (txtLeftupPtY1 == null)
                return;
            // Right-lower Y runs from the left-upper Y up to 1199.
            CheckTxtboxNum(txtRightlowerPtY1, Convert.ToInt32(txtLeftupPtY1.Text), 1199);
            SetReadAreaPts();
            m_main.GetUC.GetUCImage.SetDrawRect(m_fpts, m_lpts);

            /// 読取領域枠の表示／非表示をセットし表示する
            m_main.GetUC.GetUCImage.ReadAreasVisibility(m_isEnabled);
        }

        private void txtLeftupPtX2_LostFocus(object sender, RoutedEventArgs e)
        {
            if (txtRightlowerPtX2 == null)
                return;
            // Area 2 repeats the area 1 scheme with its own boxes.
            CheckTxtboxNum(txtLeftupPtX2, 0, Convert.ToInt32(txtRightlowerPtX2.Text));
            SetReadAreaPts();
            m_main.GetUC.GetUCImage.SetDrawRect(m_fpts, m_lpts);

            /// 読取領域枠の表示／非表示をセットし表示する
            m_main.GetUC.GetUCImage.ReadAreasVisibility(m_isEnabled);
        }

        private void txtLeftupPtY2_LostFocus(object sender, RoutedEventArgs e)
        {
            if (txtRightlowerPtY2 == null)
                return;
            CheckTxtboxNum(txtLeftupPtY2, 0, Convert.ToInt32(txtRightlowerPtY2.Text));
            SetReadAreaPts();
            m_main.GetUC.GetUCImage.SetDrawRect(m_fpts, m_lpts);

            /// 読取領域枠の表示／非表示をセットし表示する
            m_main.GetUC.GetUCImage.ReadAreasVisibility(m_isEnabled);
        }

        private void txtRightlowerPtX2_LostFocus(object sender, RoutedEventArgs e)
        {
            if (txtLeftupPtX2 == null)
                return;

            CheckTxtboxNum(txtRightlowerPtX2, Convert.ToInt32(txtLeftupPtX2.Text), 1919);
            SetReadAreaPts();
            m_main.GetUC.GetUCImage.SetDrawRect(m_fpts, m_lpts);

            /// 読取領域枠の表示／非表示をセットし表示する
            m_main.GetUC.GetUCImage.ReadAreasVisibility(m_isEnabled);
        }

        private void txtRightlowerPtY2_LostFocus(object sender, RoutedEventArgs e)
        {
            if (txtLeftupPtY2 == null)
                return;

            CheckTxtboxNum(txtRightlowerPtY2, Convert.ToInt32(txtLeftupPtY2.Text), 1199);
            SetReadAreaPts();
            m_main.GetUC.GetUCImage.SetDrawRect(m_fpts, m_lpts);

            /// 読取領域枠の表示／非表示をセットし表示する
            m_main.GetUC.GetUCImage.ReadAreasVisibility(m_isEnabled);
        }

        private void txtLeftupPtX3_LostFocus(object sender, RoutedEventArgs e)
        {
            if (txtRightlowerPtX3 == null)
                return;
            // Area 3 repeats the same scheme.
            CheckTxtboxNum(txtLeftupPtX3, 0, Convert.ToInt32(txtRightlowerPtX3.Text));
            SetReadAreaPts();
            m_main.GetUC.GetUCImage.SetDrawRect(m_fpts, m_lpts);

            /// 読取領域枠の表示／非表示をセットし表示する
            m_main.GetUC.GetUCImage.ReadAreasVisibility(m_isEnabled);
        }


        private void txtLeftupPtY3_LostFocus(object sender, RoutedEventArgs e)
        {
            if (txtRightlowerPtY3 == null)
                return;
            CheckTxtboxNum(txtLeftupPtY3, 0, Convert.ToInt32(txtRightlowerPtY3.Text));
            SetReadAreaPts();
            m_main.GetUC.GetUCImage.SetDrawRect(m_fpts, m_lpts);

            /// 読取領域枠の表示／非表示をセットし表示する
            m_main.GetUC.GetUCImage.ReadAreasVisibility(m_isEnabled);
        }

        private void txtRightlowerPtX3_LostFocus(object sender, RoutedEventArgs e)
        {
            if (txtLeftupPtX3 == null)
                return;

            CheckTxtboxNum(txtRightlowerPtX3, Convert.ToInt32(txtLeftupPtX3.Text), 1919);
            SetReadAreaPts();
            m_main.GetUC.GetUCImage.SetDrawRect(m_fpts, m_lpts);

            /// 読取領域枠の表示／非表示をセットし表示する
            m_main.GetUC.GetUCImage.ReadAreasVisibility(m_isEnabled);
        }

        private void txtRightlowerPtY3_LostFocus(object sender, RoutedEventArgs e)
        {
            if (txtLeftupPtY3 == null)
                return;

            CheckTxtboxNum(txtRightlowerPtY3, Convert.ToInt32(txtLeftupPtY3.Text), 1199);
            SetReadAreaPts();
            m_main.GetUC.GetUCImage.SetDrawRect(m_fpts, m_lpts);

            /// 読取領域枠の表示／非表示をセットし表示する
            m_main.GetUC.GetUCImage.ReadAreasVisibility(m_isEnabled);
        }

        private void txtLeftupPtX4_LostFocus(object sender, RoutedEventArgs e)
        {
            if (txtRightlowerPtX4 == null)
                return;
            // Area 4 repeats the same scheme.
            CheckTxtboxNum(txtLeftupPtX4, 0, Convert.ToInt32(txtRightlowerPtX4.Text));
            SetReadAreaPts();
            m_main.GetUC.GetUCImage.SetDrawRect(m_fpts, m_lpts);

            /// 読取領域枠の表示／非表示をセットし表示する
            m_main.GetUC.GetUCImage.ReadAreasVisibility(m_isEnabled);
        }

        private void txtLeftupPtY4_LostFocus(object sender, RoutedEventArgs e)
        {
            if (txtRightlowerPtY4 == null)
                return;

            CheckTxtboxNum(txtLeftupPtY4, 0, Convert.ToInt32(txtRightlowerPtY4.Text));
            SetReadAreaPts();
            m_main.GetUC.GetUCImage.SetDrawRect(m_fpts, m_lpts);

            /// 読取領域枠の表示／非表示をセットし表示する
            m_main.GetUC.GetUCImage.ReadAreasVisibility(m_isEnabled);
        }

        private void txtRightlowerPtX4_LostFocus(object sender, RoutedEventArgs e)
        {
            if (txtLeftupPtX4 == null)
                return;

            CheckTxtboxNum(txtRightlowerPtX4, Convert.ToInt32(txtLeftupPtX4.Text), 1919);
            SetReadAreaPts();
            m_main.GetUC.GetUCImage.SetDrawRect(m_fpts, m_lpts);

            /// 読取領域枠の表示／非表示をセットし表示する
            m_main.GetUC.GetUCImage.ReadAreasVisibility(m_isEnabled);
        }

        private void txtRightlowerPtY4_LostFocus(object sender, RoutedEventArgs e)
        {
            if (txtLeftupPtY4 == null )
                return;

            CheckTxtboxNum(txtRightlowerPtY4, Convert.ToInt32(txtLeftupPtY4.Text), 1199);
            SetReadAreaPts();
            m_main.GetUC.GetUCImage.SetDrawRect(m_fpts, m_lpts);

            /// 読取領域枠の表示／非表示をセットし表示する
            m_main.GetUC.GetUCImage.ReadAreasVisibility(m_isEnabled);
        }

        private void txtBaseCenterX_LostFocus(object sender, RoutedEventArgs e)
        {
            // The centre is checked against the full coordinate range; SetReadAreaPts then clamps
            // the symbol's upper-left corner derived from it.
            CheckTxtboxNum(txtBaseCenterX, 0, 1919);
            SetReadAreaPts();
            m_main.GetUC.GetUCImage.SetDrawRect(m_fpts, m_lpts);

            /// 読取領域枠の表示／非表示をセットし表示する
            m_main.GetUC.GetUCImage.ReadAreasVisibility(m_isEnabled);
        }

        private void txtBaseCenterY_LostFocus(object sender, RoutedEventArgs e)
        {
            CheckTxtboxNum(txtBaseCenterY, 0, 1199);
            SetReadAreaPts();
            m_main.GetUC.GetUCImage.SetDrawRect(m_fpts, m_lpts);

            /// 読取領域枠の表示／非表示をセットし表示する
            m_main.GetUC.GetUCImage.ReadAreasVisibility(m_isEnabled);
        }

        private void txtBaseLength1_LostFocus(object sender, RoutedEventArgs e)
        {
            // CheckTxtboxNum returns false only when the box is null; this first check uses 0-960.
            if (CheckTxtboxNum(txtBaseLength1, 0, 960))
            {
                // A second check, from Length2 up to 960, keeps Length1 the longer side, as
                // SetReadAreaPram assigns it.
                txtBaseLength1.Text = MyCheck.CheckNumberRange(txtBaseLength1.Text, Convert.ToInt32(txtBaseLength2.Text), 960);
                SetReadAreaPts();
                m_main.GetUC.GetUCImage.SetDrawRect(m_fpts, m_lpts);

                /// 読取領域枠の表示／非表示をセットし表示する
                m_main.GetUC.GetUCImage.ReadAreasVisibility(m_isEnabled);
            }
        }

        private void txtBaseLength2_LostFocus(object sender, RoutedEventArgs e)
        {
            if (CheckTxtboxNum(txtBaseLength2, 0, 600))
            {
                // Length2 is checked against 0 up to Length1, after its own 0-600 check.
                txtBaseLength2.Text = MyCheck.CheckNumberRange(txtBaseLength2.Text, 0, Convert.ToInt32(txtBaseLength1.Text));
                SetReadAreaPts();
                m_main.GetUC.GetUCImage.SetDrawRect(m_fpts, m_lpts);

                /// 読取領域枠の表示／非表示をセットし表示する
                m_main.GetUC.GetUCImage.ReadAreasVisibility(m_isEnabled);
            }
        }
        public double GetSymbolAngle
        {
            get
            {
                return m_symbolAngle;
            }
        }

        /// <summary>
        /// テキストボックスの中身が数値であるかをチェックする
        /// </summary>
        /// <param name="mainBox">テキストボックス</param>
        /// <param name="min">最小値</param>
        /// <param name="max">最大値</param>
        /// <returns>true 数値である false数値でない</returns>
        private bool CheckTxtboxNum(TextBox mainBox, int min, int max)
        {
            // Returns false only for a null box. Empty or non-integer text, such as abc, is first
            // replaced by 0, and the MyCheck calls then receive the text with the given min and
            // max.
            int val = 0;

            if (mainBox == null)
                return false;

            if (mainBox.Text == "" || !Int32.TryParse(mainBox.Text, out val))
                mainBox.Text = "0";

            mainBox.Text = MyCheck.CheckStringIsInteger(mainBox.Text);
            mainBox.Text = MyCheck.CheckNumberRange(mainBox.Text, min, max);

            return true;
        }

        private void txtHeight_LostFocus(object sender, RoutedEventArgs e)
        {
            // The range 1 to 600 matches the cap that SetReadAreaPram puts on a captured height.
            CheckTxtboxNum(txtHeight, 1, 600);
        }

        private void txtMinSection_LostFocus(object sender, RoutedEventArgs e)
        {
            if (CheckTxtboxNum(txtMinSection, 1, 50) == false)
                return;

            // Keeps the minimum not above the maximum by raising the maximum: min 30 with max 20
            // makes max 30.
            if (Int32.Parse(txtMinSection.Text) > Int32.Parse(txtMaxSection.Text))
                txtMaxSection.Text = txtMinSection.Text;
        }

        private void txtMaxSection_LostFocus(object sender, RoutedEventArgs e)
        {
            if (CheckTxtboxNum(txtMaxSection, 1, 50) == false)
                return;

            // Here the minimum moves down instead: max 10 with min 20 makes min 10.
            if (Int32.Parse(txtMinSection.Text) > Int32.Parse(txtMaxSection.Text))
                txtMinSection.Text = txtMaxSection.Text;
        }

        private void txtNoizeReject_LostFocus(object sender, RoutedEventArgs e)
        {
            CheckTxtboxNum(txtNoizeReject, 0, 10000);
        }

        private void txtEditFpt_LostFocus(object sender, RoutedEventArgs e)
        {
            if (CheckTxtboxNum(txtEditFpt, 1, 50) == false)
                return;

            // Start plus end may not exceed 51, and the end is reduced to fit, so start 40 with
            // end 20 sets end to 11.
            if (( Int32.Parse(txtEditFpt.Text) + Int32.Parse(txtEditLpt.Text) ) > 51)
                txtEditLpt.Text = ( 51 - Int32.Parse(txtEditFpt.Text) ).ToString();
        }

        private void txtEditLpt_LostFocus(object sender, RoutedEventArgs e)
        {
            if (CheckTxtboxNum(txtEditLpt, 1, 50) == false)
                return;

            // Editing the end also adjusts the end itself, never the start.
            if (( Int32.Parse(txtEditFpt.Text) + Int32.Parse(txtEditLpt.Text) ) > 51)
                txtEditLpt.Text = ( 51 - Int32.Parse(txtEditFpt.Text) ).ToString();
        }

        private RegularExpression window;

        private void SetupRegularExpression_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The shared result is cleared first, so a result left by an earlier dialog is not
            // taken for this one.
            m_main.SetRegularExpression = "";
            // ShowDialog blocks until the dialog closes, so the result is read afterwards.
            window = new RegularExpression(m_main);
            window.ShowDialog();

            // Only OK sets a result; an empty one (Cancel) leaves the current pattern unchanged.
            // The row is written directly so the dialog result is stored even if no change event
            // fires.
            if (m_main.GetRegularExpression.Length > 0)
            {
                cmbExpression.Text = m_main.GetRegularExpression;
                m_Ocr2XmlStr[cmbSelectArea.SelectedIndex, 9] = cmbExpression.Text;
            }
        }

        /// <summary>
        /// Runs each time the control is loaded: applies the coordinate mode and area visibility,
        /// then refreshes the area names from the host.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            cmbReadAreaNo.SelectedIndex = 0;

            btnOK.IsEnabled = true;

            SelectViewAreas();


            // In continuous read mode, sending is disabled.
            if (m_main.GetSetReadMode == Constants.ReadModes.CONTINUE)
            {
                btnOK.IsEnabled = false;
            }



            /// 読取領域枠の表示／非表示をセットし表示する
            m_main.GetUC.GetUCImage.ReadAreasVisibility(m_isEnabled);

            // Runs last and rebuilds both area combos from the host's names.
            SetViewNames();
        }

        //表示するエリアの設定
        private void DisplayRect()
        {
            // GetUC is null while the host is still being built, and nothing can be drawn then.
            if (m_main.GetUC != null)
            {
                SetReadAreaPts();
                m_main.GetUC.GetUCImage.SetDrawRect(m_fpts, m_lpts);

                /// 読取領域枠の表示／非表示をセットし表示する
                if (cmbBaseSymbol.SelectedIndex == 0)
                {
                    // In absolute mode the symbol rectangle is hidden; in relative mode index 0
                    // stays as SelectViewAreas set it.
                    m_isEnabled[0] = false;
                }

                m_main.GetUC.GetUCImage.ReadAreasVisibility(m_isEnabled);
            }
        }

        /// <summary>
        /// Redraws from the current m_fpts and m_lpts without re-reading the boxes.
        /// </summary>
        public void RenewReadArea()
        {
            m_main.GetUC.GetUCImage.SetDrawRect(m_fpts, m_lpts);
        }


        /// <summary>
        /// Pushes the host's four area names into the name boxes and rebuilds both area combo boxes
        /// from them.
        /// </summary>
        private void SetViewNames()
        {
            txtReadArea1Name.Text = m_main.GetSetREADAREA1;
            txtReadArea2Name.Text = m_main.GetSetREADAREA2;
            txtReadArea3Name.Text = m_main.GetSetREADAREA3;
            txtReadArea4Name.Text = m_main.GetSetREADAREA4;
            // Items.Clear resets the selection to -1, so the index is saved and restored;
            // cmbSelectArea_SelectionChanged ignores the -1 in between.
            int index = cmbSelectArea.SelectedIndex;

            cmbSelectArea.Items.Clear();
            cmbSelectArea.Items.Add(m_main.GetSetREADAREA1);
            cmbSelectArea.Items.Add(m_main.GetSetREADAREA2);
            cmbSelectArea.Items.Add(m_main.GetSetREADAREA3);
            cmbSelectArea.Items.Add(m_main.GetSetREADAREA4);
            cmbSelectArea.SelectedIndex = index;

            // Same layout as in SetCmbs, with the prompt and the symbol first, so index minus one
            // still maps to DrawReadArea's numbering.
            cmbReadAreaNo.Items.Clear();
            cmbReadAreaNo.Items.Add("設定する項目を選択して下さい");
            cmbReadAreaNo.Items.Add("シンボル");
            cmbReadAreaNo.Items.Add(m_main.GetSetREADAREA1);
            cmbReadAreaNo.Items.Add(m_main.GetSetREADAREA2);
            cmbReadAreaNo.Items.Add(m_main.GetSetREADAREA3);
            cmbReadAreaNo.Items.Add(m_main.GetSetREADAREA4);
            cmbReadAreaNo.SelectedIndex = 0;

        }

        private void imgIconPen_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Pen mode is allowed only when the host reports a view ratio of exactly 1.
            if (m_main.GetViewImgSizeRatio != 1)
            {
                MessageBox.Show("出力サイズ1/1で取得した画像でしかこの操作は出来ません。", "警告", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            else
            {
                // Passing the current flag toggles pen mode.
                GetRectPts(m_isDrawRect);
            }
        }

        /// <summary>
        /// Sends all settings, first offering to switch the output image when symbol-relative
        /// coordinates are in use.
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            if (cmbBaseSymbol.SelectedIndex != 0)
            {
                // Asks only when the output image is set to the OUTIMAGE=0 command. Yes switches
                // through SetOutImgAffine, No sends without switching, and Cancel sends nothing.
                if (m_main.GetUC.GetUCOutput.GetOutimage == "OUTIMAGE=0")
                {
                    MessageBoxResult result = MessageBox.Show("出力画像の設定を「原画像」から「処理画像」（位置とサイズを補正した画像）に切り替えますか？\n" +
                        "処理画像に設定するとシンボル位置に読取エリア枠を表示します。", "確認", MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
                    if (result == MessageBoxResult.Yes)
                    {
                        m_main.GetUC.GetUCOutput.SetOutImgAffine(true);
                    }
                    else if (result == MessageBoxResult.Cancel)
                    {
                        return;
                    }
                }
            }
            // Sending happens only when CheckRecevingImage returns false; otherwise the click does
            // nothing more.
            if (!m_main.CheckRecevingImage())
            {
                // SendParams also refreshes m_OCR2Deff and m_ocrEnabled.
                SendParams();
                // Afterwards m_Ocr1XmlStr mirrors what was just sent.
                SetOCR1XmlParams();
                m_main.SetCommentTxt("設定をスキャナに送信しました");
            }
        }

        private void cmbDictionary_LostFocus(object sender, RoutedEventArgs e)
        {
            // An empty name, or one over 20 characters, falls back to industrial, the default list
            // item, before the row is stored.
            if (cmbDictionary.Text.Length == 0 || cmbDictionary.Text.Length > 20)
            {
                cmbDictionary.Text = "industrial";
            }
            SetCtrls2ToXml(cmbSelectArea.SelectedIndex, false);
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // Clears indexes 0-4 only, then hides those rectangles on the image control.
            Array.Clear(m_isAreasVisibilty, 0, 5);
            m_main.GetUC.GetUCImage.SetIsReadAreaVisibilty = m_isAreasVisibilty;
            m_main.GetUC.GetUCImage.ReadAreasVisibility(m_isAreasVisibilty);
        }

        private void cmbReadAreaNo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Choosing the symbol in absolute mode is refused: DrawReadArea(0, false) stops
            // capture, and the warning replaces the symbol help text.
            if (cmbBaseSymbol.SelectedIndex == 0 && cmbReadAreaNo.SelectedIndex == 1)
            {
                DrawReadArea(cmbReadAreaNo.SelectedIndex - 1, false);
                m_main.SetCommentTxt("絶対座標では、シンボルの設定をすることは出来ません。");
            }
            else
            {
                // The prompt item maps to -1, which stops capture; GetUC is null while the host is
                // still being built.
                if (m_main.GetUC != null)
                {
                    DrawReadArea(cmbReadAreaNo.SelectedIndex - 1, true);
                }
            }


        }

        /// <summary>
        /// Status help for DrawReadArea's index: 0 symbol, 1-4 read areas, 5 character height. Both
        /// -1 and anything above 5 clear the text.
        /// </summary>
        private void SetHelp(int index)
        {
            if (index < 0)
            {
                m_main.SetCommentTxt("");
            }
            else if (index == 0)
            {
                m_main.SetCommentTxt("余白が出来ないように、読ませるシンボルを囲んでください。");

            }
            else if (index <= 4)
            {
                m_main.SetCommentTxt("読ませたい文字が中心に来るように文字を囲って下さい");
            }
            else if (index == 5)
            {
                m_main.SetCommentTxt("余白が出来ないように、高さを計測したい文字を囲って下さい");
            }
            else
            {
                m_main.SetCommentTxt("");

            }
        }

        private void checkReadOthers_Click(object sender, RoutedEventArgs e)
        {
            SetCtrls2ToXml(cmbSelectArea.SelectedIndex, false);
        }

        private void cmbExpression_LostFocus(object sender, RoutedEventArgs e)
        {
            // A backslash anywhere resets the whole pattern to .* after a warning.
            const char BACKSLASH = '\\';
            string inputStr = cmbExpression.Text;
            char inVal;

            //バックスラッシュ"\"が入力されていないかチェック
            for (int i = 0; i < inputStr.Length; i++)
            {
                inVal = inputStr[i];
                if (inVal == BACKSLASH)
                {

                    MessageBox.Show("バックスラッシュは入力出来ません。", "確認", MessageBoxButton.OK, MessageBoxImage.Warning);
                    cmbExpression.Text = ".*";
                    return;
                }
            }

            // ブランク時自動的に[.*]を入れる
            if (cmbExpression.Text.Length == 0)
            {
                // A blank pattern becomes .*, the same default that SendOCR2ToScnr sends.
                cmbExpression.Text = ".*";
            }
        }
        // シンボル項目　選択状態で有効、設定を切り替える
        private void SymbolDisabled(bool enabled)
        {
            // The argument is applied as IsEnabled, so true enables the four symbol boxes.
            txtBaseCenterX.IsEnabled = enabled;
            txtBaseCenterY.IsEnabled = enabled;
            txtBaseLength1.IsEnabled = enabled;
            txtBaseLength2.IsEnabled = enabled;
        }

        private void cmbBaseSymbol_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        /// <summary>
        /// Applies the coordinate mode. Absolute (index 0) disables the symbol boxes and hides the
        /// symbol rectangle, while relative enables and shows them; the height rectangle stays
        /// hidden either way. It then resets the target picker and redraws.
        /// </summary>
        private void SelectViewAreas()
        {
            if (cmbBaseSymbol.SelectedIndex == 0)
            {
                SymbolDisabled(false);
                m_isEnabled[0] = false;
                // A new array is handed over each time, so later edits of m_isEnabled do not
                // change it.
                m_main.GetUC.GetUCImage.SetIsReadAreaVisibilty = new bool[6] { false, true, true, true, true, false };
            }
            else
            {
                SymbolDisabled(true);
                m_isEnabled[0] = true;
                m_main.GetUC.GetUCImage.SetIsReadAreaVisibilty = new bool[6] { true, true, true, true, true, false };

            }

            cmbReadAreaNo.SelectedIndex = 0;
            // DisplayRect re-reads every coordinate box, so it throws if any of them holds
            // non-numeric text.
            DisplayRect();
        }

        private void txtBaseAngle_TextChanged(object sender, TextChangedEventArgs e)
        {

        }

        /// <summary>
        /// Checked and Unchecked also fire when SetCtrlFromXmlArray sets IsChecked in code, unlike
        /// Click, so the groups follow every loaded row.
        /// </summary>
        private void checkEnabled_Checked(object sender, RoutedEventArgs e)
        {
            grpBasic.IsEnabled = checkEnabled.IsChecked.Value;
            grpDetail.IsEnabled = checkEnabled.IsChecked.Value;
        }

        private void checkEnabled_Unchecked(object sender, RoutedEventArgs e)
        {
            grpBasic.IsEnabled = checkEnabled.IsChecked.Value;
            grpDetail.IsEnabled = checkEnabled.IsChecked.Value;
        }

        /// <summary>
        /// Names go to the host, and SetViewNames reads them back when filling the area combos.
        /// </summary>
        private void txtReadArea1Name_TextChanged(object sender, TextChangedEventArgs e)
        {
            m_main.GetSetREADAREA1 = txtReadArea1Name.Text;
        }

        private void txtReadArea2Name_TextChanged(object sender, TextChangedEventArgs e)
        {
            m_main.GetSetREADAREA2 = txtReadArea2Name.Text;
        }

        private void txtReadArea3Name_TextChanged(object sender, TextChangedEventArgs e)
        {
            m_main.GetSetREADAREA3 = txtReadArea3Name.Text;
        }

        private void txtReadArea4Name_TextChanged(object sender, TextChangedEventArgs e)
        {
            m_main.GetSetREADAREA4 = txtReadArea4Name.Text;
        }

        private void cmbReadAreaNo_LostFocus(object sender, RoutedEventArgs e)
        {
            if (m_main.GetUC != null)
            {
                // Choosing any target other than the prompt is reverted when the view ratio is not
                // 1.
                if (m_main.GetViewImgSizeRatio != 1 && cmbReadAreaNo.SelectedIndex != 0)
                {
                    cmbReadAreaNo.SelectedIndex = 0;
                    MessageBox.Show("出力サイズ1/1で取得した画像でしかこの操作は出来ません。", "警告", MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
        }

        private void cmbBaseSymbol_LostFocus(object sender, RoutedEventArgs e)
        {
            if (m_main.GetUC == null)
            {
                return;
            }
            // The coordinate mode takes effect when this combo loses focus.
            SelectViewAreas();
        }

        /// <summary>
        /// Runs the host's variable threshold on the selected area, with a square mask whose side
        /// is the character height. For example, area 1 at (100,50)-(400,150) with height 40 gives
        /// start (100,50), size 300 x 100 and mask 40 x 40.
        /// </summary>
        private void btnVarthreshold_Click(object sender, RoutedEventArgs e)
        {
            // Shows a wait cursor while the host works; it is reset after the call returns.
            this.Cursor = Cursors.Wait;

            int height = Int32.Parse(txtHeight.Text);
            Int32 selectedArea = cmbSelectArea.SelectedIndex;
            bool isWhite = radioWhite.IsChecked.Value;

            Point startPt = getStartPt(selectedArea);
            Size areaSize = getAreaSize(selectedArea);
            Size maskSize = new Size(height, height);

            m_main.actVarThreshold(startPt, areaSize, maskSize,isWhite);

            this.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Index 0-3 maps to read areas 1-4, and the size is right-lower minus left-upper; any
        /// other index gives an empty Size.
        /// </summary>
        private Size getAreaSize(Int32 No)
        {
            Size result;
            result = new Size();

            switch (No)
            {
                case 0:
                    result.Width = int.Parse(txtRightlowerPtX1.Text) - int.Parse(txtLeftupPtX1.Text);
                    result.Height = int.Parse(txtRightlowerPtY1.Text) - int.Parse(txtLeftupPtY1.Text);
                    break;
                case 1:
                    result.Width = int.Parse(txtRightlowerPtX2.Text) - int.Parse(txtLeftupPtX2.Text);
                    result.Height = int.Parse(txtRightlowerPtY2.Text) - int.Parse(txtLeftupPtY2.Text);
                    break;
                case 2:
                    result.Width = int.Parse(txtRightlowerPtX3.Text) - int.Parse(txtLeftupPtX3.Text);
                    result.Height = int.Parse(txtRightlowerPtY3.Text) - int.Parse(txtLeftupPtY3.Text);
                    break;
                case 3:
                    result.Width = int.Parse(txtRightlowerPtX4.Text) - int.Parse(txtLeftupPtX4.Text);
                    result.Height = int.Parse(txtRightlowerPtY4.Text) - int.Parse(txtLeftupPtY4.Text);
                    break;
            }

            return result;
        }

        /// <summary>
        /// Same mapping as getAreaSize; returns the area's left-upper corner, or (0,0) for any
        /// other index.
        /// </summary>
        private Point getStartPt(Int32 No)
        {
            Point result;
            result = new Point();

            switch (No)
            {
                case 0:
                    result.X = int.Parse(txtLeftupPtX1.Text);
                    result.Y = int.Parse(txtLeftupPtY1.Text);
                    break;
                case 1:
                    result.X = int.Parse(txtLeftupPtX2.Text);
                    result.Y = int.Parse(txtLeftupPtY2.Text);
                    break;
                case 2:
                    result.X = int.Parse(txtLeftupPtX3.Text);
                    result.Y = int.Parse(txtLeftupPtY3.Text);
                    break;
                case 3:
                    result.X = int.Parse(txtLeftupPtX4.Text);
                    result.Y = int.Parse(txtLeftupPtY4.Text);
                    break;
            }
            return result;
        }

        /// <summary>
        /// Command strings for the scanner's demo setting; GetCheckingDemo returns DEMO1.
        /// </summary>
        private class DemoList
        {
            public const string NORMAL = "DEMO=0";
            public const string DEMO1 = "DEMO=1";
            public const string DEMO2 = "DEMO=2";
            public const string DEMO3 = "DEMO=3";
        }
    }
}
