/*
 * Holds the lists of supported PCI, zensavel and firmware versions, plus the check that decides
 * whether a version reported by a unit is supported. A version passes when some listed entry has
 * the same major and minor and a revision no higher than the unit's. In effect, each list names
 * the lowest acceptable revision for each major.minor pair. The lists are public static fields
 * that callers pass into the check, and the check keeps no state of its own.
 */
using System;
using System.Collections.Generic;

namespace RemoteSW.Models
{
    public static class SupportedVersions
    {
        /// <summary>
        /// Checks whether the current version matches major and minor of a supported
        /// version and has at least its revision
        /// </summary>
        public static bool IsCurrentVersionSupported(List<Version> supportedVersions, Version currentVersion)
        {
            // An empty list throws instead of returning false, so callers must be ready for
            // IndexOutOfRangeException.
            if (supportedVersions.Count == 0)
            {
                throw new IndexOutOfRangeException("There are no supported versions defined.");
            }

            // Returns at the first matching entry, so list order does not change the result.
            foreach (Version supportedVersion in supportedVersions)
            {
                // For example, firmware 01.02.10 matches 01.02.09 because major and minor are
                // equal and 10 >= 9, while 01.04.00 matches nothing. Since any revision at or
                // above a listed one passes, 01.01.50 passes through 01.01.08. The Type letter is
                // never compared.
                if (currentVersion.Major == supportedVersion.Major &&
                    currentVersion.Minor == supportedVersion.Minor &&
                    currentVersion.Revision >= supportedVersion.Revision)
                {
                    return true;
                }
            }
            // Reached only when no entry shares major and minor with a revision at or below the
            // current one.
            return false;
        }

        /// <summary>
        /// List of PCI versions which are supported
        /// When a new remote update is available the lists 
        /// should be updated accordingly
        /// </summary>
        public static List<Version> SupportedPCIVersions = new List<Version>
                                                               {
                                                                   new Version(04, 00, 00),
                                                               };

        /// <summary>
        /// List of zensavel versions which are supported
        /// When a new remote update is available the lists 
        /// should be updated accordingly
        /// </summary>
        public static List<Version> SupportedSNVersions = new List<Version>
                                                              {
                                                                  new Version(03, 02, 04),
                                                                  new Version(03, 02, 05),
                                                                  new Version(03, 03, 00),
                                                                  new Version(03, 03, 01),
                                                                  new Version(03, 04, 00),
                                                                  new Version(03, 04, 01)
                                                              };

        /// <summary>
        /// List of firmware versions which are supported
        /// When a new remote update is available the lists 
        /// should be updated accordingly
        /// </summary>
        public static List<Version> SupportedFWVersions = new List<Version>
                                                              {
                                                                  //1.1
                                                                  new Version(01, 01, 08),
                                                                  new Version(01, 01, 09),
                                                                  new Version(01, 01, 10),
                                                                  new Version(01, 01, 11),
                                                                  new Version(01, 01, 12),
                                                                  new Version(01, 01, 13),
                                                                  new Version(01, 01, 14),
                                                                  new Version(01, 01, 15),
                                                                  new Version(01, 01, 16),
                                                                  //1.16
                                                                  new Version(01, 01, 17),
                                                                  new Version(01, 01, 18),
                                                                  new Version(01, 01, 19),
                                                                  new Version(01, 01, 20),
																  //1.2
																  new Version(01, 02, 00), 
                                                                  new Version(01, 02, 01), 
                                                                  new Version(01, 02, 02),
                                                                  new Version(01, 02, 07),
                                                                  //1.2c
                                                                  new Version(01, 02, 08),
                                                                  //1.2d
                                                                  new Version(01, 02, 09),
                                                                  //1.2f
                                                                  new Version(01, 02, 11),
                                                                  //1.3
                                                                  new Version(01, 03, 00),
                                                                  new Version(01, 03, 01)
                                                              };
    }
}
