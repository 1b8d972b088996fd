/*
 * Hosts the startup wizard. It creates the step pages, opens on step 0, and swaps both the page
 * shown in contentControl1 and the heading in lblStepName whenever a page calls SetContents with a
 * step number. It also owns a string array of startup parameters that callers can read or replace
 * as a whole through GetSetStartupParams.
 */
using System.Windows;
using System.Windows.Controls;

namespace ViT
{
    /// <summary>
    /// UC_Startup.xaml の相互作用ロジック
    /// </summary>
    public partial class UC_Startup : UserControl
    {
        private MainWindow m_main;
        private string[] m_startupParams;
        private MySubUserControls mySubUC;
        public UC_Startup(MainWindow main)
        {
            m_main = main;
            InitializeComponent();

            // This must come after InitializeComponent, because the next line writes to
            // contentControl1, which only exists once the XAML has loaded. Passing this gives
            // every step page a route back to SetContents.
            mySubUC = new MySubUserControls(main, this);
            contentControl1.Content = mySubUC.GetUCStep0;
            // The array has 14 slots, but IniStartupParams fills only indices 1 to 4. Index 0 and
            // indices 5 to 13 stay null until a caller writes them or replaces the array.
            m_startupParams = new string[14];
            // This must run after the allocation above, or its index writes would throw a
            // NullReferenceException on a null array.
            IniStartupParams();
        }

        private void IniStartupParams()
        {
            m_startupParams[1] = "OCRENA=1,0";
            m_startupParams[2] = "OCRENA=2,0";
            m_startupParams[3] = "OCRENA=3,0";
            m_startupParams[4] = "OCRENA=4,0";
        }

        public string[] GetSetStartupParams
        {
            // The setter stores the caller's array reference, so later edits made through either
            // reference are seen by both. The new array may also have a different length than 14.
            set
            {
                m_startupParams = value;
            }

            get
            {
                return m_startupParams;
            }
        }


        /// <summary>
        /// Case 6 displays UC_Step7 and case 7 displays UC_Step8. Any other number, such as 8 or
        /// -1, matches no case and leaves both the label and the current page unchanged.
        /// </summary>
        public void SetContents(int stepNum)
        {
            switch (stepNum)
            {
                case 0:
                    lblStepName.Content = "スタートアップ";
                    contentControl1.Content = mySubUC.GetUCStep0;
                    break;
                case 1:
                    lblStepName.Content = "ステップ1 -画像を撮像する-";
                    contentControl1.Content = mySubUC.GetUCStep1;
                    break;
                case 2:
                    lblStepName.Content = "ステップ2 -シンボルの領域を設定する-";
                    contentControl1.Content = mySubUC.GetUCStep2;
                    break;
                case 3:
                    lblStepName.Content = "ステップ3 -読取範囲を設定する-";
                    contentControl1.Content = mySubUC.GetUCStep3;
                    break;
                case 4:
                    lblStepName.Content = "ステップ4 -文字の高さを設定する-";
                    contentControl1.Content = mySubUC.GetUCStep4;
                    break;
                case 5:
                    lblStepName.Content = "ステップ5 -文字が読めるか確認する-";
                    contentControl1.Content = mySubUC.GetUCStep5;
                    break;
                case 6:
                    lblStepName.Content = "ステップ6 -文字が読めるか確認する-";
                    contentControl1.Content = mySubUC.GetUCStep7;
                    break;
                case 7:
                    lblStepName.Content = "ステップ7 -認識率を上げる-";
                    contentControl1.Content = mySubUC.GetUCStep8;
                    break;

            }
        }
    }
}
