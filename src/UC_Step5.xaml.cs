/*
 * Step 5 page of the startup wizard. Its back and next buttons move to steps 4 and 6, and its
 * camera button asks MainWindow to capture a new image.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ViT
{
    /// <summary>
    /// UC_Step5.xaml の相互作用ロジック
    /// </summary>
    public partial class UC_Step5 : UserControl
    {
        MainWindow m_main;
        UC_Startup m_startup;

        public UC_Step5(MainWindow main, UC_Startup startup)
        {
            m_main = main;
            m_startup = startup;
            InitializeComponent();
        }

        private void imgPre_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            m_startup.SetContents(4);
        }

        private void imgNext_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Step 6 in SetContents shows the UC_Step7 page.
            m_startup.SetContents(6);
        }

        /// <summary>
        /// These three MainWindow calls run in this fixed order: CheangeWatchTopNone first, then
        /// the "g" command, then SendGetImage. The reply from SendCommand is ignored.
        /// </summary>
        private void imgCam_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            m_main.CheangeWatchTopNone();
            m_main.SendCommand("g");
            m_main.SendGetImage();
        }
    }
}
