/*
 * Captures, saves and prunes images. Screen capture fills a System.Drawing Bitmap with
 * Graphics.CopyFromScreen, turns it into a GDI handle, wraps that handle as a WPF BitmapSource and
 * then frees it through the DeleteObject import. SaveScreenShot writes a captured region as JPEG,
 * saveImage picks an encoder and a System.Drawing format from a combo index, and SaveAs writes raw
 * bytes to a path chosen in a save dialog. DeleteLastRenewFile orders .bmp and .jpg files by a
 * date-time that sortListbyTime parses from their names, then deletes the oldest files over the
 * limit.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Reflection;
using System.IO;
using System.Windows.Interop;
using Microsoft;
using Microsoft.Win32;

namespace ViT
{
    /// <summary> 保存機能クラス </summary>
    class MySave
    {
        #region Method

        /// <summary> 指定のパスに 画面のスクショを撮って保存 </summary>
        /// <param name="filePath">保存先のパス</param>
        /// <param name="source">スクショ画像</param>
        /// <param name="lefupPt">スクショ領域の左上座標</param>
        /// <param name="size">　領域</param>
        public static bool SaveScreenShot(string filePath, WriteableBitmap source, System.Windows.Point lefupPt, System.Windows.Size size)
        {
            try
            {
                // Captures the screen area of the given size at lefupPt and converts it through a
                // BMP encoder into a System.Drawing bitmap. It is then saved as JPEG, whatever
                // extension filePath has.
                var bitmaps = GetScreenShoot(lefupPt, size);
                BitmapEncoder encoder = new BmpBitmapEncoder();
                System.Drawing.Bitmap bmp = MyConversion.WriteableBmpToDrawingBmp(bitmaps, encoder);
                bmp.Save(filePath, System.Drawing.Imaging.ImageFormat.Jpeg);
                bmp.Dispose();
                return true;
            }
            catch (Exception ex)
            {
                System.IO.StringReader sr = new System.IO.StringReader(ex.ToString());
                // Any failure in capture, conversion or saving shows a warning naming filePath and
                // returns false rather than throwing.
                System.Windows.MessageBox.Show("下記のファイルの作成に失敗しました。自動画像保存の保存先を変更して下さい\n" + filePath, "警告", MessageBoxButton.OK, MessageBoxImage.Warning);
                sr.Dispose(); sr.Close();
                return false;
            }
        }

        /// <summary>名前を付けて保存</summary>
        /// <param name="image">保存対象Image</param>
        /// <param name="rcvData">保存対象画像バイト配列</param>
        public static bool SaveAs(Image image, byte[] rcvData)
        {
            //画像データの取得　ダイアログオープン　取得して保存
            var dlg = new Microsoft.Win32.SaveFileDialog();
            //フィルタは.bmp
            dlg.Filter = "8bitBMP(*.bmp)|*.bmp|すべてのファイル(*.*)|*.*";
            dlg.FilterIndex = 1; //初期フィルタ
            dlg.Title = "保存先のファイルを選択してください";
            dlg.RestoreDirectory = true; //ダイアログボックスを閉じる前に現在のフォルダを復元する
            dlg.OverwritePrompt = true; //ファイルが存在し上書きをするか尋ねる
            dlg.CheckPathExists = true; //存在しないパスダイアログを表示
            dlg.AddExtension = true;
            //保存ダイアログ
            var result = dlg.ShowDialog();
            // ShowDialog returns a nullable bool, so comparing with true treats both false
            // (cancel) and null as no save. On confirmation, the result is whatever
            // WriteText.WriteBytes returns.
            if (result == true)
            {
                return WriteText.WriteBytes(dlg.FileName, rcvData, "自動画像保存");
            }
            return false;
        }

        /// <summary>指定のパスのリソースバイトストリームを読む込む</summary>
        /// <param name="path">ファイルパス</param>
        ///<returns>Byte型配列</returns>
        public static Byte[] ReadResorceTxt(string path)
        {
            Byte[] resorceBoder;
            //Assembly名から実行アセンブリを取得し、
            Assembly myAssembly = Assembly.GetExecutingAssembly();
            using (Stream stream = myAssembly.GetManifestResourceStream(path))
            {
                // The buffer is sized from stream.Length and filled one byte at a time until
                // ReadByte returns -1. A name that matches no embedded resource yields a null
                // stream, and the call fails at Length.
                resorceBoder = new Byte[(int)stream.Length];
                int i = 0;
                int b;
                while ((b = stream.ReadByte()) > -1)
                {
                    resorceBoder[i] = (Byte)b;
                    i++;
                }
            }
            return resorceBoder;
        }

        /// <summary>画像を保存</summary>
        /// <param name="source">保存対象の画像</param>
        /// <param name="filename">保存ファイルパス</param>
        /// <param name="filterIndex">コンボから選択されるフィルタIndex</param>
        /// <param name="rcvData">保存対象画像バイト配列</param>
        /// <returns>成否</returns>
        public static bool saveImage(WriteableBitmap source, string filename, int filterIndex, byte[] rcvData)
        {
            BitmapEncoder enc;
            System.Drawing.Imaging.ImageFormat img;
            // Width and height are capped at 1920 × 1200 before use; the Gray8 buffer is read with
            // a stride equal to the source width, so a wider source is cut at the right.
            int width = (int)source.Width;
            int height = (int)source.Height;
            List<System.Windows.Media.Color> colorPaletteList = new List<System.Windows.Media.Color>();

            //保存形式を決定
            img = System.Drawing.Imaging.ImageFormat.Bmp;
            //画像サイズを制限
            if (width > 1920)
            {
                width = 1920;
            }
            if (height > 1200)
            {
                height = 1200;
            }
            //8bit bitblt
            BitmapSource lpsrc;
            // Index 1 treats rcvData as 8-bit gray pixels, one byte each, with rows stepping by
            // the full source width. Every other index converts the displayed bitmap instead.
            if (filterIndex == 1)
            {
                lpsrc = BitmapSource.Create(width, height,
                                                      96, 96, System.Windows.Media.PixelFormats.Gray8,
                                                      null, rcvData, (int)source.Width);
            }
            else
            {
                lpsrc = MyConversion.CtrlImgToBitmapSource(source);
            }
            //Drawingに変換
            System.Drawing.Bitmap bmp;

            //コンボ番号に合わせて保存
            switch (filterIndex)
            {
                //"8bitBMP(*.bmp)
                case 1:
                    // Indexes 1 and 2 both save as BMP and differ only in the pixel source chosen
                    // above. Indexes 3 to 5 select JPEG, PNG and TIFF, and any other index falls
                    // back to BMP.
                    enc = new BmpBitmapEncoder();
                    img = System.Drawing.Imaging.ImageFormat.Bmp;
                    break;
                //"24/32bitBMP(*.bmp)
                case 2:
                    enc = new BmpBitmapEncoder();
                    img = System.Drawing.Imaging.ImageFormat.Bmp;
                    break;

                //"jpg(*.jpg)
                case 3:
                    enc = new JpegBitmapEncoder();
                    img = System.Drawing.Imaging.ImageFormat.Jpeg;
                    break;

                //"png(*.png)
                case 4:
                    enc = new PngBitmapEncoder();
                    img = System.Drawing.Imaging.ImageFormat.Png;
                    break;

                //"tiff(*.tif)
                case 5:
                    enc = new TiffBitmapEncoder();
                    img = System.Drawing.Imaging.ImageFormat.Tiff;  
                    break;

                //不明な場合はとりあえずBMP
                default:
                    enc = new BmpBitmapEncoder();
                    img = System.Drawing.Imaging.ImageFormat.Bmp;    
                    break;
            }
            // Exceptions from the conversion or from Save are not caught here. The method returns
            // true only after the file is written and the bitmap disposed.
            bmp = MyConversion.WriteableBmpToDrawingBmp(lpsrc, enc);
            //指定された拡張子とフォーマットで画像を保存
            bmp.Save(filename, img);
            bmp.Dispose();
            return true;
        }

        /// <summary>画像を保存</summary>
        /// <param name="filename">保存ファイルパス</param>
        public static BitmapSource SaveScreenShoot(string filename)
        {
            // Captures the whole primary screen from 0,0 at the size SystemParameters reports,
            // writes it to filename, then returns the same pixels as a BitmapSource.
            using (System.Drawing.Bitmap bmp =
                new System.Drawing.Bitmap(
                    (int)System.Windows.SystemParameters.PrimaryScreenWidth,
                    (int)System.Windows.SystemParameters.PrimaryScreenHeight))
            {
                using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bmp))
                {
                    //画面全体をコピーする
                    g.CopyFromScreen(0, 0, 0, 0, bmp.Size);
                    //ファイルに保存する
                    bmp.Save(filename);
                    // GetHbitmap creates a GDI object that the garbage collector does not release.
                    // The finally block frees it through DeleteObject even when the conversion
                    // throws.
                    var hBitmap = bmp.GetHbitmap();
                    try
                    {
                        return Imaging.CreateBitmapSourceFromHBitmap(hBitmap, IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                    }
                    finally
                    {
                        DeleteObject(hBitmap);
                    }
                }
            }
        }

        /// <summary>指定の座標から画面をビットマップで取得</summary>
        /// <param name="fpt">左上座標</param>
        /// <param name="size">画面サイズ</param>
        public static BitmapSource GetScreenShoot(System.Windows.Point fpt, System.Windows.Size size)
        {
            // Copies the screen area starting at fpt into the top-left of a new bitmap of the
            // given size. A zero width or height fails when the Bitmap is constructed.
            using (System.Drawing.Bitmap bmp = new System.Drawing.Bitmap((int)size.Width, (int)size.Height))
            {
                using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bmp))
                {
                    //指定座標から画面全体をコピー
                    g.CopyFromScreen((int)fpt.X, (int)fpt.Y, 0, 0, bmp.Size);

                    // The handle is converted and then freed in the finally block, as in
                    // SaveScreenShoot.
                    var hBitmap = bmp.GetHbitmap();
                    var bitmapSource = Imaging.CreateBitmapSourceFromHBitmap(hBitmap, IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                    try
                    {
                        Imaging.CreateBitmapSourceFromHBitmap(hBitmap, IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                        return bitmapSource;
                    }
                    finally
                    {
                        DeleteObject(hBitmap);
                    }
                }
            }
        }

        /// <summary>
        /// ファイル名の日時順でソートする
        /// </summary>
        /// <param name="filelist">ソートしたい既にListに入っているファイルの一覧</param>
        ///<returns>ソート済みファイルリスト</returns>
        static List<FileInfo> sortListbyTime(List<FileInfo> filelist)
        {
            //日時の。。。通称日時値　一応パース用（画像保存日時を比較する用）
            double[] filedoubledays = new double[filelist.Count];
            double[] filedoubledayssort = new double[filelist.Count];
            // Starts as a copy so that it has the right count; the matching loop below overwrites
            // every slot.
            List<FileInfo> returnlist = new List<FileInfo>(filelist);
            bool[] taken = new bool[filelist.Count];
            int keywordYear = 0;
            int keywordMonth = 0;
            int keywordDay = 0;
            int keywordHour = 0;
            int keywordMin = 0;
            int keywordSec = 0;

            double day = 0;
            double month = 0;
            double year = 0;
            double hour = 0;
            double min = 0;
            double sec = 0;
            //ファイル名の「年・月・日・時・分・秒」をparseして通称日時値を求める
            for (int i = 0; i < filelist.Count; i++)
            {
                //２０１３年１０月１８日水曜日　１８時５５分５２秒
                //filelist[i].Name.AsEnumerableから”年”を探す
                keywordYear = filelist[i].ToString().IndexOf("年");
                //filelist[i].Name.AsEnumerableから”月”を探す
                keywordMonth = filelist[i].ToString().IndexOf("月");
                //filelist[i].Name.AsEnumerableから”日”を探す
                keywordDay = filelist[i].ToString().IndexOf("日");
                //filelist[i].Name.AsEnumerableから”時”を探す
                keywordHour = filelist[i].ToString().IndexOf("時");
                //filelist[i].Name.AsEnumerableから”分”を探す
                keywordMin = filelist[i].ToString().IndexOf("分");
                //filelist[i].Name.AsEnumerableから”秒”を探す
                keywordSec = filelist[i].ToString().IndexOf("秒");

                // Only names containing 時, 分 and 秒 in that order are parsed; all others keep key 0
                // and sort before every parsed file. The year is the text before 年, and each later
                // field lies between its marker and the previous one. A name with the time markers
                // but without 年, 月 or 日, or with a non-numeric field, throws.
                if (keywordHour > -1 && keywordMin > keywordHour && keywordSec > keywordMin)
                {
                    //年月日を取得
                    year = double.Parse(filelist[i].ToString().Substring(0, keywordYear));
                    // The key is year*10000 + month*100 + day + hour*0.01 + min*0.0001 +
                    // sec*0.000001. Because 23 hours, 59 minutes and 59 seconds each stay below
                    // one unit of the next larger field, numeric order matches time order. For
                    // example, 2013年10月18日18時55分52秒 gives 20131018.185552.
                    month = double.Parse(filelist[i].ToString().Substring(keywordYear + 1, keywordMonth - (keywordYear + 1)));
                    day = double.Parse(filelist[i].ToString().Substring(keywordMonth + 1, keywordDay - (keywordMonth + 1)));
                    //時分秒を取得
                    hour = double.Parse(filelist[i].ToString().Substring(keywordDay + 1, keywordHour - (keywordDay + 1)));
                    min = double.Parse(filelist[i].ToString().Substring(keywordHour + 1, keywordMin - (keywordHour + 1)));
                    sec = double.Parse(filelist[i].ToString().Substring(keywordMin + 1, keywordSec - (keywordMin + 1)));
                    //日時値をまとめる
                    filedoubledays[i] = (year * 10000) + (month * 100) + day + (hour * 0.01) + (min * 0.0001) + (sec * 0.000001);
                }
            }
            //filedoubledaysをコピー
            Array.Copy(filedoubledays, filedoubledayssort, filelist.Count);
            //日時値でソートする
            Array.Sort(filedoubledayssort);
            //日時値でソートされるようにFileInfo listを返す
            for (int i = 0; i < filelist.Count; i++)
            {
                // Files with equal keys keep their order; each file is placed once.
                for (int j = 0; j < filelist.Count; j++)
                {
                    // For each sorted key, the first file whose key matches and that has not yet
                    // been placed fills that slot. Every file therefore appears exactly once in
                    // ascending key order, at the cost of count-squared comparisons.
                    if (filedoubledayssort[i] == filedoubledays[j] && !taken[j])
                    {
                        taken[j] = true;
                        returnlist[i] = filelist[j];
                        break;
                    }
                }
            }

            return returnlist;
        }

        /// <summary>ファイル名順に削除するモードの時、古い日付のファイルを削除する</summary>
        /// <param name="location">パス</param>
        /// <param name="imgNum">最大保管数</param>
        public static void DeleteLastRenewFile(string location, int imgNum)
        {
            DirectoryInfo di = new DirectoryInfo(location);
            // A missing folder is created, so the listing that follows finds no files and nothing
            // is deleted.
            if (!Directory.Exists(location))
            {
                Directory.CreateDirectory(location);
            }

            //Bmpファイルを全部取得
            List<FileInfo> bmpFiles = new List<FileInfo>(di.GetFiles("*.bmp"));
            //ファイル名の日時でソートする
            bmpFiles = sortListbyTime(bmpFiles);

            //Jpgファイルを全部取得
            List<FileInfo> jpgFiles = new List<FileInfo>(di.GetFiles("*.jpg"));
            //ファイル名の日時でソートする
            jpgFiles = sortListbyTime(jpgFiles);

            FileInfo fi;
            //Bmpの個数が最大保存数以上なら古い順で削除
            int diff = imgNum - bmpFiles.Count;
            int diff2 = imgNum - jpgFiles.Count;
            //最大保存数を超える場合
            if (diff < 0)
            {
                // The index guard bounds deletion by the list size. With imgNum -5 and 3 files,
                // diff is -8, the loop runs eight times and the guard deletes just the three
                // files.
                for (int i = 0; i < -diff; i++)
                {
                    //Bmpがあるかぎり削除
                    if (i < bmpFiles.Count)
                    {
                        fi = new FileInfo(location + "\\" + bmpFiles[i]);
                        fi.Delete();
                    }
                }
            }
            //Jpgの個数が最大保存数以上なら古い順で削除
            if (diff2 < 0)
            {
                for (int i = 0; i < -diff2; i++)
                {
                    //Jpgがあるかぎり削除
                    if (i < jpgFiles.Count)
                    {
                        fi = new FileInfo(location + "\\" + jpgFiles[i]);
                        fi.Delete();
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Frees the GDI bitmap handles that GetHbitmap creates in the capture methods.
        /// </summary>
        [DllImport("gdi32.dll", EntryPoint = "DeleteObject")]
        public static extern bool DeleteObject(IntPtr hObject);
    }
}
