/*
 * Shared helpers for scaling an array of points, finding a byte sequence inside a byte array, and
 * splitting comma-separated text into a fixed-size array. Each method works only on its arguments.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;

namespace ViT
{
    public class MyCommon
    {
        /// <summary>
        /// Scales the array in place and returns that same array, so the caller's points change as
        /// well.
        /// </summary>
        public static Point[] ResizePoints(Point[] pts, double ratio)
        {
            for (int i = 0; i < pts.Length; i++)
            {
                pts[i].X *= ratio;
                pts[i].Y *= ratio;
            }

            return pts;
        }

        public static int GetTargetIndexInBytes(byte[] inBytes, byte[] targetBytes)
        {
            bool isCheck = false;
            int index = 0;
            int j = 0;
            int outIndex = -1;
            // Every window is tried, the last one included. For inBytes of length 4 and
            // targetBytes of length 2, indexes 0 to 2 are tried.
            for (index = 0; index <= inBytes.Length - targetBytes.Length; index++)
            {
                isCheck = true;
                for (j = 0; j < targetBytes.Length; j++)
                {
                    if (inBytes[index + j] != targetBytes[j])
                    {
                        isCheck = false;
                        break;
                    }
                }

                if (isCheck)
                {
                    // Returns the index just past the first match, not its start: {1,2,3,4}
                    // searched for {2,3} gives 1 + 2 = 3. No match, or a target longer than the
                    // input, gives -1.
                    outIndex = index + j;
                    break;
                }
            }
            return outIndex;

        }

        /// <summary>
        /// Splits on every comma with no quoting. "a,,b" fills the first three slots with "a", ""
        /// and "b", and slots after the last field stay null.
        /// </summary>
        public static string[] PartionComma(string strs, int partionNum)
        {
            string setStr = "";
            string checkStr = "";
            int partionCount = 0;
            string[] partionStrs = new string[partionNum];
            //カラムを取得
            for (int i = 0; i < strs.Length; i++)
            {
                //初期化
                partionStrs[partionCount] = " ";
                //1文字確認
                checkStr = strs.Substring(i, 1);
                if (checkStr == ",")
                {
                    partionStrs[partionCount] = setStr;
                    setStr = "";
                    partionCount++;
                }
                else
                {
                    setStr += checkStr;
                }
            }
            partionStrs[partionCount] = setStr;

            return partionStrs;
        }
    }
}
