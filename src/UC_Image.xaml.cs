/*
 * Shows the received image, lets the user drag out read-area rectangles on it, and keeps five area
 * outlines and one pen outline over the picture. A drag runs through the mouse handlers in order.
 * Mouse move tracks the pointer in control coordinates and in source-image pixels. Left button
 * down takes the start corner. Left button up, on the image or on the rubber band, takes the end
 * corner, copies the rubber band into the slot chosen by SetDrawReadAreaIndex and hands the
 * corners to the OCR settings. Dragging is possible only while drawing mode is on through
 * GetSetDrawRect, and a right-button release turns it off. SetDrawRect and DrawResultRect work the
 * other way, scaling stored source coordinates into outlines or colored result rectangles.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace ViT
{
    /// <summary>
    /// UC_Image.xaml の相互作用ロジック
    /// </summary>
    public partial class UC_Image : UserControl
    {
        /// <summary>
        /// Main window that supplies presets, verification types, the view ratio, the comment text,
        /// the received image data and the OCR settings control.
        /// </summary>
        MainWindow m_main;
        /// <summary>
        /// Slot the next finished drag is stored into: 0 to 4 select the read-area outlines and 5
        /// the pen outline. It also picks the rubber band's color.
        /// </summary>
        int m_DrawReadAreaIndex;
        /// <summary>
        /// Base image set by UpdataImage. While it is null the save icon stays hidden, and DrawGrid
        /// redraws from it.
        /// </summary>
        WriteableBitmap m_bmp = null;
        WriteableBitmap m_resultBmp = null;
        /// <summary>
        /// Set between left button down and release, separate from m_isDrawRect, which only enables
        /// drawing.
        /// </summary>
        bool m_isDrawingRect = false; //矩形選択ドラック中
        /// <summary>
        /// Last pointer position converted to source-image pixels by the mouse move handler; both
        /// corners of a drag are copied from it.
        /// </summary>
        Point m_srcImgPt = new Point(0,0);
        Point m_mousePt = new Point(0,0);
        Size m_readAreaSize = new Size(0,0);
        /// <summary>
        /// Current pointer position in control coordinates, held as a margin so it lines up with
        /// the rubber band's margin.
        /// </summary>
        Thickness m_RectReadAreaMargin = new Thickness(0,0,0,0);
        bool m_isDrawRect = false; //矩形を描く（true）描かない（false）
        private bool m_isLoadedImage = true;
        int[] m_readAreaRect = new int[4];
        /// <summary>
        /// Start and end corners in source pixels. (0,0) doubles as the unset value, so a corner at
        /// pixel (0,0) reads as unset.
        /// </summary>
        Point m_rectFpt = new Point(0, 0);
        Point m_rectLpt = new Point(0, 0);
        /// <summary>
        /// Visibility flags restored after a drag: 0 to 4 for the read areas, 5 for the pen
        /// outline.
        /// </summary>
        bool[] m_isReadAreasVisibilty = new bool[6];
        /// <summary>
        /// Corners of the last finished drag, start corner first.
        /// </summary>
        Point[] m_readAreaPt = new Point[2];

        public UC_Image(MainWindow main)
        {
            m_main = main;
            InitializeComponent();
            // The rubber band, the save icon and every stored outline start hidden, and the
            // outlines start at zero size.
            rectReadArea.Visibility = Visibility.Hidden;
            imgDownload.Visibility = Visibility.Hidden;
            IniRectReadArea();
        }
        private void IniRectReadArea()
        {
            rectReadArea0.Visibility = Visibility.Hidden;
            rectReadArea1.Visibility = Visibility.Hidden;
            rectReadArea2.Visibility = Visibility.Hidden;
            rectReadArea3.Visibility = Visibility.Hidden;
            rectReadArea4.Visibility = Visibility.Hidden;
            rectPen.Visibility = Visibility.Hidden;
            rectReadArea0.Width = 0;
            rectReadArea0.Height = 0;
            rectReadArea1.Width = 0;
            rectReadArea1.Height = 0;
            rectReadArea2.Width = 0;
            rectReadArea2.Height = 0;
            rectReadArea3.Width = 0;
            rectReadArea3.Height = 0;
            rectReadArea4.Width = 0;
            rectReadArea4.Height = 0;
            rectPen.Width = 0;
            rectPen.Height = 0;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
        }

        public int SetDrawReadAreaIndex { set { m_DrawReadAreaIndex = value; } }

        /// <summary>
        /// 判定用のRectを描写する
        /// </summary>
        public void DrawResultRect(string[] resultText, Point[] leftupPts, Point[] rightlowerPts, double ratio,bool[] ocrena)
        {
            // Each of the five slots has its own border color. Slot 0 gets no fill, and slots 1 to
            // 4 get a fill from MyDraw.CheckVerification.
            Brush[] resultbrush = new Brush[5];
            Brush[] listbrush = new Brush[5];
            listbrush[0] = Brushes.Crimson;
            listbrush[1] = Brushes.DodgerBlue;
            listbrush[2] = Brushes.Green;
            listbrush[3] = Brushes.Goldenrod;
            listbrush[4] = Brushes.MediumOrchid;
            Point[] lupts = MyCommon.ResizePoints(leftupPts,ratio);
            Point[] rlpts = MyCommon.ResizePoints(rightlowerPts, ratio);
            // Border width scales with the image ratio and is truncated, e.g. ratio 0.5 gives 5
            // and ratio 0.25 gives 2.
            int PenWidth = (int)(10 * ratio);
            for (int i = 0; i < 5; i++)
            {
                // Only slots flagged in ocrena are drawn. ocrena, resultText and both point arrays
                // need at least five entries.
                if (ocrena[i])
                {

                    // Slots 1 to 4 are checked with preset and verification type i - 1, the slot's
                    // own text and the text in slot 0.
                    if (i != 0)
                    {
                        //判定
                        resultbrush[i] = MyDraw.CheckVerification(   m_main.GetUC.GetUCPreset.GetPreset[i - 1],
                            m_main.GetVeriType[i - 1],
                            resultText[i],
                            resultText[0],
                            null, new SolidColorBrush(Color.FromArgb(50, 0xFF, 0, 0)), null);
                    }
                    if (i == 0)
                    {
                        // Slot 0 is not drawn when its text is "BR".
                        if (resultText[0] == "BR")
                        {
                            continue;
                        }
                    }
                    // Half the pen width is passed to SetDrawRectangle together with the image's
                    // pixel size.
                    MyDraw.DrawRectangel(imgMain, resultbrush[i],
                        new System.Windows.Media.Pen(listbrush[i], PenWidth), m_main.SetDrawRectangle(lupts[i],rlpts[i],
                        (int)imgMain.Source.Width, (int)imgMain.Source.Height,
                        PenWidth / 2)
                        );
                }
            }
        }
    
        /// <summary>
        /// Entering this element shows the save icon only when m_bmp holds an image; leaving it
        /// hides the icon.
        /// </summary>
        private void rectangle2_MouseEnter(object sender, MouseEventArgs e)
        {
            if (m_bmp != null)
            {
                imgDownload.Visibility = Visibility.Visible;
            }
        }

        private void rectangle2_MouseLeave(object sender, MouseEventArgs e)
        {
            imgDownload.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Keeps the icon shown while the pointer is on the icon itself.
        /// </summary>
        private void imgDownload_MouseEnter(object sender, MouseEventArgs e)
        {
            if (m_bmp != null)
            {
                imgDownload.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// 矩形描写終了
        /// </summary>
        private void imageMain_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // A right-button release leaves drawing mode, clears the comment and hides the rubber
            // band, even in the middle of a drag.
            if (m_isDrawRect == true)
            {
                m_main.SetCommentTxt("");
                imgMain.Cursor = Cursors.Arrow;
                m_isDrawingRect = false;
                rectReadArea.Visibility = Visibility.Hidden;
                m_isDrawRect = false;
            }
        }

        /// <summary>
        /// 矩形表示
        /// </summary>
        public Visibility readRectVisibility
        {
            set { rectReadArea.Visibility = value; }
        }

        /// <summary>
        /// 矩形左上座標セットゲット
        /// </summary>
        public Point SetGetRectFpt
        {
            get { return m_rectFpt; }
            set { m_rectFpt = value; }
        }

        /// <summary>
        /// 矩形右下座標セットゲット
        /// </summary>
        public Point SetGetRectLpt
        {
            get { return m_rectLpt; }
            set { m_rectLpt = value; }
        }

        /// <summary>
        /// 描画する読取エリアの色変更
        /// </summary>
        /// <param name="index"></param>
        private void ColorDrawReadArea(int index)
        {
            // Same hues as DrawResultRect except that slot 2 uses DarkGreen, with slot 5, the pen
            // outline, in blue. Other indexes keep the current color.
            switch (index)
            {
                case 0:
                    rectReadArea.Stroke = Brushes.Crimson;
                    break;
                case 1:
                    rectReadArea.Stroke = Brushes.DodgerBlue;
                    break;
                case 2:
                    rectReadArea.Stroke = Brushes.DarkGreen;
                    break;
                case 3:
                    rectReadArea.Stroke = Brushes.Goldenrod;
                    break;
                case 4:
                    rectReadArea.Stroke = Brushes.MediumOrchid;
                    break;
                case 5:
                    rectReadArea.Stroke = Brushes.Blue;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 読取エリアの表示非表示の設定を書き込む
        /// </summary>
        public bool[] SetIsReadAreaVisibilty
        {
            // Replaces the stored flag array with the caller's array, which is applied at the end
            // of each drag.
            set { m_isReadAreasVisibilty = value; }
        }

        public void DrawReadAreas(int index)
        {
            // The rubber band serves as a carrier: its current margin and size are copied into the
            // outline for the index, 0 to 4 for areas and 5 for the pen. Other values do nothing.
            switch (index)
            {
                case 0:
                    rectReadArea0.Margin = rectReadArea.Margin;
                    rectReadArea0.Width = rectReadArea.Width;
                    rectReadArea0.Height = rectReadArea.Height;
                    break;
                case 1:
                    rectReadArea1.Margin = rectReadArea.Margin;
                    rectReadArea1.Width = rectReadArea.Width;
                    rectReadArea1.Height = rectReadArea.Height;
                    break;
                case 2:
                    rectReadArea2.Margin = rectReadArea.Margin;
                    rectReadArea2.Width = rectReadArea.Width;
                    rectReadArea2.Height = rectReadArea.Height;
                    break;
                case 3:
                    rectReadArea3.Margin = rectReadArea.Margin;
                    rectReadArea3.Width = rectReadArea.Width;
                    rectReadArea3.Height = rectReadArea.Height;
                    break;
                case 4:
                    rectReadArea4.Margin = rectReadArea.Margin;
                    rectReadArea4.Width = rectReadArea.Width;
                    rectReadArea4.Height = rectReadArea.Height;
                    break;
                case 5:
                    rectPen.Margin = rectReadArea.Margin;
                    rectPen.Width = rectReadArea.Width;
                    rectPen.Height = rectReadArea.Height;
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// 読取エリア表示非表示
        /// </summary>
        /// <param name="isAreasVisibility">読取エリアの表示非表示:boolean型サイズ6</param>
        public void ReadAreasVisibility(bool[] isAreasVisibility)
        {
            // All six outlines are hidden first, so only flagged ones end up visible. The array
            // needs six entries.
            rectReadArea0.Visibility = Visibility.Hidden;
            rectReadArea1.Visibility = Visibility.Hidden;
            rectReadArea2.Visibility = Visibility.Hidden;
            rectReadArea3.Visibility = Visibility.Hidden;
            rectReadArea4.Visibility = Visibility.Hidden;
            rectPen.Visibility = Visibility.Hidden;

            if (isAreasVisibility[0] == true)
            {
                rectReadArea0.Visibility = Visibility.Visible;
            }

            if (isAreasVisibility[1] == true)
            {
                rectReadArea1.Visibility = Visibility.Visible;
            }

            if (isAreasVisibility[2] == true)
            {
                rectReadArea2.Visibility = Visibility.Visible;
            }

            if (isAreasVisibility[3] == true)
            {
                rectReadArea3.Visibility = Visibility.Visible;
            }

            if (isAreasVisibility[4] == true)
            {
                rectReadArea4.Visibility = Visibility.Visible;
            }

            if (isAreasVisibility[5] == true)
            {
                rectPen.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// 矩形描写開始
        /// </summary>
        private void imageMain_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Acts only in drawing mode and only on images shown at ratio 1.0.
            if (m_isDrawRect == true)
            {
                if (m_main.GetViewImgSizeRatio != 1.0)
                {
                    System.Windows.MessageBox.Show("出力サイズ1/1で取得した画像でしかこの操作は出来ません。",
                        "警告",System.Windows.MessageBoxButton.OK,System.Windows.MessageBoxImage.Warning);
                    return;
                }

                // The image is centered in the control, so half the leftover width and height is
                // added to image-relative positions to place the rubber band. E.g. a control 800
                // wide with an image 600 wide gives 100.
                double space = (this.ActualWidth - imgMain.ActualWidth) / 2;
                double spaceY = (this.ActualHeight - imgMain.ActualHeight) / 2;
                m_isDrawingRect = true;
                imgMain.Cursor = Cursors.Cross;
                //左上の座標を格納
                m_rectFpt = m_srcImgPt;
                // The start corner comes from the source position last recorded by mouse move.
                // Clearing the end corner lets mouse move show the range while dragging.
                m_rectLpt = new Point(0, 0);
                m_mousePt = e.GetPosition(imgMain);
                m_RectReadAreaMargin.Left = m_mousePt.X + space;
                m_RectReadAreaMargin.Top = m_mousePt.Y + spaceY;
                rectReadArea.Margin = m_RectReadAreaMargin;
                rectReadArea.Visibility = Visibility.Visible;
                rectReadArea.Width = 1;
                rectReadArea.Height = 1;
                // Every stored outline is hidden during the drag; FinishWritingRect restores them
                // from m_isReadAreasVisibilty.
                bool[] isReadAreasVisibilty = new bool[6];
                ReadAreasVisibility(isReadAreasVisibilty);
                ColorDrawReadArea(m_DrawReadAreaIndex);
            }
        }

        /// <summary>
        /// 描かれている矩形座標の表示
        /// </summary>
        public void SetDrawRect(Point[] fpts, Point[] lpts)
        {
            // Nothing is drawn until an image is loaded, since the ratios need its pixel size.
            if (imgMain.Source == null)
            {
                return;
            }
            // Display-to-source ratios, e.g. a 1280-pixel-wide image shown 640 wide gives 0.5.
            double ratio = imgMain.ActualWidth / imgMain.Source.Width;
            double ratioY = imgMain.ActualHeight / imgMain.Source.Height;

            double space = (this.ActualWidth - imgMain.ActualWidth) / 2;
            double spaceY = (this.ActualHeight - imgMain.ActualHeight) / 2;

            int width = 0;
            int height = 0;

            Thickness rectmargin = new Thickness();

            // Each of the five read areas is laid out on the rubber band and copied into its
            // outline, so the rubber band is left with area 4's geometry, and fpts and lpts need
            // five entries. E.g. ratio 0.5, space 80 and corners (100,40) and (300,140) give left
            // 130 and width 100.
            for (int i = 0; i < 5; i++)
            {
                //幅と高さを格納
                width = (int)(lpts[i].X - fpts[i].X);
                // Both sizes are truncated to whole source pixels before scaling.
                height = (int)(lpts[i].Y - fpts[i].Y);

                //矩形を描く
                rectmargin.Left = fpts[i].X * ratio + space;
                rectmargin.Top = fpts[i].Y * ratioY + spaceY;
                rectReadArea.Margin = rectmargin;
                rectReadArea.Width = width * ratio;
                rectReadArea.Height = height * ratioY;
                DrawReadAreas(i);
            }
        }

        /// <summary>
        /// 矩形描写終了
        /// </summary>
        private void imageMain_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Releases on the image and on the rubber band both end the drag, since the pointer
            // can be over either.
            FinishWritingRect();
        }

        private void rectReadArea_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            FinishWritingRect();
        }

        public void SetRectSize(int num , Point fpt, Point lpt)
        {
            // Places the rubber band's top-left at fpt plus the centering offsets; its size is not
            // changed here.
            double space = (this.ActualWidth - imgMain.ActualWidth) / 2;
            double spaceY = (this.ActualHeight - imgMain.ActualHeight) / 2;

            m_RectReadAreaMargin.Left = fpt.X + space;
            m_RectReadAreaMargin.Top = fpt.Y + spaceY;
            rectReadArea.Margin = m_RectReadAreaMargin;
        }

        /// <summary>
        /// 矩形描写終了
        /// </summary>
        private void FinishWritingRect()
        {
            // Does nothing unless imageMain_MouseLeftButtonDown began a drag.
            if (m_isDrawingRect == true)
            {
                imgMain.Cursor = Cursors.Arrow;
                m_isDrawingRect = false;
                rectReadArea.Visibility = Visibility.Hidden;

                //右下の座標を格納
                m_rectLpt = m_srcImgPt;

                // The rubber band's geometry is copied into the chosen outline before the stored
                // visibility flags are reapplied.
                DrawReadAreas(m_DrawReadAreaIndex);

                ReadAreasVisibility(m_isReadAreasVisibilty);

                // A drag that did not go strictly right and down resets both corners to (0,0), and
                // those zeros are what is stored and passed to the OCR settings.
                if ((m_rectFpt.X >= m_rectLpt.X) || (m_rectFpt.Y >= m_rectLpt.Y))
                {
                    m_rectFpt = new Point(0, 0);
                    m_rectLpt = new Point(0, 0);
                }

                // Kept for GetSetReadArea.
                m_readAreaPt[0] = m_rectFpt;
                m_readAreaPt[1] = m_rectLpt;
                //読取エリアのサイズを読取エリアに設定する
                m_main.GetUC.GetUCOCR.SetReadAreaPram(m_DrawReadAreaIndex, m_rectFpt, m_rectLpt);
            }
        }

        /// <summary>
        /// 読取エリアを可視化する
        /// </summary>
        /// <param name="isView">表示する（ｔｒｕｅ）表示しない（ｆａｌｓｅ）</param>
        /// <param name="fpt">読取エリアの左上座標</param>
        /// <param name="lpt">読取エリアの右下座標</param>
        public void ViewRects(bool isView, Point[] fpt, Point[] lpt)
        {
            // Sets all six flags to isView, which also becomes the state restored after the next
            // drag.
            for (int i = 0; i < m_isReadAreasVisibilty.Length; i++)
            {
                m_isReadAreasVisibilty[i] = isView;
            }
            ReadAreasVisibility(m_isReadAreasVisibilty);
        }

        // 書き出すときに使用（本当に読み取った読取エリア）
        public Point[] GetSetReadArea
        {
            // Returns the array itself, so changes made by the caller alter the stored corners.
            get { return m_readAreaPt; }
            set { m_readAreaPt = value; }
        }

        public bool SetIsLoadImage
        {
            set { m_isLoadedImage = value; }
        }

        /// <summary>
        /// 矩形を描くか描かないか設定取得
        /// </summary>
        public bool GetSetDrawRect
        {
            // Turns drawing mode on or off; while it is off, left-button drags do not start.
            get { return m_isDrawRect; }
            set { m_isDrawRect = value; }
        }

        /// <summary>
        /// 画像フレーム内のマウス座標の取得
        /// </summary>
        private void imageMain_MouseMove(object sender, MouseEventArgs e)
        {
            // Runs only in drawing mode. It converts the pointer to source pixels and, during a
            // drag, grows the rubber band.
            if (m_isDrawRect == true)
            {
                double srcWidth = Math.Round(imgMain.Source.Width);
                double srcHeight = Math.Round(imgMain.Source.Height);
                double showWidth = imgMain.ActualWidth;
                double showHeight = imgMain.ActualHeight;
                // Source-to-display ratios, e.g. a source 1280 wide shown 640 wide gives 2, so
                // pointer x 100.4 maps to pixel 201 after rounding.
                double widthRatio = srcWidth / showWidth;
                double heightRatio = srcHeight / showHeight;

                double space = (this.ActualWidth - imgMain.ActualWidth) / 2;
                double spaceY = (this.ActualHeight - imgMain.ActualHeight) / 2;

                m_mousePt = e.GetPosition(imgMain);
                m_RectReadAreaMargin.Left = m_mousePt.X + space;
                m_RectReadAreaMargin.Top = m_mousePt.Y + spaceY;

                m_srcImgPt.X = Math.Round(m_mousePt.X * widthRatio);
                m_srcImgPt.Y = Math.Round(m_mousePt.Y * heightRatio);

                // Rounding can reach the image size at the far edge, so positions are clamped to
                // the last pixel.
                if (m_srcImgPt.X >= srcWidth)
                {
                    m_srcImgPt.X = srcWidth - 1;
                }
                if (m_srcImgPt.Y >= srcHeight)
                {
                    m_srcImgPt.Y = srcHeight - 1;
                }

                // With no start corner only the current pixel is shown. During a drag whose end is
                // unset, the range from start to pointer is shown instead.
                if ((m_rectFpt.X == 0) && (m_rectFpt.Y == 0))
                {//座標のみ
                    m_main.txtComment.Text = "(" + m_srcImgPt.X.ToString() + "," + m_srcImgPt.Y.ToString() + ")";
                }
                else if ((m_rectLpt.X == 0) && (m_rectLpt.Y == 0) && (m_isDrawingRect == true))
                {//読取エリアの位置表示
                    m_main.txtComment.Text = "(" + m_rectFpt.X.ToString() + "," + m_rectFpt.Y.ToString() + ") ～ (" + m_srcImgPt.X.ToString() + "," + m_srcImgPt.Y.ToString() + ")";
                    //サイズ＝[初期位置]－[移動後の位置]の絶対値
                    m_readAreaSize.Width = Math.Abs(m_RectReadAreaMargin.Left - rectReadArea.Margin.Left);
                    m_readAreaSize.Height = Math.Abs(m_RectReadAreaMargin.Top - rectReadArea.Margin.Top);

                    // The rubber band grows only while the pointer is right of or below its left
                    // or top edge. Moving back past the start leaves that size unchanged.
                    if ((m_RectReadAreaMargin.Left - rectReadArea.Margin.Left) >= 0)
                    {
                        rectReadArea.Width = m_readAreaSize.Width;
                    }
                    if ((m_RectReadAreaMargin.Top - rectReadArea.Margin.Top) >= 0)
                    {
                        rectReadArea.Height = m_readAreaSize.Height;
                    }
                }
            }

        }

        private void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {
            // Leaving the control hides the save icon unless a drag is running. In that case only
            // the cursor is reset and the drag stays active.
            if (m_isDrawingRect == false)
            {
                imgDownload.Visibility = Visibility.Hidden;
            }
            else
            {
                imgMain.Cursor = Cursors.Arrow;
            }
        }

        private void UserControl_MouseEnter(object sender, MouseEventArgs e)
        {
            // Entering shows the save icon only when an image is loaded and no drag is in
            // progress.
            if (m_bmp != null)
            {
                if (m_isDrawingRect == false)
                {
                    imgDownload.Visibility = Visibility.Visible;
                }
            }
        }

        private void imgDownload_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (imgMain.Source != null)
            {
                bool isSaveImage = false;
                // Passes both the displayed image and a bitmap rebuilt by Mars.GetBitmap from the
                // main window's received array and size. The comment is set only when SaveAs
                // returns true.
                isSaveImage = MySave.SaveAs(imgMain,
                    Mars.GetBitmap(m_main.GetSrcArray, m_main.GetSetRcvImgSize));
                if (isSaveImage == true)
                {
                    m_main.SetCommentTxt("画像を保存しました");
                }
            }
        }

        public WriteableBitmap GetImgSrc
        {
            get { return m_bmp; }
        }

        public void UpdataImage(WriteableBitmap bitmap)
        {
            // The clone gives this control its own copy, separate from the caller's bitmap.
            m_bmp = bitmap.Clone(); // これ絶対必要！
            imgMain.Source = m_bmp;
        }

        private void ucImage_SizeChanged(object sender, SizeChangedEventArgs e)
        {
        }

        private void imgMain_SizeChanged(object sender, SizeChangedEventArgs e)
        {
        }



        public void DrawGrid(int  gridWidth)
        {
            if (imgMain.Source == null)
            {
                return;
            }
            // Resetting Source to m_bmp first makes the grid start from the image given to
            // UpdataImage rather than from whatever is currently shown.
            imgMain.Source = m_bmp;
            MyDraw.DrawGrid(imgMain,
                                new Pen(Brushes.SkyBlue, 1), gridWidth);
        }

        /// <summary>
        /// 画像の取得
        /// </summary>
        public System.Windows.Media.ImageSource GetSetImage
        {
            get { return imgMain.Source; }

            set { imgMain.Source = value; }
        }
    }
}
