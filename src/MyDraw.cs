/*
 * Static helpers that paint onto a WPF Image by replacing its Source. Each drawing method opens a
 * new DrawingGroup, draws the current Source at its full size, adds one shape or text on top, and
 * sets Source to a DrawingImage of that group. Calls therefore stack, with each later call drawn
 * over the earlier ones, so the order of calls decides what covers what. DrawResltTxt uses the
 * same helpers to draw a translucent box and then five text lines, and CheckVerification picks one
 * of three brushes from a verification mode.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Threading;

namespace ViT
{
    /// <summary> 描画クラス </summary>
    class MyDraw
    {
        /// <summary> 検証結果に応じて色を返す </summary>
        /// <param name="preset">検証前文字列(プリセット整形値)</param>
        /// <param name="veri">検証モード</param>
        /// <param name="reslt">認識結果(正規化表示後)</param>
        /// <param name="decoded">認識結果(テンプレート整形値)</param>
        /// <param name="OKcolor"></param>
        /// <param name="NGcolor"></param>
        /// <param name="Disabledcolor"></param>
        /// <returns></returns>
        public static Brush CheckVerification(string preset, int veri, string reslt, string decoded, Brush OKcolor, Brush NGcolor, Brush Disabledcolor)
        {
            // Mode 0 gives the disabled brush. Mode 1 compares reslt with decoded and mode 2
            // compares preset with reslt, both with ordinal, case-sensitive string equality. Any
            // other mode value falls through to the NG brush below.
            switch (veri)
            {
                //検証  0:しない
                case 0:
                    return Disabledcolor;
                //置き換え前で検証
                case 1:
                    if (reslt == decoded) return OKcolor;
                    else return NGcolor;
                //置き換え前&置き換え後で検証
                case 2:
                    if (preset == reslt) return OKcolor;
                    else return NGcolor;
            }
            return NGcolor;
        }
        /// <summary>
        /// 認識結果をImage上に描画
        /// </summary>
        /// <param name="image"></param>
        /// <param name="results">認識結果(String)</param>
        public static void DrawResltTxt(Image image, String[] results, double ratio)
        {
            //最大文字列長さの認識結果の文字数を推定
            int maxLengthNo = 0;
            // Finds the longest entry after NUL characters are stripped; only that length sizes
            // the box. The array is changed in place, so the caller's strings lose their NULs too.
            // It must hold at least five entries, because indexes 0 to 4 are drawn below.
            int maxLength = 0;
            for (int i = 0; i < results.Length; i++)
            {
                results[i] = results[i].Replace("\0", "");
                if (maxLength < results[i].Length)
                {
                    maxLength = results[i].Length;
                    maxLengthNo = i;
                }
            }

            //表示用矩形用ブラシ
            SolidColorBrush bgBrush = new SolidColorBrush(System.Windows.Media.Colors.LightGreen);
            // A 0.6 opacity lets the image show through the box behind the text.
            bgBrush.Opacity = 0.6;

            //描画文字領域確保
            int fontSize = (int)(40 * ratio);

            // The box allows one font size per character plus two, and its height is 5.3 font
            // sizes for five lines. With ratio 1, fontSize is 40, a 10-character longest result
            // gives width 480, and the top sits 212 units above the source's bottom. Ratio 0.75
            // gives fontSize 30 because the cast truncates.
            double rectWidth = fontSize * (maxLength + 2);
            double rectTopTxtSt = image.Source.Height - (fontSize * 5.3);
            //描画起点Point
            double sX = 30 * ratio;

            //文字列が領域長さを超えないよう補正
            if (rectWidth > image.Source.Width)
                rectWidth = image.Source.Width;

            //下地矩形描画
            DrawRectangel(image, bgBrush, null, new Rect(0, rectTopTxtSt, rectWidth, fontSize * 5.3));
            //文字列を描画
            DrawText(image, "S:" + results[0], Brushes.Black, fontSize, "Verdana", new System.Windows.Point(sX, rectTopTxtSt));
            // Each line starts one font size below the previous one, so with fontSize 40 the lines
            // sit at top, top+40 and so on up to top+160.
            DrawText(image, "1:" + results[1], Brushes.Black, fontSize, "Verdana", new System.Windows.Point(sX, rectTopTxtSt + fontSize));
            DrawText(image, "2:" + results[2], Brushes.Black, fontSize, "Verdana", new System.Windows.Point(sX, rectTopTxtSt + (fontSize * 2)));
            DrawText(image, "3:" + results[3], Brushes.Black, fontSize, "Verdana", new System.Windows.Point(sX, rectTopTxtSt + (fontSize * 3)));
            DrawText(image, "4:" + results[4], Brushes.Black, fontSize, "Verdana", new System.Windows.Point(sX, rectTopTxtSt + (fontSize * 4)));
        }
        /// <summary>指定Imageに文字列を表示する</summary>
        /// <param name="image">表示先Image</param>
        /// <param name="text">テキスト</param>
        /// <param name="color">色</param>
        /// <param name="size">文字サイズ</param>
        /// <param name="font">フォント</param>
        /// <param name="pt">表示位置</param>
        /// <returns>成否</returns>
        public static bool DrawText(Image image, string text, Brush color, int size, string font, System.Windows.Point pt)
        {
            // The old Source is drawn first at 0,0 with its own size, so the text lands on top of
            // it. pt is the text's top-left corner, laid out left to right in CurrentUICulture.
            // The method always returns true.
            DrawingGroup backing = new DrawingGroup();
            using (DrawingContext context = backing.Open())
            {
                context.DrawImage(image.Source, new Rect(0, 0, image.Source.Width, image.Source.Height));
                context.DrawText(new FormattedText(
                                        text,
                                        System.Globalization.CultureInfo.CurrentUICulture,
                                        FlowDirection.LeftToRight,
                                        new Typeface(font),
                                        size,
                                        color),
                                        new System.Windows.Point(pt.X, pt.Y));
            }
            image.Source = new DrawingImage(backing);
            return true;
        }

        /// <summary>指定のImageに円を描画</summary>
        /// <param name="image">表示先Image</param>
        /// <param name="insideColor">中塗り色</param>
        /// <param name="pen">円の輪郭色と輪郭幅設定</param>
        /// <param name="pt">円の中心点</param>
        /// <param name="radiusX">X方向半径</param>
        /// <param name="radiusY">Y方向半径</param>
        public static void DrawCircle(Image image, Brush insideColor, System.Windows.Media.Pen pen, System.Windows.Point pt, int radiusX, int radiusY)
        {
            // Same layering as DrawText, with an ellipse centred on pt using separate X and Y
            // radii. A null brush leaves out the fill and a null pen leaves out the outline.
            DrawingGroup backing = new DrawingGroup();
            using (DrawingContext context = backing.Open())
            {
                context.DrawImage(image.Source, new Rect(0, 0, image.Source.Width, image.Source.Height));
                context.DrawEllipse(insideColor, pen, pt, radiusX, radiusY);
            }
            image.Source = new DrawingImage(backing);
        }

        /// <summary>指定のImageに矩形を描画</summary>
        /// <param name="image">表示先Image</param>
        /// <param name="insideColor">中塗り色</param>
        /// <param name="pen">矩形の輪郭色と輪郭幅設定</param>
        /// <param name="rect">矩形描画位置、サイズ</param>
        public static void DrawRectangel(Image image, Brush insideColor, System.Windows.Media.Pen pen, Rect rect)
        {
            // DrawResltTxt passes a null pen, so its box is drawn as fill only.
            DrawingGroup backing = new DrawingGroup();
            using (DrawingContext context = backing.Open())
            {
                context.DrawImage(image.Source, new Rect(0, 0, image.Source.Width, image.Source.Height));
                context.DrawRectangle(insideColor, pen, rect);
            }
            image.Source = new DrawingImage(backing);
        }

        /// <summary>指定のImageに任意幅のグリッドを描画</summary>
        /// <param name="image">表示先Image</param>
        /// <param name="pen">線の色と幅設定</param>
        /// <param name="gridWidth">グリッド幅</param>
        public static void DrawGrid(Image image, System.Windows.Media.Pen pen, int gridWidth)
        {
            DrawingGroup backing = new DrawingGroup();
            int desWidth, desHeight;
            using (DrawingContext context = backing.Open())
            {
                context.DrawImage(image.Source, new Rect(0, 0, image.Source.Width, image.Source.Height));
                // The count is the width divided by gridWidth, rounded up, and lines start at i =
                // 1, never at 0. Width 640 with gridWidth 100 gives 7, so lines fall at x = 100 to
                // 600. Width 600 gives 6, so lines stop at 500 and none lies on the right edge.
                desWidth = (int)Math.Ceiling((double)(image.Source.Width) / gridWidth);
                for (int i = 1; i < desWidth; i++)
                {
                    // The break skips any position past the last pixel column. Vertical lines end
                    // at Height - 1, while horizontal lines span the full width.
                    if (i * gridWidth > image.Source.Width - 1)
                        break;
                    context.DrawLine(pen, new System.Windows.Point(i * gridWidth, 0), new System.Windows.Point(i * gridWidth, image.Source.Height - 1));
                }
                desHeight = (int)Math.Ceiling((double)(image.Source.Height) / gridWidth);
                for (int i = 1; i < desHeight; i++)
                {
                    if (i * gridWidth > image.Source.Height - 1)
                        break;
                    context.DrawLine(pen, new System.Windows.Point(0, i * gridWidth), new System.Windows.Point(image.Source.Width, i * gridWidth));
                }
            }
            image.Source = new DrawingImage(backing);
        }

        /// <summary>指定のImageを90°回転して描画</summary>
        /// <param name="image">表示先Image</param>
        public static void LotateImage(Image image)
        {
            DrawingGroup backing = new DrawingGroup();
            using (DrawingContext context = backing.Open())
            {
                // Rotates by 90 degrees clockwise about the fixed point (600, 600), not about the
                // image's centre, so where the result lands depends on the source size. The
                // transform is pushed before DrawImage so that it applies to that draw.
                context.PushTransform(new System.Windows.Media.RotateTransform(90, 600, 600));
                context.DrawImage(image.Source, new Rect(0, 0, image.Source.Width, image.Source.Height));
            }
            image.Source = new DrawingImage(backing);
        }
    }
}
