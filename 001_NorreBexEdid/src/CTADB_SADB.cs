/*
 * Maps the speaker flags of a CTA data block onto single bits of three payload bytes at offsets 1
 * to 3 from the block start in the parent EDID buffer. Each property reads its bit with GetBit and
 * writes with SetBit. Every setter keeps the same order: capture the old value, change the bit,
 * run UpdateCHK on the parent, then raise a block-level and a parent-level notification. Clear
 * drives those setters one after another to switch every exposed flag off. No copy of the bytes is
 * kept, so each read sees whatever the shared buffer holds at that moment.
 */
using NorreBex.Edid.BA;
using NorreBex.Edid.Ext;
using System;

namespace NorreBex.Edid {
    public partial class Edid {
        /// <summary>
        /// The header byte at _start is never touched here; the flag bits begin at _start + 1,
        /// which the summaries count as Byte 2.
        /// </summary>
        public class CTADB_SADB : CTADB {
            /// <summary>
            /// Byte 2 Bit 0
            /// Front Left and Front Right
            /// </summary>
            public bool FrontLeftRight {
                // Reads bit 0 of the first payload byte; for example a byte value of 0x05 has bits
                // 0 and 2 set, so both this flag and FrontCenter read true.
                get => _cta._parent._Buffer[_start + 1].GetBit(0);
                set {
                    // The old value is read before the write so that the parent notification can
                    // tell whether the bit really flipped.
                    bool oldV = FrontLeftRight;
                    // The write goes into the shared parent buffer rather than a field, so the
                    // getter used two lines below reads the new state back from that same byte.
                    _cta._parent._Buffer[_start + 1].SetBit(0, value);
                    // UpdateCHK runs before either notification, so a listener reacting to the
                    // events sees the buffer after that update.
                    _cta._parent.UpdateCHK();
                    // The block-level event passes true unconditionally, even when the assigned
                    // value equals the current one.
                    OnPropertyChanged($"{Type}-FrontLeftRight", true);
                    // The parent-level event compares the re-read bit with the old value, so
                    // assigning the value it already has reports false.
                    _cta._parent.OnPropertyChanged($"{Type}-FrontLeftRight", FrontLeftRight != oldV);
                }
            }
            /// <summary>
            /// Byte 2 Bit 1
            /// LFE
            /// </summary>
            public bool LowFrequencyEffects {
                // Bit 1 of the first payload byte; a byte value of 0x03 makes both FrontLeftRight
                // and this flag read true.
                get => _cta._parent._Buffer[_start + 1].GetBit(1);
                set {
                    bool oldV = LowFrequencyEffects;
                    _cta._parent._Buffer[_start + 1].SetBit(1, value);
                    _cta._parent.UpdateCHK();
                    OnPropertyChanged($"{Type}-LowFrequencyEffects", true);
                    _cta._parent.OnPropertyChanged($"{Type}-LowFrequencyEffects", LowFrequencyEffects != oldV);
                }
            }
            /// <summary>
            /// Byte 2 Bit 2
            /// Front Center
            /// </summary>
            public bool FrontCenter {
                // Bit 2 of the first payload byte, 0x04 when set on its own.
                get => _cta._parent._Buffer[_start + 1].GetBit(2);
                set {
                    bool oldV = FrontCenter;
                    _cta._parent._Buffer[_start + 1].SetBit(2, value);
                    _cta._parent.UpdateCHK();
                    OnPropertyChanged($"{Type}-FrontCenter", true);
                    _cta._parent.OnPropertyChanged($"{Type}-FrontCenter", FrontCenter != oldV);
                }
            }
            /// <summary>
            /// Byte 2 Bit 3
            /// Rear Left and Rear Right
            /// </summary>
            public bool RearLeftRight {
                // Bit 3 of the first payload byte; the key given to both events is the block Type,
                // a hyphen and the property name, as with every setter in this class.
                get => _cta._parent._Buffer[_start + 1].GetBit(3);
                set {
                    bool oldV = RearLeftRight;
                    _cta._parent._Buffer[_start + 1].SetBit(3, value);
                    _cta._parent.UpdateCHK();
                    OnPropertyChanged($"{Type}-RearLeftRight", true);
                    _cta._parent.OnPropertyChanged($"{Type}-RearLeftRight", RearLeftRight != oldV);
                }
            }
            /// <summary>
            /// Byte 2 Bit 4
            /// Rear Center
            /// </summary>
            public bool RearCenter {
                // Bit 4 of the first payload byte, 0x10 when set on its own.
                get => _cta._parent._Buffer[_start + 1].GetBit(4);
                set {
                    bool oldV = RearCenter;
                    _cta._parent._Buffer[_start + 1].SetBit(4, value);
                    _cta._parent.UpdateCHK();
                    OnPropertyChanged($"{Type}-RearCenter", true);
                    _cta._parent.OnPropertyChanged($"{Type}-RearCenter", RearCenter != oldV);
                }
            }
            /// <summary>
            /// Byte 2 Bit 5
            /// Front Left Center and Front Right Center
            /// </summary>
            public bool FrontLeftRightCenter {
                // Bit 5 of the first payload byte, 0x20 when set on its own.
                get => _cta._parent._Buffer[_start + 1].GetBit(5);
                set {
                    bool oldV = FrontLeftRightCenter;
                    _cta._parent._Buffer[_start + 1].SetBit(5, value);
                    _cta._parent.UpdateCHK();
                    OnPropertyChanged($"{Type}-FrontLeftRightCenter", true);
                    _cta._parent.OnPropertyChanged($"{Type}-FrontLeftRightCenter", FrontLeftRightCenter != oldV);
                }
            }
            /// <summary>
            /// Byte 2 Bit 6
            /// Rear Left Center and Rear Right Center
            /// </summary>
            public bool RearLeftRightCenter {
                // Bit 6 of the first payload byte; a value of 0x60 sets this flag together with
                // FrontLeftRightCenter.
                get => _cta._parent._Buffer[_start + 1].GetBit(6);
                set {
                    bool oldV = RearLeftRightCenter;
                    _cta._parent._Buffer[_start + 1].SetBit(6, value);
                    _cta._parent.UpdateCHK();
                    OnPropertyChanged($"{Type}-RearLeftRightCenter", true);
                    _cta._parent.OnPropertyChanged($"{Type}-RearLeftRightCenter", RearLeftRightCenter != oldV);
                }
            }
            /// <summary>
            /// Byte 2 Bit 7
            /// Front Left Wide and Front Right Wide
            /// </summary>
            public bool FrontLeftRightWide {
                // Bit 7, the highest bit of the first payload byte; a value of 0x80 sets only this
                // flag, and 0xFF sets all eight flags of that byte.
                get => _cta._parent._Buffer[_start + 1].GetBit(7);
                set {
                    bool oldV = FrontLeftRightWide;
                    _cta._parent._Buffer[_start + 1].SetBit(7, value);
                    _cta._parent.UpdateCHK();
                    OnPropertyChanged($"{Type}-FrontLeftRightWide", true);
                    _cta._parent.OnPropertyChanged($"{Type}-FrontLeftRightWide", FrontLeftRightWide != oldV);
                }
            }
            /// <summary>
            /// Byte 3 Bit 0
            /// Top Front Left and Top Front Right
            /// </summary>
            public bool TopFrontLeftRight {
                // Flags from here to TopSideLeftRight live in the second payload byte at _start +
                // 2; a value of 0x41 there sets bits 0 and 6, so this flag and SideLeftRight read
                // true.
                get => _cta._parent._Buffer[_start + 2].GetBit(0);
                set {
                    bool oldV = TopFrontLeftRight;
                    _cta._parent._Buffer[_start + 2].SetBit(0, value);
                    _cta._parent.UpdateCHK();
                    OnPropertyChanged($"{Type}-TopFrontLeftRight", true);
                    _cta._parent.OnPropertyChanged($"{Type}-TopFrontLeftRight", TopFrontLeftRight != oldV);
                }
            }
            /// <summary>
            /// Byte 3 Bit 1
            /// Top Center
            /// </summary>
            public bool TopCenter {
                // Bit 1 of the second payload byte, 0x02 when set on its own.
                get => _cta._parent._Buffer[_start + 2].GetBit(1);
                set {
                    bool oldV = TopCenter;
                    _cta._parent._Buffer[_start + 2].SetBit(1, value);
                    _cta._parent.UpdateCHK();
                    OnPropertyChanged($"{Type}-TopCenter", true);
                    _cta._parent.OnPropertyChanged($"{Type}-TopCenter", TopCenter != oldV);
                }
            }
            /// <summary>
            /// Byte 3 Bit 2
            /// Top Front Center
            /// </summary>
            public bool TopFrontCenter {
                // Bit 2 of the second payload byte; together with TopCenter a byte value of 0x06
                // results.
                get => _cta._parent._Buffer[_start + 2].GetBit(2);
                set {
                    bool oldV = TopFrontCenter;
                    _cta._parent._Buffer[_start + 2].SetBit(2, value);
                    _cta._parent.UpdateCHK();
                    OnPropertyChanged($"{Type}-TopFrontCenter", true);
                    _cta._parent.OnPropertyChanged($"{Type}-TopFrontCenter", TopFrontCenter != oldV);
                }
            }
            /// <summary>
            /// Byte 3 Bit 3
            /// Left Surround and Right Surround
            /// </summary>
            public bool LeftRightSurround {
                // Bit 3 of the second payload byte, 0x08 when set on its own.
                get => _cta._parent._Buffer[_start + 2].GetBit(3);
                set {
                    bool oldV = LeftRightSurround;
                    _cta._parent._Buffer[_start + 2].SetBit(3, value);
                    _cta._parent.UpdateCHK();
                    OnPropertyChanged($"{Type}-LeftRightSurround", true);
                    _cta._parent.OnPropertyChanged($"{Type}-LeftRightSurround", LeftRightSurround != oldV);
                }
            }
            /// <summary>
            /// Byte 3 Bit 4
            /// LFE2
            /// </summary>
            public bool LowFrequencyEffects2 {
                // Bit 4 of the second payload byte, a different byte from the one holding
                // LowFrequencyEffects, so the two flags are set and cleared independently.
                get => _cta._parent._Buffer[_start + 2].GetBit(4);
                set {
                    bool oldV = LowFrequencyEffects2;
                    _cta._parent._Buffer[_start + 2].SetBit(4, value);
                    _cta._parent.UpdateCHK();
                    OnPropertyChanged($"{Type}-LowFrequencyEffects2", true);
                    _cta._parent.OnPropertyChanged($"{Type}-LowFrequencyEffects2", LowFrequencyEffects2 != oldV);
                }
            }
            /// <summary>
            /// Byte 3 Bit 5
            /// Top Back Center
            /// </summary>
            public bool TopBackCenter {
                // Bit 5 of the second payload byte, 0x20 when set on its own.
                get => _cta._parent._Buffer[_start + 2].GetBit(5);
                set {
                    bool oldV = TopBackCenter;
                    _cta._parent._Buffer[_start + 2].SetBit(5, value);
                    _cta._parent.UpdateCHK();
                    OnPropertyChanged($"{Type}-TopBackCenter", true);
                    _cta._parent.OnPropertyChanged($"{Type}-TopBackCenter", TopBackCenter != oldV);
                }
            }
            /// <summary>
            /// Byte 3 Bit 6
            /// Side Left and Side Right
            /// </summary>
            public bool SideLeftRight {
                // Bit 6 of the second payload byte, 0x40 when set on its own.
                get => _cta._parent._Buffer[_start + 2].GetBit(6);
                set {
                    bool oldV = SideLeftRight;
                    _cta._parent._Buffer[_start + 2].SetBit(6, value);
                    _cta._parent.UpdateCHK();
                    OnPropertyChanged($"{Type}-SideLeftRight", true);
                    _cta._parent.OnPropertyChanged($"{Type}-SideLeftRight", SideLeftRight != oldV);
                }
            }
            /// <summary>
            /// Byte 3 Bit 7
            /// Top Side Left and Top Side Right
            /// </summary>
            public bool TopSideLeftRight {
                // Bit 7 of the second payload byte and the last flag kept in that byte.
                get => _cta._parent._Buffer[_start + 2].GetBit(7);
                set {
                    bool oldV = TopSideLeftRight;
                    _cta._parent._Buffer[_start + 2].SetBit(7, value);
                    _cta._parent.UpdateCHK();
                    OnPropertyChanged($"{Type}-TopSideLeftRight", true);
                    _cta._parent.OnPropertyChanged($"{Type}-TopSideLeftRight", TopSideLeftRight != oldV);
                }
            }
            /// <summary>
            /// Byte 4 Bit 0
            /// Top Back Left and Top Back Right
            /// </summary>
            public bool TopBackLeftRight {
                // The third payload byte at _start + 3 carries bits 0 to 3 through the next four
                // properties; a value of 0x0F there makes all four of them read true.
                get => _cta._parent._Buffer[_start + 3].GetBit(0);
                set {
                    bool oldV = TopBackLeftRight;
                    _cta._parent._Buffer[_start + 3].SetBit(0, value);
                    _cta._parent.UpdateCHK();
                    OnPropertyChanged($"{Type}-TopBackLeftRight", true);
                    _cta._parent.OnPropertyChanged($"{Type}-TopBackLeftRight", TopBackLeftRight != oldV);
                }
            }
            /// <summary>
            /// Byte 4 Bit 1
            /// Bottom Front Center
            /// </summary>
            public bool BottomFontCenter {
                // Bit 1 of the third payload byte; the name BottomFontCenter is used as it stands,
                // both for the property and inside its event key.
                get => _cta._parent._Buffer[_start + 3].GetBit(1);
                set {
                    bool oldV = BottomFontCenter;
                    _cta._parent._Buffer[_start + 3].SetBit(1, value);
                    _cta._parent.UpdateCHK();
                    OnPropertyChanged($"{Type}-BottomFontCenter", true);
                    _cta._parent.OnPropertyChanged($"{Type}-BottomFontCenter", BottomFontCenter != oldV);
                }
            }
            /// <summary>
            /// Byte 4 Bit 2
            /// Bottom Front Left and Bottom Front Right
            /// </summary>
            public bool BottomFrontLeftRight {
                // Bit 2 of the third payload byte, 0x04 when set on its own.
                get => _cta._parent._Buffer[_start + 3].GetBit(2);
                set {
                    bool oldV = BottomFrontLeftRight;
                    _cta._parent._Buffer[_start + 3].SetBit(2, value);
                    _cta._parent.UpdateCHK();
                    OnPropertyChanged($"{Type}-BottomFrontLeftRight", true);
                    _cta._parent.OnPropertyChanged($"{Type}-BottomFrontLeftRight", BottomFrontLeftRight != oldV);
                }
            }
            /// <summary>
            /// Byte 4 Bit 3
            /// Top Left and Top Right Surround
            /// </summary>
            public bool TopLeftRightSurround {
                // Bit 3 of the third payload byte, the highest bit of that byte that any property
                // here exposes.
                get => _cta._parent._Buffer[_start + 3].GetBit(3);
                set {
                    bool oldV = TopLeftRightSurround;
                    _cta._parent._Buffer[_start + 3].SetBit(3, value);
                    _cta._parent.UpdateCHK();
                    OnPropertyChanged($"{Type}-TopLeftRightSurround", true);
                    _cta._parent.OnPropertyChanged($"{Type}-TopLeftRightSurround", TopLeftRightSurround != oldV);
                }
            }


            /// <summary>
            /// start is the offset of this block inside the parent buffer, and the base constructor
            /// receives the CTADB_SADB node type together with the parent block.
            /// </summary>
            public CTADB_SADB(ExtBlock_CTA parent, int start) : base(parent, start, EnumNodeType.CTADB_SADB) { }

            /// <summary>
            /// Clears all the settings to false
            /// </summary>
            public void Clear() {
                // Each assignment goes through its setter, so clearing the 20 flags runs UpdateCHK
                // 20 times and raises 40 notifications, with a parent notification reporting true
                // only for flags that were set before.
                FrontLeftRight = false;
                LowFrequencyEffects = false;
                FrontCenter = false;
                RearLeftRight = false;
                RearCenter = false;
                FrontLeftRightCenter = false;
                RearLeftRightCenter = false;
                FrontLeftRightWide = false;
                TopFrontLeftRight = false;
                TopCenter = false;
                TopFrontCenter = false;
                LeftRightSurround = false;
                LowFrequencyEffects2 = false;
                TopBackCenter = false;
                SideLeftRight = false;
                TopSideLeftRight = false;
                TopBackLeftRight = false;
                BottomFontCenter = false;
                BottomFrontLeftRight = false;
                // Bits 4 to 7 of the third payload byte have no property, so Clear leaves them as
                // they were.
                TopLeftRightSurround = false;
            }
        }
    }
}
