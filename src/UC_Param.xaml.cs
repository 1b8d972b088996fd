/*
 * Runs the parameter panel's clickable images, with each handler passing the real work to the
 * MainWindow given to the constructor. Settings can be exported to or imported from an XML file
 * chosen in a file dialog, pushed to or fetched from the scanner, and written to the scanner's own
 * storage with the WSETS command. Scanner actions are skipped while the main window reports an
 * image being received, and the cursor shows Wait while they run. The save area appears only when
 * the XML passed to GetXmlParams marks the option, and the whole panel is disabled on load when
 * there is no client.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml.Linq;
using Microsoft.Win32;

namespace ViT
{
    /// <summary>
    /// UC_Param.xaml の相互作用ロジック
    /// </summary>
    /// <summary>
    /// GUIの設定画面の定義と設定値の送受信を行う
    /// </summary>
    public partial class UC_Param : UserControl
    {
        /// <summary>
        /// The owner window holds the connection and the settings; every handler goes through it.
        /// </summary>
        private MainWindow m_main;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="main">起動時に最初に呼ばれるメインウィンドウの参照</param>
        public UC_Param(MainWindow main)
        {
            this.m_main = main;
            this.InitializeComponent();
        }

        /// <summary>
        /// 保存機能が使えるかどうかの取得
        /// </summary>
        /// <param name="inputXel">取得データ</param>
        public void GetXmlParams(XElement inputXel)
        {
            // Only direct Option children are read, and each is expected to carry a WSETS child.
            IEnumerable<XElement> options = from p in inputXel.Elements("Option") select p;

            foreach (XElement option in options)
            {
                // This only ever makes the save grid visible; nothing here hides it again, so a
                // later call without the option leaves it shown.
                if (MyConversion.StrToBool(option.Element("WSETS").Value))//保存可能オプション有
                {
                    this.gridSave.Visibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Xmlファイル読み込みの確認ダイアログ
        /// </summary>
        /// <returns>指定されたパス</returns>
        public string OpenXML()
        {
            OpenFileDialog dlg = new OpenFileDialog();
            // Browsing starts in the process's current directory.
            dlg.InitialDirectory = Directory.GetCurrentDirectory();
            dlg.Filter = "XMLファイル(*.xml)|*.xml|すべてのファイル(*.*)|*.*";
            dlg.FilterIndex = 1;
            dlg.Title = "開くファイルを指定して下さい";
            dlg.CheckPathExists = true;

            dlg.AddExtension = true;

            // ShowDialog returns false or null when cancelled; callers treat the null path as a
            // cancel.
            bool? results = dlg.ShowDialog();
            if (results == true)
            {
                return dlg.FileName;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 保存先指定取得に行くダイアログ
        /// </summary>
        /// <returns>指定されたパス</returns>
        public string SaveAsXml()
        {
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.Filter = "XMLファイル(*.xml)|*.xml|すべてのファイル(*.*)|*.*";
            dlg.FilterIndex = 1;
            dlg.Title = "ファイルの保存先を指定して下さい";
            // The dialog itself asks before overwriting, so ExportXml receives a path the user has
            // already accepted.
            dlg.OverwritePrompt = true;
            dlg.CheckPathExists = true;

            dlg.AddExtension = true;

            bool? results = dlg.ShowDialog();
            if (results == true)
            {
                return dlg.FileName;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// カスタム設定ファイルへXML形式で書き込む (カスタム⇒パソコン)
        /// </summary>
        /// <param name="sender">myselfの参照</param>
        /// <param name="e">イベント</param>
        private void imgSaveXml_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            string path = this.SaveAsXml();

            if (path == null)
            {
                return;
            }

            if (this.m_main.ExportXml(path))//書き込み成功
            {
                this.m_main.SetCommentTxt("設定ファイルの書き込みに成功しました。");

                // The default button is No, so pressing Enter does not write to the scanner's
                // storage.
                System.Windows.Forms.DialogResult result = System.Windows.Forms.MessageBox.Show("設定ファイルの書込みに成功しました。\n続けてスキャナのパラメータを保存しますか？スキャナのパラメータを保存すると、電源を落としてもパラメータが保持されます。", "確認", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question, System.Windows.Forms.MessageBoxDefaultButton.Button2);
                if (result == System.Windows.Forms.DialogResult.Yes)
                {
                    this.ActWsets();
                }
            }
            else
            {
                System.Windows.MessageBox.Show("設定ファイルの書き込みに失敗しました。", "警告", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        /// <summary>
        /// XML設定ファイル読み込み
        /// </summary>
        /// <param name="sender">myselfの参照</param>
        /// <param name="e">イベント</param>
        private void imgLoadXml_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            string path = this.OpenXML();

            if (path == null)
            {
                return;
            }

            if (this.m_main.ImportXml(path))
            {
                // Importing only updates the tool; sending to the scanner is a separate opt-in
                // step, again with No as the default.
                System.Windows.Forms.DialogResult result = System.Windows.Forms.MessageBox.Show("設定ファイルのパラメータをツールに反映させました。パラメータをスキャナに送信しますか？", "確認", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Warning, System.Windows.Forms.MessageBoxDefaultButton.Button2);
                if (result == System.Windows.Forms.DialogResult.Yes)
                {
                    // CheangeWatchTopNone runs before SendAllParams, so its change is already in
                    // place when the parameters go out.
                    this.m_main.CheangeWatchTopNone();
                    this.m_main.SendAllParams();
                }
            }
        }

        /// <summary>
        /// スキャナに登録した全パラメータのセットを行う
        /// </summary>
        /// <param name="sender">画面上のイメージ送信ボタン</param>
        /// <param name="e">イベント</param>
        private void imgSendParams_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // No send happens while an image is being received; the click is ignored without a
            // message.
            if (!this.m_main.CheckRecevingImage())
            {
                // 設定値送信
                this.imgSendParams.Cursor = System.Windows.Input.Cursors.Wait;
                this.m_main.SendAllParams();
                this.imgSendParams.Cursor = System.Windows.Input.Cursors.Hand;
            }
        }

        /// <summary>
        /// スキャナから全パラメータをツールに呼び込みGUIに値を表示させる
        /// </summary>
        /// <param name="sender">myselfの参照</param>
        /// <param name="e">イベント</param>
        private void imgGetParams_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (!this.m_main.CheckRecevingImage())
            {
                // 設定値取得
                this.imgGetParams.Cursor = System.Windows.Input.Cursors.Wait;
                if (this.m_main.GetScnrAllPrms())
                {
                    // The message appears only when GetScnrAllPrms reports success; otherwise the
                    // comment text is left as it was.
                    this.m_main.SetCommentTxt("スキャナからパラメータを取得しました");
                }

                this.imgGetParams.Cursor = System.Windows.Input.Cursors.Hand;
            }
        }

        /// <summary>
        /// スキャナ本体に保存されているスキャナ個別設定値のSAVE/LOADに備える部分
        /// </summary>
        /// <param name="sender">myselfの参照</param>
        /// <param name="e">イベント</param>
       [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1601:PartialElementsMustBeDocumented", Justification = "使用先がここしかない")]
       [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1602:EnumerationItemsMustBeDocumented", Justification = "使用先がここしかない")]
       [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1603:DocumentationMustContainValidXml", Justification = "Devenloper方針")]
        private void imgWSETS_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.ActWsets();
        }

        /// <summary>
        /// Shared by the WSETS image click and by the follow-up question after a successful XML
        /// export.
        /// </summary>
        private void ActWsets()
        {
            if (!this.m_main.CheckRecevingImage())
            {
                // The receive state goes to NONE before the command is sent, so no earlier receive
                // mode is active while the reply arrives.
                this.m_main.GetSetReceiveState = Constants.ReceiveStates.NONE;
                this.imgWSETS.Cursor = System.Windows.Input.Cursors.Wait;
                this.m_main.SendCommand("WSETS", "Write OK");
                this.imgWSETS.Cursor = System.Windows.Input.Cursors.Hand;
                // The confirmation follows the send without looking at any result from
                // SendCommand.
                System.Windows.MessageBox.Show("スキャナの設定を保存しました。", "確認", MessageBoxButton.OK, MessageBoxImage.Question);
            }
        }

        /// <summary>
        /// WSEｔ
        /// </summary>
        /// <param name="sender">myselfの参照</param>
        /// <param name="e">イベント</param>
        private void lblSave_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Runs the same WSETS sequence as ActWsets but without the confirmation box, and
            // changes the cursor of imgWSETS rather than of the label.
            if (!this.m_main.CheckRecevingImage())
            {
                this.m_main.GetSetReceiveState = Constants.ReceiveStates.NONE;
                this.imgWSETS.Cursor = System.Windows.Input.Cursors.Wait;
                this.m_main.SendCommand("WSETS", "Write OK");
                this.imgWSETS.Cursor = System.Windows.Input.Cursors.Hand;
            }
        }

        /// <summary>
        /// 画像読み込み時の処理
        /// </summary>
        /// <param name="sender">myselfの参照</param>
        /// <param name="e">イベント</param>
        private void imgGetParams_ImageFailed(object sender, ExceptionRoutedEventArgs e)
        {
        }

        /// <summary>
        /// ローダイベント
        /// </summary>
        /// <param name="sender">Myselfの参照</param>
        /// <param name="e">イベント</param>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Whether the panel is enabled is decided on each load, from whether the main window
            // has a client.
            if (this.m_main.GetClient == null)
            {
                this.grpParams.IsEnabled = false;
            }
            else
            {
                this.grpParams.IsEnabled = true;
            }
        }
    }
}
