using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ViT
{
    /// <summary>
    /// UC_Step8.xaml の相互作用ロジック
    /// </summary>
    public partial class UC_Step8 : UserControl
    {
        private MainWindow m_main;
        private UC_Startup m_startup;

        public UC_Step8( MainWindow main, UC_Startup startup)
        {
            m_main = main;
            m_startup = startup;
            InitializeComponent();
        }

        private void imgPre_MouseLeftButtonUp( object sender, MouseButtonEventArgs e )
        {
            // This is the last page (8 / 8): Back returns to wizard position 6 (UC_Step7) and Next
            // does nothing.
            m_startup.SetContents( 6 );
        }

        private void imgNext_MouseLeftButtonUp( object sender, MouseButtonEventArgs e )
        {
        }

    }
}
