/*
 * Turns a Unicode text list of "source path << relative name" lines into three JPEG thumbnails per
 * entry under the destination directory. ThumbnailCreation reads and splits the list, cuts it into
 * batches of SPLITCOUNT lines and queues one thread-pool work item per batch. ThreadCount and the
 * signal event are shared by all work items: each item decrements the counter when it finishes,
 * and the item that reaches zero sets the event that ThumbnailCreation waits on. Errors are logged
 * through ObjUtil, and a failure ends only the current batch or image.
 */
using System;
using System.Threading;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using IDComponent.Utility;
using IDComponent;

namespace ThumbnailsGen
{
    static class ThumbnailGenerator
    {
        #region Private variables
        /// <summary>
        /// Lines per batch, and so per work item; a list of 60 lines gives batches of 25, 25 and
        /// 10.
        /// </summary>
        public const int SPLITCOUNT = 25;
        /// <summary>
        /// Number of batches still running; it is set before queuing, and each work item decrements
        /// it with Interlocked.
        /// </summary>
        public static int ThreadCount = 0;
        /// <summary>
        /// Starts set, so waiting on it returns at once when no batch is queued.
        /// </summary>
        public static ManualResetEvent signal = new ManualResetEvent( true );

        #endregion

        #region Public properties

        public static string SourcePath { get; set; }
        public static string DestDirPath { get; set; }
        public static string LocalPath { get; set; }
        public static string  ApplicationPath { get; set; }
        public static Util ObjUtil { get; set; }

        #endregion

        #region Public methods

        public static void ThumbnailCreation()
        {
            try
            {
                Util.CreateDirStructure( DestDirPath );
                string srcFileData = string.Empty;
                Util.FileReadLineAll( Path.GetDirectoryName( SourcePath ) + "\\", Path.GetFileName( SourcePath ), false, System.Text.Encoding.Unicode, 0, ref srcFileData );
                // Splitting on both '\n' and '\r' leaves an empty string between each CR LF pair;
                // those strings and blank lines are dropped next.
                string[] fileDataLines = srcFileData.Split( new char[] { '\n', '\r' } );
                string[] fileLst = fileDataLines.Where( s => !string.IsNullOrEmpty( s ) ).ToArray();
                string[][] thumbnailFileData = SplitFileArray( fileLst );

                // The counter is set and the event reset before any item is queued, so no item can
                // decrement it or set the event before the full count is in place.
                ThreadCount = thumbnailFileData.Length;
                if ( ThreadCount > 0 )
                {
                    // With an empty list no batch is queued and the event stays set, so WaitOne
                    // below returns immediately.
                    signal.Reset();
                }
                foreach ( string[] tmpImageFileSubLst in thumbnailFileData )
                {
                    ThreadPool.QueueUserWorkItem( param => CreateThumbnail( tmpImageFileSubLst ) );
                }
                // Blocks until the last batch to finish sets the event; the batches run
                // concurrently on pool threads.
                signal.WaitOne();
            }
            catch ( Exception ex )
            {
                ObjUtil.Write_Trace( "Error in ThumbnailCreation. Reason: " + ex.Message );
            }
        }

        /// <summary>
        /// Cuts the list into consecutive chunks of SPLITCOUNT, and the last chunk holds the
        /// remainder; 50 lines give two full chunks, and 51 lines add a third chunk of one. On an
        /// exception the array built so far is returned.
        /// </summary>
        public static string[][] SplitFileArray( this string[] imageFileList )
        {
            string[][] splitImages = new string[0][];

            try
            {
                bool divCount = ( imageFileList.Length % SPLITCOUNT == 0 );
                int subArrayCnt = imageFileList.Length / SPLITCOUNT;
		
		if ( divCount == false )
		{ subArrayCnt++; }

                splitImages = new string[subArrayCnt][];

                for( int tmpCnt = 0; tmpCnt < subArrayCnt; tmpCnt++ )
                {
                    int indCount = SPLITCOUNT;

                    // Only the final chunk of a list whose length is not a multiple of SPLITCOUNT
                    // is short.
                    if ( divCount == false && tmpCnt == ( subArrayCnt - 1 ) )
                    {
                        indCount = imageFileList.Length % SPLITCOUNT;
                    }

                    splitImages[tmpCnt] = new string[indCount];
                    Array.Copy( imageFileList, tmpCnt * SPLITCOUNT, splitImages[tmpCnt], 0, indCount );
                }
            }
            catch ( Exception ex )
            {
                ObjUtil.Write_Trace( "Error in ThumbnailCreation. Reason: " + ex.Message );
            }

            return splitImages;
        }

        /// <summary>
        /// Processes one batch on a pool thread, making a 40x40, a 135x135 and a 1280x960 thumbnail
        /// for each line. An exception ends the rest of this batch, but the finally block still
        /// decrements the counter, so the waiting thread is released.
        /// </summary>
        public static void CreateThumbnail( string[] imageFileSubLst )
        {
            try
            {
                foreach ( string imageFile in imageFileSubLst )
                {
                    // The line is split at the last "<<", so "C:\img\a.jpg << sub\a" gives the
                    // source "C:\img\a.jpg" and the name "sub\a"; a line without "<<" makes
                    // Substring throw and ends the batch.
                    int dirNameSplitInd = imageFile.LastIndexOf( "<<" );
                    string imageSrcPath = imageFile.Substring( 0, dirNameSplitInd ).Trim();
                    string imgName = imageFile.Substring( dirNameSplitInd + 2 ).Trim();
                    // The name becomes a path under DestDirPath, and backslashes are then replaced
                    // with the platform separator.
                    string destImgDir = ( DestDirPath + Util.ConvertToWinPath( imgName ) ).Replace( '\\', Path.DirectorySeparatorChar );
                    CreateThumbnail( imageSrcPath, destImgDir, 40, 40, ThumbnailDimension._THTIN );
                    CreateThumbnail( imageSrcPath, destImgDir, 135, 135, ThumbnailDimension._THSML );
                    CreateThumbnail( imageSrcPath, destImgDir, 1280, 960, ThumbnailDimension._THINT );
                }
            }
            catch ( Exception ex )
            {
                ObjUtil.Write_Trace( "Error in CreateThumbnail(string[]). Reason: " + ex.Message );
            }
            finally
            {
                // Only the work item that brings the count to zero sets the event.
                if( Interlocked.Decrement( ref ThumbnailGenerator.ThreadCount ) == 0 )
                {
                    signal.Set();
                }
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Loads one image, applies its stored orientation, resizes it for the given size kind and
        /// saves it as a JPEG named from the destination path plus the enum member name. A failure
        /// is logged and skips only this one output.
        /// </summary>
        private static void CreateThumbnail( string srcImagePath, string dstThumbnailPath, int thumbWidth, int thumbHeight, ThumbnailDimension thumbDim )
        {
            Bitmap destImage = null;

            try
            {
                Image thumbNail = Image.FromFile( srcImagePath );
                thumbNail = RotateImage( thumbNail );
                ImageFormat srcFormat = thumbNail.RawFormat;

                // An image smaller than the target in both dimensions is copied at its own size;
                // if either dimension reaches the target, the image is resized.
                if ( thumbNail.Width < thumbWidth && thumbNail.Height < thumbHeight )
                {
                    destImage = new Bitmap( thumbNail );
                }
                else
                {
                    // The large size fits the image inside the box and keeps its aspect ratio:
                    // 4000x3000 gives ratio 0.32 and 1280x960, while 3000x4000 gives ratio 0.24
                    // and 720x960.
                    if ( ThumbnailDimension._THINT == thumbDim )
                    {
                        decimal ratio;
                        int newWidth = 0;
                        int newHeight = 0;

                        if ( thumbNail.Width > thumbNail.Height )
                        {
                            ratio = ( decimal )thumbWidth / thumbNail.Width;
                            newWidth = thumbWidth;
                            decimal lnTemp = thumbNail.Height * ratio;
                            // The cast truncates the decimal result rather than rounding it.
                            newHeight = ( int )lnTemp;
                        }
                        else
                        {
                            ratio = ( decimal )thumbHeight / thumbNail.Height;
                            newHeight = thumbHeight;
                            decimal lnTemp = thumbNail.Width * ratio;
                            newWidth = ( int )lnTemp;
                        }

                        destImage = new Bitmap( newWidth, newHeight );

                        using ( Graphics destGraph = Graphics.FromImage( destImage ) )
                        {
                            destGraph.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                            destGraph.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                            destGraph.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                            destGraph.DrawImage( thumbNail, 0, 0, destImage.Width, destImage.Height );

                        }

                    }
                    else
                    {
                        // The tiny and small sizes scale the shorter side to the target and keep
                        // the top-left region of target size; 400x300 for 135x135 is scaled to
                        // 180x135, and its left 135 columns are kept.
                        Bitmap srcBmp = null;

                        int newWidth = 0;

                        int newHeight = 0;

                        double sourceAspectRatio = 0;

                        sourceAspectRatio = ( ( double )thumbNail.Width / ( double )thumbNail.Height );

                        if ( thumbNail.Width > thumbNail.Height )
                        {
                            newWidth = ( int )Math.Round( ( ( double )thumbWidth * sourceAspectRatio ), 0 );

                            newHeight = thumbHeight;
                        }
                        else
                        {
                            newWidth = thumbWidth;

                            // A portrait 300x400 image has aspect 0.75 and is scaled to 135x180
                            // here.
                            newHeight = ( int )Math.Round( ( ( double )thumbHeight / sourceAspectRatio ), 0 );
                        }

                        srcBmp = new Bitmap( thumbNail, new Size( newWidth, newHeight ) );

                        destImage = new Bitmap( thumbWidth, thumbHeight );

                        using ( Graphics destGraphics = Graphics.FromImage( destImage ) )
                        {
                            // The source and destination rectangles are the same, so pixels
                            // outside the target box are discarded and nothing is scaled.
                            destGraphics.DrawImage( srcBmp, new Rectangle( 0, 0, thumbWidth, thumbHeight ), new Rectangle( 0, 0, thumbWidth, thumbHeight ), GraphicsUnit.Pixel );
                        }

                        srcBmp.Dispose();

                    }
                }

                string destImgName = Path.GetFileName( dstThumbnailPath );
                // Enum.GetName gives the member name, so "a" becomes "a_THSML"; no extension is
                // added.
                destImgName += Enum.GetName( typeof( ThumbnailDimension ), thumbDim );

                // Creates the output's parent folder, because names can contain subfolders.
                Util.CreateDirStructure( Path.GetDirectoryName( dstThumbnailPath )+ "\\" );

                // GetEncoderInfo looks for a codec whose format id matches JPEG; when one is
                // found, quality 80 is passed to Save.
                ImageCodecInfo ice = GetEncoderInfo( ImageFormat.Jpeg );

                {

                    if ( ice != null )
                    {
                        System.Drawing.Imaging.EncoderParameters encParams = new System.Drawing.Imaging.EncoderParameters( 1 );
                        encParams.Param[0] = new System.Drawing.Imaging.EncoderParameter( System.Drawing.Imaging.Encoder.Quality, 80L );
                        destImage.Save( Path.GetDirectoryName( dstThumbnailPath ) + Path.DirectorySeparatorChar + destImgName, ice, encParams );
                    }
                    else
                    {
                        ObjUtil.Write_Trace( "CreateThumbnail(): Image format not found. File not compressed." );
                        // Without a matching codec, the image is saved with no encoder parameters.
                        destImage.Save( Path.GetDirectoryName( dstThumbnailPath ) + Path.DirectorySeparatorChar + destImgName );
                    }

                    destImage.Dispose();
                    thumbNail.Dispose();
                }
            }
            catch ( Exception ex )
            {
                ObjUtil.Write_Trace( "Error in CreateThumbnail. Reason: " + ex.Message );
            }
        }

        /// <summary>
        /// Returns the first listed codec whose FormatID equals the format's Guid, or null when
        /// none matches or listing fails.
        /// </summary>
        private static ImageCodecInfo GetEncoderInfo( ImageFormat format )
        {
            ImageCodecInfo[] codecs;

            try
            {
                codecs = ImageCodecInfo.GetImageDecoders();

                foreach ( ImageCodecInfo codec in codecs )
                {
                    if ( codec.FormatID == format.Guid )
                    {
                        return codec;
                    }
                }
            }
            catch ( Exception ex )
            {
                ObjUtil.Write_Trace( "Error in GetEncoderInfo(ImageFormat). Reason: " + ex.Message );
            }

            return null;
        }

        /// <summary>
        /// When property 274 is present, flips or rotates the image in place for values 2 through
        /// 8; value 1 or any other value leaves the pixels unchanged. The property is then removed,
        /// so a second call changes nothing, and the same Image object is returned.
        /// </summary>
        private static Image RotateImage( Image img )
        {
            try
            {
                if ( Array.IndexOf( img.PropertyIdList, 274 ) > -1 )
                {
                    // Only the first byte of the property value is read.
                    var orientation = ( int )img.GetPropertyItem( 274 ).Value[0];

                    switch ( orientation )
                    {
                        case 1:
                            // No rotation required.
                            break;
                        case 2:
                            img.RotateFlip( RotateFlipType.RotateNoneFlipX );
                            break;

                        case 3:
                            img.RotateFlip( RotateFlipType.Rotate180FlipNone );
                            break;
                        case 4:
                            img.RotateFlip( RotateFlipType.Rotate180FlipX );
                            break;
                        case 5:
                            img.RotateFlip( RotateFlipType.Rotate90FlipX );
                            break;
                        case 6:
                            img.RotateFlip( RotateFlipType.Rotate90FlipNone );
                            break;
                        case 7:
                            img.RotateFlip( RotateFlipType.Rotate270FlipX );
                            break;

                        case 8:
                            img.RotateFlip( RotateFlipType.Rotate270FlipNone );
                            break;
                    }

                    // This EXIF data is now invalid and should be removed.
                    img.RemovePropertyItem( 274 );
                
                }
            }
            catch ( Exception ex )
            {
                ObjUtil.Write_Trace( "Error in RotateImage. Reason: " + ex.Message );
            }

            return img;
        }

        #endregion

        #region Support enumarator

        /// <summary>
        /// The member names are appended to output file names, so renaming a member changes the
        /// names of the files produced.
        /// </summary>
        public enum ThumbnailDimension : short
        { 
            _THTIN, _THSML, _THINT 
        }

        #endregion
    }
}
