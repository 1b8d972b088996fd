/*
 * Runs the static ImageProcessing helpers on tiny hand-built grayscale arrays stored row by row,
 * and compares each result with a literal array. Several tests chain calls the way a caller would:
 * rotate then reverse, threshold before and after inversion. A change to one helper therefore
 * shows up in the combined output.
 */
using System.Linq;
using System.Windows;
using Xunit;

namespace ViT.Tests
{
    public class ImageProcessingTests
    {
        [Fact]
        public void RotateThenReverseFlipsTheRowsAsMainWindowShowsThem()
        {
            // A 3-wide, 2-high image whose rows are {1,2,3} and {4,5,6}.
            byte[] image = { 1, 2, 3, 4, 5, 6 };

            image = ImageProcessing.RotateBytes(image, 3, 2, 180);
            image = ImageProcessing.ReverseImageArray(image, 3, 2);

            // Taken together, the two steps only swap the rows, and each row keeps its
            // left-to-right order.
            Assert.Equal(new byte[] { 4, 5, 6, 1, 2, 3 }, image);

            byte[] square = { 1, 2, 3, 4, 5, 6, 7, 8, 9 };
            // At 90 degrees the first column read bottom to top (7,4,1) becomes the first row,
            // which is a clockwise turn of the 3x3 grid.
            Assert.Equal(new byte[] { 7, 4, 1, 8, 5, 2, 9, 6, 3 }, ImageProcessing.RotateBytes(square, 3, 3, 90));
        }

        [Fact]
        public void NotEqualThresholdMarksPixelsOutsideTheRange()
        {
            byte[] image = Enumerable.Repeat((byte)100, 25).ToArray();
            // A single bright pixel at the centre of a 5x5 grid (index 12), in a flat field of
            // 100.
            image[12] = 200;
            Size size = new Size(5, 5);

            byte[] marked = ImageProcessing.varThreshold(image, new Point(0, 0), size, size, new Size(3, 3), 0.7, 2.0, "not_equal");

            Assert.Equal(255, marked[12]);
            // Only the centre is marked 255, and all 24 other pixels come out as 0.
            Assert.Equal(24, System.Array.FindAll(marked, b => b == 0).Length);
        }

        [Fact]
        public void LabelingNumbersEachRunOfDarkPixels()
        {
            byte[] image = { 0, 255, 255, 0, 255, 0, 0, 255 };

            int[] label = ImageProcessing.labeling(image, new Size(4, 2));

            // These are the exact labels that labeling gives for this 4-wide, 2-high input, so any
            // change in scan order or numbering fails here.
            Assert.Equal(new[] { 1, 1, 2, 2, 3, 0, 0, 0 }, label);
        }

        [Fact]
        public void InvertThenDarkThresholdMarksBrightTextOnly()
        {
            // A flat background of 55 with one bright pixel of 255 at the centre.
            byte[] image = Enumerable.Repeat((byte)55, 25).ToArray();
            image[12] = 255;
            Size size = new Size(5, 5);
            Size mask = new Size(3, 3);

            // On the uninverted image, the dark mode marks nothing, and all 25 outputs are 0.
            Assert.Equal(new byte[25], ImageProcessing.varThreshold(image, new Point(0, 0), size, size, mask, 0.7, 2.0, "dark"));

            // invert gives 255 minus each value, so 55 becomes 200 and 255 becomes 0.
            byte[] inverted = ImageProcessing.invert(image);
            Assert.Equal(200, inverted[0]);
            Assert.Equal(0, inverted[12]);

            // After inversion the former bright pixel is the darkest one, so the dark mode marks
            // it alone.
            byte[] marked = ImageProcessing.varThreshold(inverted, new Point(0, 0), size, size, mask, 0.7, 2.0, "dark");
            Assert.Equal(255, marked[12]);
            Assert.Equal(24, System.Array.FindAll(marked, b => b == 0).Length);
        }
    }
}
