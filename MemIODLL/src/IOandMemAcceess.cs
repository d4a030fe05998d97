/*
 * Packs the parameters for one access and hands them to Module.directmem_main, whose int result
 * execute returns. The constructor presets address 1008, renge 1 and io_flag 1 with the other
 * flags zero, so execute can run without further setup.
 */
namespace MemIODLL
{
    using System;

    public class IOandMemAcceess
    {
        public virtual void __dtor() {
            GC.SuppressFinalize(this);
        }

        public IOandMemAcceess()
        {
            this.address = 1008;
            this.renge = 1;
            this.io_flag = 1;
            this.word1_dword2flag = 0;
            this.writeflag = 0;
            this.data = 0;
            this.AccessToSameAddressFlag = 0;
        }

        public int execute()
        {
            int index;
            // Each call replaces data_array with a new zeroed 0x200-element buffer, so anything
            // read into the previous buffer must be copied out first.
            this.data_array = new ushort[0x200];
            this.data_array.Initialize();
            for (index = 0; index < 0x200; index++)
            {
                this.data_array[index] = 0;
            }
            // data is passed by ref, so its value may change after the call.
            return Module.directmem_main(this.address, this.renge, this.io_flag, this.word1_dword2flag, this.writeflag, ref this.data, this.data_array, this.AccessToSameAddressFlag);
        }

        public uint address;

        public uint renge;

        public int io_flag;

        public int word1_dword2flag;

        public int writeflag;

        public uint data;

        public ushort[] data_array;

        public int AccessToSameAddressFlag;
    }
}
