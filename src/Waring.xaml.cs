/*
 * Confirmation window that shows four read areas and four read results, stored through the setters
 * before it loads, and records which button closed it. Callers read GetChecked after it closes; it
 * is true only after OK.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace ViT
{
    /// <summary>
    /// Waring.xaml の相互作用ロジック
    /// </summary>
    public partial class Waring : Window
    {
        String[] m_ReadAreas;
        String[] m_readReslt;
        bool m_isChecked;

        public Waring(MainWindow main)
        {
            InitializeComponent();
            // Each array has four slots, indexes 0 to 3 matching the setters numbered 1 to 4. A
            // slot that is never set stays null and shows an empty label.
            m_ReadAreas = new String[4];
            m_readReslt = new String[4];
        }

        public String SetReadArea1
        {
            set { m_ReadAreas[0] = value; }
        }
        public String SetReadArea2
        {
            set { m_ReadAreas[1] = value; }
        }
        public String SetReadArea3
        {
            set { m_ReadAreas[2] = value; }
        }
        public String SetReadArea4
        {
            set { m_ReadAreas[3] = value; }
        }
        public String SetReadResult1
        {
            set { m_readReslt[0] = value; }
        }
        public String SetReadResult2
        {
            set { m_readReslt[1] = value; }
        }
        public String SetReadResult3
        {
            set { m_readReslt[2] = value; }
        }
        public String SetReadResult4
        {
            set { m_readReslt[3] = value; }
        }
        public bool GetChecked
        {
            get { return m_isChecked; }
        }

        private void btnCansel_Click(object sender, RoutedEventArgs e)
        {
            m_isChecked = false;
            this.Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The flag is reset when the window loads, so closing it without OK or Cancel leaves
            // GetChecked false.
            m_isChecked = false;
            lblReadReslt1.Content = m_readReslt[0];
            lblReadReslt2.Content = m_readReslt[1];
            lblReadReslt3.Content = m_readReslt[2];
            lblReadReslt4.Content = m_readReslt[3];
            lblReadArea1.Content = m_ReadAreas[0];
            lblReadArea2.Content = m_ReadAreas[1];
            lblReadArea3.Content = m_ReadAreas[2];
            lblReadArea4.Content = m_ReadAreas[3];
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            m_isChecked = true;
            this.Close();
        }
    }
}
