/*
 * A dialog for editing a numbered list of product numbers and names stored in a CSV file whose
 * path comes from the main window. On load, the first row of the file sets the combo box and the
 * start and last index boxes, and its columns are flattened into parallel arrays that build the
 * UserList bound to the grid. Adding or removing a row first copies the grid's edited cells back
 * into the arrays, then rebuilds the UserList and rebinds. OK writes the same layout back: the
 * settings row, a header row, then one line per grid row.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace ViT
{
  public partial class ProductName : Window
  {
    /// <summary>
    /// Upper bound for the start and last index boxes.
    /// </summary>
    private const int NUMBER_OF_ITEMS = 50;
    MainWindow m_main               = null;
    System.Data.DataTable m_dt      = null;
    /// <summary>
    /// Row counter used for the add and remove limits. It is set to 2 in SetListbox and to the
    /// array length whenever the arrays are reloaded.
    /// </summary>
    int m_index                     = 0;
    /// <summary>
    /// Parallel arrays: element i of m_number and m_name form the grid row numbered i + 1.
    /// </summary>
    string[] m_no                   = { "" };
    string[] m_number               = { "" };
    string[] m_name                 = { "" };
    UserList m_userlist;
    private string m_productListPath = "";

    private string[] m_itemNames        = { "No.", "品番", "品名" };

    /// <summary>
    /// The grid does not generate columns from the User properties, and the user cannot add or
    /// delete rows directly, so rows change only through the add and remove buttons.
    /// </summary>
    public ProductName(MainWindow main)
    {
      InitializeComponent();

      m_main = main;
      DataGridWindow.AutoGenerateColumns = false;
      DataGridWindow.CanUserAddRows = false;
      DataGridWindow.CanUserDeleteRows = false;

      SetListbox();
      SetCmbItems();
      cmbLinkData.SelectedIndex = 0;
    }
    private void SetListbox()
    {
      DataGridWindow.HorizontalScrollBarVisibility = ScrollBarVisibility.Visible;
      DataGridWindow.VerticalScrollBarVisibility = ScrollBarVisibility.Visible;
      // The one-element arrays give a single empty row until a file is loaded.
      m_userlist = new UserList(m_number, m_name);
      DataGridWindow.ItemsSource = m_userlist.Users;      //binding
      m_index = 2;
    }

    private void test()
    {
      ObservableCollection<int> col = new ObservableCollection<int>();
      col.CollectionChanged += PrintCollectionChanged;
    }

    static void PrintCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
    }

    static void Print(ObservableCollection<int> col)
    {
      foreach (int i in col)
      {
        Console.Write("{0}, ", i);
      }

      Console.WriteLine();
    }

    private void DataGridWindow_GotFocus(object sender, RoutedEventArgs e)
    {

    }

    private string[,] GetItems()
    {
      // Reads the bound User objects, so edits made in the grid are included. Column 0 holds the
      // row number as text.
      string[,] lines = new string[m_userlist.Users.Count, 3];
      for (int i = 0; i < m_userlist.Users.Count; i++)
      {
        lines[i, 0] = m_userlist.Users[i].Number.ToString();
        lines[i, 1] = m_userlist.Users[i].ProductNumbers;
        lines[i, 2] = m_userlist.Users[i].ProductNames;
      }
      return lines;
    }

    private string[] AddColumn(string[] strs)
    {
      // Returns a copy one element longer with "" in the new last slot: {"a"} becomes {"a", ""}.
      string[] outStrs = new string[strs.Length + 1];
      for (int i = 0; i < outStrs.Length; i++)
      {
        //もともとの文字数が超えたら代入できないため
        if ((strs.Length - 1) < i)
        {
          outStrs[i] = "";
        }
        else
        {
          outStrs[i] = strs[i];
        }
      }
      return outStrs;
    }

    private string[] RemoveColumn(string[] strs)
    {
      // Drops the last element; btnRmv_Click calls this only when more than one element exists.
      string[] outStrs = new string[strs.Length - 1];
      for (int i = 0; i < outStrs.Length; i++)
      {
        outStrs[i] = strs[i];
      }

      return outStrs;
    }

    private void btnOK_Click(object sender, RoutedEventArgs e)
    {
      // リストボックスに新しく入力した値を取得
      string[,] lines = GetItems();

      //CSVファイルに保存
      ////新規作成
      if (WriteText.CreateFile(m_productListPath, true, "品名リスト") == true)
      {
        // First line: combo index, start index and last index, the values Window_Loaded reads back
        // into the same controls.
        WriteText.WriteString(m_productListPath, cmbLinkData.SelectedIndex + "," +
                                                  txtStartIndex.Text + "," +
                                                  txtLastIndex.Text + "\r\n", "");
        WriteText.WriteString(m_productListPath, "No.,ProductNumber,ProductName\r\n", "");
        // リストボックスに新しく入力した値を書き込み
        for (int i = 0; i < m_userlist.Users.Count; i++)
        {
          // Writing stops at the first row with a null product number.
          if (lines[i, 1] == null)
          {
            break;
          }
          WriteText.WriteString(m_productListPath,
            lines[i, 0] + "," +
            lines[i, 1] + "," +
            lines[i, 2] + "\r\n", "");
        }
      }

      //ウィンドウを閉じる
      Close();
    }

    private void SetCmbItems()
    {
      cmbLinkData.Items.Clear();
      cmbLinkData.Items.Add("シンボル");
      // The item order fixes what SelectedIndex means: 0 is the fixed first entry and 1 to 4 are
      // the main window's four GetSetREADAREA values. This index is what the CSV stores.
      cmbLinkData.Items.Add(m_main.GetSetREADAREA1);
      cmbLinkData.Items.Add(m_main.GetSetREADAREA2);
      cmbLinkData.Items.Add(m_main.GetSetREADAREA3);
      cmbLinkData.Items.Add(m_main.GetSetREADAREA4);
    }

    //ウィンドウが開かれたとき
    private void Window_Loaded(object sender, RoutedEventArgs e)
    {
      SetCmbItems();

      m_productListPath = m_main.GetProductListPath; //品名リストデータを格納するパス
      if (MyCSV.CheckExistFile(m_main.GetProductListPath, true, "品名リスト") == false)
      {//無ければウィンドウを閉じる
        Close();
      }

      //CSVファイルを2次元配列として読み込む
      string[,] allLines = MyCSV.ReadCSV(m_productListPath, 102, m_itemNames.Length, "品名リスト");
      //vvvv 以下暗黙の仕様↓ vvvv
      //1行目
      //  1(列目) = プレビュー領域選択やシンボルかを選ぶ際の値
      //  2(列目) = 読み取り開始No.
      //  3(列目) = 読み取り終了No.
      //空ファイルがあったら初期値の状態にする
      if (allLines.Length == 0)
      {
        // An empty file resets the controls to defaults: combo index 0, start 1 and last 50.
        cmbLinkData.SelectedIndex = 0;
        txtStartIndex.Text = "1";
        txtLastIndex.Text = NUMBER_OF_ITEMS.ToString();
        return;
      }
      // int.Parse throws if the first cell is not an integer.
      cmbLinkData.SelectedIndex = int.Parse(allLines[0, 0]);
      txtStartIndex.Text = allLines[0, 1];
      txtLastIndex.Text = allLines[0, 2];

      //2次元のものを1次元にする(インデックスナンバー、品番、品名の順にリストを読み込む)
      m_no = MyCSV.String2dimTo1dim(allLines, 0, 2);
      m_number = MyCSV.String2dimTo1dim(allLines, 1, 2);
      m_name = MyCSV.String2dimTo1dim(allLines, 2, 2);
      //2行目までは固定なので2から始まる
      m_index = m_name.Length;

      //それらの値をリストに表示
      m_userlist = new UserList(m_number, m_name);

      DataGridWindow.ItemsSource = m_userlist.Users;      //binding
    }

    private void RenewList(string[,] lines)
    {
      // GetItems output has no settings or header rows, unlike the file read in Window_Loaded, and
      // an empty table leaves the arrays unchanged.
      if (lines.Length == 0)
      {
        return;
      }

      m_no = MyCSV.String2dimTo1dim(lines, 0, 0);
      m_number = MyCSV.String2dimTo1dim(lines, 1, 0);
      m_name = MyCSV.String2dimTo1dim(lines, 2, 0);
      m_index = m_name.Length;

      //それらの値をリストに表示
      m_userlist = new UserList(m_number, m_name);
      DataGridWindow.ItemsSource = m_userlist.Users;      //binding
    }

    private void WriteCells(string[,] strs)
    {
      for (int i = 0; i < strs.Length; i++)
      {
      }
      //binding
      DataGridWindow.ItemsSource = m_userlist.Users;
    }

    private void btnAdd_Click(object sender, RoutedEventArgs e)
    {
      // Adding is refused once m_index exceeds 99.
      if (m_index > 99)
      {
        System.Windows.Forms.MessageBox.Show("100項目より多く登録することは出来ません", "確認",
        System.Windows.Forms.MessageBoxButtons.OK,
        System.Windows.Forms.MessageBoxIcon.Warning,
        System.Windows.Forms.MessageBoxDefaultButton.Button2);

        return;
      }

      // Grid edits are copied into the arrays before the new empty row is appended, so they
      // survive the rebuilt UserList.
      string[,] lines = GetItems();
      RenewList(lines);

      //配列を追加
      m_number = AddColumn(m_number);
      m_name = AddColumn(m_name);

      m_userlist = new UserList(m_number, m_name);
      DataGridWindow.ItemsSource = m_userlist.Users;      //binding
      m_index++;
    }

    private void btnRmv_Click(object sender, RoutedEventArgs e)
    {
      // The length check keeps at least one row in the list.
      if (m_index == 1 || m_number.Length <= 1)
      {
        return;
      }

      // Pulls the cells edited in the grid into the arrays first, as btnAdd_Click does.
      RenewList(GetItems());

      //配列を書き換える
      m_number = RemoveColumn(m_number);
      m_name = RemoveColumn(m_name);

      m_userlist = new UserList(m_number, m_name);
      DataGridWindow.ItemsSource = m_userlist.Users;      //binding
      m_index--;
    }

    public class User
    {
      public int Number { get; set; }
      public string ProductNumbers { get; set; }
      public string ProductNames { get; set; }
    }

    /// <summary>
    /// Builds one User per array element, numbered from 1, and reads both arrays at the same index,
    /// so productNames must be at least as long as productNumbers and neither may be empty.
    /// </summary>
    public class UserList
    {
      public ObservableCollection<User> Users { get; set; }

      public UserList(string[] productNumbers, string[] productNames)
      {
        Users = new ObservableCollection<User>
            {
                new User { Number = 1, ProductNumbers = productNumbers[0], ProductNames = productNames[0] },
            };

        for (int i = 1; i < productNumbers.Length; i++)
        {
          Users.Add(new User { Number = (i + 1), ProductNumbers = productNumbers[i], ProductNames = productNames[i] });
        }
      }
    }

    private void btnCansel_Click(object sender, RoutedEventArgs e)
    {
      //ウィンドウを閉じる
      Close();
    }

    private void DataGridWindow_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
    }

    private void cmbLinkData_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {

    }

    /// <summary>
    /// 終了値がテキスト値と比較し適切か判定(比較する値は数値でなければいけない)
    /// </summary>
    private void txtStartIndex_LostFocus(object sender, RoutedEventArgs e)
    {
      //テキストボックス内が数値か判定
      if (CheckTxtboxNum(txtStartIndex, 1, NUMBER_OF_ITEMS))
      {
        //終了位置が51より大きい場合、終了位置と開始位置を51になるようにする
        if (int.Parse(txtStartIndex.Text) + int.Parse(txtLastIndex.Text) > 51)
        {
          // If start plus last exceeds 51, the last index becomes 51 minus the start: start 10 and
          // last 50 give 60, so last becomes 41.
          txtLastIndex.Text = (51 - int.Parse(txtStartIndex.Text)).ToString();
        }
      }
    }

    /// <summary>
    /// Unlike MyCheck.CheckTxtboxNum, text that is not an int becomes "0" before filtering, which
    /// the clamp then raises to min, so "abc" or "2.5" with min 1 ends as "1".
    /// </summary>
    private bool CheckTxtboxNum(TextBox mainBox, int min, int max)
    {
      int checkNum = 0;
      if (mainBox == null)
      {
        return false;
      }

      if ((mainBox.Text == "") ||
           !int.TryParse(mainBox.Text, out checkNum))
      {
        mainBox.Text = "0";
      }

      mainBox.Text = MyCheck.CheckStringIsInteger(mainBox.Text);
      mainBox.Text = MyCheck.CheckNumberRange(mainBox.Text, min, max);
      return true;
    }

    /// <summary>
    /// 終了値がテキスト値と比較し適切か判定(比較する値は数値でなければいけない)
    /// </summary>
    private void txtLastIndex_LostFocus(object sender, RoutedEventArgs e)
    {
      //テキストボックス内が数値か判定
      if (CheckTxtboxNum(txtLastIndex, 1, NUMBER_OF_ITEMS))
      {
        //終了位置が51より大きい場合、終了位置と開始位置を51になるようにする
        if (int.Parse(txtStartIndex.Text) + int.Parse(txtLastIndex.Text) > 51)
        {
          // The same rule is applied when the last index box loses focus, and in both handlers the
          // last index is the value adjusted.
          txtLastIndex.Text = (51 - int.Parse(txtStartIndex.Text)).ToString();
        }
      }
    }
  }
}
