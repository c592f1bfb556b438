/*
 * Reads and edits the HF-VSDB, a CTA data block whose fields all sit at fixed offsets from _start
 * in the parent EDID's shared buffer. Each property is a live view of those bytes with nothing
 * cached. Getters take whole bytes, single bits or bit ranges. Setters capture the current
 * reading, write only their own bits, refresh the checksum through UpdateCHK, and raise the node's
 * notification and then the parent's, passing whether the reading changed. Two fields are not
 * plain bits: MaxTMDSClock stores a fifth of its value, and B10_VRRMax spans the top bits of byte
 * 9 and all of byte 10.
 */
using System;
using NorreBex.Edid.Ext;

namespace NorreBex.Edid
{
    public partial class Edid
    {
        //HF-VSDB
        public class CTADB_VSDB_HF : CTADB
        {
            /// <summary>
            /// The three OUI bytes sit at offsets 1, 2 and 3 in the order L, M, H. Their setters
            /// store any byte as given, with no check on the combined value.
            /// </summary>
            public Byte OUI_L
            {
                get => _cta._parent._Buffer[_start + 1];

                set
                {
                    // The reading is taken before the write so the parent's flag can compare old
                    // and new. Assigning OUI_L its current value still refreshes the checksum and
                    // raises the node notification, but passes false to the parent.
                    Byte oldValue = OUI_L;
                    _cta._parent._Buffer[_start + 1] = value;
                    _cta._parent.UpdateCHK();
                    OnPropertyChanged($"{Type}-OUI_L");

                    // The parent's notification always comes after UpdateCHK and after the node's
                    // own notification, and every setter in this class keeps that order.
                    _cta._parent.OnPropertyChanged($"{Type}-OUI_L", oldValue != OUI_L);
                }
            }
            public Byte OUI_M
            {
                get => _cta._parent._Buffer[_start + 2];

                set
                {
                    Byte oldValue = OUI_M;
                    _cta._parent._Buffer[_start + 2] = value;
                    _cta._parent.UpdateCHK();
                    OnPropertyChanged($"{Type}-OUI_M");

                    _cta._parent.OnPropertyChanged($"{Type}-OUI_M", oldValue != OUI_M);
                }
            }
            public Byte OUI_H
            {
                get => _cta._parent._Buffer[_start + 3];

                set
                {
                    Byte oldValue = OUI_H;
                    _cta._parent._Buffer[_start + 3] = value;
                    _cta._parent.UpdateCHK();
                    OnPropertyChanged($"{Type}-OUI_H");

                    _cta._parent.OnPropertyChanged($"{Type}-OUI_H", oldValue != OUI_H);
                }
            }

            /// <summary>
            /// Offset 4 is a plain byte. Every field here has a fixed offset, so writing any byte
            /// never moves another field.
            /// </summary>
            public Byte Version
            {
                get => _cta._parent._Buffer[_start + 4];

                set
                {
                    Byte oldValue = Version;
                    _cta._parent._Buffer[_start + 4] = value;
                    _cta._parent.UpdateCHK();
                    OnPropertyChanged($"{Type}-Version");

                    _cta._parent.OnPropertyChanged($"{Type}-Version", oldValue != Version);
                }
            }
            /// <summary>
            /// The getter multiplies the stored byte by 5, so a stored 120 reads as 600 and the
            /// range runs from 0 to 1275 in steps of 5.
            /// </summary>
            public Int32 MaxTMDSClock
            {
                get => _cta._parent._Buffer[_start + 5] * 5;
                set
                {
                    Int32 oldValue = MaxTMDSClock;
                    // Integer division truncates, so 603 stores 120 and reads back as 600. Above
                    // 1279 the quotient exceeds 255, and in an unchecked context the cast keeps
                    // only the low eight bits, so 1300 stores 4 and reads back as 20.
                    _cta._parent._Buffer[_start + 5] = (Byte)(value / 5);
                    _cta._parent.UpdateCHK();
                    OnPropertyChanged($"{Type}-MaxTMDSClock");

                    // The flag compares readings after rounding, so changing 600 to 603 reports no
                    // change.
                    _cta._parent.OnPropertyChanged($"{Type}-MaxTMDSClock", oldValue != MaxTMDSClock);
                }
            }

            //6
            public Boolean B6_3dOsdDisparity
            {
                // Byte 6 carries eight one-bit flags, from bit 0 here through bit 7 for
                // B6_ScdcPresent. Each property reads and writes only its own bit index through
                // GetBit and SetBit.
                get => _cta._parent._Buffer[_start + 6].GetBit(0);

                set
                {
                    Boolean oldValue = B6_3dOsdDisparity;
                    _cta._parent._Buffer[_start + 6].SetBit(0, value);
                    _cta._parent.UpdateCHK();
                    // After the Type prefix, the event names for byte 6 keep the B6_ prefix, as in
                    // "-B6_3dOsdDisparity", while the properties for bytes 7 to 13 drop theirs.
                    // Listeners must match the exact text.
                    OnPropertyChanged($"{Type}-B6_3dOsdDisparity");

                    _cta._parent.OnPropertyChanged($"{Type}-B6_3dOsdDisparity", oldValue != B6_3dOsdDisparity);
                }
            }
            public Boolean B6_3dDualView
            {
                get => _cta._parent._Buffer[_start + 6].GetBit(1);

                set
                {
                    Boolean oldValue = B6_3dDualView;
                    _cta._parent._Buffer[_start + 6].SetBit(1, value);
                    _cta._parent.UpdateCHK();
                    OnPropertyChanged($"{Type}-B6_3dDualView");

                    _cta._parent.OnPropertyChanged($"{Type}-B6_3dDualView", oldValue != B6_3dDualView);
                }
            }
            public Boolean B6_3dIndependentView
            {
                get => _cta._parent._Buffer[_start + 6].GetBit(2);

                set
                {
                    Boolean oldValue = B6_3dIndependentView;
                    _cta._parent._Buffer[_start + 6].SetBit(2, value);
                    _cta._parent.UpdateCHK();
                    OnPropertyChanged($"{Type}-B6_3dIndependentView");

                    _cta._parent.OnPropertyChanged($"{Type}-B6_3dIndependentView", oldValue != B6_3dIndependentView);
                }
            }
            public Boolean B6_LTE340Scramble
            {
                get => _cta._parent._Buffer[_start + 6].GetBit(3);

                set
                {
                    Boolean oldValue = B6_LTE340Scramble;
                    _cta._parent._Buffer[_start + 6].SetBit(3, value);
                    _cta._parent.UpdateCHK();
                    OnPropertyChanged($"{Type}-B6_LTE340Scramble");

                    _cta._parent.OnPropertyChanged($"{Type}-B6_LTE340Scramble", oldValue != B6_LTE340Scramble);
                }
            }
            public Boolean B6_CCBPCI
            {
                get => _cta._parent._Buffer[_start + 6].GetBit(4);

                set
                {
                    Boolean oldValue = B6_CCBPCI;
                    _cta._parent._Buffer[_start + 6].SetBit(4, value);
                    _cta._parent.UpdateCHK();
                    OnPropertyChanged($"{Type}-B6_CCBPCI");

                    _cta._parent.OnPropertyChanged($"{Type}-B6_CCBPCI", oldValue != B6_CCBPCI);
                }
            }
            public Boolean B6_CableStatus
            {
                get => _cta._parent._Buffer[_start + 6].GetBit(5);

                set
                {
                    Boolean oldValue = B6_CableStatus;
                    _cta._parent._Buffer[_start + 6].SetBit(5, value);
                    _cta._parent.UpdateCHK();
                    OnPropertyChanged($"{Type}-B6_CableStatus");

                    _cta._parent.OnPropertyChanged($"{Type}-B6_CableStatus", oldValue != B6_CableStatus);
                }
            }
            public Boolean B6_RRCapable
            {
                get => _cta._parent._Buffer[_start + 6].GetBit(6);

                set
                {
                    Boolean oldValue = B6_RRCapable;
                    _cta._parent._Buffer[_start + 6].SetBit(6, value);
                    _cta._parent.UpdateCHK();
                    OnPropertyChanged($"{Type}-B6_RRCapable");

                    _cta._parent.OnPropertyChanged($"{Type}-B6_RRCapable", oldValue != B6_RRCapable);
                }
            }
            /// <summary>
            /// Bit 7 is the last flag of byte 6. The next group starts at offset 7, so no field of
            /// this class spans bytes 6 and 7.
            /// </summary>
            public Boolean B6_ScdcPresent
            {
                get => _cta._parent._Buffer[_start + 6].GetBit(7);

                set
                {
                    Boolean oldValue = B6_ScdcPresent;
                    _cta._parent._Buffer[_start + 6].SetBit(7, value);
                    _cta._parent.UpdateCHK();
                    OnPropertyChanged($"{Type}-B6_ScdcPresent");

                    _cta._parent.OnPropertyChanged($"{Type}-B6_ScdcPresent", oldValue != B6_ScdcPresent);
                }
            }

            //7
            public Boolean B7_DC30_420
            {
                // Byte 7 splits into bits 0 to 2 for B7_DC30_420, B7_DC36_420 and B7_DC48_420, bit
                // 3 for B7_UHD_VIC, and bits 4 to 7 for B7_MaxFRLRate.
                get => _cta._parent._Buffer[_start + 7].GetBit(0);

                set
                {
                    Boolean oldValue = B7_DC30_420;
                    _cta._parent._Buffer[_start + 7].SetBit(0, value);
                    _cta._parent.UpdateCHK();
                    OnPropertyChanged($"{Type}-DC30_420");

                    _cta._parent.OnPropertyChanged($"{Type}-DC30_420", oldValue != B7_DC30_420);
                }
            }
            public Boolean B7_DC36_420
            {
                get => _cta._parent._Buffer[_start + 7].GetBit(1);

                set
                {
                    Boolean oldValue = B7_DC36_420;
                    _cta._parent._Buffer[_start + 7].SetBit(1, value);
                    _cta._parent.UpdateCHK();
                    OnPropertyChanged($"{Type}-DC36_420");

                    _cta._parent.OnPropertyChanged($"{Type}-DC36_420", oldValue != B7_DC36_420);
                }
            }
            public Boolean B7_DC48_420
            {
                get => _cta._parent._Buffer[_start + 7].GetBit(2);

                set
                {
                    Boolean oldValue = B7_DC48_420;
                    _cta._parent._Buffer[_start + 7].SetBit(2, value);
                    _cta._parent.UpdateCHK();
                    OnPropertyChanged($"{Type}-DC48_420");

                    _cta._parent.OnPropertyChanged($"{Type}-DC48_420", oldValue != B7_DC48_420);
                }
            }
            public Boolean B7_UHD_VIC
            {
                // Bit 3 of byte 7 is the only flag between the three low flags and the
                // B7_MaxFRLRate field.
                get => _cta._parent._Buffer[_start + 7].GetBit(3);

                set
                {
                    Boolean oldValue = B7_UHD_VIC;
                    _cta._parent._Buffer[_start + 7].SetBit(3, value);
                    _cta._parent.UpdateCHK();
                    OnPropertyChanged($"{Type}-UHD_VIC");

                    _cta._parent.OnPropertyChanged($"{Type}-UHD_VIC", oldValue != B7_UHD_VIC);
                }
            }
            public Byte B7_MaxFRLRate
            {
                // A four-bit field in bits 4 through 7, holding 0 to 15. It shares byte 7 with the
                // four flags below it.
                get => _cta._parent._Buffer[_start + 7].GetBits(4, 7);

                set
                {
                    Byte oldValue = B7_MaxFRLRate;
                    _cta._parent._Buffer[_start + 7].SetBits(4, 7, value);
                    _cta._parent.UpdateCHK();
                    OnPropertyChanged($"{Type}-MaxFRLRate");

                    _cta._parent.OnPropertyChanged($"{Type}-MaxFRLRate", oldValue != B7_MaxFRLRate);
                }
            }

            //8
            public Boolean B8_FAPA
            {
                // Byte 8 is again eight one-bit flags, from bit 0 for B8_FAPA up to bit 7 for
                // B8_FAPAEnd.
                get => _cta._parent._Buffer[_start + 8].GetBit(0);

                set
                {
                    Boolean oldValue = B8_FAPA;
                    _cta._parent._Buffer[_start + 8].SetBit(0, value);
                    _cta._parent.UpdateCHK();
                    OnPropertyChanged($"{Type}-FAPA");

                    _cta._parent.OnPropertyChanged($"{Type}-FAPA", oldValue != B8_FAPA);
                }
            }
            public Boolean B8_ALLM
            {
                get => _cta._parent._Buffer[_start + 8].GetBit(1);

                set
                {
                    Boolean oldValue = B8_ALLM;
                    _cta._parent._Buffer[_start + 8].SetBit(1, value);
                    _cta._parent.UpdateCHK();
                    OnPropertyChanged($"{Type}-ALLM");

                    _cta._parent.OnPropertyChanged($"{Type}-ALLM", oldValue != B8_ALLM);
                }
            }
            public Boolean B8_FVA
            {
                get => _cta._parent._Buffer[_start + 8].GetBit(2);

                set
                {
                    Boolean oldValue = B8_FVA;
                    _cta._parent._Buffer[_start + 8].SetBit(2, value);
                    _cta._parent.UpdateCHK();
                    OnPropertyChanged($"{Type}-FVA");

                    _cta._parent.OnPropertyChanged($"{Type}-FVA", oldValue != B8_FVA);
                }
            }
            /// <summary>
            /// Bits 3 and 4 of byte 8 are separate flags, B8_CNMVRR and B8_CinemaVRR, and nothing
            /// here links them.
            /// </summary>
            public Boolean B8_CNMVRR
            {
                get => _cta._parent._Buffer[_start + 8].GetBit(3);

                set
                {
                    Boolean oldValue = B8_CNMVRR;
                    _cta._parent._Buffer[_start + 8].SetBit(3, value);
                    _cta._parent.UpdateCHK();
                    OnPropertyChanged($"{Type}-CNMVRR");

                    _cta._parent.OnPropertyChanged($"{Type}-CNMVRR", oldValue != B8_CNMVRR);
                }
            }
            public Boolean B8_CinemaVRR
            {
                get => _cta._parent._Buffer[_start + 8].GetBit(4);

                set
                {
                    Boolean oldValue = B8_CinemaVRR;
                    _cta._parent._Buffer[_start + 8].SetBit(4, value);
                    _cta._parent.UpdateCHK();
                    OnPropertyChanged($"{Type}-CinemaVRR");

                    _cta._parent.OnPropertyChanged($"{Type}-CinemaVRR", oldValue != B8_CinemaVRR);
                }
            }
            public Boolean B8_MDelta
            {
                get => _cta._parent._Buffer[_start + 8].GetBit(5);

                set
                {
                    Boolean oldValue = B8_MDelta;
                    _cta._parent._Buffer[_start + 8].SetBit(5, value);
                    _cta._parent.UpdateCHK();
                    OnPropertyChanged($"{Type}-MDelta");

                    _cta._parent.OnPropertyChanged($"{Type}-MDelta", oldValue != B8_MDelta);
                }
            }
            public Boolean B8_QMS
            {
                get => _cta._parent._Buffer[_start + 8].GetBit(6);

                set
                {
                    Boolean oldValue = B8_QMS;
                    _cta._parent._Buffer[_start + 8].SetBit(6, value);
                    _cta._parent.UpdateCHK();
                    OnPropertyChanged($"{Type}-QMS");

                    _cta._parent.OnPropertyChanged($"{Type}-QMS", oldValue != B8_QMS);
                }
            }
            public Boolean B8_FAPAEnd
            {
                get => _cta._parent._Buffer[_start + 8].GetBit(7);

                set
                {
                    Boolean oldValue = B8_FAPAEnd;
                    _cta._parent._Buffer[_start + 8].SetBit(7, value);
                    _cta._parent.UpdateCHK();
                    // Listeners must match the event text "FPFAEnd" used here for B8_FAPAEnd.
                    OnPropertyChanged($"{Type}-FPFAEnd");

                    _cta._parent.OnPropertyChanged($"{Type}-FPFAEnd", oldValue != B8_FAPAEnd);
                }
            }

            //9
            public Byte B9_VRRMin
            {
                // Bits 0 through 5 of byte 9, holding 0 to 63. The top two bits of the same byte
                // belong to B10_VRRMax, so each setter works on its own bit range of the shared
                // byte.
                get => _cta._parent._Buffer[_start + 9].GetBits(0, 5);

                set
                {
                    Byte oldValue = B9_VRRMin;
                    _cta._parent._Buffer[_start + 9].SetBits(0, 5, value);
                    _cta._parent.UpdateCHK();
                    OnPropertyChanged($"{Type}-VRRMin");

                    _cta._parent.OnPropertyChanged($"{Type}-VRRMin", oldValue != B9_VRRMin);
                }
            }
            public Int32 B10_VRRMax
            {
                get
                {
                    // The top two bits come from byte 9 and the low eight from byte 10. If GetBits
                    // yields 2 and byte 10 holds 44, the result is (2 << 8) | 44 = 556, within 0
                    // to 1023.
                    Byte t = _cta._parent._Buffer[_start + 9].GetBits(6, 7);
                    Int32 i = _cta._parent._Buffer[_start + 10];

                    return ((t << 8) | i);
                }

                set
                {
                    Int32 oldValue = B10_VRRMax;
                    // Writing 1000 puts 1000 >> 8 = 3 into bits 6 and 7 of byte 9 and 1000 & 0xFF
                    // = 232 into byte 10, which reads back as 768 + 232 = 1000. The checksum
                    // refresh runs only after both bytes are written.
                    _cta._parent._Buffer[_start + 9].SetBits(6, 7, (Byte)(value >> 8));
                    _cta._parent._Buffer[_start + 10] = (Byte)(value & 0xFF);
                    _cta._parent.UpdateCHK();
                    OnPropertyChanged($"{Type}-VRRMax");

                    _cta._parent.OnPropertyChanged($"{Type}-VRRMax", oldValue != B10_VRRMax);
                }
            }

            //11
            public Boolean B11_Dsc10bpc
            {
                // Byte 11 is eight one-bit flags, from bit 0 for B11_Dsc10bpc through bit 7 for
                // B11_Dsc1p2.
                get => _cta._parent._Buffer[_start + 11].GetBit(0);

                set
                {
                    Boolean oldValue = B11_Dsc10bpc;
                    _cta._parent._Buffer[_start + 11].SetBit(0, value);
                    _cta._parent.UpdateCHK();
                    OnPropertyChanged($"{Type}-Dsc10bpc");

                    _cta._parent.OnPropertyChanged($"{Type}-Dsc10bpc", oldValue != B11_Dsc10bpc);
                }
            }
            public Boolean B11_Dsc12bpc
            {
                get => _cta._parent._Buffer[_start + 11].GetBit(1);

                set
                {
                    Boolean oldValue = B11_Dsc12bpc;
                    _cta._parent._Buffer[_start + 11].SetBit(1, value);
                    _cta._parent.UpdateCHK();
                    OnPropertyChanged($"{Type}-Dsc12bpc");

                    _cta._parent.OnPropertyChanged($"{Type}-Dsc12bpc", oldValue != B11_Dsc12bpc);
                }
            }
            public Boolean B11_Dsc16bpc
            {
                get => _cta._parent._Buffer[_start + 11].GetBit(2);

                set
                {
                    Boolean oldValue = B11_Dsc16bpc;
                    _cta._parent._Buffer[_start + 11].SetBit(2, value);
                    _cta._parent.UpdateCHK();
                    OnPropertyChanged($"{Type}-Dsc16bpc");

                    _cta._parent.OnPropertyChanged($"{Type}-Dsc16bpc", oldValue != B11_Dsc16bpc);
                }
            }
            public Boolean B11_DscAllBpp
            {
                get => _cta._parent._Buffer[_start + 11].GetBit(3);

                set
                {
                    Boolean oldValue = B11_DscAllBpp;
                    _cta._parent._Buffer[_start + 11].SetBit(3, value);
                    _cta._parent.UpdateCHK();
                    OnPropertyChanged($"{Type}-DscAllBpp");

                    _cta._parent.OnPropertyChanged($"{Type}-DscAllBpp", oldValue != B11_DscAllBpp);
                }
            }
            /// <summary>
            /// Bits 4 and 5 hold the B11_QMSTFRmin and B11_QMSTFRmax pair. Each is set on its own,
            /// and no rule here ties one to the other.
            /// </summary>
            public Boolean B11_QMSTFRmin
            {
                get => _cta._parent._Buffer[_start + 11].GetBit(4);

                set
                {
                    Boolean oldValue = B11_QMSTFRmin;
                    _cta._parent._Buffer[_start + 11].SetBit(4, value);
                    _cta._parent.UpdateCHK();
                    OnPropertyChanged($"{Type}-QMSTFRmin");

                    _cta._parent.OnPropertyChanged($"{Type}-QMSTFRmin", oldValue != B11_QMSTFRmin);
                }
            }
            public Boolean B11_QMSTFRmax
            {
                get => _cta._parent._Buffer[_start + 11].GetBit(5);

                set
                {
                    Boolean oldValue = B11_QMSTFRmax;
                    _cta._parent._Buffer[_start + 11].SetBit(5, value);
                    _cta._parent.UpdateCHK();
                    OnPropertyChanged($"{Type}-QMSTFRmax");

                    _cta._parent.OnPropertyChanged($"{Type}-QMSTFRmax", oldValue != B11_QMSTFRmax);
                }
            }
            /// <summary>
            /// Like every setter here, this one refreshes the checksum and raises the node's
            /// notification even when the assigned value equals the current one; only the parent's
            /// flag tells the two cases apart.
            /// </summary>
            public Boolean B11_DscNative420
            {
                get => _cta._parent._Buffer[_start + 11].GetBit(6);

                set
                {
                    Boolean oldValue = B11_DscNative420;
                    _cta._parent._Buffer[_start + 11].SetBit(6, value);
                    _cta._parent.UpdateCHK();
                    OnPropertyChanged($"{Type}-DscNative420");

                    _cta._parent.OnPropertyChanged($"{Type}-DscNative420", oldValue != B11_DscNative420);
                }
            }
            public Boolean B11_Dsc1p2
            {
                get => _cta._parent._Buffer[_start + 11].GetBit(7);

                set
                {
                    Boolean oldValue = B11_Dsc1p2;
                    _cta._parent._Buffer[_start + 11].SetBit(7, value);
                    _cta._parent.UpdateCHK();
                    OnPropertyChanged($"{Type}-Dsc1p2");

                    _cta._parent.OnPropertyChanged($"{Type}-Dsc1p2", oldValue != B11_Dsc1p2);
                }
            }

            //12
            public Byte B12_DscMaxSlices
            {
                // Byte 12 splits into two four-bit fields, bits 0 through 3 for B12_DscMaxSlices
                // and bits 4 through 7 for B12_DscMaxFRLRate, each holding 0 to 15.
                get => _cta._parent._Buffer[_start + 12].GetBits(0, 3);

                set
                {
                    Byte oldValue = B12_DscMaxSlices;
                    _cta._parent._Buffer[_start + 12].SetBits(0, 3, value);
                    _cta._parent.UpdateCHK();
                    OnPropertyChanged($"{Type}-DscMaxSlices");

                    _cta._parent.OnPropertyChanged($"{Type}-DscMaxSlices", oldValue != B12_DscMaxSlices);
                }
            }
            public Byte B12_DscMaxFRLRate
            {
                // Uses the same bit positions as B7_MaxFRLRate but in byte 12, so the two rates
                // are independent values.
                get => _cta._parent._Buffer[_start + 12].GetBits(4, 7);

                set
                {
                    Byte oldValue = B12_DscMaxFRLRate;
                    // The write targets only bits 4 through 7 of byte 12, so the B12_DscMaxSlices
                    // range in bits 0 through 3 is not addressed.
                    _cta._parent._Buffer[_start + 12].SetBits(4, 7, value);
                    _cta._parent.UpdateCHK();
                    OnPropertyChanged($"{Type}-DscMaxFRLRate");

                    _cta._parent.OnPropertyChanged($"{Type}-DscMaxFRLRate", oldValue != B12_DscMaxFRLRate);
                }
            }

            //13
            public Byte B13_DscTotalChunkKBytes
            {
                // Bits 0 through 5 of byte 13, holding 0 to 63. No property of this class reads or
                // writes bits 6 and 7 of this byte.
                get => _cta._parent._Buffer[_start + 13].GetBits(0, 5);

                set
                {
                    Byte oldValue = B13_DscTotalChunkKBytes;
                    _cta._parent._Buffer[_start + 13].SetBits(0, 5, value);
                    _cta._parent.UpdateCHK();
                    OnPropertyChanged($"{Type}-DscTotalChunkKBytes");

                    _cta._parent.OnPropertyChanged($"{Type}-DscTotalChunkKBytes", oldValue != B13_DscTotalChunkKBytes);
                }
            }

            /// <summary>
            /// Passes the CTA block, the start offset and the CTADB_VSDB_HF node type to the base.
            /// Properties index the buffer on every access and cache nothing here, so later writes
            /// to these bytes by any code show in the next read.
            /// </summary>
            public CTADB_VSDB_HF(ExtBlock_CTA parent, Int32 start) : base(parent, start, EnumNodeType.CTADB_VSDB_HF) { }
        }
    }
}
