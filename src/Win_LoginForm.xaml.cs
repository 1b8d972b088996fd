/*
 * Login dialog that loads up to fifty user and password pairs from account.csv when it opens, and
 * unlocks when the entered pair matches any slot. Callers read the result through GetisUnlock
 * after the window closes. Cancelling, a missing file or closing without a match leaves the result
 * false. Pressing Enter in either box runs the same check as the OK button.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ViT
{
    /// <summary>
    /// LoginForm.xaml の相互作用ロジック
    /// </summary>
    public partial class LoginForm : Window
    {
        /// <summary>
        /// Parallel arrays: slot i of each belongs to the same account.
        /// </summary>
        private string[] m_users = new string[Constants.Common.NUMBER_OF_USERS];
        private string[] m_passwords = new string[Constants.Common.NUMBER_OF_USERS];
        private bool m_Unlock;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public LoginForm()
        {
            // Slot 50 is set in code and lies past the 50 rows loaded from the file, so the file
            // never overwrites it.
            m_users[50] = "mstUSER";
            m_passwords[50] = "MASTER_PASSWORD_PLACEHOLDER";
            InitializeComponent();
        }

        /// <summary>
        /// ロック解除したかを検査する
        /// </summary>
        public bool GetisUnlock
        {
            get
            {
                return m_Unlock;
            }
        }

        /// <summary>
        /// キャンセルボタンを押したときの処理
        /// </summary>
        /// <param name="sender">MyselfのLoginForm参照</param>
        /// <param name="e"> イベント</param>
        private void btnCansel_Click(object sender, RoutedEventArgs e)
        {
            m_Unlock = false;
            this.Close();
        }

        /// <summary>
        /// ログインボタンを押したときの処理
        /// </summary>
        /// <param name="sender">MyselfのLoginForm参照</param>
        /// <param name="e"> イベント</param>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            this.Login();
        }

        /// <summary>
        /// csvにあるユーザー情報とウインドウのデータが一致するか判定を行い、ログインする
        /// </summary>
        private void Login()
        {
            for (int i = 0; i < m_users.Length; i++)
            {
                // Unfilled slots hold null, while Text and Password always give strings, so null
                // slots never match.
                if (m_users[i] == txtUser.Text && m_passwords[i] == passwordBox.Password)
                {
                    m_Unlock = true;
                    this.Close();
                    return;
                }
            }

            m_Unlock = false;
            // On failure the dialog stays open and shows the warning.
            lblWarning.Visibility = System.Windows.Visibility.Visible;
        }

        /// <summary>
        /// ウインドウを開いた時のデフォルトの設定
        /// </summary>
        /// <param name="sender">MyselfのLoginForm参照</param>
        /// <param name="e">イベント</param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            string path = "./account.csv";
            this.lblWarning.Visibility = System.Windows.Visibility.Hidden;

            // Without the file the dialog closes at once and stays locked.
            if (!MyCSV.CheckExistFile(path, false, "アカウントファイル"))//account.csvが存在するか判定する
            {
                m_Unlock = false;
                this.Close();
                return;
            }
            string[,] inputStr = MyCSV.ReadCSV(path, 50, 2, "アカウントファイル");
            for (int i = 0; i < 50; i++)
            {
                // ReadCSV trims the grid to rows read by widest line, so Length is rows times
                // width; 3 rows of 2 fields give 6, which fills slots 0 to 2.
                if (inputStr.Length >= (2 * (i + 1)))
                {
                    m_users[i] = inputStr[i, 0];
                    m_passwords[i] = inputStr[i, 1];
                }
            }

            // Puts the caret in the user box once the accounts are loaded.
            txtUser.Focus();
        }

        /// <summary>
        /// パスワードボックスでエンターを押されたとき
        /// </summary>
        /// <param name="sender">MyselfのLoginForm参照</param>
        /// <param name="e">イベント</param>
        private void passwordBox_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Reacts on key release, so a Return held down triggers only one check.
            if (e.Key == System.Windows.Input.Key.Return)
            {
                this.Login();
            }
        }

        /// <summary>
        /// ユーザーIDボックスでエンターを押されたとき
        /// </summary>
        /// <param name="sender">MyselfのLoginForm参照</param>
        /// <param name="e">イベント</param>
        private void txtUser_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Return)
            {
                this.Login();
            }
        }
    }
}
