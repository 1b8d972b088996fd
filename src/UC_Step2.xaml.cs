/*
 * Second step of the startup wizard hosted by UC_Startup. On load it clears the read area in the
 * image control and draws frame 0. On Next it turns the drawn rectangle into an OCRBASE entry at
 * index 5 of the startup parameter array, then moves to page 3. The array is shared by reference
 * with UC_Startup, and the image control is reached through MainWindow.GetUC.GetUCImage.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;


namespace ViT
{
    /// <summary>
    /// UC_Step2.xaml の相互作用ロジック
    /// </summary>
    public partial class UC_Step2 : UserControl
    {

        private MainWindow m_main;
        private UC_Startup m_ucStartup;
        /// <summary>
        /// Visibility flags for six frames handed to the image control; only index 0 is changed
        /// here.
        /// </summary>
        private bool[] m_isAreasVisibilty;
        public string[] m_startupParams;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public UC_Step2(MainWindow main, UC_Startup startup)
        {
            m_main = main;
            m_ucStartup = startup;
            InitializeComponent();
            m_isAreasVisibilty = new bool[6];
        }

        /// <summary>
        /// 読取りエリア選択画面へ
        /// </summary>
        /// <param name="sender">myselfの参照</param>
        /// <param name="e">イベント</param>
        private void imgPre_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            m_ucStartup.SetContents(1);
        }

        /// <summary>
        /// 次の画面へ
        /// </summary>
        /// <param name="sender">myselfの参照</param>
        /// <param name="e">イベント</param>
        private void imgNext_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Point[] tmp = new Point[2];
            // Both corners are compared with (0,0), and the entry is written only when neither
            // corner is still at the origin.
            if (m_main.GetUC.GetUCImage.GetSetReadArea[0] != tmp[0] && m_main.GetUC.GetUCImage.GetSetReadArea[1] != tmp[1])
            {
                tmp = m_main.GetUC.GetUCImage.GetSetReadArea;
                // Half-sizes of the rectangle are truncated to int; corners (100,40) and (301,141)
                // give width 100, height 50 and center (200,90).
                int width = (int)(tmp[1].X - tmp[0].X) / 2;//リーダ設定のリージョン
                int height = (int)(tmp[1].Y - tmp[0].Y) / 2;// リージョン補正可能領域
                Point center = new Point(width + tmp[0].X, height + tmp[0].Y);
                // Index 5 must exist in the array taken from UC_Startup on load.
                m_startupParams[5] = "OCRBASE=" + center.X + "," + center.Y + "," + width + "," + height + ",,0.0";
                m_ucStartup.GetSetStartupParams = m_startupParams;
                m_isAreasVisibilty[0] = false;
                m_main.GetUC.GetUCImage.SetIsReadAreaVisibilty = m_isAreasVisibilty;
            }

            // Moves on to page 3 even when no area was drawn.
            m_ucStartup.SetContents(3);
        }

        /// <summary>
        /// どの枠線領域を描画するか決める
        /// </summary>
        /// <param name="index">描写する枠線領域</param>
        private void DrawReadArea(int index)
        {
            m_isAreasVisibilty[0] = false;// 使わない枠は非表示になる(描画はする)
            m_main.GetUC.GetUCImage.SetDrawReadAreaIndex = index;
            m_main.GetUC.GetUCImage.SetIsReadAreaVisibilty = m_isAreasVisibilty;
            m_main.GetUC.GetUCImage.GetSetDrawRect = true;
        }

        /// <summary>
        /// ローダイベント
        /// </summary>
        /// <param name="sender">Myselfの参照</param>
        /// <param name="e">イベント</param>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            Point[] read_area = { new Point(0, 0), new Point(0, 0) };
            m_main.GetUC.GetUCImage.GetSetReadArea = read_area;
            this.DrawReadArea(0);
            // Taken after the read area is reset, so imgNext edits the array that was current at
            // load time.
            m_startupParams = m_ucStartup.GetSetStartupParams;
        }
    }
}
