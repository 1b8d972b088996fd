/*
 * Seventh wizard step whose only behaviour is navigation: its Back and Next images ask the shared
 * UC_Startup to show pages 5 and 7.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ViT
{
    /// <summary>
    /// UC_Step7.xaml の相互作用ロジック
    /// </summary>
    public partial class UC_Step7 : UserControl
    {
        private MainWindow m_main;
        private UC_Startup m_startup;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public UC_Step7(MainWindow main, UC_Startup startup)
        {
            m_main = main;
            m_startup = startup;
            InitializeComponent();
        }

        /// <summary>
        /// 前画面へ
        /// </summary>
        /// <param name="sender">myselfの参照</param>
        /// <param name="e">イベント</param>
        private void imgPre_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            m_startup.SetContents(5);
        }

        /// <summary>
        /// 次の画面へ
        /// </summary>
        /// <param name="sender">myselfの参照</param>
        /// <param name="e">イベント</param>
        private void imgNext_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // SetContents takes a page index, used the same way UC_Step2 uses 1 and 3.
            m_startup.SetContents(7);
        }
    }
}
