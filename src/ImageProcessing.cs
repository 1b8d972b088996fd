/*
 * Helpers over image byte buffers stored row after row: mirroring rows, rotating about the centre,
 * inverting, run-based labelling and locally adaptive thresholding. The static subMethod class
 * supplies the mask mean and standard deviation that varThreshold computes for each pixel. It also
 * supplies the run-overlap check that labeling calls whenever a black run ends.
 */
using System;
using System.Linq;
using System.Windows;

namespace ViT
{
    class ImageProcessing
    {
        //バイト配列を上下反転
        public static byte[] ReverseImageArray(byte[] buffer, int stride, int height)
        {
            // buf refers to the same array as buffer, so each row of the caller's array is
            // overwritten and that same array is returned.
            byte[] buf = buffer;
            byte[] tmp = new byte[stride];
            for (int i = 0; i < height; ++i)
            {
                Array.Copy(buffer, stride * i, tmp, 0, stride);
                // Reversing the whole stride reverses bytes, not pixels: a stride-4 row 1,2,3,4
                // becomes 4,3,2,1, so with several bytes per pixel the channel order inside each
                // pixel is reversed too.
                Array.Reverse(tmp); //左右反転
                Array.Copy(tmp, 0, buf, stride * i, stride);
            }
            return buf;
        }

        /// <remarks>
        /// 画像の回転
        /// https://code.msdn.microsoft.com/ScanImageProcessing-1dbc94e2/sourcecode?fileId=28027&pathId=133005632
        /// </remarks>
        /// <param name="inBytes">入力画像のバイト配列</param>
        /// <param name="width">画像のw</param>
        /// <param name="height">画像のh</param>
        /// <param name="angle">回転角度(-180～0～180)</param>
        /// <returns>回転後のバイト配列</returns>
        public static byte[] RotateBytes(byte[] byteArray, int width, int height, Double angle)
        {
            // The angle is negated before conversion to radians, so 90 gives -π/2, with cos 0 and
            // sin -1.
            Double radian = -angle * Math.PI / 180;
            //回転可能にするため、白で初期化しておく。
            byte[] outBytes = Enumerable.Repeat((byte)0xFF, byteArray.Length).ToArray();

            int siX = width - 1;
            int siY = height - 1;
            // On even sizes the centre sits between pixels: a width of 4 gives cX = 1.5.
            double cX = (width - 1) / 2.0;
            double cY = (height - 1) / 2.0;
            double cos = Math.Cos(radian);
            double sin = Math.Sin(radian);

            // Each output byte (i, j) takes the source byte turned by the angle about the centre,
            // one byte per pixel; a source outside the image leaves white. At 180 degrees output
            // index 0 of a 4 x 2 image takes source index 7.
            for (int j = 0; j < height; j++)
            {
                for (int i = 0; i < width; i++)
                {
                    // Math.Round rounds halves to the nearest even integer, so 0.5 maps to 0 and
                    // 1.5 to 2. At 90 degrees on a 4 x 2 image, output (0,0) reads source (1,2),
                    // which lies below the last row, so it stays white.
                    siX = (int)Math.Round((i - cX) * cos - (j - cY) * sin + cX);
                    siY = (int)Math.Round((i - cX) * sin + (j - cY) * cos + cY);
                    if (siX >= 0 && siX < width && siY >= 0 && siY < height)
                    {
                        outBytes[i + j * width] = byteArray[siX + siY * width];
                    }
                }
            }
            return outBytes;
        }

        /// <remarks>
        /// ETLの判定枠処理
        /// </remarks>
        /// <param name="buffer">画像のバイト配列</param>
        /// <param name="width">画像の横幅</param>
        /// <param name="height">画像の縦幅</param>
        /// <returns>変換後のバイト配列（label）</returns>
        public static int[] labeling(byte[] buffer, Size imgSize)
        {
            // newarray collects run boundaries in pairs: the pixel index where a black run starts,
            // then the index of the first white pixel after it. label holds the run's number at
            // both entries of its pair, and table maps label numbers from 1 upward.
            int[] newarray = Enumerable.Repeat(0, buffer.Length).ToArray();
            int[] table = Enumerable.Repeat(0, buffer.Length).ToArray();
            int[] label = Enumerable.Repeat(0, buffer.Length).ToArray();

            
            int i = 0;
            int id = 0;
            // maxlabel counts runs as they open and foundcount as they close. Both start at 1 and
            // advance together, so each run closes under the same number it opened with.
            int foundcount = 1;
            int maxlabel = 1;
            table[0] = 0;
            bool foundflg = false;

            // The whole buffer is scanned as one sequence, and any value above zero counts as
            // black. Example: 0,255,255,0,255,0 gives newarray 1,3,4,5 and label 1,1,2,2, with
            // zeros after.
            while (id < buffer.Length)
            {
                int kpixel = buffer[id];
                if (kpixel > 0) //黒
                {
                    if (foundflg == false)
                    {
                        foundflg = true;
                        newarray[i] = id;
                        label[i] = foundcount;
                        i++;
                        table[maxlabel] = maxlabel;
                        maxlabel++;
                    }
                }
                else//白
                {
                    if (foundflg == true)
                    {
                        foundflg = false;
                        newarray[i] = id;
                        label[i] = foundcount;
                        table[foundcount] = foundcount;
                        // checkLabels is passed i - 1, the start entry of the run just closed, and
                        // its return value replaces table.
                        table = subMethod.checkLabels(newarray, imgSize.Width, (i - 1), label, table);
                        i++;
                        foundcount++;

                    }
                }
                id++;
            }

            // label is indexed by run entry, not by pixel. A run still black at the end of the
            // buffer gets a start entry but no end entry and no check.
            return label;
        }

        //2値化画像の反転
        public static byte[] invert(byte[] buffer)
        {
            byte[] outBytes = Enumerable.Repeat((byte)0x00, buffer.Length).ToArray();

            for (int i = 0; i < buffer.Length; i++)
            {
                // Each byte becomes 255 minus itself, so 0 and 255 swap and 100 becomes 155.
                outBytes[i] = (byte)(0xFF- buffer[i]);
            }

            return outBytes;
        }

        /// <remarks>
        /// 可変2値化
        /// http://vldb.gsi.go.jp/sokuchi/surveycalc/surveycalc/algorithm/binarization/binarization.htm
        /// https://msdn.microsoft.com/en-us/library/system.windows.point(v=vs.110).aspx
        /// </remarks>
        /// <param name="buffer">画像のバイト配列</param>
        /// <param name="width">画像の横幅</param>
        /// <param name="height">画像の縦幅</param>
        /// <param name="startPt">窓の始点</param>
        /// <param name="areaSize">窓のサイズ（w,h）</param>
        /// <param name="maskSize">マスクサイズ（w,h）</param>
        /// <param name="scale">乗数</param>
        /// <param name="absThreshold">しきい値</param>
        /// <param name="lightDark">明部と暗部のしきい値判断のどっちか`light`（明部）`dark`（暗部）`equal`（指定の値より小さいの値は黒）`not_equal`（指定の値の範囲外は白）</param>
        /// <returns></returns>
        public static byte[] varThreshold(byte[] buffer, System.Windows.Point startPt, Size imgSize, Size areaSize, Size maskSize, double scale, double absThreshold, string lightDark)
        {
            //新規配列を黒１色で初期化
            byte[] newarray = Enumerable.Repeat((byte)0x00, buffer.Length).ToArray();

            int i = 0;
            double average = 0; //平均値
            double deviation = 0; //標準偏差
            double th = 0; //しきい値
            byte data = 0; //新規配列に代入する値
            // The window runs from startPt to startPt plus areaSize and is clipped only at the
            // right and bottom edges. Pixels outside it stay black in the result.
            int maxX = (int)(startPt.X + areaSize.Width);
            int maxY = (int)(startPt.Y + areaSize.Height);
            if (maxX > imgSize.Width)
            {
                maxX = (int)imgSize.Width;
            }
            if (maxY > imgSize.Height)
            {
                maxY = (int)imgSize.Height;
            }
            for (int y = (int)startPt.Y; y < maxY; y++)
            {
                for (int x = (int)startPt.X; x < maxX; x++)
                {
                    //1pxずつ計算
                    i = x + y * (int)imgSize.Width;
                    // Mean and deviation come from the mask centred on pixel i. Cells outside the
                    // buffer or past a row's left or right edge are skipped.
                    average = subMethod.Average(buffer, i, (int)maskSize.Width, (int)maskSize.Height, (int)imgSize.Width);
                    deviation = subMethod.StandardDeviation(buffer, i, (int)maskSize.Width, (int)maskSize.Height, (int)imgSize.Width, average);
                    //変動しきい値計算
                    if(scale < 0)
                    {
                        // For a negative scale the threshold is the smaller of scale times
                        // deviation and absThreshold; otherwise it is the larger. Example: scale
                        // 0.5, deviation 20 and absThreshold 5 give th = 10.
                        th = Math.Min((scale * deviation),absThreshold);
                    }
                    else
                    {
                        th = Math.Max((scale * deviation),absThreshold);
                    }
                    data = 0x00; //黒にしておく
                    // With average 100 and th 10, light whitens values of 110 or more and dark
                    // whitens values of 90 or less. equal whitens 90 to 110, and not_equal whitens
                    // below 90 or above 110. Any other mode string leaves the pixel black.
                    switch (lightDark)
                    {
                        case "light":
                            if (buffer[i] >= average + th)
                            {
                                data = 0xFF; //白
                            }
                            break;
                        case "dark":
                            if (buffer[i] <= average - th)
                            {
                                data = 0xFF; //白
                            }
                            break;
                        case "equal":
                            if ((buffer[i] >= average - th)
                                && (buffer[i] <= average + th))
                            {
                                data = 0xFF; //白
                            }
                                break;
                        case "not_equal":
                            if ((buffer[i] < average - th)
                                || (buffer[i] > average + th))
                            {
                                data = 0xFF; //白
                            }
                            break;
                        default:
                            break;
                    }
                    if(data == 0xFF)
                    {
                        newarray[i] = data;
                    }
                }
            }
            return newarray;
        }
    }
    static class subMethod
    {
        public static double Average(byte[] buffer, int focusPoint, int maskWidth, int maskHeight, int imgWidth)
        {
            int divisor = 0; //除数
            int sum = 0; //合計値
            int i = 0; //対象画素
            double average = 0; //平均値
            // The mask spans from minus half to plus half of each size using integer division. A
            // width of 3 covers 3 columns, but a width of 4 covers 5 (k = -2 to 2). For
            // non-negative sizes the centre cell is always counted when focusPoint lies in the
            // buffer, so divisor is at least 1.
            for (int j = (-maskHeight / 2); j <= (maskHeight / 2); j++)
            {
                for (int k = (-maskWidth / 2); k <= (maskWidth / 2); k++)
                {
                    i = focusPoint + k + j * imgWidth;
                    if ((i < buffer.Length) && (i >= 0) //バッファがオーバーしたら加算しない
                        && (focusPoint % imgWidth + k >= 0) && (focusPoint % imgWidth + k < imgWidth))
                    {
                        sum += buffer[i];
                        divisor++;
                    }
                }
            }
            average = (double)sum / divisor;
            return average;
        }
        public static double StandardDeviation(byte[] buffer, int focusPoint, int maskWidth, int maskHeight, int imgWidth, double average)
        {
            int divisor = 0; //除数
            double sum = 0; //合計値
            int i = 0; //対象画素
            double variance = 0; //分散
            double deviation = 0; //標準偏差
            for (int j = (-(int)(maskHeight / 2)); j <= (maskHeight / 2); j++)
            {
                for (int k = (-maskWidth / 2); k <= (maskWidth / 2); k++)
                {
                    i = focusPoint + k + j * imgWidth;
                    if ((i < buffer.Length) && (i >= 0) //バッファがオーバーしたら加算しない
                        && (focusPoint % imgWidth + k >= 0) && (focusPoint % imgWidth + k < imgWidth))
                    {
                        double tmp = buffer[i] - average;
                        sum += tmp * tmp;
                        divisor++;
                    }
                }
            }
            // The squared differences are divided by the number of cells used, not that number
            // minus one. Cells holding 0 and 10 around mean 5 give variance 25 and deviation 5.
            variance = sum / divisor;
            deviation = Math.Sqrt(variance);

            return deviation;
        }
        /// <remarks>
        /// ９画素内の値比較
        /// </remarks>
        /// <param name="buffer">画像のバイト配列</param>
        /// <param name="width">画像の横幅</param>
        /// <param name="height">画像の縦幅</param>
        /// <returns>変換後のバイト配列（label）</returns>
        public static int[] checkLabels(int[] lineBlock, double imgWidth, int currentIndex, int[] labels, int[] table)
        {
            int[] tmp = new int[table.Length];
            // Run start and end positions are reduced modulo imgWidth - 1: with imgWidth 10, pixel
            // 23 gives 23 % 9 = 5.
            int currY = (int)Math.Floor((lineBlock[currentIndex] % (imgWidth - 1)));
            int currYk = (int)Math.Floor((lineBlock[(currentIndex + 1)] % (imgWidth - 1)));
            int dotY = 0;
            int dotYk = 0;
            int dotIndex = 0;
            int kLabel = labels[currentIndex];
            // baseY is currentIndex, the entry's position in lineBlock, divided by imgWidth and
            // floored, so any currentIndex below imgWidth gives 0.
            double baseY = Math.Floor(currentIndex / imgWidth);
            if (baseY == 0)
            {
                // On the top row the caller's table is returned as-is. On other rows a copy is
                // returned, which the caller keeps in place of its table.
                return table;
            }
            int checkIndex = (int)((baseY - 1) * imgWidth);
            Array.Copy(table, tmp, table.Length);

            // Entries are read two at a time from (baseY - 1) * imgWidth, stopping before baseY *
            // imgWidth or at currentIndex, whichever comes first. Each dotIndex read from
            // lineBlock is then used as a position in lineBlock and labels.
            for (int j = checkIndex; j < (baseY * imgWidth); j = j + 2)
            {
                if (j >= currentIndex)
                { break; }
                dotIndex = lineBlock[j];
                dotY = (int)Math.Floor((lineBlock[dotIndex] % (imgWidth - 1))); //ほんとはフロア切り捨てはいらない
                dotYk = (int)Math.Floor((lineBlock[(dotIndex + 1)] % (imgWidth - 1)));

                // Two runs match when each starts before the other ends. 3 to 7 and 5 to 9 match,
                // but 3 to 5 and 5 to 9 only touch and do not. On a match, the matched run's label
                // is mapped to the current run's label.
                if (currY < dotYk && currYk > dotY) //確定
                {
                    var cLabel = labels[dotIndex];
                    tmp[cLabel] = kLabel;
                }
            }
            return tmp;
        }
    }
}
