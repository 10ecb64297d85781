/*
 * Models a four-part version whose first three parts are integers and whose fourth part is kept as
 * text, and converts it to and from strings and System.Version. String input goes through
 * TryParse, which splits on dots and reads the first three parts with ParseInt32VersionPart. On
 * failure the result falls back to the parameterless instance, which IsNullVersion and ToString
 * treat as having no version. Ordering compares Major, Minor and Build numerically, then Revision
 * as an ordinal string, and Equals and GetHashCode use the same four fields.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using log4net;

namespace Aloha.Automation.Integration {
    [Serializable]
    public class AVersion : IComparable, IComparable<AVersion> {
        /// <summary>
        /// -1 marks an absent part. It matches System.Version, whose Build and Revision are -1 when
        /// unspecified, so new Version(1, 2) maps to 1.2.-1."-1".
        /// </summary>
        private const Int32 DefaultVersionValue = -1;
        private const string DefaultVersionValueString = "-1";

        private readonly Int32 m_Major;
        private readonly Int32 m_Minor;
        private readonly Int32 m_Build;
        private readonly string m_Revision;

        public Int32 Major {
            get { return m_Major; }
        }

        public Int32 Minor {
            get { return m_Minor; }
        }

        public Int32 Build {
            get { return m_Build; }
        }

        public string Revision {
            get { return m_Revision; }
        }

        /// <summary>
        /// Leaves the fields at 0, 0, 0 and a null Revision rather than the -1 defaults. That is
        /// the value IsNullVersion tests for, and the one Parse and TryParse return on failure.
        /// </summary>
        public AVersion() { }

        public AVersion(int major = DefaultVersionValue, int minor = DefaultVersionValue,
            int build = DefaultVersionValue, string revision = DefaultVersionValueString) {
            Log.DebugFormat("Creating AVersion from system version {0}.{1}.{2}.{3}", major, minor, build, revision);
            m_Major = major;
            m_Minor = minor;
            m_Build = build;
            m_Revision = revision;
        }

        /// <summary>
        /// Revision is turned into text with the invariant culture so that CompareTo and Equals see
        /// the same digits on every machine.
        /// </summary>
        public AVersion(Version version)
            : this(version.Major, version.Minor, version.Build, version.Revision.ToString(CultureInfo.InvariantCulture)) { }

        private AVersion(AVersion version)
            : this(version.Major, version.Minor, version.Build, version.Revision) { }

        /// <summary>
        /// Parse's result is copied through the private constructor, so an unparsable string yields
        /// 0.0.0 with a null Revision.
        /// </summary>
        public AVersion(string version)
            : this(Parse(version)) { }

        /// <summary>
        /// Any non-null instance sorts after null. The first differing numeric part decides the
        /// order by its difference.
        /// </summary>
        public int CompareTo(AVersion other) {
            if (other == null) {
                return 1;
            }

            if (m_Major != other.Major) {
                return m_Major - other.Major;
            }

            if (m_Minor != other.Minor) {
                return m_Minor - other.Minor;
            }

            if (m_Build != other.Build) {
                return m_Build - other.Build;
            }

            // Ordinal text comparison means a Revision of "10" sorts before "9", because '1' is
            // less than '9'.
            return String.Compare(Revision, other.Revision, StringComparison.Ordinal);
        }

        public static int CompareVersions(AVersion a, AVersion b) {
            return a.CompareTo(b);
        }

        public static AVersion Parse(string versionString) {
            AVersion version;

            if (!TryParse(versionString, out version)) {
                return new AVersion();
            }
            return version;
        }

        /// <summary>
        /// True only for 0.0.0 with a null Revision. A parsed "0.0.0" has Revision "-1", so it is
        /// not the null version.
        /// </summary>
        public bool IsNullVersion {
            get { return Equals(new AVersion()); }
        }
        /// <summary>
        /// convertedVersion is set before any check, so callers always receive the null version
        /// when the method returns false.
        /// </summary>
        public static bool TryParse(string versionString, out AVersion convertedVersion) {
            convertedVersion = new AVersion();
            // A null string does not match here. Split then throws, and the catch below logs the
            // exception and returns false.
            if (versionString == string.Empty) {
                return false;
            }

            try {
                var parts = versionString.Split('.');

                var major = ParseInt32VersionPart(0, parts);
                var minor = ParseInt32VersionPart(1, parts);
                var build = ParseInt32VersionPart(2, parts);

                // ParseInt32VersionPart returns -1 for text that is not a number, so "1.x.3" fails
                // here, and so does an explicit "-1" part. Parts that are missing become 0
                // instead, so "1.2" gives 1.2.0 with Revision "-1".
                if (build == DefaultVersionValue || minor == DefaultVersionValue || major == DefaultVersionValue) {
                    return false;
                }

                // Everything from the fourth part onward is kept as one string, so "1.2.3.4.5"
                // gives Revision "4.5".
                var revision =
                    parts.Length >= 4 ? RestOfParts(3, parts) : DefaultVersionValueString;

                convertedVersion = new AVersion(major, minor, build, revision);
            }
            catch (Exception ex) {
                Log.Debug(String.Format("An exception was thrown while parsing {0}", versionString), ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Rejoins parts[startingAtIndex..] with dots, adding no dot after the last part.
        /// </summary>
        private static string RestOfParts(int startingAtIndex, string[] parts) {
            var version = string.Empty;
            for (var i = startingAtIndex; i < parts.Length; i++) {
                version += parts[i];

                if (i < (parts.Length - 1)) {
                    version += ".";
                }
            }

            return version;
        }

        /// <summary>
        /// Gives 0 for an index past the end and -1 for text that Int32.TryParse rejects.
        /// </summary>
        private static int ParseInt32VersionPart(int index, string[] parts) {
            if (parts.Length <= index) {
                return 0;
            }

            var part = parts[index];
            int value;
            var success = Int32.TryParse(part, out value);
            if (!success) {

                return DefaultVersionValue;
            }
            return value;
        }

        /// <summary>
        /// Parts equal to -1 are left out, so 1.2.3 with Revision "-1" prints "1.2.3", and 1.-1.3
        /// prints "1.3".
        /// </summary>
        public override string ToString() {
            if (IsNullVersion) {
                return string.Empty;
            }
            var version = Major.ToString(CultureInfo.InvariantCulture);
            version += AppendVersionPartToString(Minor);
            version += AppendVersionPartToString(Build);
            if (Revision != DefaultVersionValueString && Revision != null) {
                version += String.Format("{0}{1}", ".", Revision);
            }
            return version;
        }

        private string AppendVersionPartToString(int versionPart) {
            if (versionPart == DefaultVersionValue) {
                return string.Empty;
            }

            return String.Format("{0}{1}", ".", versionPart);
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1",
            Justification = "we have a null check here..")]
        public override bool Equals(object obj) {
            var o = obj as AVersion;
            return o != null && Equals(o);
        }

        /// <summary>
        /// The factor 397 with XOR mixes the same fields that Equals compares. The unchecked block
        /// lets the multiplication wrap around instead of throwing.
        /// </summary>
        public override int GetHashCode() {
            unchecked {
                var result = Major;
                result = (result * 397) ^ Minor;
                result = (result * 397) ^ Build;
                result = (result * 397) ^ (Revision != null ? Revision.GetHashCode() : 0);
                return result;
            }
        }

        /// <summary>
        /// Any object that is not an AVersion becomes null through the cast, so it compares as
        /// smaller and the method returns 1.
        /// </summary>
        public int CompareTo(object obj) {
            var other = obj as AVersion;
            return CompareTo(other);
        }

        private bool Equals(AVersion other)
        {
            return Major == other.Major && Minor == other.Minor && Build == other.Build && String.Equals(Revision, other.Revision);
        }

        private static readonly ILog Log = LogManager.GetLogger(typeof(AVersion));

        public Version ToVersion() {
            return ToVersion(this);
        }

        /// <summary>
        /// Each -1 part becomes 0. A Revision that Int32.TryParse rejects, such as "4.5", also
        /// becomes 0, because the out value is zeroed on failure. So "1.2.3.4.5" converts to
        /// 1.2.3.0.
        /// </summary>
        public static Version ToVersion(AVersion version) {
            Int32 major = 0;
            Int32 minor = 0;
            Int32 build = 0;
            Int32 revision = 0;

            if (version.Major != DefaultVersionValue) {
                major = version.Major;
            }

            if (version.Minor != DefaultVersionValue) {
                minor = version.Minor;
            }

            if (version.Build != DefaultVersionValue) {
                build = version.Build;
            }

            if (version.Revision != null && version.Revision != DefaultVersionValueString) {
                Int32.TryParse(version.Revision, out revision);
            }
            
            return new Version(major, minor, build, revision);
        }
    }
}
