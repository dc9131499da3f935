/*
 * Describes an app version for a client: whether it is available and required, where to get it,
 * its release notes and its release date as a string.
 */
using System;



namespace RalmeMex
{
    public class VersionResult
    {
        public int VersionNum { get; set; }
        public string Version { get; set; }
        public bool Available { get; set; }
        public bool Required { get; set; }
        public string UpdateUri { get; set; }
        public string ReleaseNotes { get; set; }
        public string ReleaseDate { get; set; }
    }
}
