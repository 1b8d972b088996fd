/*
 * Conversion helpers for bytes, flags and images. Text of decimal or hex digit pairs becomes
 * bytes, and text flags become bools or ints. Raw pixel buffers are converted between 32-bit BGRA,
 * 24-bit BGR and 8-bit gray layouts. ConvertSendData builds one array from three parts: the header
 * and terminator are run through StringToBinary as hex, and the command goes through either
 * StringToBinary or a named text encoding; the parts are then joined as header, command,
 * terminator. The WPF helpers render or re-encode an image into another bitmap type.
 */
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Forms = System.Windows.Forms;
using DrawImg = System.Drawing;       // Drawing

namespace ViT
{
    internal class MyConversion
    {
        /// <summary>
        /// 文字列表記されたバイナリをバイナリデータに変換するメソッド
        /// 戻り値がnullの場合はエラー
        /// </summary>
        /// <param name="characters">変換対象の文字列</param>
        /// <param name="type">変換形式</param>
        /// <returns>配列を返す</returns>
        public static byte[] StringToBinary(string characters, string type)
        {
            int loop = 0;
            string s = "";
            //バイト配列を初期化(引数charactersの半分の大きさ)
            byte[] bytes = new byte[characters.Length / 2];

            // A type other than "dec" or "hex" returns the zero-filled array sized at half the
            // input length.
            if (type == "dec")
            { //10進数で入力された場合
                foreach (char c in characters)
                {
                    // Every character is checked before any pair is converted. Pairs are read as
                    // decimal, so "25" gives 25.
                    if (!char.IsDigit(c))
                    {
                        bytes = null;
                        break;
                    }
                }
                if (bytes != null)
                {
                    // An odd-length decimal string loses its last character: "1234" gives {12, 34}
                    // and "123" gives {12}. Two decimal digits are at most 99, so ToByte cannot
                    // overflow here.
                    loop = (characters.Length / 2);
                    for (int i = 0; i < loop; i++)
                    {
                        s = characters.Substring((i * 2), 2);
                        bytes[i] = System.Convert.ToByte(s, 10);
                    }
                }
            }
            else if (type == "hex")
            { //16進数の場合
                // The even-length test sits inside the loop, so any odd-length string is rejected,
                // while an empty string skips the loop and yields an empty array.
                foreach (char c in characters)
                {
                    //「1FEA」等16進数を認識するには[1][F][E][A]と文字を分ける必要があるため
                    if (!(System.Uri.IsHexDigit(c) && (characters.Length % 2) == 0)) //charが16進数値かつ入力値が偶数個でなければエラー
                    {
                        bytes = null;
                        break;
                    }
                }
                if (bytes != null)
                {
                    loop = (characters.Length / 2);
                    for (int i = 0; i < loop; i++)
                    {
                        s = characters.Substring((i * 2), 2);
                        // Each pair is read in base 16, so "1FEA" gives {0x1F, 0xEA}.
                        bytes[i] = System.Convert.ToByte(s, 16);
                    }
                }
            }
            return bytes;
        }

        /// <summary>文字列をboolに変換する</summary>
        /// <param name="str"></param>
        /// <param name="isReverse">判定を逆転するか</param>
        /// <returns>bool型に直して返す</returns>
        public static bool StrToBool(string str, bool isReverse = false)
        {
            // Only "True", "1" and "true" count as true, and any other text, "TRUE" included, is
            // false before the optional inversion; "1" with isReverse gives false.
            bool out_val = true;

            //書き込み受理
            if ((str == "True") ||
                 (str == "1") ||
                 (str == "true"))
            {
                out_val = true;

            }
            else
            {
                out_val = false;
            }


            if (isReverse)
            {
                if (out_val)
                {
                    out_val = false;
                }
                else
                {
                    out_val = true;
                }
            }

            return out_val;
        }

        /// <summary>送信データのコマンド、ヘッダ、ターミネータをバイト配列に変換する</summary>
        /// <param name="head">16進数形式のヘッダ</param>
        /// <param name="command">コマンド</param>
        /// <param name="term">16進数形式のターミネータ</param>
        /// <param name="type">コマンドのみの文字コード</param>
        /// <returns>送信データのバイト配列</returns>
        public static byte[] ConvertSendData(string head, string command, string term, string type)
        {
            // A null command returns a single zero byte, which differs from the null returned for
            // input that is not valid hex.
            byte[] bytes = new byte[1];
            //コマンド未入力の場合は何もしないで戻る
            if (command == null)
            {
                return bytes;
            }

            int Loop = 0;
            int byte_len = 0;
            int i, j;
            byte[] commandbyte;

            //バイトに変換してから文字列に変換し結合
            byte[] headbyte = StringToBinary(head, "hex");
            byte[] termbyte = StringToBinary(term, "hex");

            // Only "shift-jis" and "utf-16" encode the command as text; any other type reads it as
            // hex digit pairs.
            if (type == "shift-jis" || type == "utf-16")
            {
                //文字列をバイトに変換する
                commandbyte = Encoding.GetEncoding(type).GetBytes(command);
            }
            else
            {
                //ユーザー入力となっているのでバイトに変換
                commandbyte = StringToBinary(command, "hex");
            }
            // A header, terminator or hex command that is not even-length hex gives null.
            if (headbyte == null || termbyte == null || commandbyte == null)
            {
                return null;
            }


            //可変長データ確保のための変数を初期化
            byte_len = headbyte.Length + commandbyte.Length + termbyte.Length;
            bytes = new byte[byte_len];
            j = 0;

            //ヘッダー送信
            for (i = 0; i < headbyte.Length; i++)
            {
                bytes[i] = headbyte[i];
            }

            Loop = 0;
            //コマンド送信
            for ( ; Loop < commandbyte.Length; Loop++)
            {
                bytes[i + Loop] = commandbyte[Loop];
            }

            //ターミネータ送信
            for ( j = 0 ; j < termbyte.Length; j++)
            {
                bytes[i + Loop + j] = termbyte[j];
            }
            return bytes;
        }

        //引数1:32_bit(BGRA8888)の画像バッファ
        //引数2:入力画像幅
        //引数3:入力画像高
        //(直列なバイナリデータをbgr)8bit(bluegreenred)に変換
        public static byte[] Byte_32bitTo24bit(byte[] buffer_32bit, int width, int height)
        {
            //メモリを確保
            byte[] buffer = new byte[(height * width * 3)];
            // The input needs at least width * height * 4 bytes with no row padding. The fourth
            // byte of each pixel, alpha, is dropped: with width 2, pixel (co 1, ro 0) reads source
            // bytes 4, 5 and 6 into output bytes 3, 4 and 5.
            int count = 0;
            int ro = 0;
            int co = 0;

            //8bit単位で色を解析
            for (ro = 0; ro < height; ro++)
            {
                for (co = 0; co < width; co++)
                {
                    //色情報のB(青色)、G(緑色)、R(赤色)順で出力する
                    buffer[count++] = buffer_32bit[(co + (ro * width)) * 4];     //Blue
                    buffer[count++] = buffer_32bit[(co + (ro * width)) * 4 + 1]; //Green
                    buffer[count++] = buffer_32bit[(co + (ro * width)) * 4 + 2]; //Red
                }
            }
            return buffer;
        }

        //引数1:8_bitの画像バッファ
        //引数2:入力画像幅
        //引数3:入力画像高
        //(直列なバイナリデータをグレースケールに変換)
        public static byte[] Byte_8bitTo24bit(byte[] buffer, int width, int height)
        {
            //メモリを確保
            byte[] buffer_bgr = new byte[(height * width * 3)];
            // Each gray byte is copied into all three channels, so a 2 x 2 image gives 12 output
            // bytes.
            int count = 0;

            for (int ro = 0; ro < height; ro++)
            {
                for (int co = 0; co < width; co++)
                {
                    //色情報のB(青色)、G(緑色)、R(赤色)順で出力する
                    buffer_bgr[count++] = buffer[(co + (ro * width))]; //Blue
                    buffer_bgr[count++] = buffer[(co + (ro * width))]; //Green
                    buffer_bgr[count++] = buffer[(co + (ro * width))]; //Red
                }
            }
            return buffer_bgr;
        }

        /// <summary>
        /// 24_bit(BGR888)を8bit(Y8)に変換
        /// </summary>
        /// <param name="buffer">
        /// 24_bit(BGR888)の画像データバッファ
        /// </param>
        /// <param name="width">入力画像幅</param>
        /// <param name="height">入力画像高</param>
        /// <returns>変換されたデータを返す</returns>
        public static byte[] Byte24bitTo8bit(byte[] buffer, int width, int height)
        {
            int yColorData = 0;
            //メモリを確保
            byte[] out_buffer = new byte[(height * width)];
            int buffer_index = 0;
            for (int ro = 0; ro < height; ro++)
            {
                for (int co = 0; co < width; co++)
                {
                    //ITU-R BT.601(ガンマ補正適用時)
                    yColorData = ((29 * buffer[buffer_index + 0] + 150 * buffer[buffer_index + 1] + 77 * buffer[buffer_index + 2]) >> 8);
                    out_buffer[co + (ro * width)] = (byte)yColorData;
                    buffer_index += 3;
                }
            }
            return out_buffer;
        }

        ///<summary>
        /// WriteableBitmap形式の画像をBitmapSourceに変換する関数
        /// </summary>
        ///<param name="image">
        ///変換する画像データ
        ///</param>
        ///<returns></returns>
        public static BitmapSource CtrlImgToBitmapSource(WriteableBitmap image)
        {
            // Draws the image into a visual, then renders that visual at 96 DPI in Pbgra32. The
            // size is the image's Width and Height truncated to int.
            DrawingVisual drawingVisual = new DrawingVisual();
            DrawingContext drawingContext = drawingVisual.RenderOpen();
            //描き込み
            drawingContext.DrawImage(image, new Rect(new System.Windows.Point(0, 0), new System.Windows.Size(image.Width, image.Height)));
            // The context must be closed before Render, because the drawing content is committed
            // to the visual only on close.
            drawingContext.Close();
            RenderTargetBitmap renderTarget = new RenderTargetBitmap((int)image.Width, (int)image.Height, 96, 96, PixelFormats.Pbgra32);
            //画像をWPF用に変換
            renderTarget.Render(drawingVisual); // (*2)WPFで使えるビットマップ形式に変換する
            return renderTarget;
        }

        /// <summary>文字列をboolに変換する</summary>
        /// <param name="str">文字列</param>
        /// <param name="isReverse">反転するか</param>
        /// <returns>反転しない場合は"0"→false、それ以外→true</returns>
        public static bool BoolStrIntToBool(string str, bool isReverse)
        {

            // With isReverse, only "0" gives true.
            if (isReverse)
            {
                if (str == "0")
                {
                    return true;

                }
                return false;
            }
            else
            {
                if (str == "0")
                {
                    return false;
                }
                return true;
            }
        }

        public static int StrboolToInt(string str)
        {
            // Only "True" and "true" give 1; unlike StrToBool, "1" gives 0 here.
            if ((str == "True") ||
                 (str == "true"))
            {
                return 1;

            }
            else
            {
                return 0;
            }
        }



        public static int BooltoInt(bool isInBool)
        {
            if (isInBool)
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// 整数型値をboolに変更し、文字列で返す
        /// </summary>
        /// <param name="val">整数値</param>
        /// <returns> 0 → false, 0以外 → true を文字列に変換し返す</returns>
        public static string IntToStrbool(int val)
        {
            // The lowercase result is among the strings that StrToBool and StrboolToInt accept as
            // true.
            if (val == 0)
            {
                return "false";
            }
            else
            {
                return "true";
            }
        }

        /// <summary>
        /// 0の数を合わせるメソッド
        /// </summary>
        /// <param name="inStr">文字列</param>
        public static string AddZero(string inStr)
        {
            string out_str = inStr;
            // Pads only a single character: "7" becomes "07", while "" and "123" come back
            // unchanged.
            if (inStr.Length == 1)
            {
                out_str = "0" + inStr;
            }

            return out_str;
        }

        public static string ConvertCharacter(string inStr, string outStr, string veriStr)
        {
            // The whole string is replaced only on an exact, case-sensitive match; matches inside
            // a longer string are not replaced.
            if (inStr == veriStr)
            {
                return outStr;
            }

            return inStr;
        }

        /// <summary>
        /// byte配列を16進数文字列型に変換する
        /// </summary>
        /// <param name="bytes"></param>
        /// <returns>Hex型の文字列</returns>
        public static string BytesToHexStr(byte[] bytes)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < bytes.Length; i++)
            {
                // X2 writes two uppercase digits per byte with no separator, so {0x0A, 0xFF} gives
                // "0AFF", the form StringToBinary reads with "hex".
                sb.Append(bytes[i].ToString("X2"));
            }
            return sb.ToString();
        }

        ///<summary>
        ///WritableBitmap形式の画像をBMP形式でImageをDrawingに変更
        /// </summary>
        ///<param name="imgsrc">変更する画像</param>
        ///<param name="encoder">画像を保存するエンコーダ</param>
        ///<returns>
        /// Drawing形式の画像を返す
        /// </returns>
        public static DrawImg.Bitmap WriteableBmpToDrawingBmp(BitmapSource imgsrc, BitmapEncoder encoder)
        {
            // WPFのBitmapFrameをBitmapに変換する処理
            MemoryStream memoryStream = new MemoryStream();
            // The frame is appended to the encoder passed in, and that encoder decides the format
            // written to the stream.
            encoder.Frames.Add(System.Windows.Media.Imaging.BitmapFrame.Create(imgsrc));
            encoder.Save(memoryStream); //MemoryStreamに描いた画像をセーブ
            byte[] bytes = memoryStream.GetBuffer();
            // The second stream stays open because a System.Drawing bitmap made from a stream
            // needs that stream for its lifetime; only the first stream is disposed.
            DrawImg.Bitmap bitmap = new DrawImg.Bitmap(new MemoryStream(bytes));
            memoryStream.Dispose();
            return bitmap;
        }
    }
}
