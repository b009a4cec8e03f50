/*
 * Holds a unit's version as major, minor and revision bytes plus an optional type letter. It can
 * be built from numbers, from a fixed-width string, from a zensavel version value or from a single
 * PCI byte. Only the string constructor sets the type to a space by default; the numeric
 * constructors leave it as the zero character unless one is given. The byte constructor sets only
 * Major, leaving minor and revision at zero. Values cannot change after construction and are
 * compared by SupportedVersions.
 */
using System;
using ZensaVel;

namespace RemoteSW.Models
{
    /// <summary>
    /// This class contains the version which the unit is running.
    /// It implements only the comparison for the purpose of the remote
    /// </summary>
    public class Version
    {
        private byte _major;
        private byte _minor;
        private byte _revision;
        /// <summary>
        /// Letter after the revision in nine-character strings; not used by the supported-version
        /// check.
        /// </summary>
        private char _type;

        public byte Major
        {
            get { return _major; }
        }

        public byte Minor
        {
            get { return _minor; }
        }

        public byte Revision
        {
            get { return _revision; }
        }
        public char Type
        {
            get { return _type; }
        }
        /// <summary>
        /// Creates a new instance of <see cref="Version"/>
        /// </summary>
        /// <param name="major">Major part of the version </param>
        /// <param name="minor">Minor part of the version</param>
        /// <param name="revision">Revision of the version</param>
        public Version(byte major, byte minor, byte revision)
        {
            _major = major;
            _minor = minor;
            _revision = revision;
        }

        /// <summary>
        /// Creates a new instance of <see cref="Version"/>
        /// </summary>
        /// <param name="major">Major part of the version </param>
        /// <param name="minor">Minor part of the version</param>
        /// <param name="revision">Revision of the version</param>
        /// <param name="type">type</param>

        public Version(byte major, byte minor, byte revision, char type)
        {
            _major = major;
            _minor = minor;
            _revision = revision;
            _type = type;

        }
        
        /// <summary>
        /// Creates a new instance of <see cref="Version"/>
        /// </summary>
        /// <param name="version">String containing the version</param>
        public Version(string version)
        {
            //Check for version with two or three number for minor
            if (version.Length < 8 || version.Length > 9 || version[2] != '.' || version[5] != '.')
            {
                // Accepted strings have eight or nine characters with dots at positions 2 and 5,
                // such as 03.02.05; anything else throws here, and non-numeric parts throw from
                // Byte.Parse below.
                throw new FormatException("The given version does not have the correct format ZZ.XX.YY.");
            }

            //Default
            _type = ' ';

            // Eight characters give three two-digit fields, so 03.02.05 becomes 3, 2 and 5.
            if (version.Length == 8)
            {
                //Parses the version
                _major = Byte.Parse(version.Substring(0, 2));
                _minor = Byte.Parse(version.Substring(3, 2));
                _revision = Byte.Parse(version.Substring(6, 2));
            }
            else
            {
                //Parses the version
                _major = Byte.Parse(version.Substring(0, 2));
                _minor = Byte.Parse(version.Substring(3, 2));
                // A three-digit revision such as 01.02.100 parses to 100. If those three
                // characters are not a byte, as in 01.02.11f, the first two digits give revision
                // 11 and the last character gives type f.
                if (!Byte.TryParse(version.Substring(6, 3), out _revision))
                {
                    _revision = Byte.Parse(version.Substring(6, 2));
                    _type = Char.Parse(version.Substring(8, 1));

                }                
            } 
        }

        /// <summary>
        /// Creates a new instance of <see cref="Version"/>
        /// </summary>
        /// <param name="version">Zensavel version</param>
        public Version(ZensaVelVersion version)
        {
            // Each known zensavel value maps to its number; for example, Version325 gives 3.2.5,
            // which appears in SupportedSNVersions.
            switch (version)
            {
                case ZensaVelVersion.Version325:
                    _major = 03;
                    _minor = 02;
                    _revision = 05;
                    break;
                case ZensaVelVersion.Version330:
                    _major = 03;
                    _minor = 03;
                    _revision = 00;
                    break;
                    case ZensaVelVersion.Version331:
                    _major = 03;
                    _minor = 03;
                    _revision = 01;
                    break;
                case ZensaVelVersion.Version340:
                    _major = 03;
                    _minor = 04;
                    _revision = 00;
                    break;
                case ZensaVelVersion.Version341:
                    _major = 03;
                    _minor = 04;
                    _revision = 01;
                    break;
                case ZensaVelVersion.Version324:
                    _major = 03;
                    _minor = 02;
                    _revision = 04;
                    break;
                // Any other value gives 0.0.0, which matches no entry in the supported lists.
                default:
                    _major = 0;
                    _minor = 0;
                    _revision = 0;
                    break;
            }
        }

        /// <summary>
        /// Creates a new instance of <see cref="Version"/>
        /// </summary>
        /// <param name="version">Version of the PCI bus</param>
        public Version(byte version)
        {
            //Set up the PCIVersion
            _major = version;
        }
    }
}
