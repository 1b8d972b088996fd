/*
 * Keeps the log RichTextBox from growing without limit: each time its text changes, the handler
 * removes the oldest block once the document holds more than 100 blocks.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ViT
{
    /// <summary>
    /// UC_Log.xaml の相互作用ロジック
    /// </summary>
    public partial class UC_Log : UserControl
    {
        private MainWindow m_main;
        public UC_Log(MainWindow main)
        {
            m_main = main;
            InitializeComponent();
        }

        /// <summary>
        /// RichTextBoxのテキストが変更されたら古いブロックを削除する
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rtxt_log_TextChanged(object sender, TextChangedEventArgs e)
        {
            double cnt = rtxt_log.Document.Blocks.Count();
            //ブロックが100個を超えたら最初のブロックを削除
            if (cnt > 100)
            {
                // Only the first block goes per change, so 101 blocks become 100.
                rtxt_log.Document.Blocks.Remove(rtxt_log.Document.Blocks.FirstBlock);
            }

        }

    }
}
