/*
 * Wraps Windows Forms dialogs for choosing a folder or a CSV file, and adds a substring helper
 * that limits the length to the end of the string. Both dialog methods block until the dialog
 * closes and return null for any result other than OK.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;       // MessageBox,FolderBrowserDialog
                                //http://msdn.microsoft.com/ja-jp/library/system.windows.forms.messageboxicon.aspx
namespace ViT
{
    public class MySystem
    {
        public static string SelectFolderDialog()
        {

            FolderBrowserDialog fbd = new FolderBrowserDialog();

            // ダイアログを表示
            if (fbd.ShowDialog() == DialogResult.OK)
            {
                return fbd.SelectedPath;
            }

            return null;
        }

        public static string SelectFileDialog()
        {
            string path = null;
            // OpenFileDialog クラスのインスタンスを作成
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = "CSVファイル(*.csv)|*.csv";
            // ダイアログボックスを閉じる前に、ファイルが存在するかどうか確認するか
            ofd.CheckFileExists = false;
            // [ダイアログの表示]
            if (ofd.ShowDialog() == DialogResult.OK) // 表示
            {
                path = ofd.FileName; // ファイルパスを取得

                return path;
            }

            return null;
        }

        public static string MySubString(string str, int startIndex, int length)
        {
            string out_text = "";
            int new_length = 0;

            // length characters from startIndex, cut at the end of str. For "abcdef", 2, 3 the
            // result is "cde", and for "abcdef", 2, 10 it is "cdef".
            if (str.Length < startIndex + length)
            {
                new_length = (str.Length) - startIndex;
            }
            else
            {
                new_length = length;
            }

            // A start at or past the end gives a length of zero or less, and then the whole string
            // is returned: "abc", 3, 2 gives "abc".
            if (new_length > 0)
            {
                return str.Substring(startIndex, new_length);
            }
            else
            {
                out_text = str.Substring(0, str.Length);
            }

            return out_text;
        }
    }
}
