/*
 * Reads comma-separated text files into fixed-size string grids, first checking that the file
 * exists or creating it. ReadCSV calls CheckExistFile with creation off, splits each line with
 * SeparateString, fills a maxRow by maxCol grid and then trims it with RemoveNULL to the rows read
 * and the widest line seen. String2dimTo1dim then pulls one column out of such a grid. Failures
 * show up as a message box with a false result, or as an untrimmed grid of nulls, rather than as
 * exceptions.
 */
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Windows;

namespace ViT
{
    /// <summary>
    /// 改行コード(CrLf)とNULL文字削除して、カンマで要素の前後を区切る
    /// </summary>
    internal partial class MyCSV
    {
        /// <summary>
        /// ファイルが存在するか確認し、指定があれば作成する
        /// </summary>
        /// <param name="filePath">取得したいcsvファイルのパス</param>
        /// <param name="isCreatFile">ファイルが無かったときに作成するかどうか</param>
        /// <param name="filetype">ファイルの日本語名</param>
        /// <returns>ファイルが存在する(作成できた)かどうか</returns>
        public static bool CheckExistFile(string filePath, bool isCreatFile, string filetype)
        {
            // Any exception from the file or directory calls, including one for an invalid path,
            // is caught below and turned into a warning and false.
            try
            {
                if (!File.Exists(filePath))
                {
                    if (!isCreatFile)
                    {
                        // With creation off, a missing file is reported as absent without any
                        // message.
                        return false;
                    }
                    else
                    {
                        // file名が指定されていない
                        if (filePath.Length == 0)
                        {
                            // An empty name falls back to myText in the working directory.
                            filePath = "./myText";
                        }

                        // フォルダの指定があるか
                        string fileAndPath = Path.GetDirectoryName(filePath);
                        // A bare file name has an empty directory part, so it is anchored to the
                        // current directory; for example "a.csv" becomes "./a.csv".
                        if (fileAndPath.Length == 0)
                        {
                            filePath = @"./" + filePath;
                        }
                        else
                        {
                            // フォルダが無ければ作成する
                            if (!Directory.Exists(fileAndPath))
                            {
                                Directory.CreateDirectory(fileAndPath);
                            }
                        }

                        // File.Create would throw on a folder of the same name, so this case gets
                        // its own message instead of the generic one below.
                        if (Directory.Exists(filePath))
                        {
                            System.Windows.MessageBox.Show("指定の" + filetype + "と同じ名前のフォルダが存在するため、" + filetype + "の保存に失敗しました。\n", "警告", MessageBoxButton.OK, MessageBoxImage.Warning);
                            return false;
                        }

                        // The empty using block creates a zero-length file and closes the handle
                        // at once, so later readers can open it.
                        using (FileStream fs = File.Create(filePath))
                        {
                        }
                    }
                }
            }
            catch (System.Exception)
            {
                System.Windows.MessageBox.Show("下記のファイルを参照できませんでした。" + filetype + "の保存場所を変更してください。\n" + filePath, "確認", MessageBoxButton.OK, MessageBoxImage.Warning);

                return false;
            }

            return true;
        }

        /// <summary>
        /// csvファイルの指定したファイルを最大行で開いて2次元配列に数値を格納して戻す (ファイルを見つけられなかった場合は戻り値が1行1列のnull参照が返される)
        /// </summary>
        /// <param name="filePath">ファイルへのパス(File.Exist(path)でファイルが見つかること)</param>
        /// <param name="maxRow">指定行まで読み取る</param>
        /// <param name="maxCol">指定列まで読み取る</param>
        /// <param name="filetype">ファイルの日本語名</param>
        /// <returns>参照した文字列</returns>
        [SuppressMessage("Microsoft.Reliability", "CA2000: ", Justification = "Closeでなく、Disposeを使用.Disposeはclse×2比速い")]
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1129: StyleCopとの兼ね合い", Justification = "listの初期化")]
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1133: 初期値指定の関係", Justification = "outputで戻したい")]
        public static string[,] ReadCSV(string filePath, int maxRow, int maxCol, string filetype)
        {
            string tmp;
            string[] stringValue = new string[1];
            // Allocated at full size first; if the file is missing, this maxRow by maxCol grid of
            // nulls is returned as it is.
            string[,] output = new string[maxRow, maxCol];
            int numberOfCol = 0;
            int numberOfRow = 0;
            int widthOfCol = 0;

            // ファイルがあるか確かめる
            if (!CheckExistFile(filePath, false, filetype))
            {
                return output;
            }

            // csvの中身を見ていく
            using (StreamReader srd = new StreamReader(filePath, System.Text.Encoding.GetEncoding("Shift_JIS")))
            {
                // Reading stops at end of stream, at the first empty line, or after maxRow lines;
                // with maxRow 50, at most rows 0 to 49 are read.
                do
                {
                    if (srd.EndOfStream)
                    {
                        break;
                    }

                    tmp = srd.ReadLine();
                    // An empty line ends reading, so rows after a blank line are never loaded.
                    if (tmp.Length == 0)
                    {
                        break;
                    }

                    stringValue = SeparateString(tmp, ",");

                    for (numberOfCol = 0; numberOfCol < stringValue.Length; numberOfCol++)
                    {
                        // Fields beyond maxCol are dropped; the counter then equals maxCol, which
                        // caps widthOfCol.
                        if (numberOfCol > maxCol - 1)
                        {
                            break;
                        }

                        output[numberOfRow, numberOfCol] = stringValue[numberOfCol];
                    }

                    // The widest line read sets the width of the output.
                    if (widthOfCol < numberOfCol)
                    {
                        // For example, lines of 2, 3 and 1 fields give a width of 3, and the
                        // shorter rows keep null in their missing cells.
                        widthOfCol = numberOfCol;
                    }

                    numberOfRow++;
                }
                while (numberOfRow <= maxRow - 1);

                srd.Close();
            }

            // When no row is read, widthOfCol is still 0, so the result is a 1 by 0 grid whose
            // Length is 0.
            if (numberOfRow == 0)
            {// 1レコードも参照されなかった
                output = RemoveNULL(output, 1, widthOfCol);
            }
            else
            {
                output = RemoveNULL(output, numberOfRow, widthOfCol);
            }

            return output;
        }

        /// <summary>
        /// 改行コードとNULL文字を削除して、区切り文字で分割する(空の要素も残す)
        /// </summary>
        /// <param name="text">1行の文字列</param>
        /// <param name="separator">区切り文字</param>
        /// <returns>分割した文字列</returns>
        public static string[] SeparateString(string text, string separator)
        {
            // Line breaks and NUL characters are stripped first, so they never end up inside a
            // field; with StringSplitOptions.None, "a,,b" gives three elements, the middle one
            // empty.
            string line = text.Replace("\r", "").Replace("\n", "").Replace("\0", "");
            return line.Split(new string[] { separator }, System.StringSplitOptions.None);
        }

        /// <summary>
        /// NULLを削除して戻す
        /// </summary>
        /// <param name="inStr">入力文字列</param>
        /// <param name="row">参照行</param>
        /// <param name="col">参照列</param>
        /// <returns>NULLを削除した文字列</returns>
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1129:DoNotUseDefaultValueTypeConstructor", Justification = "how to write(よりシンプルにかけるかよくわからない 参照確認あり)")]
        public static string[,] RemoveNULL(string[,] inStr, int row, int col)
        {
            // ---- remove NULL ----
            string[,] removeNull = new string[row, col];
            // Copies the top-left row by col block into a new array; if row or col exceeds the
            // source dimensions, indexing throws.
            for (int j = 0; j < row; j++)
            {
                for (int i = 0; i < col; i++)
                {
                    removeNull[j, i] = inStr[j, i];
                }
            }

            // ----- end removenull -----
            return removeNull;
        }

        /// <summary>
        /// 2次元配列の1列をある行から最後まで1次元配列に変換する
        /// </summary>
        /// <param name="twoDim">2次元配列</param>
        /// <param name="row">列</param>
        /// <param name="startColmun">始め行</param>
        /// <returns>string１次元配列</returns>
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1129:DoNotUseDefaultValueTypeConstructor", Justification = "how to write(よりシンプルにかけるかよくわからない　参照確認あり)")]
        public static string[] String2dimTo1dim(string[,] twoDim, int row, int startColmun)
        {
            // The row argument is used as the second index and startColmun as the first; a 5-row
            // grid with startColmun 1 yields the 4 values of rows 1 to 4 in that column.
            string[] oneDim = new string[twoDim.GetLength(0) - startColmun];

            for (int i = 0; i < oneDim.Length; i++)
            {
                oneDim[i] = twoDim[i + startColmun, row];
            }

            return oneDim;
        }
    }
}
