using NorreBex.Edid.BA;
using NorreBex.Edid.Ext;
using System;

namespace NorreBex.Edid {
    public partial class Edid {
        /// <summary>
        /// Offsets here are zero-based from the header: offset 2 holds the EOTF flags, offset 3 the
        /// metadata flags, and offsets 4-6 the luminance codes.
        /// </summary>
        public class CTADB_EX_HSMDB : CTADB {
            /// <summary>
            /// Byte 3 Bit 0
            /// Indicates support for HDR image data represented with the
            /// SMPTE ST2084 / Rec.ITU-R BT.2100 PQ EOTF
            /// </summary>
            public bool ET_0 {
                get => _cta._parent._Buffer[_start + 2].GetBit(0);
                set {
                    bool oldV = ET_0;
                    _cta._parent._Buffer[_start + 2].SetBit(0, value);
                    _cta._parent.UpdateCHK();
                    OnPropertyChanged($"{Type}-ET_0", true);
                    _cta._parent.OnPropertyChanged($"{Type}-ET_0", ET_0 != oldV);
                }
            }
            /// <summary>
            /// Byte 3 Bit 1
            /// Indicates support for HDR image data represented with the
            /// traditional/SDR luminance range gamma EOTF
            /// </summary>
            public bool ET_1 {
                get => _cta._parent._Buffer[_start + 2].GetBit(1);
                set {
                    bool oldV = ET_1;
                    _cta._parent._Buffer[_start + 2].SetBit(1, value);
                    _cta._parent.UpdateCHK();
                    OnPropertyChanged($"{Type}-ET_1", true);
                    _cta._parent.OnPropertyChanged($"{Type}-ET_1", ET_1 != oldV);
                }
            }
            /// <summary>
            /// Bit 2 (ET_2 in Byte 3)
            /// Indicates support for HDR image data represented with the
            /// traditional/HDR luminance range gamma EOTF
            /// </summary>
            public bool ET_2 {
                get => _cta._parent._Buffer[_start + 2].GetBit(2);
                set {
                    bool oldV = ET_2;
                    _cta._parent._Buffer[_start + 2].SetBit(2, value);
                    _cta._parent.UpdateCHK();
                    OnPropertyChanged($"{Type}-ET_2", true);
                    _cta._parent.OnPropertyChanged($"{Type}-ET_2", ET_2 != oldV);
                }
            }
            /// <summary>
            /// Bit 3 (ET_3 in Byte 3)
            /// Indicates support for HDR image data represented with the
            /// HLG^[1] EOTF. Refer to ITU-R BT.2100-2 for a definition of HLG
            /// </summary>
            public bool ET_3 {
                get => _cta._parent._Buffer[_start + 2].GetBit(3);
                set {
                    bool oldV = ET_3;
                    _cta._parent._Buffer[_start + 2].SetBit(3, value);
                    _cta._parent.UpdateCHK();
                    OnPropertyChanged($"{Type}-ET_3", true);
                    _cta._parent.OnPropertyChanged($"{Type}-ET_3", ET_3 != oldV);
                }
            }
            /// <summary>
            /// Byte 4 Bit 0
            /// Indicates no support for static metadata
            /// </summary>
            public bool SM_0 {
                get => _cta._parent._Buffer[_start + 3].GetBit(0);
                set {
                    bool oldV = SM_0;
                    _cta._parent._Buffer[_start + 3].SetBit(0, value);
                    _cta._parent.UpdateCHK();
                    OnPropertyChanged($"{Type}-SM_0", true);
                    _cta._parent.OnPropertyChanged($"{Type}-SM_0", SM_0 != oldV);
                }
            }
            /// <summary>
            /// Byte 5
            /// Maximum Luminance value for the Display Device. Calculated from the formula: Max Luminance = round ( 50 × 2 (value/32) )
            /// round means round to the nearest integer
            /// </summary>
            public double MaxLum {
                // Example: a stored code of 96 gives 50 × 2^(96/32) = 50 × 8 = 400; code 0 gives
                // 50, and 255 gives about 12525.
                get => Math.Round(50 * Math.Pow(2, _cta._parent._Buffer[_start + 4] / 32.0), 3);
                set {
                    byte oldV = _cta._parent._Buffer[_start + 4];
                    // The inverse formula is rounded to the nearest code, so 400 maps back to 96
                    // and values between codes go to the closer one.
                    _cta._parent._Buffer[_start + 4] = (byte)Math.Round(32 * Math.Log(value / 50.0, 2));
                    _cta._parent.UpdateCHK();
                    OnPropertyChanged($"{Type}-MaxLuminance", true);
                    // Change is detected on the raw byte rather than the double, so two values
                    // that round to the same code count as unchanged.
                    _cta._parent.OnPropertyChanged($"{Type}-MaxLuminance", oldV != _cta._parent._Buffer[_start + 4]);
                }
            }
            /// <summary>
            /// Byte 6
            /// Maximum Frame-average Luminance value for the Display Device. Calculated from the formula: Max Frame-average Luminance = round ( 50 × 2 (value/32) )
            /// </summary>
            public double MaxFrameAvgLum {
                get => Math.Round(50 * Math.Pow(2, _cta._parent._Buffer[_start + 5] / 32.0), 3);
                set {
                    byte oldV = _cta._parent._Buffer[_start + 5];
                    _cta._parent._Buffer[_start + 5] = (byte)Math.Round(32 * Math.Log(value / 50.0, 2));
                    _cta._parent.UpdateCHK();
                    OnPropertyChanged($"{Type}-MaxFrameAverageLuminance", true);
                    _cta._parent.OnPropertyChanged($"{Type}-MaxFrameAverageLuminance", oldV != _cta._parent._Buffer[_start + 5]);
                }
            }
            /// <summary>
            /// Byte 7
            /// Minimum Luminance value for the Display Device for a given Maximum Luminance.
            /// Calculated from the formula: Min Luminance = Max Luminance × ( value / 255 )^2 / 100
            /// </summary>
            public double MinLum {
                // Depends on MaxLum, so changing MaxLum changes the reported MinLum even though
                // this byte is untouched. Example: MaxLum 400 and code 255 give 400 × 1 / 100 = 4.
                get => Math.Round(MaxLum * Math.Pow(_cta._parent._Buffer[_start + 6] / 255.0, 2) / 100, 3);
                set {
                    byte oldV = _cta._parent._Buffer[_start + 6];
                    // Example: 4 with MaxLum 400 gives 255 × sqrt(1) = 255; MaxLum must be set
                    // first, because this code is relative to it.
                    _cta._parent._Buffer[_start + 6] = (byte)Math.Round(255 * Math.Sqrt((value * 100) / MaxLum));
                    _cta._parent.UpdateCHK();
                    OnPropertyChanged($"{Type}-MinLuminance", true);
                    _cta._parent.OnPropertyChanged($"{Type}-MinLuminance", oldV != _cta._parent._Buffer[_start + 6]);
                }
            }

            public CTADB_EX_HSMDB(ExtBlock_CTA parent, int start) : base(parent, start, EnumNodeType.CTADB_EX_HSMDB) { }
        }
    }
}
