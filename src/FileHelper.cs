/*
 * File-system helpers. They delete a file even when it is marked read-only and turn free text into
 * a usable file name. They also find a directory or file path not yet taken by appending _1, _2
 * and so on.
 */
using System;
using System.IO;

namespace Qualero.LineGene
{
    public static class FileHelper
    {
        public static void Delete( string path )
        {
            if( File.Exists( path ) )
            {
                // Resetting the attributes clears read-only, so File.Delete can remove such a
                // file.
                File.SetAttributes( path, FileAttributes.Normal );
                File.Delete( path );
            }
        }

        public static String AsFileName( string text )
        {
            if( string.IsNullOrEmpty( text ) )
                return string.Empty;
            char[] invalidChars = System.IO.Path.GetInvalidFileNameChars();
            char[] chars = text.Trim().ToCharArray();
            // After trimming, each character in the platform's invalid file-name set becomes '_'.
            // For example, on Windows "a/b:c" becomes "a_b_c".
            for( int ix = 0; ix < chars.Length; ++ix )
            {
                if( Array.IndexOf( invalidChars, chars[ ix ] ) >= 0 )
                    chars[ ix ] = '_';
            }
            return new String( chars );
        }

        public static String GetNotExistsDirPath( string dir )
        {
            int n = 1;
            string path = dir;
            while( Directory.Exists( path ) || File.Exists( path ) )
                path = string.Format( "{0}_{1}", dir, n++ );
            return path;
        }

        public static string GetNotExistsFilePath( string path )
        {
            if( !File.Exists( path ) && !Directory.Exists( path ) )
                return path;

            string ext = System.IO.Path.GetExtension( path );
            String dir = System.IO.Path.GetDirectoryName( path );
            String filenameWithoutExt = System.IO.Path.GetFileNameWithoutExtension( path );
            String pathWithoutExt = System.IO.Path.Combine( dir, filenameWithoutExt );

            int n = 1;
            // The counter starts at 1 and the extension stays last: report.fqd becomes
            // report_1.fqd, then report_2.fqd if that one is taken too.
            String newPath = string.Format( "{0}_{1}{2}", pathWithoutExt, n++, ext );
            while( File.Exists( newPath ) || Directory.Exists( newPath ) )
                newPath = string.Format( "{0}_{1}{2}", pathWithoutExt, n++, ext );
            return newPath;
        }
    }
}
