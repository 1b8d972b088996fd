/*
 * First page of the startup wizard. Its next button sends one command to the connected device and
 * then moves the wizard to step 1.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ViT
{
    /// <summary>
    /// UC_Step0.xaml の相互作用ロジック
    /// </summary>
    public partial class UC_Step0 : UserControl
    {
        private UC_Startup m_startup;
        private MainWindow m_main;

        public UC_Step0(MainWindow main, UC_Startup startup)
        {
            m_startup = startup;
            m_main = main;
            InitializeComponent();
        }

        private void imgNext_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The read mode is saved, set to NONE for the command, and then restored. The reply is
            // only written to the console, so the move to step 1 happens whatever it contains.
            string str = m_main.GetSetReadMode;
            m_main.GetSetReadMode = Constants.ReadModes.NONE;
            string ret = m_main.SendCommand("OCRSYMBOL=1");
            m_main.GetSetReadMode = str;
            System.Console.WriteLine(ret);

            m_startup.SetContents(1);
        }
    }
}
