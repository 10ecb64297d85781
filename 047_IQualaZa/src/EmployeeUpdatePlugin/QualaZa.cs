/*
 * Holds a plugin license descriptor, file helpers, a time converter, XML helpers, and a record
 * writer that appends real-time updates to a transaction file.
 * RealTimeUpdate.WriteOutLocalRealTimeUpdate opens the file for appending through
 * FileHelper.OpenFileWithRetry, then AppendToFile writes a serialized PosRtuLogHeader followed by
 * the raw Data bytes. The header takes its time from FenviviaTimeUtil and its length from Data.
 * The log writer passed to WriteOutLocalRealTimeUpdate is kept in a static field that AppendToFile
 * also logs through, so all instances share it. XmlConverter works on its own and reports failures
 * on the console instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

using TelteBex;


namespace EmployeeUpdatePlugin
{
using SybeDorCommon;

internal class EmployeeUpdateLicense : SybeDorPlugInLicense
{
    /// <summary>
    /// Static, so every instance shares one callback, and the last SetLicenseReference call
    /// replaces it.
    /// </summary>
    private static SybeDorPlugInLicenseCallback licenseCallback;

    [MethodImpl(MethodImplOptions.NoInlining)]
    [SpecialName]
	 public static SybeDorPlugInLicenseCallback GetLicenseCallback()
	{
		return licenseCallback;
	}

    [MethodImpl(MethodImplOptions.NoInlining)]
    [SpecialName]
	 private static void SetLicenseCallback(SybeDorPlugInLicenseCallback value)
	{
		licenseCallback = value;
	}

    [MethodImpl(MethodImplOptions.NoInlining)]
    public string GetLicenseInfo(string seed)
    {
        // Appends the fixed suffix to the seed, so "abc" gives "abcQualaZa"; a null seed gives
        // just the suffix.
        return seed + "QualaZa";
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void SetLicenseReference(SybeDorPlugInLicenseCallback licenseObject)
    {
        SetLicenseCallback(licenseObject);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public string GetLicenseInfo()
    {
        return "zallenix_employeeupdate";
    }

    public string ActivationKey
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            return "{3818BCAC-61D4-4D08-84B7-FB7048B9B854}";
        }
    }

    public bool AlwaysLoad
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            // True only when LicenseUtils.IsActive reports ActivationKey as not active.
            return !LicenseUtils.IsActive(this.ActivationKey);
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public IEnumerable<string> GetConfigNames()
    {
        // A new single-entry list is built on each call, so callers may change it without
        // affecting later calls.
        List<string> configNames = new List<string>();
        configNames.Add("QualaZa");
        return configNames;
    }

    public bool IgnoreConfigSetting
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            return false;
        }
    }
}
}

namespace IQualaZa
{
using System;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;

public class FileHelper
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static bool DoesFilenameRepresentURL(string filename)
    {
        if (filename.StartsWith("http://", true, CultureInfo.CurrentCulture))
        {
            return true;
        }
        return false;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static FileStream OpenFileWithRetry(FileInfo fileInfo, FileMode fileMode, FileAccess fileAccess, int numberOfRetries, int millisecondsBetweenRetries)
    {
        // With numberOfRetries of zero or less the loop never runs and null is returned at once.
        // Any exception from Open is swallowed, and each failed attempt, the last included, sleeps
        // before the loop continues.
        for (int attempt = 0; attempt < numberOfRetries; attempt++)
        {
            try
            {
                FileStream stream = fileInfo.Open(fileMode, fileAccess);
                if (stream != null)
                {
                    return stream;
                }
            }
            catch
            {
            }
            Thread.Sleep(millisecondsBetweenRetries);
        }
        return null;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static FileStream OpenFileWithRetry(FileInfo fileInfo, FileMode fileMode, FileAccess fileAccess)
    {
        // Three attempts one second apart, so a file that stays locked costs about three seconds
        // before null comes back.
        return FileHelper.OpenFileWithRetry(fileInfo, fileMode, fileAccess, 3, 1000);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static void RemoveReadOnlyAttribute(FileSystemInfo fi)
    {
        FileHelper.RemoveReadOnlyAttributeOnFile(fi.FullName);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void RemoveReadOnlyAttributeOnFile(string filePathAndName)
    {
        // A missing file returns silently instead of throwing.
        if (!File.Exists(filePathAndName))
        {
            return;
        }
        FileAttributes attributes = File.GetAttributes(filePathAndName);
        if ((attributes & FileAttributes.ReadOnly) != 0)
        {
            // Setting Normal clears every other attribute too, such as Hidden, not only ReadOnly.
            File.SetAttributes(filePathAndName, FileAttributes.Normal);
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static string GetExtension(string filenameWithPath)
    {
        if (!string.IsNullOrEmpty(filenameWithPath))
        {
            return Path.GetExtension(filenameWithPath);
        }
        return string.Empty;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static string GetPath(string filenameWithPath)
    {
        if (!string.IsNullOrEmpty(filenameWithPath))
        {
            return Path.GetDirectoryName(filenameWithPath);
        }
        return string.Empty;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static string GetFilenameWithoutPath(string filenameWithPath)
    {
        if (!string.IsNullOrEmpty(filenameWithPath))
        {
            return Path.GetFileName(filenameWithPath);
        }
        return string.Empty;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static string GetFilenameWithoutExtension(string filename)
    {
        if (!string.IsNullOrEmpty(filename))
        {
            return Path.GetFileNameWithoutExtension(filename);
        }
        return string.Empty;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static string GetFilenameWithPathWithoutExtension(string filename)
    {
        if (!string.IsNullOrEmpty(filename))
        {
            // Joins the directory and bare name with a backslash, so "C:\dir\a.txt" gives
            // "C:\dir\a"; a name with no directory, such as "a.txt", gives "\a" because the
            // directory part is empty.
            return Path.GetDirectoryName(filename) + "\\" + Path.GetFileNameWithoutExtension(filename);
        }
        return string.Empty;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void DeleteFile(string fileNameAndPath)
    {
        FileHelper.DeleteFile(fileNameAndPath, false);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void DeleteFile(string fileName, bool retry)
    {
        try
        {
            File.Delete(fileName);
        }
        catch (UnauthorizedAccessException)
        {
            // The first access failure clears the read-only flag and tries once more with retry
            // set. A second failure is swallowed, and exceptions of other types reach the caller.
            if (!retry)
            {
                FileHelper.RemoveReadOnlyAttributeOnFile(fileName);
                FileHelper.DeleteFile(fileName, true);
            }
        }
    }
}
}

namespace IQualaZa
{
using System;
using System.Runtime.CompilerServices;

[CLSCompliant(false)]
public static class FenviviaTimeUtil
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static uint ToFenviviaTime(DateTime source)
    {
        DateTime epoch = new DateTime(1970, 1, 1);
        // DateTime comparison ignores Kind, so this test treats source against a midnight value
        // with unspecified kind, and any such time returns the maximum uint.
        if (source <= epoch)
        {
            return 4294967295u;
        }
        DateTime utcEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        TimeSpan elapsed = source.ToUniversalTime() - utcEpoch;
        // Convert.ToUInt32 rounds the fractional seconds and throws OverflowException when the
        // total does not fit in a uint.
        uint seconds = Convert.ToUInt32(elapsed.TotalSeconds);
        if (seconds < 2240553600u)
        {
            // Values below the threshold are shifted up, for example 1,000,000,000 becomes
            // 3,209,075,200; values at or above the threshold are returned unchanged.
            seconds += 2209075200u;
        }
        return seconds;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static uint ToFenviviaTime(Date source)
    {
        return FenviviaTimeUtil.ToFenviviaTime(source.ToDateTime());
    }
}
}

namespace IQualaZa
{
using System.Runtime.CompilerServices;

/// <summary>
/// Fixed header that AppendToFile writes ahead of each update's data bytes.
/// </summary>
public struct PosRtuLogHeader
{
    private readonly uint termId;

    private readonly uint time;

    private readonly RealTimeUpdateType rtuType;

    private readonly short length;

    private readonly byte linkNo;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public PosRtuLogHeader(uint termId, uint time, RealTimeUpdateType type, short length)
    {
        this.termId = termId;
        this.time = time;
        this.rtuType = type;
        this.length = length;
        // The constructor takes no link number, so every header serializes it as zero.
        this.linkNo = 0;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public byte[] SerializeForPos()
    {
        // The field order here sets the byte layout of the header in the file: terminal id, time,
        // type as a short, length, then link number.
        ByteArrayBuilder builder = new ByteArrayBuilder();
        builder.SetBytes(this.termId);
        builder.SetBytes(this.time);
        builder.SetBytes((short)this.rtuType);
        builder.SetBytes(this.length);
        builder.SetBytes(this.linkNo);
        return builder.GetByteArray;
    }
}
}

namespace IQualaZa
{
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using TelteBex;

public class RealTimeUpdate
{
    /// <summary>
    /// Only the four-argument constructor sets id, type and data; the two-argument form leaves Id
    /// empty, Type at its default and Data null.
    /// </summary>
    private readonly Guid id;

	public RealTimeUpdateType Type
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            return this.rType;
        }
    }

	public Guid Id
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            return this.id;
        }
    }

	public byte[] Data
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            return this.data;
        }
    }

	public string[] StringData
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            return this.stringData;
        }
    }

	public string FileName
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            return this.fileName;
        }
    }

    /// <summary>
    /// Shared by all instances and set on each WriteOutLocalRealTimeUpdate call. AppendToFile logs
    /// through it, so calling AppendToFile directly uses whichever writer was stored last.
    /// </summary>
    private static ILogWriter logWriter;

    private readonly RealTimeUpdateType rType;

    private readonly byte[] data;

    private readonly string[] stringData;

    private readonly string fileName;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public RealTimeUpdate(RealTimeUpdateType type, Guid id, byte[] data, string filename)
    {
        this.id = id;
        this.rType = type;
        this.fileName = filename;
        this.data = data;
    }

	[MethodImpl(MethodImplOptions.NoInlining)]
    public RealTimeUpdate(string fileName, string[] data)
    {
        this.fileName = fileName;
        this.stringData = data;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool WriteOutLocalRealTimeUpdate(string txnFileName, ILogWriter logWriter)
    {
        RealTimeUpdate.logWriter = logWriter;
        bool succeeded = true;
        try
        {
            FileInfo fileInfo = new FileInfo(txnFileName);
            FileStream fileStream = null;
            // Each pass already makes three timed attempts inside OpenFileWithRetry, so a locked
            // file gets up to nine attempts and about eleven seconds of waiting: three seconds in
            // each of three passes plus one second after each of the first two.
            for (int i = 0; i < 3; i++)
            {
                fileStream = FileHelper.OpenFileWithRetry(fileInfo, FileMode.Append, FileAccess.Write);
                if (fileStream != null)
                {
                    break;
                }
                // Only the third failed pass logs and marks failure; earlier passes just wait and
                // go round again.
                if (i == 2)
                {
                    string msg = string.Format("[WriteOutLocalRealTimeUpdate] Couldn't open TOFOH.TXN for {0}", txnFileName);
                    RealTimeUpdate.logWriter.Write(msg);
                    succeeded = false;
                }
                else
                {
                    Thread.Sleep(1000);
                }
            }
            if (!succeeded)
            {
                return succeeded;
            }
            RealTimeUpdate.logWriter.Write("[WriteOutLocalRealTimeUpdate] TXN file opens successfully.");
            // The using block closes the stream even when AppendToFile fails, so the file is
            // released before the result is logged.
            using (fileStream)
            {
                succeeded = this.AppendToFile(fileStream);
            }
            string result = (succeeded == true) ? "True" : "False";
            RealTimeUpdate.logWriter.Write("[WriteOutLocalRealTimeUpdate] Call Result={0}", new object[]
            {
                result
            });
        }
        catch (Exception ex)
        {
            succeeded = false;
            // Exceptions from opening or logging are caught here, so callers only see false and
            // never an exception.
            RealTimeUpdate.logWriter.WriteException("[WriteOutLocalRealTimeUpdate] Exception occurs - ", ex, "WriteOutLocalRealTimeUpdate", 141);
        }
        return succeeded;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool AppendToFile(Stream fs)
    {
        try
        {
            uint fenviviaFormatTime = FenviviaTimeUtil.ToFenviviaTime(DateTime.Now);
            // Convert.ToInt16 throws for data longer than 32767 bytes, and a null Data from the
            // two-argument constructor throws too. Both land in the catch below and give false.
            short byteLength = Convert.ToInt16(this.Data.Length);
            // Terminal id is always written as zero, and the time is taken from the local clock at
            // write time, not when the update was built.
            PosRtuLogHeader posRtuLogHeader = new PosRtuLogHeader(0u, fenviviaFormatTime, this.Type, byteLength);
            byte[] posByteValue = posRtuLogHeader.SerializeForPos();
            // Header first, then the payload whose length the header records.
            fs.Write(posByteValue, 0, posByteValue.Length);
            fs.Write(this.Data, 0, this.Data.Length);
            RealTimeUpdate.logWriter.Write("[AppendToFile] Write data succeessfully");
            return true;
        }
        catch (Exception ex)
        {
            RealTimeUpdate.logWriter.WriteException("[AppendToFile] Exception occurs - ", ex, "AppendToFile", 176);
        }
        return false;
    }
}
}

namespace IQualaZa
{
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

[ComVisible(false)]
public class XmlConverter
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static string ToXml(object sourceObject)
    {
        string xml = string.Empty;
        try
        {
            StringBuilder output = new StringBuilder();
            // Leaving out the declaration makes the result a bare element that can be embedded in
            // other text.
            XmlWriterSettings settings = new XmlWriterSettings
            {
                OmitXmlDeclaration = true
            };
            using (XmlWriter xmlWriter = XmlWriter.Create(output, settings))
            {
                XmlSerializer xsSubmit = new XmlSerializer(sourceObject.GetType());
                XmlSerializerNamespaces empty = new XmlSerializerNamespaces();
                // Mapping the empty prefix to the empty namespace keeps the serializer from adding
                // its default xmlns declarations to the root element.
                empty.Add(string.Empty, string.Empty);
                xsSubmit.Serialize(xmlWriter, sourceObject, empty);
                // A null sourceObject throws on GetType above, and that or any serializer error
                // leaves xml as the empty string.
                xml = output.ToString();
            }
        }
        catch (Exception ex)
        {
            Console.WriteLine(ex.Message);
        }
        return xml;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static T FromXml<T>(string xmlString)
    {
        object result = null;
        try
        {
            XmlSerializer xsSubmit = new XmlSerializer(typeof(T));
            using (StringReader input = new StringReader(xmlString))
            {
                XmlTextReader xmlReader = new XmlTextReader(input);
                // With no resolver, external resources named by the document are not fetched while
                // reading.
                xmlReader.XmlResolver = null;
                result = xsSubmit.Deserialize(xmlReader);
                xmlReader.Close();
            }
        }
        catch (Exception ex)
        {
            Console.WriteLine(ex.Message);
        }
        // After a failure result is null, which casts to null for reference types but throws for a
        // non-nullable value type T.
        return (T)result;
    }
}
}
