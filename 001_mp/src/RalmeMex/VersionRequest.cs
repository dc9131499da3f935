/*
 * Carries a client's platform, package name and version, given as both a number and a string, for
 * a version check.
 */
using System;


namespace RalmeMex
{
    public class VersionRequest
    {
        public PlatformType Platform { get; set; }
        public string PackageName { get; set; }
        public int VersionNum { get; set; }
        public string Version { get; set; }
    }
}
