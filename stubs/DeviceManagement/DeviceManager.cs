// Stand-in for NorteVex.DeviceManagement.DeviceManager, VelviBex's door to Windows' device manager:
// it finds the disks Windows has taken up on the tester's cards and disables them, or their card,
// so that Windows leaves the drives to VelviBex. Here the devices are those of the emulated rack
// (rack.ini, read through Stubs.Rack): each [Card<n>] a controller, named by an instance ID made of
// its PCI ids and location; each [ATA<n>] a disk on its card and each [SCSI<n>] a disk on its host
// adapter, with its model and serial. A disk is seen while its card is enabled. Every device
// is enabled when the program starts, as after a restart of Windows; the ones disabled are recorded
// for the rest of the run, apart for each rack file.
using System;
using System.Collections.Generic;
using Stubs;

namespace NorteVex.DeviceManagement
{
    public class DeviceManager : IDisposable
    {
        class Device
        {
            public string InstanceID, Name, Serial, Card;   // Card: the instance ID of a disk's card
            public ushort VendorID, DeviceID;
            public bool IsCard;
        }

        static readonly HashSet<string> disabled = new HashSet<string>();
        readonly List<Device> devices = new List<Device>();
        string rack;

        public void SearchDevice()
        {
            rack = Rack.FilePath;
            devices.Clear();
            var ini = Rack.ReadIni(rack);
            List<PciCard> cards = Rack.Cards;
            string v;
            for (int n = 0; n < cards.Count; n++)
            {
                PciCard c = cards[n];
                devices.Add(new Device { IsCard = true, VendorID = c.VendorId, DeviceID = c.DeviceId, InstanceID = c.InstanceId,
                    Name = string.Format("PCI IDE controller VEN_{0:X4} DEV_{1:X4} (Card{2})", c.VendorId, c.DeviceId, n) });
            }
            foreach (var s in ini)
            {
                var k = s.Value;
                if (s.Key.StartsWith("ATA", StringComparison.OrdinalIgnoreCase))
                    devices.Add(new Device { InstanceID = @"DISK\" + s.Key, Name = k["Model"], Serial = k.TryGetValue("Serial", out v) ? v : "", Card = cards[Convert.ToInt32(k["Card"])].InstanceId });
                else if (s.Key.StartsWith("SCSI", StringComparison.OrdinalIgnoreCase))
                    devices.Add(new Device { InstanceID = @"DISK\" + s.Key, Name = k["Vendor"] + " " + k["Product"], Serial = k.TryGetValue("Serial", out v) ? v : "" });
            }
        }

        bool Enabled(Device d)
        {
            return !disabled.Contains(rack + "|" + d.InstanceID) && Seen(d);
        }

        // A disk is seen while its card is enabled.
        bool Seen(Device d)
        {
            return d.Card == null || Enabled(devices.Find(c => c.InstanceID == d.Card));
        }

        void Disable(Device d)
        {
            disabled.Add(rack + "|" + d.InstanceID);
        }

        List<Device> Cards(ushort vendorID, ushort deviceID)
        {
            return devices.FindAll(d => d.IsCard && d.VendorID == vendorID && d.DeviceID == deviceID);
        }

        /// <summary>Disables the disks with these serial numbers; false when one of them is not a
        /// disk that Windows sees.</summary>
        public bool DisableDiskDevice(List<string> serialNos)
        {
            bool all = true;
            foreach (string serial in serialNos)
            {
                if (serial == "")
                    continue;
                Device d = devices.Find(x => x.Serial == serial && Seen(x));
                if (d == null)
                    all = false;
                else
                    Disable(d);
            }
            return all;
        }

        public bool DisableDiskDevice(string instanceID)
        {
            Device d = devices.Find(x => x.InstanceID == instanceID);
            if (d != null)
                Disable(d);
            return d != null;
        }

        /// <summary>Disables every card with these PCI ids.</summary>
        public bool DisableDiskDevice(ushort vendorID, ushort deviceID)
        {
            List<Device> cards = Cards(vendorID, deviceID);
            cards.ForEach(Disable);
            return cards.Count > 0;
        }

        public bool checkEnableDevice(ushort vendorID, ushort deviceID)
        {
            return Cards(vendorID, deviceID).Exists(Enabled);
        }

        public string[] GetInstanceIDs(ushort vendorID, ushort deviceID)
        {
            return Cards(vendorID, deviceID).ConvertAll(c => c.InstanceID).ToArray();
        }

        public string GetDeviceName(string instanceID)
        {
            Device d = devices.Find(x => x.InstanceID == instanceID);
            return d == null ? "" : d.Name;
        }

        /// <summary>The models of the disks on a card.</summary>
        public string[] GetConnectDeviceNames(string instanceID)
        {
            return devices.FindAll(d => d.Card == instanceID).ConvertAll(d => d.Name).ToArray();
        }

        public void Dispose()
        {
            devices.Clear();
        }
    }
}
