// Stand-in for System.Management (WMI), which is a Windows-only host: Mono's assembly throws
// NotImplementedException for every query. VelviBex (Form1) reads the OS, board, processor and
// Plug and Play devices for SystemInfo.dat and its log header, and follows the system drive from
// its logical disk to its controller. Here the classes answer from this machine (/etc/os-release,
// /proc/meminfo, /proc/cpuinfo, /sys/class/dmi) and from the emulated rack (rack.ini, read through
// Stubs.Rack): each [Card<n>] an IDE controller with its I/O ranges, each [ATA<n>] and [SCSI<n>] a
// disk drive. The rack's disks carry no file system, so no logical disk or partition exists.
// Queries: "SELECT * FROM <class>" and "ASSOCIATORS OF {<class>.<key>="<value>"} WHERE AssocClass = <class>".
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Stubs;

namespace System.Management
{
    public class ManagementException : SystemException
    {
        public ManagementException(string message) : base(message) { }
    }

    public class PropertyData
    {
        internal PropertyData(object value) { Value = value; }
        public object Value { get; private set; }
    }

    public class PropertyDataCollection
    {
        readonly ManagementBaseObject owner;
        internal PropertyDataCollection(ManagementBaseObject o) { owner = o; }
        public PropertyData this[string propertyName] { get { return new PropertyData(owner[propertyName]); } }
    }

    public class ManagementBaseObject
    {
        internal string ClassName;
        internal readonly Dictionary<string, object> Props = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        // Association class -> the objects at the other end.
        internal readonly Dictionary<string, List<ManagementObject>> Links = new Dictionary<string, List<ManagementObject>>(StringComparer.OrdinalIgnoreCase);

        /// <summary>A property by name (any case); "__CLASS" is the class name. An unknown name throws, as WMI does.</summary>
        public object this[string propertyName]
        {
            get
            {
                object v;
                if (string.Equals(propertyName, "__CLASS", StringComparison.OrdinalIgnoreCase)) return ClassName;
                if (!Props.TryGetValue(propertyName, out v)) throw new ManagementException("Not found");
                return v;
            }
        }

        public PropertyDataCollection Properties { get { return new PropertyDataCollection(this); } }
    }

    public class ManagementObject : ManagementBaseObject
    {
        internal ManagementObject Link(string assocClass, ManagementObject other)
        {
            if (!Links.ContainsKey(assocClass)) Links[assocClass] = new List<ManagementObject>();
            Links[assocClass].Add(other);
            return this;
        }
    }

    public class ManagementObjectCollection : IEnumerable
    {
        readonly List<ManagementObject> items;
        internal ManagementObjectCollection(IEnumerable<ManagementObject> objects) { items = objects.ToList(); }
        public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
    }

    public class ManagementClass : ManagementObject
    {
        readonly string path;
        /// <summary>
        /// The whole path is taken as the class name, so a path with a namespace prefix finds no
        /// class here, while WMI accepts such a path.
        /// </summary>
        public ManagementClass(string path) { this.path = path; ClassName = path; }
        public ManagementObjectCollection GetInstances() { return new ManagementObjectCollection(Wmi.Instances(path)); }
    }

    public class ManagementObjectSearcher
    {
        readonly string query;
        public ManagementObjectSearcher(string queryString) { query = queryString; }
        /// <summary>
        /// The scope argument is ignored here, so every query runs against the same instances,
        /// whereas WMI runs the query in the namespace the scope names.
        /// </summary>
        public ManagementObjectSearcher(string scope, string queryString) { query = queryString; }

        public ManagementObjectCollection Get()
        {
            // Only "SELECT * FROM <class>" and the one ASSOCIATORS OF form are understood; any
            // other WQL, such as a SELECT with a WHERE clause or named columns, throws here,
            // though WMI accepts it.
            Match m = Regex.Match(query, @"^\s*SELECT\s+\*\s+FROM\s+(\w+)\s*$", RegexOptions.IgnoreCase);
            if (m.Success) return new ManagementObjectCollection(Wmi.Instances(m.Groups[1].Value));
            m = Regex.Match(query, @"^\s*ASSOCIATORS\s+OF\s+\{(\w+)\.(\w+)=""((?:[^""\\]|\\.)*)""\}\s+WHERE\s+AssocClass\s*=\s*(\w+)\s*$", RegexOptions.IgnoreCase);
            if (!m.Success) throw new ManagementException("Invalid query");
            string key = Regex.Unescape(m.Groups[3].Value);
            ManagementObject source = Wmi.Instances(m.Groups[1].Value).FirstOrDefault(o => string.Equals(o[m.Groups[2].Value] as string, key, StringComparison.OrdinalIgnoreCase));
            if (source == null) throw new ManagementException("Not found");
            List<ManagementObject> found;
            return new ManagementObjectCollection(source.Links.TryGetValue(m.Groups[4].Value, out found) ? found : new List<ManagementObject>());
        }
    }

    /// <summary>The instances of each class, made afresh for every query.</summary>
    static class Wmi
    {
        static ManagementObject New(string cls, params object[] props)
        {
            var o = new ManagementObject { ClassName = cls };
            for (int i = 0; i < props.Length; i += 2) o.Props[(string)props[i]] = props[i + 1];
            return o;
        }

        internal static List<ManagementObject> Instances(string cls)
        {
            List<ManagementObject> all = Machine().Concat(RackDevices()).ToList();
            if (!all.Exists(o => string.Equals(o.ClassName, cls, StringComparison.OrdinalIgnoreCase)) && !known.Contains(cls.ToLowerInvariant()))
                throw new ManagementException("Invalid class");
            return all.FindAll(o => string.Equals(o.ClassName, cls, StringComparison.OrdinalIgnoreCase));
        }

        // Classes the code asks for that may have no instance here.
        static readonly HashSet<string> known = new HashSet<string> { "win32_logicaldisk", "win32_diskpartition", "win32_diskdrive", "win32_physicalmedia", "win32_pnpentity", "win32_idecontroller", "win32_processor" };

        static string Read(string path)
        {
            try { return File.Exists(path) ? File.ReadAllText(path).Trim() : null; } catch (IOException) { return null; } catch (UnauthorizedAccessException) { return null; }
        }

        static string Field(string text, string name)
        {
            Match m = Regex.Match(text ?? "", @"^" + Regex.Escape(name) + @"\s*[:=]\s*""?(.*?)""?\s*$", RegexOptions.Multiline);
            return m.Success ? m.Groups[1].Value : null;
        }

        static IEnumerable<ManagementObject> Machine()
        {
            string mem = Read("/proc/meminfo");
            Func<string, ulong> kb = k => Convert.ToUInt64((Field(mem, k) ?? "0").Split(' ')[0]);
            yield return New("Win32_OperatingSystem",
                "Caption", Field(Read("/etc/os-release"), "PRETTY_NAME") ?? Environment.OSVersion.VersionString,
                "CSDVersion", null,
                "OSLanguage", (uint)CultureInfo.InstalledUICulture.LCID,
                "TotalVisibleMemorySize", kb("MemTotal"),
                "FreePhysicalMemory", kb(Field(mem, "MemAvailable") != null ? "MemAvailable" : "MemFree"));
            yield return New("Win32_BaseBoard", "Manufacturer", Read("/sys/class/dmi/id/board_vendor"), "Product", Read("/sys/class/dmi/id/board_name"));

            // One processor a physical package, named and identified as the kernel reports it.
            string cpuinfo = Read("/proc/cpuinfo") ?? "";
            var seen = new HashSet<string>();
            foreach (string block in Regex.Split(cpuinfo, @"\n\s*\n"))
            {
                if (Field(block, "processor") == null || !seen.Add(Field(block, "physical id") ?? "0")) continue;
                yield return New("Win32_Processor", "Name", Field(block, "model name") ?? ("ARM implementer " + Field(block, "CPU implementer") + " part " + Field(block, "CPU part")), "ProcessorId", ProcessorId(block));
            }
        }

        static readonly string[] edxFlags = { "fpu", "vme", "de", "pse", "tsc", "msr", "pae", "mce", "cx8", "apic", "", "sep", "mtrr", "pge", "mca", "cmov", "pat", "pse36", "pn", "clflush", "", "dts", "acpi", "mmx", "fxsr", "sse", "sse2", "ss", "ht", "tm", "ia64", "pbe" };

        /// <summary>x86: the feature flags (EDX) and signature (EAX) of CPUID leaf 1; Arm: the main ID register.</summary>
        static string ProcessorId(string block)
        {
            Func<string, uint> num = k => { string v = Field(block, k); return v == null ? 0 : v.StartsWith("0x") ? Convert.ToUInt32(v.Substring(2), 16) : Convert.ToUInt32(v); };
            if (Field(block, "cpu family") != null)
            {
                uint family = num("cpu family"), model = num("model"), edx = 0;
                var flags = new HashSet<string>((Field(block, "flags") ?? "").Split(' '));
                for (int i = 0; i < 32; i++) if (edxFlags[i] != "" && flags.Contains(edxFlags[i])) edx |= 1u << i;
                uint eax = num("stepping") | (model & 0xF) << 4 | Math.Min(family, 0xF) << 8 | (model >> 4) << 16 | (family > 0xF ? family - 0xF : 0) << 20;
                return edx.ToString("X8") + eax.ToString("X8");
            }
            return (num("CPU implementer") << 24 | num("CPU variant") << 20 | 0xFu << 16 | num("CPU part") << 4 | num("CPU revision")).ToString("X16");
        }

        static IEnumerable<ManagementObject> RackDevices()
        {
            var ini = Rack.ReadIni(Rack.FilePath);
            var cards = new List<ManagementObject>();
            var list = new List<ManagementObject>();
            foreach (PciCard c in Rack.Cards)
            {
                string caption = string.Format("PCI IDE Controller VEN_{0:X4} DEV_{1:X4}", c.VendorId, c.DeviceId);
                var ctl = New("Win32_IDEController", "DeviceID", c.InstanceId, "Caption", caption, "Manufacturer", "(Standard IDE ATA/ATAPI controllers)");
                foreach (PciBar b in c.Bars)
                    if (b != null && b.Io)
                        ctl.Link("Win32_AllocatedResource", New("Win32_PortResource", "Name", string.Format("{0:X4}-{1:X4}", b.Base, b.Base + b.Size - 1)));
                cards.Add(ctl);
                list.Add(ctl);
                list.Add(New("Win32_PnPEntity", "DeviceID", c.InstanceId, "Caption", caption, "Manufacturer", ctl["Manufacturer"]));
            }
            int drive = 0;
            foreach (var s in ini)
            {
                var k = s.Value;
                bool ata = s.Key.StartsWith("ATA", StringComparison.OrdinalIgnoreCase);
                if (!ata && !s.Key.StartsWith("SCSI", StringComparison.OrdinalIgnoreCase)) continue;
                string model = ata ? k["Model"] : Get(k, "Vendor", "") + " " + Get(k, "Product", "");
                string pnp = (ata ? @"IDE\DISK\" : @"SCSI\DISK\") + s.Key.ToUpper(), name = @"\\.\PHYSICALDRIVE" + drive++;
                var disk = New("Win32_PnPEntity", "DeviceID", pnp, "Caption", model, "Manufacturer", "(Standard disk drives)");
                if (ata) disk.Link("Win32_IDEControllerDevice", cards[Convert.ToInt32(k["Card"])]);
                list.Add(disk);
                list.Add(New("Win32_DiskDrive", "DeviceID", name, "Model", model, "InterfaceType", ata ? "IDE" : "SCSI", "PNPDeviceID", pnp,
                    "SCSITargetId", Convert.ToUInt16(ata ? Get(k, "Device", "0") : Get(k, "Target", "0")), "SerialNumber", Get(k, "Serial", "")));
                list.Add(New("Win32_PhysicalMedia", "Tag", name, "SerialNumber", Get(k, "Serial", "")));
            }
            return list;
        }

        static string Get(Dictionary<string, string> k, string key, string def)
        {
            string v;
            return k.TryGetValue(key, out v) ? v : def;
        }
    }
}
