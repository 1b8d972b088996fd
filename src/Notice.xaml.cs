/*
 * Message window whose text, set before it loads, is placed into label2 as a wrapping TextBlock.
 * Text set after loading is not shown.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ViT
{
    /// <summary>
    /// Notice.xaml の相互作用ロジック
    /// </summary>
    public partial class Notice : Window
    {
        String m_contents = "";

        public Notice(MainWindow main)
        {
            InitializeComponent();
            
        }
        /// <summary>
        /// Window_Loaded shows the stored text.
        /// </summary>
        public String SetContents
        {
            set { m_contents = value; }
        }
        
        
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The TextBlock wrapper lets long text wrap inside the label.
            label2.Content = new TextBlock { Text = m_contents, TextWrapping = TextWrapping.Wrap };
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void windowWaring_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter closes the window the same way the OK button does.
            if (e.Key == Key.Enter)
            {
                this.Close();
            }
        }

    }
}
