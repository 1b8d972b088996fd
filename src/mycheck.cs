/*
 * Static helpers that normalise typed text. Path strings get backslash separators, a relative
 * anchor and a trailing backslash, and invalid path characters are stripped out. Numeric text box
 * contents are cut down to digits and clamped to a range. CheckTxtboxNum chains the numeric steps
 * in order: an empty box is seeded with the minimum, CheckStringIsInteger keeps the digits,
 * CheckNumberRange clamps them, and an empty outcome falls back to the minimum. No method keeps
 * state between calls.
 */
using System;
using System.Windows.Controls;    // TextBox

namespace ViT
{
    public class MyCheck
    {
        /// <summary>
        /// Returns the text after the last backslash, or an empty string when the text ends with a
        /// backslash.
        /// </summary>
        public static string CheckRemainData(string data)
        {
            string out_data = "";

            if (data.Substring(data.Length - 1, 1) == "\\")
            {
                return "";
            }
            // Collects characters from the end back to the last backslash, in their order:
            // "a\\bc" gives "bc".
            for (var i = data.Length - 1; i >= 0; i--)
            {
                if (data.Substring(i, 1) == "\\")
                {
                    break;
                }

                out_data = data.Substring(i, 1) + out_data;
            }

            // With no backslash at all, the loop never breaks and the whole string is returned.
            return out_data;
        }

        /// <summary>
        /// Worked examples: "a/b" becomes "a\b\", "/x" becomes ".\x\", and "" or "." becomes ".\".
        /// </summary>
        public static string directoryConsistency(string text)
        {
            string path = text.Replace('/', '\\');
            // The empty path is handled before any Substring call, because taking the first or
            // last character of an empty string would throw.
            if (path.Length == 0 || path == ".")
            {
                path = ".\\";
            }
            else if (path.Substring(0, 1) == "\\")
            {
                path = "." + path;
            }

            // Every branch leaves the result ending in exactly one added or existing backslash.
            if (path.Substring(path.Length - 1, 1) != "\\")
            {
                path += "\\";
            }

            return path;
        }

        /// <summary>
        /// Rewrites the box text in place and returns false only for a null box. With min 1 and max
        /// 50, "7a0" becomes "70" and then "50", and "" becomes "1".
        /// </summary>
        public static bool CheckTxtboxNum(TextBox mainBox, int min, int max)
        {
            if (mainBox == null)
            {
                return false;
            }

            if (mainBox.Text == "")
            {
                mainBox.Text = min.ToString();
            }

            mainBox.Text = CheckStringIsInteger(mainBox.Text);
            mainBox.Text = CheckNumberRange(mainBox.Text, min, max);

            // CheckNumberRange returns an empty string when no digit was kept, for example from
            // "abc", so the minimum is put back.
            if (mainBox.Text == "")
            {
                mainBox.Text = min.ToString();
            }

            return true;
        }

        public static string DirectoryCharacters(string text)
        {
            char[] InvalidChars = System.IO.Path.GetInvalidPathChars(); //ディレクトリ用禁止文字
            char[] InvalidCharsFile = System.IO.Path.GetInvalidFileNameChars(); //ファイル用禁止文字
            int i = -1;
            string str1 = "";
            string str2 = "";

            // Removes every occurrence of each invalid path character. Slashes are kept as
            // separators. The file-name list is read but not applied.
            foreach (char ch in InvalidChars)
            {
                if (ch == '\\' ||
                     ch == '/')
                {
                    continue;
                }

                // Each hit is cut out by joining the text before and after it, and the search
                // restarts on the shortened text until IndexOf finds none.
                i = text.IndexOf(ch);
                while (i >= 0)
                {
                    //文字列の取得
                    str1 = text.Substring(0, i);
                    str2 = text.Substring(i + 1, text.Length - i - 1);
                    text = str1 + str2;
                    i = text.IndexOf(ch);
                }

            }

            return text;
        }

        /// <summary>
        /// ３桁区切りの文字列を文字列型として変換される前の文字列に戻す関数
        /// 「ToInt32」関数を適用するとエラーが出る場合に利用
        /// </summary>
        /// <param name="inStr">変換する文字列</param>
        /// <returns>戻した文字列</returns>
        public static string CheckStringIsInteger(string inStr)
        {
            string out_string = "";
            int out_int = 0;

            // Text that already parses as an int comes back in canonical form, so "007" becomes
            // "7" and "-5" stays "-5".
            if (int.TryParse(inStr, out out_int))
            {
                return out_int.ToString();
            }

            // Otherwise each character that parses alone is kept, so "1,234" gives "1234" and
            // "-12x" gives "12", losing the sign.
            for (int i = 0; i < inStr.Length; i++)
            {
                if (int.TryParse(inStr.Substring(i, 1), out out_int))
                {
                    out_string += inStr.Substring(i, 1);
                }
            }
            return out_string;
        }

        /// <summary>
        /// 小数を含む文字列を文字列型として変換される前の文字列に戻す関数
        /// 「ToInt32」関数を適用するとエラーが出る場合に利用
        /// </summary>
        /// <param name="inStr">変換する文字列</param>
        /// <returns>戻した文字列</returns>
        public static string CheckStringIsDouble(string inStr)
        {
            string out_string = "";
            double out_double = 0;

            // Falls back to keeping the digits and the decimal point.
            if (Double.TryParse(inStr, out out_double))
            {
                return out_double.ToString();
            }

            // Single characters that parse as a number or are a dot are kept, so "1,2.5kg" gives
            // "12.5".
            for (int i = 0; i < inStr.Length; i++)
            {
                if (Double.TryParse(inStr.Substring(i, 1), out out_double) || inStr.Substring(i, 1) == ".")
                {
                    out_string += inStr.Substring(i, 1);
                }
            }
            return out_string;
        }

        /// <summary>
        /// Clamps numeric text into min..max, trying int first and double second, and returns ""
        /// for anything else. With min 1 and max 50, "0" gives "1", "75" gives "50", and "2.5"
        /// stays "2.5".
        /// </summary>
        public static string CheckNumberRange(string inStr, int min, int max)
        {
            int int_val = 0;
            double double_val = 0;

            if (int.TryParse(inStr, out int_val))
            {
                if (min > int_val)
                {
                    int_val = min;
                }
                if (max < int_val)
                {
                    int_val = max;
                }

                return int_val.ToString();
            }

            // A fraction inside the range is returned unchanged, and an out-of-range double is
            // replaced by the bound, which prints without a decimal part.
            if (Double.TryParse(inStr, out double_val))
            {
                if (min > double_val)
                {
                    double_val = min;
                }
                if (max < double_val)
                {
                    double_val = max;
                }

                return double_val.ToString();
            }
            return "";
        }

        public void CheckNumberRange(string inStr, string min, string max)
        {
        }

    }
}
