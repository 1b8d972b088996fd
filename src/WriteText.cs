/*
 * File helpers for output. CreateFile makes sure the folder and file exist, and on failure it
 * shows a warning dialog and returns false. The Write methods append text in Shift-JIS or ASCII,
 * or write a whole byte array. GetTimeStamp and AddNowTime build date strings and date-named
 * folder paths.
 */
using System;
using System.Text;
using System.IO;
using System.Windows;

namespace ViT
{
    class WriteText
    {
        //ファイル作成（存在したら何もしない）
        public static bool CreateFile(String filePath, bool isOverWright, String filetype)
        {
            DateTime timestamp = DateTime.Now;
            String tmpPath = filePath;
            if (tmpPath.Length == 0)
            {
                tmpPath = ".\\";
            }
            String folderPath = Path.GetDirectoryName(tmpPath);

            // A bare file name has no folder part, so log.csv becomes .\\log.csv in the current
            // directory. A missing folder is created, including nested levels, by
            // Directory.CreateDirectory.
            if (folderPath.Length == 0)
            {
                tmpPath = ".\\" + tmpPath;
            }
            else if (!Directory.Exists(folderPath))
            {

                try
                {
                    Directory.CreateDirectory(folderPath);
                }
                catch (Exception e)
                {
                    MessageBox.Show("下記のファイルの作成に失敗しました。" + filetype + "の保存先を変更して下さい。\n" + filePath, "警告", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }
            }
            // With isOverWright false, an existing file is left as it is and counts as success.
            // Otherwise File.Create makes the file or truncates it to zero length.
            try
            {
                //存在してたら何もしない
                if (System.IO.File.Exists(tmpPath)
                    && (isOverWright == false))
                {
                    return true;
                }
                //使用可能にして閉じる
                using (System.IO.FileStream fs = System.IO.File.Create(tmpPath))
                {
                    if (fs != null)
                    {
                        fs.Close();
                    }
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show("下記のファイルの作成に失敗しました。" + filetype + "の保存先を変更して下さい。\n" + tmpPath, "警告", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }
            return true;

        }


        public static String AddNowTime(String filePath)
        {
            DateTime timestamp = DateTime.Now;
            String tmpPath = filePath;
            String addStr = "";
            addStr = GetTimeStamp();
            // The date string and a backslash are appended as a new folder level. Without a
            // trailing separator on filePath, the date joins the last folder name.
            tmpPath = tmpPath + addStr + "\\";

            return tmpPath;
        }
        //----------------------------------------------
        //日付文字列取得
        //----------------------------------------------
        public static String GetTimeStamp()
        {
            DateTime timeStamp = DateTime.Now;
            String timestring = "";

            // The format is the year, 年, a two-digit month, 月, a two-digit day and 日, with AddZero
            // padding month 7 to 07.
            timestring = AddZero(timeStamp.Year.ToString())
                + "年" + AddZero(timeStamp.Month.ToString())
                + "月" + AddZero(timeStamp.Day.ToString()) + "日";

            return timestring;
        }

        //ファイルに書き込む
        public static void WriteString(String filename, String contents, String timeStamp)
        {
            // The file is opened for appending. A non-empty timeStamp is prefixed with a comma, so
            // timeStamp 10:00 and contents a add 10:00,a. No line break is added.
            using (System.IO.StreamWriter fs = new System.IO.StreamWriter(
                filename
                , true
                , System.Text.Encoding.GetEncoding("shift-jis")))
            {
                if (0 < timeStamp.Length)
                {
                    fs.Write(timeStamp + "," + contents);
                }
                else
                {
                    fs.Write(contents);

                }
            }
        }

        public static bool writeHeader(String filename, String contents, String timeStamp)
        {
            var fi = new FileInfo(filename);
            // FileInfo.Length throws when the file does not exist, so CreateFile must run first. A
            // file with any content gets no header, and the method returns false.
            if (fi.Length != 0)
            {
                return false;
            }
            using (System.IO.StreamWriter fs = new System.IO.StreamWriter(
                filename
                , true
                , System.Text.Encoding.GetEncoding("shift-jis")))
            {
                if (0 < timeStamp.Length)
                {
                    fs.Write(timeStamp + "," + contents);
                }
                else
                {
                    fs.Write(contents);

                }
            }
            return true;

        }

        public static void WriteByte(String filename, byte contents, String timeStamp)
        {
            System.IO.StreamWriter fs = new System.IO.StreamWriter(
                filename
                , true
                , System.Text.Encoding.ASCII);
            if (0 < timeStamp.Length)
            {
                // The byte is written as decimal text, so 65 appends the digits 65 rather than the
                // character A.
                fs.Write(timeStamp + "," + contents);
            }
            else
            {
                fs.Write(contents);

            }

            fs.Close();
            fs.Dispose();
        }
        //画像バイトデータ書き込み
        public static bool WriteBytes(String filename, byte[] contents, String filetype)
        {
            // CreateFile with overwrite set first empties the file, and FileMode.Create then
            // writes the whole array. A file that cannot be created gives false.
            if (CreateFile(filename, true, filetype))
            {
                try
                {
                    using (System.IO.FileStream fs = new FileStream(
                        filename
                        , FileMode.Create
                        , FileAccess.Write))
                    {
                        // A write that throws also gives false.
                        fs.Write(contents, 0, contents.Length);
                    }
                }
                catch (Exception)
                {
                    return false;
                }
            }
            else
            {
                return false;
            }

            return true;

        }

        public static void WriteResultLogs(String timestamp, string[] resultText, String filePath)
        {
        }

        //--------------------------------------
        //"    7"のようになっているものを"07"に変換する
        //--------------------------------------
        static String AddZero(String inStr)
        {
            string returnStr = inStr;
            // Only one-character strings are padded: 7 becomes 07, while 12 and strings containing
            // spaces are returned unchanged.
            if (inStr.Length == 1)
            {
                returnStr = "0" + inStr;
            }
            return returnStr;
        }

    }
}
