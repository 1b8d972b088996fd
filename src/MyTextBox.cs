/*
 * Window opened with a MainWindow reference; the constructor only loads its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace ViT
{
    /// <summary>
    /// MyTextBox.xaml の相互作用ロジック
    /// </summary>
    public partial class MyTextBox : Window
    {
        public MyTextBox(MainWindow main)
        {
            InitializeComponent();
        }
    }
}
