using NorreBex.Edid.BA;
using NorreBex.Edid.Ext;
using System;

namespace NorreBex.Edid {
    public partial class Edid {
        /// <summary>
        /// Every property here reads and writes the parent EDID buffer directly at _start plus a
        /// fixed offset, so the object holds no copy and always reflects the current bytes.
        /// </summary>
        public partial class CTADB_EX_CDB : CTADB {
            /// <summary>
            /// Byte 2 Bit 5
            /// true if Data Block contains BT2020 cYCC EOTF and colour data
            /// </summary>
            public bool BT2020cYCC {
                // Offset 2 is the first payload byte after the header and extended tag, so bits
                // 5-7 of it carry the three BT2020 flags.
                get => _cta._parent._Buffer[_start + 2].GetBit(5);
                set {
                    // The old value is captured before the write so the parent can be told whether
                    // the bit actually flipped.
                    bool oldV = BT2020cYCC;
                    _cta._parent._Buffer[_start + 2].SetBit(5, value);
                    // The checksum is recomputed before any listener runs, so handlers that read
                    // the buffer see a consistent block.
                    _cta._parent.UpdateCHK();
                    // The block-level event is always raised as changed, while the parent event
                    // below passes true only when the stored bit differs from before.
                    OnPropertyChanged($"{Type}-BT2020cYCC", true);
                    _cta._parent.OnPropertyChanged($"{Type}-BT2020cYCC", BT2020cYCC != oldV);
                }
            }
            /// <summary>
            /// Byte 2 Bit 6
            /// true if Data Block contains BT2020 YCC EOTF and colour data
            /// </summary>
            public bool BT2020YCC {
                get => _cta._parent._Buffer[_start + 2].GetBit(6);
                set {
                    bool oldV = BT2020YCC;
                    _cta._parent._Buffer[_start + 2].SetBit(6, value);
                    _cta._parent.UpdateCHK();
                    OnPropertyChanged($"{Type}-BT2020YCC", true);
                    _cta._parent.OnPropertyChanged($"{Type}-BT2020YCC", BT2020YCC != oldV);
                }
            }
            /// <summary>
            /// Byte 2 Bit 7
            /// true if Data Block contains BT2020 RGB EOTF and colour data
            /// </summary>
            public bool BT2020RGB {
                get => _cta._parent._Buffer[_start + 2].GetBit(7);
                set {
                    bool oldV = BT2020RGB;
                    _cta._parent._Buffer[_start + 2].SetBit(7, value);
                    _cta._parent.UpdateCHK();
                    OnPropertyChanged($"{Type}-BT2020RGB", true);
                    _cta._parent.OnPropertyChanged($"{Type}-BT2020RGB", BT2020RGB != oldV);
                }
            }
            /// <summary>
            /// Byte 3 Bit 0
            /// true if Data Block contains SMPTE ST2084 / Rec.ITU-R BT.2100 PQ EOTF
            /// </summary>
            public bool MD0 {
                // The MD flags and the colorimetry flags below share offset 3, one bit each, so
                // setting one leaves the others in that byte untouched.
                get => _cta._parent._Buffer[_start + 3].GetBit(0);
                set {
                    bool oldV = MD0;
                    _cta._parent._Buffer[_start + 3].SetBit(0, value);
                    _cta._parent.UpdateCHK();
                    OnPropertyChanged($"{Type}-MD0", true);
                    _cta._parent.OnPropertyChanged($"{Type}-MD0", MD0 != oldV);
                }
            }
            /// <summary>
            /// Byte 3 Bit 1
            /// Indicates support for HDR image data represented with the
            /// SMPTE ST2086 Static Metadata Type 1 metadata and the Traditional Gamma – SDR luminance range EOTF[2]
            /// </summary>
            public bool MD1 {
                get => _cta._parent._Buffer[_start + 3].GetBit(1);
                set {
                    bool oldV = MD1;
                    _cta._parent._Buffer[_start + 3].SetBit(1, value);
                    _cta._parent.UpdateCHK();
                    OnPropertyChanged($"{Type}-MD1", true);
                    _cta._parent.OnPropertyChanged($"{Type}-MD1", MD1 != oldV);
                }
            }
            /// <summary>
            /// Bit 2 (MD2 in Byte 3)
            /// Indicates support for HDR image data represented with the
            /// SMPTE ST2086 Static Metadata Type 1 metadata and the SMPTE ST2084 / Rec.ITU-R BT.2100 PQ EOTF
            /// </summary>
            public bool MD2 {
                get => _cta._parent._Buffer[_start + 3].GetBit(2);
                set {
                    bool oldV = MD2;
                    _cta._parent._Buffer[_start + 3].SetBit(2, value);
                    _cta._parent.UpdateCHK();
                    OnPropertyChanged($"{Type}-MD2", true);
                    _cta._parent.OnPropertyChanged($"{Type}-MD2", MD2 != oldV);
                }
            }
            /// <summary>
            /// Bit 3 (MD3 in Byte 3)
            /// Indicates support for HDR image data represented with the
            /// SMPTE ST2086 Static Metadata Type 1 metadata and the Traditional Gamma – HDR luminance range EOTF[1]
            /// </summary>
            public bool MD3 {
                get => _cta._parent._Buffer[_start + 3].GetBit(3);
                set {
                    bool oldV = MD3;
                    _cta._parent._Buffer[_start + 3].SetBit(3, value);
                    _cta._parent.UpdateCHK();
                    OnPropertyChanged($"{Type}-MD3", true);
                    _cta._parent.OnPropertyChanged($"{Type}-MD3", MD3 != oldV);
                }
            }
            /// <summary>
            /// Bit 4 (DefaultRGB in Byte 3)
            /// true if Data Block contains DEFAULT RGB Colorimetry
            /// </summary>
            public bool DefaultRGB {
                // Bit 4 of offset 3 sits between the MD bits 0-3 and the colour bits 5-7.
                get => _cta._parent._Buffer[_start + 3].GetBit(4);
                set {
                    bool oldV = DefaultRGB;
                    _cta._parent._Buffer[_start + 3].SetBit(4, value);
                    _cta._parent.UpdateCHK();
                    OnPropertyChanged($"{Type}-DefaultRGB", true);
                    _cta._parent.OnPropertyChanged($"{Type}-DefaultRGB", DefaultRGB != oldV);
                }
            }
            /// <summary>
            /// Byte 3 Bit 5
            /// true if Data Block contains sRGB colorimetry and gamut extension colour data as defined in IEC 61966-2-1:1999
            /// </summary>
            public bool sRGB {
                get => _cta._parent._Buffer[_start + 3].GetBit(5);
                set {
                    bool oldV = sRGB;
                    _cta._parent._Buffer[_start + 3].SetBit(5, value);
                    _cta._parent.UpdateCHK();
                    OnPropertyChanged($"{Type}-sRGB", true);
                    _cta._parent.OnPropertyChanged($"{Type}-sRGB", sRGB != oldV);
                }
            }
            /// <summary>
            /// Byte 3 Bit 6
            /// true if Data Block contains ICtCp colorimetry as defined in Rec. ITU-R BT.2020
            /// </summary>
            public bool ICtCp {
                get => _cta._parent._Buffer[_start + 3].GetBit(6);
                set {
                    bool oldV = ICtCp;
                    _cta._parent._Buffer[_start + 3].SetBit(6, value);
                    _cta._parent.UpdateCHK();
                    OnPropertyChanged($"{Type}-ICtCp", true);
                    _cta._parent.OnPropertyChanged($"{Type}-ICtCp", ICtCp != oldV);
                }
            }
            /// <summary>
            /// Byte 3 Bit 7
            /// true if Data Block contains DCI-P3 colour volume as defined in SMPTE RP 431-2:2011
            /// </summary>
            public bool DCI_P3 {
                get => _cta._parent._Buffer[_start + 3].GetBit(7);
                set {
                    // Same pattern as the other flags: capture, write one bit, recompute checksum,
                    // then notify.
                    bool oldV = this.DCI_P3;
                    _cta._parent._Buffer[_start + 3].SetBit(7, value);
                    _cta._parent.UpdateCHK();
                    OnPropertyChanged($"{Type}-DCI_P3", true);
                    _cta._parent.OnPropertyChanged($"{Type}-DCI_P3", DCI_P3 != oldV);
                }
            }

            /// <summary>
            /// The type tag passed to the base lets shared code tell this block apart from the
            /// other extended blocks.
            /// </summary>
            public CTADB_EX_CDB(ExtBlock_CTA parent, int start) : base(parent, start, EnumNodeType.CTADB_EX_CDB) { }

        }
    }
}
