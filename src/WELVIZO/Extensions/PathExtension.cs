/*
 * Joins path parts one by one with Path.Combine. Any rooted part first loses its leading
 * separators, so it is appended instead of replacing everything before it.
 */
using System;
using System.IO;
using UnityEngine;

namespace WELVIZO.Extensions
{
    //take a list of directories and their components and combines them together
    public static class PathExtension
    {
        public static string Combine( params string[] paths )
        {
            string currentPath = "";

            foreach( string path in paths )
            {
                string currentPathString = path;
                if( Path.IsPathRooted( currentPathString ) )
                {
                    // Example: Combine("a", "/b") trims "/b" to "b" and gives "a" and "b" joined
                    // by the platform's separator.
                    currentPathString = currentPathString.TrimStart( new char[] { Path.DirectorySeparatorChar } );
                    currentPathString = currentPathString.TrimStart( new char[] { Path.AltDirectorySeparatorChar } );
                }

                currentPath = Path.Combine( currentPath, currentPathString );
            }

            return currentPath;
        }
    }
}
