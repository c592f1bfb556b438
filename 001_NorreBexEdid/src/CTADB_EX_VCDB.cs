using NorreBex.Edid.BA;
using NorreBex.Edid.Ext;
using System;

namespace NorreBex.Edid {
    public partial class Edid {
        /// <summary>
        /// All five fields here share offset 2, so each setter writes only its own bit or bit pair.
        /// </summary>
        public class CTADB_EX_VCDB : CTADB {
            /// <summary>
            /// Byte 2 Bit 7
            /// RGB Quantization Range selectable (via AVI Q) in addition to H
            /// DMI default;
            /// </summary>
            public bool QY { get => _cta._parent._Buffer[_start + 2].GetBit(7);
                set {
                    bool oldV = QY;
                    _cta._parent._Buffer[_start + 2].SetBit(7, value);
                    _cta._parent.UpdateCHK();
                    OnPropertyChanged($"{Type}-QY", true);
                    _cta._parent.OnPropertyChanged($"{Type}-QY", QY != oldV);
                }
            }
            /// <summary>
            /// Byte 2 Bit 6
            /// YCC Quantization Range selectable (via AVI YQ) in addition to Limited range;
            /// </summary>
            public bool QS { get => _cta._parent._Buffer[_start + 2].GetBit(6);
                set {
                    bool oldV = QS;
                    _cta._parent._Buffer[_start + 2].SetBit(6, value);
                    _cta._parent.UpdateCHK();
                    OnPropertyChanged($"{Type}-QS", true);
                    _cta._parent.OnPropertyChanged($"{Type}-QS", QS != oldV);
                }
            }
            /// <summary>
            /// Byte 2 Bits 4-5
            /// 0 The Display Device has NO data concerning it’s preferred vertical underscan;
            /// 1 The Display Device supports scanning behavior as described by the DTD;
            /// 2 Always overscans;
            /// 3 Always underscans;
            /// </summary>
            public EnumOUScanType PT {
                // GetBits and SetBits take the low and high bit positions, so PT occupies bits 4-5
                // and holds a value from 0 to 3.
                get => (EnumOUScanType)_cta._parent._Buffer[_start + 2].GetBits(4, 5);
                set {
                    EnumOUScanType oldV = PT;
                    // The enum is cast to a byte and written into two bits, so only values 0-3 fit
                    // the field.
                    _cta._parent._Buffer[_start + 2].SetBits(4, 5, (byte)value);
                    _cta._parent.UpdateCHK();
                    OnPropertyChanged($"{Type}-PT", true);
                    _cta._parent.OnPropertyChanged($"{Type}-PT", PT != oldV);
                }
            }
            /// <summary>
            /// Byte 2 Bits 2-3
            /// 0 The Display Device has NO data concerning it’s horizontal scan behavior;
            /// 1 The Display Device supports scanning behavior as described by the DTD;
            /// 2 Always overscans;
            /// 3 Always underscans;
            /// </summary>
            public EnumOUScanType IT {
                get => (EnumOUScanType)_cta._parent._Buffer[_start + 2].GetBits(2, 3);
                set {
                    EnumOUScanType oldV = IT;
                    _cta._parent._Buffer[_start + 2].SetBits(2, 3, (byte)value);
                    _cta._parent.UpdateCHK();
                    OnPropertyChanged($"{Type}-IT", true);
                    _cta._parent.OnPropertyChanged($"{Type}-IT", IT != oldV);
                }
            }
            /// <summary>
            /// Bytes 2 Bit 0-1
            /// 0 The Display Device has NO data concerning it’s vertical scan behavior for PT modes;
            /// 1 The Display Device supports safe display area, defined by each DTD being scanned inside the underscan area;
            /// 2 Always overscans the safe display area;
            /// 3 Always underscans the safe display area;
            /// </summary>
            public EnumOUScanType CE {
                // CE uses the lowest pair, bits 0-1.
                get => (EnumOUScanType)_cta._parent._Buffer[_start + 2].GetBits(0, 1);
                set {
                    EnumOUScanType oldV = CE;
                    _cta._parent._Buffer[_start + 2].SetBits(0, 1, (byte)value);
                    _cta._parent.UpdateCHK();
                    OnPropertyChanged($"{Type}-CE", true);
                    _cta._parent.OnPropertyChanged($"{Type}-CE", CE != oldV);
                }
            }

            public CTADB_EX_VCDB(ExtBlock_CTA parent, int start) : base(parent, start, EnumNodeType.CTADB_EX_VCDB) { }
        }
    }
}
