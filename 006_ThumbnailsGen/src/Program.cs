/*
 * Reads a source list path, a destination directory and an optional device type from the command
 * line, loads resources for that device type, sets the generator's static paths and logger, and
 * runs thumbnail creation once, but only when the source file exists.
 */
using System;

namespace ThumbnailsGen
{
    class Program
    {
        static void Main( string[] args )
        {
            try
            {
                int argCount = args.Length;
                string sourcePath = args[0].Trim();
                string destDirPath = args[1].Trim();

                // TryParse writes 0 when it fails, so a non-numeric third argument behaves like a
                // missing one.
                int deviceType = 0;
                if( args.Length > 2 )
                { int.TryParse( args[2], out deviceType ); }

                if ( destDirPath.StartsWith( "\"" ) )
                {
                    destDirPath = destDirPath.Trim( '"' );
                }

                // Relative names are later joined to this path by plain string concatenation, so
                // it must end in a separator.
                destDirPath += "\\";

                if ( System.IO.File.Exists( sourcePath ) )
                {
                    IDComponent.AppResource.ResourceDictionary.Resources.LoadResources( deviceType );
                    ThumbnailGenerator.ApplicationPath = System.Windows.Forms.Application.StartupPath + "\\";
                    ThumbnailGenerator.LocalPath = IDComponent.Utility.Util.GetLocalPath();
                    ThumbnailGenerator.SourcePath = sourcePath;
                    ThumbnailGenerator.DestDirPath = destDirPath;
                    // ObjUtil must be assigned before ThumbnailCreation, because every catch in
                    // the generator logs through it.
                    ThumbnailGenerator.ObjUtil = new IDComponent.Utility.Util( ThumbnailGenerator.LocalPath, ThumbnailGenerator.ApplicationPath );
                    ThumbnailGenerator.ThumbnailCreation();
                }
            }
            catch ( Exception ex )
            {
                ThumbnailGenerator.ObjUtil.Write_Trace( "Error in ThumbnailCreation - Main(). Reason: " + ex.Message );
            }
        }
    }
}
