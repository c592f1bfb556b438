/*
 * Edits the HDMI vendor-specific data block in place, reading and writing the parent EDID's shared
 * buffer at offsets from _start. Most setters write their bits, refresh the checksum, and then
 * raise the node's notification and the parent's, passing whether the reading changed. The
 * additional video format fields sit behind an address chain that skips two bytes for each of the
 * Ex8_LFP and Ex8_ILFP flags that is set. Changing the HDMI VIC length shifts the later data
 * inside the CTA block and rewrites both length bytes.
 */
using System;
using NorreBex.Edid.Ext;

namespace NorreBex.Edid
{
    public partial class Edid
    {
        //VSDB(HDMI)
        //Table 7-27 Additional Video Format Fields for HDMI Vendor-Specific Data Block (VSDB)
        public partial class CTADB_VSDB_HDMI : CTADB
        {
            public Byte Ex11_IVLData
            {
                get => _cta._parent._Buffer[_start + 11];

                set
                {
                    Byte oldValue = Ex11_IVLData;
                    _cta._parent._Buffer[_start + 11] = value;
                    _cta._parent.UpdateCHK();
                    OnPropertyChanged($"{Type}-IVLData");

                    _cta._parent.OnPropertyChanged($"{Type}-IVLData", oldValue != Ex11_IVLData);
                }
            }
            public Byte Ex12_IALData
            {
                get => _cta._parent._Buffer[_start + 12];

                set
                {
                    Byte oldValue = Ex12_IALData;
                    _cta._parent._Buffer[_start + 12] = value;
                    _cta._parent.UpdateCHK();
                    OnPropertyChanged($"{Type}-IALData");

                    _cta._parent.OnPropertyChanged($"{Type}-IALData", oldValue != Ex12_IALData);
                }
            }

            public CTADB_VSDB_HDMI(ExtBlock_CTA parent, Int32 start) : base(parent, start, EnumNodeType.CTADB_VSDB_HDMI) { }

            /// <summary>
            /// Each set flag adds 2 to the chain. With _start 20 and both Ex8_LFP and Ex8_ILFP set,
            /// the addresses are 29, 31 and 33 for HvpAddr; with neither set, all three are 29.
            /// </summary>
            private Int32 lfpAddr => _start + 9;
            private Int32 IlfpAddr => lfpAddr + (Ex8_LFP ? 2 : 0);
            private Int32 HvpAddr => IlfpAddr + (Ex8_ILFP ? 2 : 0);

            //Table 7-28 Additional Video Formats Present (HVF)
            public Byte ExHvp_ImgSize
            {
                // Bits 3 to 4 of the byte found through the chain, which follows the LFP and ILFP
                // bits of byte 8.
                get => _cta._parent._Buffer[HvpAddr].GetBits(3, 4);

                set
                {
                    Byte oldValue = ExHvp_ImgSize;
                    _cta._parent._Buffer[HvpAddr].SetBits(3, 4, value);
                    _cta._parent.UpdateCHK();
                    OnPropertyChanged($"{Type}-ImgSize");

                    _cta._parent.OnPropertyChanged($"{Type}-ImgSize", oldValue != ExHvp_ImgSize);
                }
            }
            public Byte ExHvp_3DMP
            {
                get => _cta._parent._Buffer[HvpAddr].GetBits(5, 6);

                set
                {
                    Byte oldValue = ExHvp_3DMP;
                    _cta._parent._Buffer[HvpAddr].SetBits(5, 6, value);
                    _cta._parent.UpdateCHK();
                    OnPropertyChanged($"{Type}-3D Multi Present");

                    _cta._parent.OnPropertyChanged($"{Type}-3D Multi Present", oldValue != ExHvp_3DMP);
                }
            }
            public Boolean ExHvp_3DP
            {
                get => _cta._parent._Buffer[HvpAddr].GetBit(7);

                set
                {
                    Boolean oldValue = ExHvp_3DP;
                    _cta._parent._Buffer[HvpAddr].SetBit(7, value);
                    _cta._parent.UpdateCHK();
                    OnPropertyChanged($"{Type}-3D Present");

                    _cta._parent.OnPropertyChanged($"{Type}-3D Present", oldValue != ExHvp_3DP);
                }
            }
            public Byte ExHvp_3D_LEN
            {
                get => _cta._parent._Buffer[HvpAddr + 1].GetBits(0, 4);

                set
                {
                    Byte oldValue = ExHvp_3D_LEN;
                    _cta._parent._Buffer[HvpAddr + 1].SetBits(0, 4, value);
                    _cta._parent.UpdateCHK();
                    OnPropertyChanged($"{Type}-3D Length");

                    _cta._parent.OnPropertyChanged($"{Type}-3D Length", oldValue != ExHvp_3D_LEN);
                }
            }
            public Byte ExHvp_HDMI_VIC_LEN
            {
                get => _cta._parent._Buffer[HvpAddr + 1].GetBits(5, 7);

                set
                {
                    if (value == ExHvp_HDMI_VIC_LEN) return;

                    // The old Count is kept because the new header length is built as this value
                    // plus distance.
                    var oldValue = Count;
                    //把3D结构、HDMI VIC后的数据下移
                    Int32 moveFromIdx = (HvpHdmiVicAddr + ExHvp_HDMI_VIC_LEN) % 128;
                    // Both indices are reduced modulo 128. Growing the list from 1 to 3 with
                    // HvpHdmiVicAddr at 40 moves the data that starts at 41 so it starts at 43, a
                    // distance of 2.
                    Int32 moveToIdx = (HvpHdmiVicAddr + value) % 128;
                    Int32 distance = value - ExHvp_HDMI_VIC_LEN; //diff = d - s

                    // If MoveData fails, nothing inside this block is written and only the final
                    // notification fires.
                    if (_cta.MoveData(moveFromIdx, moveToIdx))
                    {
                        _cta._parent._Buffer[HvpAddr + 1].SetBits(5, 7, value);
                        // Keeps the top three bits of the header byte and puts oldValue plus
                        // distance in the low five, so a length of 12 growing by 2 gives 14.
                        _cta._parent._Buffer[_start] = (Byte)((_cta._parent._Buffer[_start] & 0b1110_0000) | (oldValue + distance));
                        // A negative distance wraps in the Byte cast, so -2 becomes 254, and the
                        // wrapping addition lowers CTA byte 2 by 2.
                        _cta._parent._Buffer[_cta.StartIdx + 2] += (Byte)distance;
                        _cta._parent.UpdateNode();

                        _cta._parent.OnPropertyChanged($"UpdateNode_{Type}", oldValue != Count);
                    }

                    // Raised whether or not the move succeeded.
                    _cta._parent.OnPropertyChanged($"{Type}-HDMI_VIC_LEN", oldValue != Count);
                }
            }
            private Int32 HvpHdmiVicAddr => HvpAddr + 2;

            /// <summary>
            /// The 3D bytes follow the VIC list. With HvpHdmiVicAddr 35, length 2 and ExHvp_3DMP 2,
            /// the chain gives 37, 38, 39 and 40, with 2D at 41. With ExHvp_3DMP 0 the optional
            /// steps add nothing and it gives 37, 37, 38, 38 and 39.
            /// </summary>
            private Int32 Hvp3DS15_8Addr => HvpHdmiVicAddr + ExHvp_HDMI_VIC_LEN;
            private Int32 Hvp3DS7_0Addr => Hvp3DS15_8Addr + ((ExHvp_3DMP == 1 || ExHvp_3DMP == 2) ? 1 : 0);
            private Int32 Hvp3DM15_8Addr => Hvp3DS7_0Addr + 1;
            private Int32 Hvp3DM7_0Addr => Hvp3DM15_8Addr + ((ExHvp_3DMP == 2) ? 1 : 0);
            private Int32 Hvp2DAddr0 => Hvp3DM7_0Addr + 1;

            public Int32 HvpGetHdmiVic(Int32 index)
            {
                if (index < 0 || index >= ExHvp_HDMI_VIC_LEN) return -1;

                // Stored bytes 1 to 4 map to 0 to 3. A stored 0 or any other byte gives -1, as
                // does an index outside the current list length.
                switch (_cta._parent._Buffer[HvpHdmiVicAddr + index])
                {
                    case 1: return 0;
                    case 2: return 1;
                    case 3: return 2;
                    case 4: return 3;
                    default: return -1;
                }
            }
            public void HvpSetHdmiVic(Int32 index, Int32 value)
            {
                if (index < 0 || index >= ExHvp_HDMI_VIC_LEN) return;

                // Inverse of HvpGetHdmiVic: 2 is stored as 3, while any value outside 0 to 3 is
                // stored as 0, which reads back as -1.
                value = (0 <= value && value < 4) ? value + 1 : 0;
                var oldValue = HvpGetHdmiVic(index);
                _cta._parent._Buffer[HvpHdmiVicAddr + index] = (Byte)value;
                _cta._parent.UpdateCHK();
                OnPropertyChanged($"{Type}-HDMI_VIC");

                _cta._parent.OnPropertyChanged($"{Type}-HDMI_VIC", oldValue != HvpGetHdmiVic(index));
            }
        }
    }
}
