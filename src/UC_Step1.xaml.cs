/*
 * Runs the symbol step of a startup wizard hosted by UC_Startup. On load it resets the result
 * label and takes the startup parameter array from UC_Startup. The camera click sends a command
 * through MainWindow, shows the fetched image and sets the label from the reply. Next then reads
 * that label, writes the symbol flag into the array, hands the array back and switches to step 2
 * or 3.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Forms;

namespace ViT
{
    /// <summary>
    /// UC_Step1.xaml の相互作用ロジック
    /// </summary>
    public partial class UC_Step1 : System.Windows.Controls.UserControl
    {
        private MainWindow m_main;
        private UC_Startup m_ucStartup;
        private bool m_isSymbol;
        public string[] m_startupParams;
        public UC_Step1(MainWindow main, UC_Startup startup)
        {
            m_main = main;
            m_ucStartup = startup;
            InitializeComponent();

        }
        /// <summary>
        /// シンボル写真取得クリック
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void imgCam_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            //TopMostだったらNoneに戻す
            m_main.CheangeWatchTopNone();
            //Linuxにコマンド送信
            string reply = m_main.SendCommand("g");
            //LinuxからJpgを取得して表示する
            m_main.SendGetImage();
            //判定
            if (reply.Substring(0, 2) == "BR")
            {
                // A reply starting with "BR" counts as no symbol found, and any other reply counts
                // as success; the label text set here is what the Next handler later checks.
                lblSymbol.Foreground = Brushes.Red;
                lblSymbol.Content = "Not found";
            }
            else
            {
                lblSymbol.Foreground = Brushes.Blue;
                lblSymbol.Content = "OK";
            }
            //次のボタンを使用可にする
            imgNext.IsEnabled = true;
        }

        /// <summary>
        ///　プロパティ：シンボル読み込み判定結果
        /// </summary>
        public bool GetIsSymbol
        {
            // Only the Next handler sets this: false when the user confirms OCR-only, true when
            // the label reads OK; until then it keeps its default of false.
            get { return m_isSymbol; }
        }

        /// <summary>
        /// Backボタンイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void imgPre_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            m_ucStartup.SetContents(0);
        }

        /// <summary>
        /// Nextボタンイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void imgNext_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {

            //シンボルを読み込みしていないので、OCRのみでステップ3に移動しますか？
            if ((string)lblSymbol.Content != "OK")
            {
                // Cancel is the default button, so pressing Enter keeps the user on this step;
                // only OK writes the flag and skips step 2.
                DialogResult result = System.Windows.Forms.MessageBox.Show("シンボルの読み取りが出来ていません。シンボルの読み取りはせずにOCRのみを行いますか？シンボルの読み取りを行わない場合は、ステップ2を飛ばしステップ3に進みます。", "確認", MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
                if (result == DialogResult.OK)
                {
                    m_isSymbol = false;
                    // The first element of the shared array carries the symbol flag, so this
                    // relies on Loaded having already filled m_startupParams with at least one
                    // element.
                    m_startupParams[0] = "OCRSYMBOL=0";
                    m_ucStartup.GetSetStartupParams = m_startupParams;
                    m_ucStartup.SetContents(3);
                }
                return;
            }

            if ((string)lblSymbol.Content == "OK")
            {
                m_isSymbol = true;
                m_startupParams[0] = "OCRSYMBOL=1";
                m_ucStartup.GetSetStartupParams = m_startupParams;
                m_ucStartup.SetContents(2);
            }
            else
            {
                m_ucStartup.SetContents(2);
            }
            


        }

        /// <summary>
        /// ユーザーコントロールがLoad時の処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            
            // Resetting the label on every load means an earlier OK does not carry over; the
            // camera must be clicked again before Next takes the step 2 path.
            lblSymbol.Foreground = Brushes.Black;
            lblSymbol.Content = "-";
            //Startupのパラメータをセット
            m_startupParams = m_ucStartup.GetSetStartupParams;
        }

    }
}
