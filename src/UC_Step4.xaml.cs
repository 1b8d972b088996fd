/*
 * Code-behind for one step of a startup wizard. Buttons overlay a grid of 100, 75, 50 or 25 units
 * on the main image view, and radio buttons fill four read-area text boxes with the same values.
 * The previous and next images switch the wizard to pages 3 and 5. On load, the startup parameter
 * array is taken from UC_Startup; moving next writes the four OCRHEIGHT entries into it, hands it
 * back, and sends every entry to the main window as a command.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;


namespace ViT
{
    /// <summary>
    /// UC_Step4.xaml の相互作用ロジック
    /// </summary>
    public partial class UC_Step4 : UserControl
    {
        MainWindow m_main;
        UC_Startup m_ucStartup;
        /// <summary>
        /// Filled in UserControl_Loaded. Next writes entries 10 to 13, so the array must hold at
        /// least 14 entries and Loaded must have run first.
        /// </summary>
        public string[] m_startupParams;
        WriteableBitmap wbmp;

        public UC_Step4(MainWindow main, UC_Startup startup)
        {
            m_main = main;
            m_ucStartup = startup;
            InitializeComponent();
        }

        private void imgPre_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            m_ucStartup.SetContents(3);
        }

        private void imgNext_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            m_ucStartup.SetContents(5);
            // Entries 10 to 13 become OCRHEIGHT=1 to 4 followed by the matching box's text. For
            // example, choosing 75 for area 1 gives OCRHEIGHT=1,75, and a value typed into a box
            // is sent unchanged.
            m_startupParams[10] = "OCRHEIGHT=1," + txtReadArea1.Text;
            m_startupParams[11] = "OCRHEIGHT=2," + txtReadArea2.Text;
            m_startupParams[12] = "OCRHEIGHT=3," + txtReadArea3.Text;
            m_startupParams[13] = "OCRHEIGHT=4," + txtReadArea4.Text;
            m_ucStartup.GetSetStartupParams = m_startupParams;
            // Every entry is sent in array order, not only the four just updated.
            for (int i=0; i<m_startupParams.Length; i++)
            {
                m_main.SendCommand(m_startupParams[i]);
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            m_startupParams = m_ucStartup.GetSetStartupParams;
        }

        private void btn100_Click(object sender, RoutedEventArgs e)
        {
            // The grid buttons differ only in the spacing they pass to the image view's DrawGrid.
            m_main.GetUC.GetUCImage.DrawGrid(100);
        }

        private void btn75_Click(object sender, RoutedEventArgs e)
        {
            m_main.GetUC.GetUCImage.DrawGrid(75);
        }

        private void btn50_Click(object sender, RoutedEventArgs e)
        {
            m_main.GetUC.GetUCImage.DrawGrid(50);
        }

        private void btn25_Click(object sender, RoutedEventArgs e)
        {
            m_main.GetUC.GetUCImage.DrawGrid(25);
        }

        private void rb100area1_Checked(object sender, RoutedEventArgs e)
        {
            // Each radio handler only sets its area's text box; the value is sent only when Next
            // is pressed.
            txtReadArea1.Text = "100";
        }

        private void rb75area1_Checked(object sender, RoutedEventArgs e)
        {
            txtReadArea1.Text = "75";
        }

        private void rb50area1_Checked(object sender, RoutedEventArgs e)
        {
            txtReadArea1.Text = "50";
        }

        private void rb25area1_Checked(object sender, RoutedEventArgs e)
        {
            txtReadArea1.Text = "25";
        }

        private void rb100area2_Checked(object sender, RoutedEventArgs e)
        {
            txtReadArea2.Text = "100";
        }

        private void rb75area2_Checked(object sender, RoutedEventArgs e)
        {
            txtReadArea2.Text = "75";
        }

        private void rb50area2_Checked(object sender, RoutedEventArgs e)
        {
            txtReadArea2.Text = "50";
        }

        private void rb25area2_Checked(object sender, RoutedEventArgs e)
        {
            txtReadArea2.Text = "25";
        }

        private void rb100area3_Checked(object sender, RoutedEventArgs e)
        {
            txtReadArea3.Text = "100";
        }

        private void rb75area3_Checked(object sender, RoutedEventArgs e)
        {
            txtReadArea3.Text = "75";
        }

        private void rb50area3_Checked(object sender, RoutedEventArgs e)
        {
            txtReadArea3.Text = "50";
        }

        private void rb25area3_Checked(object sender, RoutedEventArgs e)
        {
            txtReadArea3.Text = "25";
        }

        private void rb100area4_Checked(object sender, RoutedEventArgs e)
        {
            txtReadArea4.Text = "100";
        }

        private void rb75area4_Checked(object sender, RoutedEventArgs e)
        {
            txtReadArea4.Text = "75";
        }

        private void rb50area4_Checked(object sender, RoutedEventArgs e)
        {
            txtReadArea4.Text = "50";
        }

        private void rb25area4_Checked(object sender, RoutedEventArgs e)
        {
            txtReadArea4.Text = "25";
        }
    }
}
