/*
 * Lets the user type a raw command, show it in the log in blue, and send it over the command
 * connection encoded as shift-jis. Sending is allowed only in the NONE or WATCH read modes. The
 * combo box keeps a history of at most 20 commands, with the most recent at the end. On load, the
 * input is disabled during continuous reading or when no client exists.
 */
using System.Net.Sockets;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System;


namespace ViT
{
    /// <summary>
    /// UC_Terminal.xaml の相互作用ロジック
    /// </summary>
    public partial class UC_Terminal : System.Windows.Controls.UserControl
    {
        private const string HEAD = "";
        private const string TERM = "0D";

        private MainWindow m_main;

        private const string CHARACER_TYPE = "shift-jis";

        public UC_Terminal(MainWindow main)
        {
            InitializeComponent();
            m_main = main;
        }

        /// <summary>
        /// Forces client slot 0 and the TEXT receive state before sending, so the command goes out
        /// on the command connection whatever slot was set before.
        /// </summary>
        private void SendCommand_forLog()
        {
            NetworkStream networkStream = m_main.GetTcp;
            m_main.SetClientNumForCommand = 0; 
            m_main.GetSetReceiveState = Constants.ReceiveStates.TEXT;
            m_main.SendStringTCP(networkStream, HEAD, txt_command.Text, TERM, CHARACER_TYPE);
            Console.WriteLine(txt_command.Text); 
        }
        
        private void txtCommand_KeyDown(object sender, KeyEventArgs e)
        {
        }
        private void btnSend_Click(object sender, RoutedEventArgs e)
        {
            SendfromTerminal();
        }
        private void SendfromTerminal()
        {
            // In any other read mode the call does nothing: nothing is logged, sent or added to
            // the history.
            if (m_main.GetSetReadMode == Constants.ReadModes.NONE || m_main.GetSetReadMode == Constants.ReadModes.WATCH)
            {
                if (!WarnigCmds(txt_command.Text))
                {
                    return;
                }
                string text = "<" + txt_command.Text + ">\r";
                m_main.DisplayLog(text, Brushes.Blue, false);
                SendCommand_forLog();
                // A new command is appended. If there are already 20 entries (Count > 19), the
                // oldest at index 0 is removed first, so the list never grows past 20. A repeated
                // command is removed and added again so that it moves to the end.
                if (txt_command.Items.IndexOf(txt_command.Text) == -1)
                {
                    if (txt_command.Items.Count > 19)
                    {
                        txt_command.Items.RemoveAt(0);
                    }
                    txt_command.Items.Add(txt_command.Text);
                }
                else
                {
                    string item = txt_command.Text;
                    txt_command.Items.Remove(txt_command.Text);
                    txt_command.Items.Add(item);
                }
                txt_command.Text = "";
            }
        }
        /// <summary>
        /// Returns false only when the user cancels one of the two confirmations. The match is
        /// exact and case-sensitive, so "gongtx=0" is sent with no prompt.
        /// </summary>
        private bool WarnigCmds(string cmd)
        {
            if (cmd == "GONGTX=0")
            {
                MessageBoxResult messageBoxResult = MessageBox.Show("GONGTX=0にすると総合判定の結果が表示されなくなります。\nコマンドを送信してもよろしいですか?", "確認", MessageBoxButton.OKCancel, MessageBoxImage.Exclamation);
                if (messageBoxResult == MessageBoxResult.Cancel)
                {
                    return false;
                }
            }
            else if (cmd == "MVMODE=0")
            {
                MessageBoxResult messageBoxResult2 = MessageBox.Show("MVMODE=0にすると文字の読取結果が表示されなくなります。\nコマンドを送信してもよろしいですか?", "確認", MessageBoxButton.OKCancel, MessageBoxImage.Exclamation);
                if (messageBoxResult2 == MessageBoxResult.Cancel)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Enables the controls first and then disables them during CONTINUE reading or when there
        /// is no client, so each load starts from the enabled state.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            txt_command.Focus();
            btnSend.IsEnabled = true;
            txt_command.IsEnabled = true;
            if (m_main.GetSetReadMode == Constants.ReadModes.CONTINUE ||  m_main.GetClient == null )
            {
                btnSend.IsEnabled = false;
                txt_command.IsEnabled = false;
            }
        }
        /// <summary>
        /// Returns false for null or empty input. Otherwise it returns true only if every character
        /// is 0-9, a-f or A-F, so "1F" is true and "1G" is false.
        /// </summary>
        public bool IsHexString(string s)
        {

            if (String.IsNullOrEmpty(s))
                return false;

            foreach (char c in s)
                if (!Uri.IsHexDigit(c))
                    return false;

            return true;
        }

        /// <summary>
        /// Pressing Return sends just as the button does.
        /// </summary>
        private void txt_command_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                SendfromTerminal();
            }
        }
        private void txt_command_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }
    }
}
