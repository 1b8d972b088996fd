/*
 * Holds helper routines for configuration text, received image buffers and XML settings, with no
 * state shared between calls. SetNormalPrmItems and SetOcrPrmItems build arrays of key prefixes.
 * GetScnPrms matches those prefixes against one text line and writes each value into the same
 * index of a parallel result array. For image data, Read_Head1 finds a marker, and GetBitmap and
 * GetImgData pack the payload by dropping one byte per RECEIVESIZE-byte block. Read_head2,
 * Read_size and Read_offset take little-endian integers from fixed byte positions, and the
 * XElement builders place string arrays into element trees by position.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;

namespace ViT
{
    /// <summary>
    /// Has no fields; every public method is static and works only from its arguments, plus
    /// Constants.Common.RECEIVESIZE in the two image-copy methods.
    /// </summary>
    class Mars
    {
        /// <summary>
        /// Maps a resolution code to a per-side scale factor; any other string, null included,
        /// falls to the default 1.0. Example: "o3" gives 0.25, so a 1920-wide side becomes 480.
        /// </summary>
        public static double imgSizeScale(string command)
        {
            double scale=1.0;
            switch (command)
            {
                case "o1":
                    scale = 1.0;
                    break;
                case "o2":
                    scale = 0.5;
                    break;
                case "o3":
                    scale = 0.25;
                    break;
                case "o4":
                    scale = 0.125;
                    break;
                default:
                    break;
            }
            return scale;
        }

        // Configファイル用アイテム配列作成
        public static string[] SetNormalPrmItems(int num)
        {
            // num must be at least 20 or these assignments throw IndexOutOfRangeException. Slots
            // past 19 stay null, and GetScnPrms stops at the first null. Position is the key:
            // GetScnPrms writes the value found for items[k] into inPrms[k].
            string[] items = new string[num];

            items[0] = "COMFROM=";
            items[1] = "IMGSEL=";
            items[2] = "AGC=";
            items[3] = "CAMbrightness=";
            items[4] = "LIGHT=";
            items[5] = "CAMled=";
            items[6] = "SHUTT=";
            items[7] = "GCV=";
            items[8] = "PQTX=";
            items[9] = "PQOKTH=";
            items[10] = "OUTIMAGE=";
            items[11] = "DOUT1=";
            items[12] = "DOUT2=";
            items[13] = "DOUT3=";
            items[14] = "GONGTX=";
            items[15] = "SEPA=";

            items[16] = "IPPORT2=";
            items[17] = "LABELS=";
            items[18] = "HEAD=";
            items[19] = "TERM=";

            return items;
        }

        // OCRfileArea用アイテム作成
        public static string[] SetOcrPrmItems(int num)
        {
            // Needs at least 51 slots: 1 + 11 loops × 4 + 3 + 3. The layout is MVMODE at 0,
            // OCRENA=1..4 at 1–4 and OCRAREA at 5–8, continuing in groups of four up to
            // OCRROWUNION at 41–44. OCRSYMBOL, OCRBASE and OCRMODE follow at 45–47, and the three
            // dot-ended prefixes at 48–50.
            string[] items = new string[num];

            int i = 0;

            items[i++] = "MVMODE=";

            for (int j = 1; j <= 4; j++)
            {
                // The trailing comma makes the area number part of the prefix. Example: the line
                // "OCRENA=3,1" stores "1" in the slot for "OCRENA=3,".
                items[i++] = "OCRENA=" + j + ",";
            }

            for (int j = 1; j <= 4; j++)
            {
                items[i++] = "OCRAREA=" + j + ",";
            }

            for (int j = 1; j <= 4; j++)
            {
                items[i++] = "OCRDIC=" + j + ",";
            }

            for (int j = 1; j <= 4; j++)
            {
                items[i++] = "OCRPOL=" + j + ",";
            }

            for (int j = 1; j <= 4; j++)
            {
                items[i++] = "OCRHEIGHT=" + j + ",";
            }

            for (int j = 1; j <= 4; j++)
            {
                items[i++] = "OCRSEC=" + j + ",";
            }

            for (int j = 1; j <= 4; j++)
            {
                items[i++] = "OCREXP=" + j + ",";
            }

            for (int j = 1; j <= 4; j++)
            {
                items[i++] = "OCRNOREJ=" + j + ",";
            }

            for (int j = 1; j <= 4; j++)
            {
                items[i++] = "OCREDIT=" + j + ",";
            }

            for (int j = 1; j <= 4; j++)
            {
                items[i++] = "OCRVERIDATA=" + j + ",";
            }

            for (int j = 1; j <= 4; j++)
            {
                items[i++] = "OCRROWUNION=" + j + ",";
            }

            items[i++] = "OCRSYMBOL=";
            items[i++] = "OCRBASE=";
            items[i++] = "OCRMODE=";

            // These three prefixes have no '='; GetScnPrms still matches them anywhere in the line
            // and keeps everything after the dot.
            items[i++] = "industrial.";
            items[i++] = "ocrb.";
            items[i++] = "dotprint.";

            return items;
        }

        private void IntToBoolForOCRUNION()
        {
        }

        // Configファイル読み込み

        public static string[] GetScnPrms(string line, string[] items, StringReader sr, string[] inPrms)
        {
            // Every non-null prefix is tested against the same line, so a line holding several
            // prefixes fills several slots. Slots whose prefix is absent keep what inPrms already
            // held, so repeated calls with the same inPrms accumulate values across lines. inPrms
            // must be at least as long as the non-null part of items.
            for (int i = 0; i < items.Length; i++)
            {
                // The first null ends the scan, so unused trailing slots left by the item builders
                // are never matched.
                if (items[i] == null)
                {
                    break;
                }
                // itemが空いれば不正な値 
                // MVMODE以外は4つの読み取り枠
                if (0 <= line.IndexOf(items[i]))
                {
                    // A prefix matches anywhere in the line, not only at its start; only its first
                    // occurrence counts, and the value runs to the end of the line. Example: line
                    // "AGC=1" with item "AGC=" at index 2 gives start 0 + 4 = 4 and inPrms[2] =
                    // "1". The line "AGC=" alone stores an empty string.
                    int start = line.IndexOf(items[i]) + items[i].Length;
                    inPrms[i] = line.Substring(start, line.Length - start);
                }
            }

            return inPrms;
        }

        // 区切り文字を番号から文字に変更する
        public static string GetSeparate(string val)
        {
            // Codes "1" to "5" each map to one separator character; any other value, null
            // included, returns an empty string.
            switch (val)
            {
                case "1":
                    return "&";
                case "2":
                    return ",";
                case "3":
                    return "↑";
                case "4":
                    return "|";
                case "5":
                    return " ";
                default:
                    break;
            }
            return "";
        }

        // ヘッダ読み込み関数1
        public static byte[] Read_Head1(byte[] buffer)
        {
            byte[] Head1;
            Head1 = new byte[3];
            bool IdenStart = false;

            // Looks for the bytes 0x49, 0x4D, 0x47, 0x0D in that order and returns the 3 bytes
            // right after their first occurrence. The i += 3 plus the loop's own i++ puts i on the
            // first byte past the marker, and the copy runs on that next pass. Because the bound
            // is Length - 3, at least 4 bytes must follow the marker; otherwise, when there is no
            // marker, or when the buffer is under 4 bytes, it returns null. Example: a marker at
            // 0–3 in an 11-byte buffer returns bytes 4–6.
            for (int i = 0; i < buffer.Length - 3; i++)
            {
                if (!IdenStart)
                {
                    if (buffer[i + 3] == 0x0D && buffer[i + 2] == 0x47 && buffer[i + 1] == 0x4d && buffer[i] == 0x49)
                    {
                        i += 3;
                        IdenStart = true;
                    }
                }
                else
                {
                    Array.Copy(buffer, i, Head1, 0, 3);
                    return Head1;
                }
            }
            return null;
        }

        // BitMap情報取得
        public static byte[] GetBitmap(byte[] sorce, string rcvImgSize)
        {
            // The largest decoded length, 2305078 for full size, fits in this 2306037-byte buffer.
            // The size choice below repeats imgSizeScale, and an unknown code is treated as full
            // size.
            byte[] workImg = new byte[2306037];
            int j = 0;

            // 解像度によってデコードの間引きを変更する
            double size = 1.0;
            if (rcvImgSize == "o2")
            {
                size = 0.5;
            }
            else if (rcvImgSize == "o3")
            {
                size = 0.25;
            }
            else if (rcvImgSize == "o4")
            {
                size = 0.125;
            }

            // ヘッダーを含まないデータをコピーする
            for (int i = 0; i < sorce.Length && j < workImg.Length; i++)
            {
                // Every byte whose index in sorce is a multiple of RECEIVESIZE is dropped, index 0
                // included, so one byte per block is removed and the rest are packed end to end.
                // The loop stops when sorce runs out or workImg is full.
                if (i % Constants.Common.RECEIVESIZE != 0)
                {
                    workImg[j] = sorce[i];
                    j++;
                }
            }

            // The pixel count scales both sides by size, plus 1078 bytes. For "o2": 960 * 600 +
            // 1078 = 577078. For "o4" the factor is 0.125: 240 * 150 + 1078 = 37078. For "o1" the
            // result is 2305078, which still fits in the 2306037-byte workImg, so the copy below
            // stays in range. The cast truncates any fraction. Bytes not filled from source stay
            // zero.
            long length = (long)(1920 * size * 1200 * size + 1078);
            byte[] decImg = new byte[length];
            Array.Copy(workImg, 0, decImg, 0, length);
            return decImg;
        }

        // ビットマップからデータのみを取得する
        public static byte[] GetImgData(byte[] b, int headLength)
        {
            // 2304000 equals 1920 × 1200, the full-size pixel count used in GetBitmap without its
            // 1078 extra bytes.
            byte[] image = new byte[2304000];

            int m = 0;
            // Copying starts one byte after headLength, so the byte at index headLength is also
            // left out. The block test uses the absolute index into b, so dropped bytes line up
            // with b's RECEIVESIZE blocks for any headLength. If b runs out early, the rest of
            // image stays zero.
            for (int i = headLength + 1; i < b.Length; i++)
            {
                // 0番地からデータをコピーする
                // 1副走査のデータ数は1280バイトなのでヘッダーを無視する
                if (i % Constants.Common.RECEIVESIZE != 0)
                {
                    image[m] = b[i];
                    m++;
                    // 2304000バイトのデータは読んだ時点で終了する
                    if (m == image.Length)
                    {
                        m = 0;
                        break;
                    }
                }
            }
            return image;
        }

        // ヘッダ読み込み関数2
        public static int Read_head2(byte[] buffer)
        {
            // Checks the bytes at positions 1 and 2, then builds a little-endian 32-bit value from
            // bytes 3–6. Example: 0x36, 0x10, 0x0E, 0x00 give 54 + 4096 + 917504 = 921654. A top
            // byte of 0x80 or more makes the int negative. A mismatch returns 0, and a buffer
            // under 7 bytes throws.
            if (buffer[1] == 0x42 && buffer[2] == 0x4D)
                return (buffer[6] << 3 * 8) + (buffer[5] << 2 * 8) + (buffer[4] << 1 * 8) + buffer[3];
            else
                return 0;
        }

        public static Size Read_size(byte[] buffer)
        {
            // Width comes from bytes 19–22 and height from bytes 23–26, both little-endian; for
            // example 0x80, 0x07, 0, 0 gives 1920. A top byte of 0x80 or more yields a negative
            // int, which the WPF Size constructor rejects with ArgumentException.
            int width = (buffer[22] << 3 * 8) + (buffer[21] << 2 * 8) + (buffer[20] << 1 * 8) + buffer[19];
            int height = (buffer[26] << 3 * 8) + (buffer[25] << 2 * 8) + (buffer[24] << 1 * 8) + buffer[23];
            Size size = new Size(width, height);
            return size;
        }

        public static int Read_offset(byte[] buffer)
        {
            // Reads bytes 11–14 little-endian, the same way as Read_head2; the buffer needs at
            // least 15 bytes.
            return (buffer[14] << 3 * 8) + (buffer[13] << 2 * 8) + (buffer[12] << 1 * 8) + buffer[11];
        }

        /// <summary>
        /// Element values come from m_XmlStr by position, so the array needs at least five entries.
        /// Language is always written as the fixed text "Japanese" whatever the input holds.
        /// </summary>
        public static XElement ConnectXmlToXElement(string[] m_XmlStr)
        {
            // ツリー型のXMLを作るには、こんな感じにすると良いみたいです。
            // 要素名はXNameで設定します。
            XElement root = new XElement("Start",
                        new XElement("IPAdress", m_XmlStr[0]),
                        new XElement("Port", m_XmlStr[1]),
                        new XElement("ImagePort", m_XmlStr[2]),
                        new XElement("AutoConnect", m_XmlStr[3]),
                        new XElement("FirstAction", m_XmlStr[4]),
                        new XElement("Language", "Japanese")
            );
            return root;
        }

        /// <summary>
        /// Reads indices 0–6, so at least seven entries are needed; array order alone decides which
        /// element each value lands in.
        /// </summary>
        public static XElement StartXmlToXElement(string[] m_XmlStr)
        {
            XElement root = new XElement("Read",
                        new XElement("ReadCaseNG", m_XmlStr[0]),
                        new XElement("Separate", m_XmlStr[1]),
                        new XElement("isTestMode", m_XmlStr[2]),
                        new XElement("ViewTxt", m_XmlStr[3]),
                        new XElement("ViewRect", m_XmlStr[4]),
                        new XElement("ViewProductName", m_XmlStr[5]),
                        new XElement("ProductListPath", m_XmlStr[6])
            );
            return root;
        }

        /// <summary>
        /// VeriTargetN takes index N − 1 and VeriDataN takes index N + 3, so at least eight entries
        /// are needed.
        /// </summary>
        public static XElement VerifyXmlToXElement(string[] m_XmlStr)
        {
            XElement root = new XElement("Verify",
                        new XElement("VeriTarget1", m_XmlStr[0]),
                        new XElement("VeriTarget2", m_XmlStr[1]),
                        new XElement("VeriTarget3", m_XmlStr[2]),
                        new XElement("VeriTarget4", m_XmlStr[3]),
                        new XElement("VeriData1", m_XmlStr[4]),
                        new XElement("VeriData2", m_XmlStr[5]),
                        new XElement("VeriData3", m_XmlStr[6]),
                        new XElement("VeriData4", m_XmlStr[7])
           );
            return root;
        }

        /// <summary>
        /// Needs two entries: index 0 for the threshold element and index 1 for the enabled
        /// element.
        /// </summary>
        public static XElement JudgeXmlToXElement(string[] m_XmlStr)
        {
            XElement root = new XElement("Judge",
                        new XElement("ValuationThreshold", m_XmlStr[0]),
                        new XElement("ValuationEnabled", m_XmlStr[1])
           );
            return root;
        }

        /// <summary>
        /// m_OCR1XmlStr needs 26 entries: 0–5 fill the Base elements, 6–21 fill four corner
        /// rectangles of four values each, and 22–25 fill the area names. m_OCR2XmlStr must be at
        /// least 4 × 11. Row r fills ReadArea r + 1, and columns 0–10 map in a fixed order; for
        /// example, [2, 9] becomes Expression under ReadArea3.
        /// </summary>
        public static XElement OCRXMLToXElement(string[] m_OCR1XmlStr, string[,] m_OCR2XmlStr)
        {
            XElement root = new XElement("OCR",
                        new XElement("OCRReadArea",
                                new XElement("BaseSymbol", m_OCR1XmlStr[0]),
                                new XElement("BaseCenterX", m_OCR1XmlStr[1]),
                                new XElement("BaseCenterY", m_OCR1XmlStr[2]),
                                new XElement("BaseLength1", m_OCR1XmlStr[3]),
                                new XElement("BaseLength2", m_OCR1XmlStr[4]),
                                new XElement("BaseAngle", m_OCR1XmlStr[5]),
                                new XElement("LeftupperX1", m_OCR1XmlStr[6]),
                                new XElement("LeftupperY1", m_OCR1XmlStr[7]),
                                new XElement("RightlowerX1", m_OCR1XmlStr[8]),
                                new XElement("RightlowerY1", m_OCR1XmlStr[9]),
                                new XElement("LeftupperX2", m_OCR1XmlStr[10]),
                                new XElement("LeftupperY2", m_OCR1XmlStr[11]),
                                new XElement("RightlowerX2", m_OCR1XmlStr[12]),
                                new XElement("RightlowerY2", m_OCR1XmlStr[13]),
                                new XElement("LeftupperX3", m_OCR1XmlStr[14]),
                                new XElement("LeftupperY3", m_OCR1XmlStr[15]),
                                new XElement("RightlowerX3", m_OCR1XmlStr[16]),
                                new XElement("RightlowerY3", m_OCR1XmlStr[17]),
                                new XElement("LeftupperX4", m_OCR1XmlStr[18]),
                                new XElement("LeftupperY4", m_OCR1XmlStr[19]),
                                new XElement("RightlowerX4", m_OCR1XmlStr[20]),
                                new XElement("RightlowerY4", m_OCR1XmlStr[21]),
                                new XElement("ReadArea1Name", m_OCR1XmlStr[22]),
                                new XElement("ReadArea2Name", m_OCR1XmlStr[23]),
                                new XElement("ReadArea3Name", m_OCR1XmlStr[24]),
                                new XElement("ReadArea4Name", m_OCR1XmlStr[25])
                        ),
                        new XElement("OCRParam",
                             new XElement("ReadArea1",
                                     new XElement("Enabled", m_OCR2XmlStr[0, 0]),
                                     new XElement("Height", m_OCR2XmlStr[0, 1]),
                                     new XElement("Dictionary", m_OCR2XmlStr[0, 2]),
                                     new XElement("Porality", m_OCR2XmlStr[0, 3]),
                                     new XElement("MinSection", m_OCR2XmlStr[0, 4]),
                                     new XElement("MaxSection", m_OCR2XmlStr[0, 5]),
                                     new XElement("NoizeReject", m_OCR2XmlStr[0, 6]),
                                     new XElement("EditFpt", m_OCR2XmlStr[0, 7]),
                                     new XElement("EditLpt", m_OCR2XmlStr[0, 8]),
                                     new XElement("Expression", m_OCR2XmlStr[0, 9]),
                                     new XElement("RowUnion", m_OCR2XmlStr[0, 10])
                             ),
                             new XElement("ReadArea2",
                                     new XElement("Enabled", m_OCR2XmlStr[1, 0]),
                                     new XElement("Height", m_OCR2XmlStr[1, 1]),
                                     new XElement("Dictionary", m_OCR2XmlStr[1, 2]),
                                     new XElement("Porality", m_OCR2XmlStr[1, 3]),
                                     new XElement("MinSection", m_OCR2XmlStr[1, 4]),
                                     new XElement("MaxSection", m_OCR2XmlStr[1, 5]),
                                     new XElement("NoizeReject", m_OCR2XmlStr[1, 6]),
                                     new XElement("EditFpt", m_OCR2XmlStr[1, 7]),
                                     new XElement("EditLpt", m_OCR2XmlStr[1, 8]),
                                     new XElement("Expression", m_OCR2XmlStr[1, 9]),
                                     new XElement("RowUnion", m_OCR2XmlStr[1, 10])
                             ),
                             new XElement("ReadArea3",
                                     new XElement("Enabled", m_OCR2XmlStr[2, 0]),
                                     new XElement("Height", m_OCR2XmlStr[2, 1]),
                                     new XElement("Dictionary", m_OCR2XmlStr[2, 2]),
                                     new XElement("Porality", m_OCR2XmlStr[2, 3]),
                                     new XElement("MinSection", m_OCR2XmlStr[2, 4]),
                                     new XElement("MaxSection", m_OCR2XmlStr[2, 5]),
                                     new XElement("NoizeReject", m_OCR2XmlStr[2, 6]),
                                     new XElement("EditFpt", m_OCR2XmlStr[2, 7]),
                                     new XElement("EditLpt", m_OCR2XmlStr[2, 8]),
                                     new XElement("Expression", m_OCR2XmlStr[2, 9]),
                                     new XElement("RowUnion", m_OCR2XmlStr[2, 10])
                             ),
                             new XElement("ReadArea4",
                                     new XElement("Enabled", m_OCR2XmlStr[3, 0]),
                                     new XElement("Height", m_OCR2XmlStr[3, 1]),
                                     new XElement("Dictionary", m_OCR2XmlStr[3, 2]),
                                     new XElement("Porality", m_OCR2XmlStr[3, 3]),
                                     new XElement("MinSection", m_OCR2XmlStr[3, 4]),
                                     new XElement("MaxSection", m_OCR2XmlStr[3, 5]),
                                     new XElement("NoizeReject", m_OCR2XmlStr[3, 6]),
                                     new XElement("EditFpt", m_OCR2XmlStr[3, 7]),
                                     new XElement("EditLpt", m_OCR2XmlStr[3, 8]),
                                     new XElement("Expression", m_OCR2XmlStr[3, 9]),
                                     new XElement("RowUnion", m_OCR2XmlStr[3, 10])
                             )
                         )
            );
            return root;
        }
    }
}
