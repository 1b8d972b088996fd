/*
 * Turns a raw reader response into the ten result strings laid out by ResultIndex. SetRslt decodes
 * the buffer as Shift-JIS and takes the first two characters as the symbol kind. Unless that
 * symbol is "BR" with a third character that is not the separator, it hands the bytes to
 * ConvertSeparates, which splits the text before the last space into symbol and read-area fields.
 * It then pulls the verification and grade codes that follow the bracketed tags, and SetJudge
 * fills the judge slot from the OK/NG markers. The parsing methods are static and keep no state
 * between calls.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace ViT
{
    class ResultView
    {

        /// <summary>
        /// Tags searched in the decoded text; the characters right after each tag are the result
        /// codes, two for verification and one for grade.
        /// </summary>
        const string VERIFY_TAG = "(VERI:";
        const string GRADE_TAG1 = "(GRADE(ISO):";
        const string GRADE_TAG2 = "(GRADE(AIM):";

        /// <summary>
        /// Markers whose presence decides the JUDGE slot.
        /// </summary>
        const string JUDGE_GO = "(OK)";
        const string JUDGE_NG = "(NG)";

        private const int AREA_NUM = 4;

        private const int RESENDTIME = 5;
        private MainWindow m_main;

        /// <summary>
        /// SetRsltが返す結果配列の並び
        /// </summary>
        public enum ResultIndex
        {
            /// <summary>
            /// Slot 0 and slots 1 to 4 come from the separator split. Slots 5 and 6 start as "-"
            /// and "F" and are overwritten by the tag lookups. Slot 7 is set by SetJudge, and slots
            /// 8 and 9 are not written here.
            /// </summary>
            DECODE_SYMBOL = 0,
            READ_AREA1 = 1,
            READ_AREA2 = 2,
            READ_AREA3 = 3,
            READ_AREA4 = 4,
            VERIFICATION = 5,
            VALUATION = 6,
            JUDGE = 7,
            PASS_COUNTER = 8,
            ERROR_COUNTER = 9
        }

        /// <summary>
        /// Maps a numeric grade digit to a letter: "4" gives "A" down to "0" giving "F", with no
        /// "E". Any other text, including null, gives "-".
        /// </summary>
        public static string ConvertNumToEng(string numberStr)
        {
            switch (numberStr)
            {
                case "4": return "A";
                case "3": return "B";
                case "2": return "C";
                case "1": return "D";
                case "0": return "F";
            }
            return "-";
        }

        /// <summary>
        /// 文字列中の指定した文字の個数をカウントする
        /// </summary>
        public static int CountChar(string s, char c)
        {
            // Counts by removing every c and comparing lengths, e.g. "A,B,C" with ',' gives 5 - 3
            // = 2.
            return s.Length - s.Replace(c.ToString(), "").Length;
        }
        /// <summary>
        /// 結果の表示
        /// </summary>
        private static string[] ConvertSeparates(byte[] data, string sepa, int receivedSize)
        {
            byte[] textData = new byte[receivedSize];
            byte separateValue = SeparateValToASCII(sepa);
            // Same defaults as SetRslt: unfilled area slots stay empty, verification is "-" and
            // grade is "F".
            string[] code = { "", "", "", "", "", "-", "F", "", "","" };
            string textReaded;
            int j = 0;
            int i = 0;
            int k = 0;
            int codeIndex = 0;
            int separateCnt = 0;
            int fSpce = 0;
            int fLstSpceId = -1;
            //検索文字数を取得．．．スペースを取得する
            //スペースのところの文字で折り返す
            for (i = 0; i < receivedSize; i++)
            {
                // First pass: fSpce ends as the number of separators seen up to the last space
                // byte, and fLstSpceId as that space's position. Bytes after it are not split into
                // fields.
                if (data[i] == separateValue)
                {
                    separateCnt++;
                }
                if (data[i] == 0x20)    //スペースを発見
                {
                    fSpce = separateCnt;//何回目のスペースかを取得
                    fLstSpceId = i;     //何バイト目のスペースかを取得
                }
            }

            if (fLstSpceId == -1)
            {
                fLstSpceId = receivedSize - 1;
            }

            // A space separator is also counted by the separator test, so one is taken off to keep
            // fSpce as the number of separators before the last space.
            if (separateValue == 0x20)
            {
                fSpce--;
            }

            // Three separators mean four fields, stored from slot 1 so the symbol slot stays
            // empty; four mean five fields stored from slot 0. E.g. ',' with "QR,a,b,c,d (OK)" has
            // four commas before the last space, giving "QR","a","b","c","d".
            switch (fSpce)
            {
                case 3:
                case 4:
                    if (fSpce == 3)
                    {
                        codeIndex = 1;
                    }

                    for (j = 0; j < receivedSize; j++) //受信データに対して
                    {
                        // k counts the bytes of the current field including the one just copied,
                        // so decoding k - 1 bytes drops the separator or the final space.
                        textData[k] = data[j];
                        k++;

                        if (j == fLstSpceId)
                        {
                            textReaded = System.Text.Encoding.GetEncoding("shift-jis").GetString(textData, 0, k - 1);
                            code[codeIndex] = textReaded;
                            break;
                        }

                        if (data[j] == separateValue)
                        {
                            textReaded = System.Text.Encoding.GetEncoding("shift-jis").GetString(textData, 0, k - 1);
                            code[codeIndex] = textReaded;
                            k = 0;
                            codeIndex++;
                        }
                    }
                    break;
                // Any other count, including no space at all, shows a warning and keeps the whole
                // received text undivided in slot 0.
                default:
                    System.Windows.MessageBox.Show("結果の表示に失敗しました。セパレータが読取文字列の中に含まれている可能性があります。"
                                        + "読取文字列の中にセパレータが含まれている場合は、"
                                        + "含まれていないセパレータを選択して下さい。"
                                        , "警告", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
                    textReaded = System.Text.Encoding.GetEncoding(932).GetString(data, 0, receivedSize);
                    code[0] = textReaded;
                    break;
            }



            return code;
        }

        /// <summary>
        /// セパレーターの区切り文字に応じて区切り文字の16進数の値を返す
        /// </summary>
        private static byte SeparateValToASCII(string sepa)
        {
            // Maps the setting digit to a separator byte: "1" '&', "2" ',', "3" and "4" the ASCII
            // FS and GS control codes, "5" a space. Anything else gives 0x00.
            byte act = 0x00;
            switch (sepa)
            {
                case "1":
                    act = 0x26;
                    break;
                case "2":
                    act = 0x2C;
                    break;
                case "3":
                    act = 0x1C;
                    break;
                case "4":
                    act = 0x1D;
                    break;
                case "5":
                    act = 0x20;
                    break;
                default:
                    break;
            }
            return act;
        }

        //  設定画面に設定されているセパレータで文字列を分割し出力する
        public static string[] SetRslt(byte[] data, string separate, int receivedSize)
        {
            // The whole buffer is decoded, so bytes past receivedSize also take part in the tag
            // and judge searches. The text must hold at least three characters for the Substring
            // calls.
            string tmp = System.Text.Encoding.GetEncoding("shift-jis").GetString(data);

            string[] code = { "", "", "", "", "", "-", "F", "", "" ,""};

            string str = tmp.Substring(2, 1);

            code[(int)ResultIndex.DECODE_SYMBOL] = tmp.Substring(0, 2);

            byte[] stringArray = System.Text.Encoding.ASCII.GetBytes(str);

            byte sepVal = SeparateValToASCII(separate);

            // Parsing is skipped only for a "BR" symbol whose third character is not the
            // separator. In that case the array keeps its defaults and only JUDGE is set.
            if ("BR" != code[(int)ResultIndex.DECODE_SYMBOL] || (stringArray[0]) == sepVal)
            {
                code = ConvertSeparates(data, separate, receivedSize);
                //簡易検証ツールの検証結果の取得
                code[(int)ResultIndex.VERIFICATION] = FoundStr(tmp, VERIFY_TAG, 2);
                code[(int)ResultIndex.VALUATION] = FoundStr(tmp, GRADE_TAG1, 1);
                // When there is no ISO grade tag, the AIM grade tag is tried.
                if (code[(int)ResultIndex.VALUATION] == "-")
                {
                    code[(int)ResultIndex.VALUATION] = FoundStr(tmp, GRADE_TAG2, 1);
                }
            }

            code[(int)ResultIndex.JUDGE] = SetJudge(tmp,code);

            return code;
        }

        /// <summary>
        /// 判定結果を取得する
        /// </summary>
        private static string SetJudge(string data , string[] results)
        {
            string ret;
            int index = data.IndexOf(JUDGE_GO);
            ret = index.ToString();

            // This returns "-" when neither a verification nor a grade result was found.
            if (results[(int)ResultIndex.VERIFICATION] == "-" && results[(int)ResultIndex.VALUATION] == "-")
            {//判定要素無
                ret = "-";
                return ret;
            }

            // If both markers appear, OK wins because it is checked first.
            if (ret != "-1")
            {
                ret = "OK";
            }
            else
            {
                index = data.IndexOf(JUDGE_NG);
                ret = index.ToString();
                if (ret != "-1")
                {
                    ret = "NG";
                }
                else
                {
                    ret = "-";
                }
            }
            return ret;
        }

        /// <summary>
        /// タグを見つけ、その直後の文字列を返す
        /// </summary>
        /// <param name="srcStr">検索対象の文字列</param>
        /// <param name="target">探したいタグ</param>
        /// <param name="len">取り出す文字数</param>
        /// <returns>タグ直後の文字列（見つからない場合は"-"）</returns>
        private static string FoundStr(string srcStr, string target, int len)
        {
            string foundStrings;
            int index = srcStr.IndexOf(target);
            if (0 <= index)
            {
                // The tag must be followed by at least len characters, or Substring throws.
                foundStrings = srcStr.Substring(index + target.Length, len);
            }
            else
            {
                foundStrings = "-";
            }
            return foundStrings;
        }


    }
}
