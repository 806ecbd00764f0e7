// Tests of ThumbnailsGen.exe: the thumbnail job run from its Main on images made here.
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Text;
using Tests;
using Xunit;

namespace ThumbnailsGen.Tests
{
    /// <summary>
    /// Each test makes its own folders, but both rewrite the same IBLocalAppPath.txt beside the
    /// program assemblies.
    /// </summary>
    public class ThumbnailsGenTests
    {
        // The data root (traces) comes from IBLocalAppPath.txt beside the programs, as for the installed exe.
        static string NewDataRoot()
        {
            string root = TestPaths.NewFolder("thumbs-data");
            // Written as UTF-16 with a trailing "/" into the folder of the assembly holding
            // IDComponent.Utility.Util; the returned root has no trailing slash.
            File.WriteAllText(Path.Combine(Path.GetDirectoryName(typeof(IDComponent.Utility.Util).Assembly.Location), "IBLocalAppPath.txt"), root + "/", Encoding.Unicode);
            return root;
        }

        static string Image(string dir, string name, int width, int height, ImageFormat format)
        {
            string path = Path.Combine(dir, name);
            using (Bitmap bmp = new Bitmap(width, height))
            {
                // Filled with one colour so each saved image has content at the requested size and
                // format.
                using (Graphics g = Graphics.FromImage(bmp)) { g.Clear(Color.SteelBlue); }
                bmp.Save(path, format);
            }
            return path;
        }

        static string Run(string dir, params string[] lines)
        {
            string list = Path.Combine(dir, "list.txt");
            // Each line is a source path, "<<", then the path relative to the output folder; the
            // list is UTF-16.
            File.WriteAllLines(list, lines, Encoding.Unicode);
            string dest = Path.Combine(dir, "out");
            // Main is invoked through the assembly's entry point, with the list path and output
            // folder as its single string[] argument.
            Assembly.Load("ThumbnailsGen").EntryPoint.Invoke(null, new object[] { new[] { list, dest } });
            return dest;
        }

        static Size SizeOf(string path)
        {
            using (Image img = System.Drawing.Image.FromFile(path)) { return img.Size; }
        }

        [Fact]
        public void TwoImagesGiveSixThumbnailsOfTheBoxSizes()
        {
            NewDataRoot();
            string dir = TestPaths.NewFolder("thumbs");
            string wide = Image(dir, "wide.jpg", 2000, 1000, ImageFormat.Jpeg);
            string tall = Image(dir, "tall.png", 300, 600, ImageFormat.Png);

            // The relative path "photos/wide.jpg" puts that image's thumbnails in a photos
            // subfolder of the output.
            string dest = Run(dir, wide + "<<photos/wide.jpg", tall + "<<tall.png");

            // Two images times three suffixes (_THTIN, _THSML, _THINT) give six files, counted
            // through subfolders.
            Assert.Equal(6, Directory.GetFiles(dest, "*", SearchOption.AllDirectories).Length);
            Assert.Equal(new Size(40, 40), SizeOf(Path.Combine(dest, "photos", "wide.jpg_THTIN")));
            // The two small sizes are square whatever the source's shape.
            Assert.Equal(new Size(135, 135), SizeOf(Path.Combine(dest, "photos", "wide.jpg_THSML")));
            // 2000x1000 fitted to the 1280x960 box keeps its 2:1 shape: 1280 wide gives 640 high.
            Assert.Equal(new Size(1280, 640), SizeOf(Path.Combine(dest, "photos", "wide.jpg_THINT")));
            Assert.Equal(new Size(40, 40), SizeOf(Path.Combine(dest, "tall.png_THTIN")));
            Assert.Equal(new Size(135, 135), SizeOf(Path.Combine(dest, "tall.png_THSML")));
            // Smaller than the 1280x960 box: kept at its own size.
            Assert.Equal(new Size(300, 600), SizeOf(Path.Combine(dest, "tall.png_THINT")));
            // The _THINT file of a PNG source is written as JPEG.
            Assert.Equal(ImageFormat.Jpeg.Guid, System.Drawing.Image.FromFile(Path.Combine(dest, "tall.png_THINT")).RawFormat.Guid);
        }

        [Fact]
        public void LineWithoutSeparatorIsTracedAndTheRunEnds()
        {
            string root = NewDataRoot();
            string dir = TestPaths.NewFolder("thumbs");
            string pic = Image(dir, "pic.jpg", 200, 100, ImageFormat.Jpeg);

            // The second line has no "<<" separator.
            string dest = Run(dir, pic + "<<pic.jpg", pic);

            // The three files are the first image's thumbnails, made before the line without a
            // separator ended the run.
            Assert.Equal(3, Directory.GetFiles(dest).Length);
            // The trace is read as UTF-16 from IBCOMMON/Trace.txt under the data root.
            string trace = File.ReadAllText(Path.Combine(root, "IBCOMMON", "Trace.txt"), Encoding.Unicode);
            Assert.Contains("Error in CreateThumbnail(string[])", trace);
        }
    }
}
