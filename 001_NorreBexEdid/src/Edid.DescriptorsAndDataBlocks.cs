/*
 * Gives typed read and write access to parts of an EDID byte image held by an enclosing Edid
 * object: display descriptors (range limits, standard timing entries, text strings, additional
 * white points) and data blocks inside a CTA extension block. None of these classes keeps its own
 * copy of the data; each holds a reference to the Edid, directly or through its ExtBlock_CTA, plus
 * a start index into the shared _Buffer, and every property reads or writes bytes at fixed offsets
 * from that index. Setters follow one order: write the bytes, call UpdateCHK so the checksum
 * matches, then raise change notifications on the view and usually on the Edid.
 * CTADB.GetCTADataBlock reads a block's header byte and picks which CTADB subclass wraps it.
 */
using NorreBex.Edid.Ext;
using System;
using System.Drawing;

namespace NorreBex.Edid
{
    public partial class Edid : EdidChangedPropertyNotify
    {
        public partial class Descriptor_RangeLimits : Descriptor
        {
            /// <summary>
            /// Decodes byte 10 of the descriptor. Only the four listed codes get their own member,
            /// so any other byte, for example 0x03 or 0xFF, reads back as Reserved.
            /// </summary>
            public EnumVideoTiming ExtendedTimingInfo
            {
                get => _parent._Buffer[_start + 10] switch
                {
                    0x00 => EnumVideoTiming.DefaultGTF,
                    0x01 => EnumVideoTiming.RangeLimitsOnly,
                    0x02 => EnumVideoTiming.SecondaryGTF,
                    0x04 => EnumVideoTiming.CVTSupported,
                    _ => EnumVideoTiming.Reserved,
                };
                // Stores the enum's numeric value as the raw byte. When that byte is 0x00 or 0x01,
                // bytes 11 to 17 become one 0x0A followed by six 0x20 bytes; this overwrites the
                // bytes that StartFreq and the GTF properties read, so afterwards StartFreq reads
                // 320 (0x20 * 10) and GTF_C reads 16.
                set
                {
                    // The raw byte is captured before the write so the Edid-level notification can
                    // report whether the stored code actually changed.
                    var b = _parent._Buffer[_start + 10];
                    _parent._Buffer[_start + 10] = (byte)value;
                    if (_parent._Buffer[_start + 10] <= 0x01)
                    {
                        _parent._Buffer[_start + 11] = 0x0A;
                        for (int x = 12; x < 18; x++) _parent._Buffer[_start + x] = 0x20;
                    }
                    _parent.UpdateCHK();
                    OnPropertyChanged(nameof(ExtendedTimingInfo));
                    // The view's own event is raised every time, while the Edid receives the name
                    // together with whether byte 10 differs from its earlier value.
                    _parent.OnPropertyChanged(nameof(ExtendedTimingInfo), b != _parent._Buffer[_start + 10]);
                }
            }
            /// <summary>
            /// Byte 12 counts in steps of 10, giving 0 to 2550.
            /// </summary>
            public int StartFreq
            {
                get => _parent._Buffer[_start + 12] * 10;
                set
                {
                    var b = StartFreq;
                    // Integer division drops the remainder and the mask keeps the low 8 bits: 125
                    // stores 12 and reads back 120, while 2600 gives 260, masked to 4, which reads
                    // back 40.
                    _parent._Buffer[_start + 12] = (byte)((value / 10) & 0xFF);
                    _parent.UpdateCHK();
                    OnPropertyChanged(nameof(StartFreq));
                    _parent.OnPropertyChanged(nameof(StartFreq), b != StartFreq);
                }
            }
            /// <summary>
            /// Byte 13 holds twice the value, giving half steps from 0 to 127.5; a stored 81 reads
            /// 40.5.
            /// </summary>
            public double GTF_C
            {
                get => _parent._Buffer[_start + 13] / 2d;
                set
                {
                    var b = GTF_C;
                    // The cast to int truncates before masking, so 40.7 becomes 81.4, then 81, and
                    // reads back as 40.5; the changed flag compares these decoded values, not the
                    // requested one.
                    _parent._Buffer[_start + 13] = (byte)(((int)(value * 2)) & 0xFF);
                    _parent.UpdateCHK();
                    OnPropertyChanged(nameof(GTF_C));
                    _parent.OnPropertyChanged(nameof(GTF_C), b != GTF_C);
                }
            }
            /// <summary>
            /// Big-endian 16-bit value: byte 14 is the high byte and byte 15 the low, so 0x02, 0x58
            /// reads as 600.
            /// </summary>
            public int GTF_M
            {
                get => (_parent._Buffer[_start + 14] << 8) + _parent._Buffer[_start + 15];
                set
                {
                    var b = GTF_M;
                    // Only the low 16 bits survive; 65536 writes 0x00, 0x00 and reads back 0.
                    _parent._Buffer[_start + 14] = (byte)((value >> 8) & 0xFF);
                    _parent._Buffer[_start + 15] = (byte)(value & 0xFF);
                    _parent.UpdateCHK();
                    OnPropertyChanged(nameof(GTF_M));
                    _parent.OnPropertyChanged(nameof(GTF_M), b != GTF_M);
                }
            }
            /// <summary>
            /// Byte 16 unscaled, 0 to 255; the setter keeps the low 8 bits, so 256 stores 0.
            /// </summary>
            public int GTF_K
            {
                get => _parent._Buffer[_start + 16];
                set
                {
                    var b = GTF_K;
                    _parent._Buffer[_start + 16] = (byte)(value & 0xFF);
                    _parent.UpdateCHK();
                    OnPropertyChanged(nameof(GTF_K));
                    _parent.OnPropertyChanged(nameof(GTF_K), b != GTF_K);
                }
            }
            /// <summary>
            /// Same half-step encoding as GTF_C, applied to byte 17.
            /// </summary>
            public double GTF_J
            {
                get => _parent._Buffer[_start + 17] / 2d;
                set
                {
                    var b = GTF_J;
                    _parent._Buffer[_start + 17] = (byte)(((int)(value * 2)) & 0xFF);
                    _parent.UpdateCHK();
                    OnPropertyChanged(nameof(GTF_J));
                    _parent.OnPropertyChanged(nameof(GTF_J), b != GTF_J);
                }
            }

            /// <summary>
            /// Wraps the 18 bytes starting at firstByte as a range-limits descriptor.
            /// </summary>
            public Descriptor_RangeLimits(Edid parent, int firstByte) : base(parent, firstByte, EnumDescType.DisplayRangeLimits)
            {
            }

            /// <summary>
            /// Rewrites the descriptor header: bytes 0 to 2 become zero and byte 3 becomes the
            /// numeric descriptor type.
            /// </summary>
            protected override void Apply()
            {
                _parent._Buffer[_start + 0] = 0x00; _parent._Buffer[_start + 1] = 0x00;
                _parent._Buffer[_start + 2] = 0x00; _parent._Buffer[_start + 3] = (byte)_eType;
                // For an image whose minor version is 3, a non-zero byte 4 is cleared and the Edid
                // is sent two notifications whose names are descriptive text rather than property
                // names; for other versions byte 4 is left as it is.
                if (_parent._Buffer[_start + 4] != 0x00 && _parent.VersionMinor == 3)
                {
                    _parent._Buffer[_start + 4] = 0x00;
                    _parent.OnPropertyChanged("RangeLimits Modify to Edid v1.3 Std.");
                    _parent.OnPropertyChanged("4th byte Reset to 0x00");
                }

                // The checksum is recomputed last so it covers the rewritten header bytes.
                _parent.UpdateCHK();
            }
        }
        /// <summary>
        /// Views one two-byte standard timing entry: byte 0 encodes the horizontal resolution, and
        /// byte 1 packs an aspect code in bits 6 and 7 and a refresh offset in bits 0 to 5.
        /// </summary>
        public class Descriptor_StandardTiming : Descriptor
        {
            public bool Used
            {
                // An entry counts as unused when it equals a version-dependent marker: 0x01, 0x00
                // when major is 1 and minor is below 3, and 0x01, 0x01 otherwise. So 0x01, 0x01 is
                // a used entry in a 1.2 image but an unused one in a 1.3 image.
                get => _parent.VersionMajor == 1 && _parent.VersionMinor < 3
                    ? !(_parent._Buffer[_start] == 0x01 && _parent._Buffer[_start + 1] == 0x00)
                    : !(_parent._Buffer[_start] == 0x01 && _parent._Buffer[_start + 1] == 0x01);
                set
                {
                    // Enabling changes only byte 1, and only when it equals the second marker byte
                    // for the version: 0x00 becomes 0x01 before 1.3, 0x01 becomes 0x00 from 1.3
                    // on. Byte 0 is left alone, so an entry enabled from the marker reads 256
                    // wide, with refresh 61 before 1.3 or 60 from 1.3.
                    if (value)
                    {
                        if (_parent.VersionMajor == 1 && _parent.VersionMinor < 3)
                        {
                            if (_parent._Buffer[_start + 1] == 0x00) _parent._Buffer[_start + 1] = 0x01;
                        }
                        else
                        {
                            if (_parent._Buffer[_start + 1] == 0x01) _parent._Buffer[_start + 1] = 0x00;
                        }
                    }
                    else
                    {
                        // Disabling writes the full marker for the image's version, overwriting
                        // both fields of the entry.
                        _parent._Buffer[_start + 0] = 0x01;
                        _parent._Buffer[_start + 1] = (byte)((_parent.VersionMajor == 1 && _parent.VersionMinor < 3) ? 0x00 : 0x01);
                    }
                    // All four decoded properties are announced because each depends on the marker
                    // test; the Edid only gets the generic name "Buffer".
                    _parent.UpdateCHK();
                    OnPropertyChanged(nameof(Used));
                    OnPropertyChanged(nameof(XResolution));
                    OnPropertyChanged(nameof(AspectRatio));
                    OnPropertyChanged(nameof(VerticalFrequency));
                    _parent.OnPropertyChanged("Buffer");
                }
            }
            public int XResolution
            {
                // Width is (byte 0 + 31) * 8, giving 256 to 2288 in steps of 8; byte 0xD1 (209)
                // reads (209 + 31) * 8 = 1920. An unused entry reads 0.
                get => Used ? (_parent._Buffer[_start + 0] + 31) * 8 : 0;
                set
                {
                    // Values below 256 store 0, which reads back as 248. Otherwise the value is
                    // divided by 8 with truncation and reduced by 31, so 1920 stores 209 and 1366
                    // stores 139, reading back 1360; from 2296 up the mask wraps, 2296 giving 0.
                    // Storing 256 writes 0x01, which can complete the unused marker, hence Used is
                    // announced too.
                    if (value < 256) _parent._Buffer[_start + 0] = 0x00;
                    else _parent._Buffer[_start + 0] = (byte)((value / 8 - 31) & 0xFF);
                    _parent.UpdateCHK();
                    OnPropertyChanged(nameof(XResolution));
                    OnPropertyChanged(nameof(Used));
                    _parent.OnPropertyChanged("Buffer");
                }
            }
            public int AspectRatio
            {
                // Aspect code is the top two bits of byte 1, 0 to 3; unlike width and refresh it
                // is returned even when the entry is unused.
                get => _parent._Buffer[_start + 1] >> 6;
                set
                {
                    // Only bits 6 and 7 change; a value above 3 loses its higher bits through the
                    // 0xC0 mask, so 5 stores 1.
                    _parent._Buffer[_start + 1] = (byte)((_parent._Buffer[_start + 1] & 0x3F) | ((value << 6) & 0xC0));
                    _parent.UpdateCHK();
                    OnPropertyChanged(nameof(AspectRatio));
                    OnPropertyChanged(nameof(Used));
                    _parent.OnPropertyChanged("Buffer");
                }
            }
            public int VerticalFrequency
            {
                // Refresh is the low six bits of byte 1 plus 60, covering 60 to 123; an unused
                // entry reads 0.
                get => Used ? (_parent._Buffer[_start + 1] & 0x3F) + 60 : 0;
                set
                {
                    // The aspect bits are kept. Subtracting 60 and masking to six bits means 75
                    // stores 15, while out-of-range input wraps: 59 stores 63 and reads 123, and
                    // 124 stores 0 and reads 60.
                    _parent._Buffer[_start + 1] = (byte)((_parent._Buffer[_start + 1] & 0xC0) | ((value - 60) & 0x3F));
                    _parent.UpdateCHK();
                    OnPropertyChanged(nameof(VerticalFrequency));
                    OnPropertyChanged(nameof(Used));
                    _parent.OnPropertyChanged("Buffer");
                }
            }

            public Descriptor_StandardTiming(Edid parent, int firstByte) : base(parent, firstByte, EnumDescType.CustomTiming)
            {
            }

            /// <summary>
            /// Unlike the range-limits view, nothing is rewritten before the checksum update.
            /// </summary>
            protected override void Apply()
            {
                _parent.UpdateCHK();
            }
        }
        /// <summary>
        /// Views a text descriptor whose 13-byte payload starts at byte 5; the descriptor type
        /// comes from the caller, so one class serves every text-carrying descriptor type.
        /// </summary>
        public class Descriptor_String : Descriptor
        {
            public string StringData
            {
                get => _parent._Buffer.GetNullTrimString(_start + 5, 13);
                set
                {
                    // value must not be null, since its Length is read straight away. Text longer
                    // than 13 characters is cut to its first 13.
                    var buffer = value.Length > 13 ? value.Substring(0, 13) : value;
                    // Each character is stored as the low 8 bits of its UTF-16 code, so characters
                    // above U+00FF lose their high byte. Shorter text is followed by one 0x0A and
                    // then 0x20 bytes: "ABC" becomes 'A', 'B', 'C', 0x0A and nine 0x20 bytes,
                    // while 13 characters leave no room for 0x0A.
                    for (int x = 0; x < 13; x++)
                    {
                        if (x < buffer.Length)
                            _parent._Buffer[_start + 5 + x] = (byte)buffer[x];
                        else if (x == buffer.Length)
                            _parent._Buffer[_start + 5 + x] = 0x0A;
                        else
                            _parent._Buffer[_start + 5 + x] = 0x20;
                    }
                    _parent.UpdateCHK();
                    OnPropertyChanged(nameof(StringData));
                    // The Edid is notified without a changed flag, unlike the range-limit setters.
                    _parent.OnPropertyChanged(nameof(StringData));
                }
            }

            public override string ToString() => string.Format("{0}: {1}", _eType, StringData);

            public Descriptor_String(Edid parent, int firstByte, EnumDescType type) : base(parent, firstByte, type)
            {
            }
        }
        /// <summary>
        /// Additional white point descriptor holding two five-byte entries, at bytes 5 to 9 and 10
        /// to 14, followed by three filler bytes.
        /// </summary>
        public class Descriptor_WhitePoint : Descriptor
        {
            /// <summary>
            /// Built once in the constructor; both entries keep fixed offsets into the Edid's
            /// buffer, so they follow later byte changes without being rebuilt.
            /// </summary>
            private WhitePointDescriptor[] _whitePointDescriptors;

            public WhitePointDescriptor[] WhitePointDescriptors => _whitePointDescriptors;

            public Descriptor_WhitePoint(Edid parent, int firstByte) : base(parent, firstByte, EnumDescType.AdditionalWhitePoint)
            {
                // Creating each entry clears the high nibble of its byte 1, so constructing this
                // view can already modify the buffer.
                _whitePointDescriptors = new WhitePointDescriptor[2];
                _whitePointDescriptors[0] = new WhitePointDescriptor(parent, firstByte + 5);
                _whitePointDescriptors[1] = new WhitePointDescriptor(parent, firstByte + 10);
            }

            protected override void Apply()
            {
                base.Apply();
                // After the base Apply, bytes 15 to 17 are set to the 0x0A, 0x20, 0x20 filler that
                // follows the two entries.
                _parent._Buffer[_start + 15] = 0x0A; _parent._Buffer[_start + 16] = 0x20;
                _parent._Buffer[_start + 17] = 0x20;
                _parent.UpdateCHK();
            }
            /// <summary>
            /// One white point entry: byte 0 an index, bytes 1 to 3 packed 10-bit x and y
            /// coordinates, byte 4 an encoded gamma. Its setters notify only this object and do not
            /// call the Edid's OnPropertyChanged.
            /// </summary>
            public class WhitePointDescriptor : EdidChangedPropertyNotify
            {
                private Edid _parent;
                private int _start;

                public byte WPIdx
                {
                    get => _parent._Buffer[_start + 0];
                    set
                    {
                        _parent._Buffer[_start + 0] = value;
                        _parent.UpdateCHK();
                        OnPropertyChanged(nameof(WPIdx));
                    }
                }
                public PointF CoordinatesW
                {
                    get
                    {
                        // Each coordinate has 10 bits: the high eight come from byte 2 for x or
                        // byte 3 for y, the low two from byte 1, bits 2 and 3 for x and bits 0 and
                        // 1 for y. Byte 2 = 0x50 with x bits 01 gives 321, and 321 / 1024 =
                        // 0.31347, rounded to 0.3135.
                        var xint = (_parent._Buffer[_start + 2] << 2) | ((_parent._Buffer[_start + 1] & 12) >> 2);
                        var yint = (_parent._Buffer[_start + 3] << 2) | (_parent._Buffer[_start + 1] & 3);
                        return new PointF((float)Math.Round(xint / 1024f, 4), (float)Math.Round(yint / 1024f, 4));
                    }
                    set
                    {
                        // Out-of-range input throws before any byte is written, so a failed set
                        // leaves the entry unchanged.
                        if (value.X < 0 || value.X > 1 || value.Y < 0 || value.Y > 1)
                            throw new ArgumentException("CoordinatesW must be between 0 and 1");
                        // Each coordinate is rounded to the nearest code, and 1.0 stores as the
                        // largest 10-bit code, 1023.
                        var xint = Math.Min((int)Math.Round(value.X * 1024), 1023);
                        var yint = Math.Min((int)Math.Round(value.Y * 1024), 1023);

                        // The high nibble of byte 1 is kept, x's low two bits go to bits 2 and 3
                        // and y's to bits 0 and 1. For x = 0.3127 the code is round(320.2) = 320,
                        // so bits 2 and 3 get 0 and byte 2 gets 80.
                        _parent._Buffer[_start + 1] = (byte)((_parent._Buffer[_start + 1] & 0xF0) | ((xint & 3) << 2) | (yint & 3));
                        _parent._Buffer[_start + 2] = (byte)((xint >> 2) & 0xFF);
                        _parent._Buffer[_start + 3] = (byte)((yint >> 2) & 0xFF);
                        _parent.UpdateCHK();
                        OnPropertyChanged(nameof(CoordinatesW));
                    }
                }
                public double Gamma
                {
                    // The getter decodes any byte, so a stored 255 reads as 3.55 although the
                    // setter refuses that value.
                    get => (_parent._Buffer[_start + 4] + 100) / 100d;
                    set
                    {
                        // The stored byte is gamma*100 - 100, so the range is 1.00 to 3.54 (byte 0
                        // to 254). Example: 2.2 stores 120. The value is rounded to the nearest
                        // code, so 2.204 also stores 120.
                        if (1.00 <= value && value <= 3.54)
                            _parent._Buffer[_start + 4] = (byte)Math.Round((value * 100d) - 100);
                        else
                            throw new ArgumentException("Gamma must be between 1.0~3.54");
                        _parent.UpdateCHK();
                        OnPropertyChanged(nameof(Gamma));
                    }
                }

                /// <summary>
                /// Binds to the five bytes at firstByte in the Edid's buffer.
                /// </summary>
                public WhitePointDescriptor(Edid parent, int firstByte)
                {
                    _parent = parent;
                    _start = firstByte;
                    // Keeps only the low nibble of byte 1; the coordinate setter preserves the
                    // high nibble, so it stays zero unless other code writes it.
                    _parent._Buffer[_start + 1] &= 0x0F;
                }
            }
        }


        /// <summary>
        /// Base view of one data block inside a CTA extension: _start is the absolute index of the
        /// block's header byte in the Edid buffer, whose bits 5 to 7 hold the tag and bits 0 to 4
        /// the payload length. Subclasses add typed fields; this class provides the length, a
        /// label, an EdidNode and the factory that picks a subclass.
        /// </summary>
        public class CTADB : EdidChangedPropertyNotify
        {
            /// <summary>
            /// Owning extension block; the Edid and its buffer are reached through its _parent.
            /// </summary>
            protected ExtBlock_CTA _cta;
            protected int _start;

            protected EnumNodeType _eType;
            public EnumNodeType Type
            {
                get => _eType;
                // Changing Type only alters the label and node type; the header byte in the buffer
                // is not rewritten.
                set
                {
                    _eType = value;
                    OnPropertyChanged(nameof(Type));
                }
            }
            public int StartIdx => _start;

            public int Count
            {
                // Payload length in bytes, excluding the header, 0 to 31; header 0x43 gives 3.
                get => _cta._parent._Buffer[_start] & 0x1F;
                set
                {
                    var oldValue = Count;
                    // Bits above the five length bits are dropped, so 33 becomes 1.
                    var newValue = value & 0x1F;
                    // MoveData gets the block's old and new end positions (header plus payload),
                    // both reduced modulo 0x80 to an offset within a 128-byte block: with start
                    // 132 and length going from 3 to 5, it is asked to go from 8 to 10. If it
                    // returns false, nothing else changes and no notification is raised.
                    if (_cta.MoveData((_start + 1 + Count) % 0x80, (_start + 1 + newValue) % 0x80))
                    {
                        // The tag bits are kept and only the length field is replaced, so 0x43
                        // becomes 0x45.
                        _cta._parent._Buffer[_start] = (byte)((_cta._parent._Buffer[_start] & 0xE0) | newValue);
                        // The byte at offset 2 of the extension block, which in a CTA extension
                        // gives where detailed timing descriptors begin, moves by the size change.
                        // The difference is cast to byte and wraps: growing from 3 to 5 subtracts
                        // (byte)(-2) = 254, which modulo 256 adds 2.
                        _cta._parent._Buffer[_cta.StartIdx + 2] -= (byte)(oldValue - newValue);
                        _cta._parent.UpdateNode();
                        // Both notifications carry whether Count differs from the old value; the
                        // second packs the new length into its name, such as "Count = 5".
                        _cta._parent.OnPropertyChanged($"UpdateNode_{Type}", oldValue != Count);
                        _cta._parent.OnPropertyChanged($"Count = {Count}", oldValue != Count);
                    }
                }
            }

            public string TypeString
            {
                get
                {
                    // Any type without a case, including Unknown, gets the default label.
                    switch (Type)
                    {
                        case EnumNodeType.CTADB_ADB: return "Audio Data Block";
                        case EnumNodeType.CTADB_VDB: return "Video Data Block";
                        case EnumNodeType.CTADB_VSDB: return "(Unknow) Vendor-Specific Data Block";
                        case EnumNodeType.CTADB_VSDB_AMD: return "AMD Vendor-Specific Data Block";
                        case EnumNodeType.CTADB_VSDB_HDMI: return "HDMI Vendor-Specific Data Block";
                        case EnumNodeType.CTADB_VSDB_HF: return "HF Vendor-Specific Data Block";
                        case EnumNodeType.CTADB_SADB: return "Speaker Allocation Data Block";
                        case EnumNodeType.CTADB_VDTC: return "VESA Display Transfer Characteristic";
                        case EnumNodeType.CTADB_EX_VCDB: return "Video Capability Data Block";
                        case EnumNodeType.CTADB_EX_VSVDB: return "Vendor-Specific Video Data Block";
                        case EnumNodeType.CTADB_EX_VDDDB: return "VESA Display Device Data Block";
                        case EnumNodeType.CTADB_EX_VVTBE: return "VESA Video Timing Block Extension";
                        case EnumNodeType.CTADB_EX_RHVDB: return "Reserved for HDMI Video Data Block";
                        case EnumNodeType.CTADB_EX_CDB: return "Colorimetry Data Block";
                        case EnumNodeType.CTADB_EX_HSMDB: return "HDR Static Metadata Data Block";
                        case EnumNodeType.CTADB_EX_HDMDB: return "HDR Dynamic Metadata Data Block";
                        case EnumNodeType.CTADB_EX_VFPDB: return "Video Format Preference Data Block";
                        case EnumNodeType.CTADB_EX_YCC420VDB: return "YCC 4:2:0 Video Data Block";
                        case EnumNodeType.CTADB_EX_YCC420CMDB: return "YCC 4:2:0 Capability Map Data Block";
                        case EnumNodeType.CTADB_EX_VSADB: return "Vendor-Specific Audio Data Block";
                        case EnumNodeType.CTADB_EX_RHADB: return "Reserved for HDMI Audio Data Block";
                        case EnumNodeType.CTADB_EX_RCDB: return "Room Configuration Data Block";
                        case EnumNodeType.CTADB_EX_SLDB: return "Speaker Location Data Block";
                        case EnumNodeType.CTADB_EX_IFDB: return "InfoFrame Data Block";
                        case EnumNodeType.CTADB_EX_HFEEODB: return "HDMI Forum Exrension Overrided Data Block";
                        default: return "Unknown Data Block";
                    }
                }
            }

            public CTADB(ExtBlock_CTA parent, int start, EnumNodeType type)
            {
                _cta = parent;
                _start = start;
                Type = type;
            }

            public virtual EdidNode GetEdidNode()
                => new EdidNode(TypeString, _start, 1 + (_cta._parent._Buffer[_start] & 0x1F), _eType);

            /// <summary>
            /// Picks the wrapper class for the block whose header is at start, an absolute index
            /// into the Edid buffer. Bits 5 to 7 of the header select the case: header 0x23 has tag
            /// 1 and becomes a CTADB_ADB, header 0x43 has tag 2 and becomes a CTADB_VDB. Tags 0 and
            /// 6 yield a plain CTADB typed Unknown.
            /// </summary>
            public static CTADB GetCTADataBlock(ExtBlock_CTA cta, int start)
            {
                switch ((cta._parent._Buffer[start] & 0xE0) >> 5)
                {
                    case 0x01: return new CTADB_ADB(cta, start);
                    case 0x02: return new CTADB_VDB(cta, start);
                    case 0x03:
                        {
                            // Tag 3 compares bytes 1 to 3 with three fixed byte triples to choose
                            // a vendor-specific subclass; a block matching none of them falls back
                            // to CTADB_VSDB.
                            if (cta._parent._Buffer[start + 1] == 0x1A && cta._parent._Buffer[start + 2] == 0x00 && cta._parent._Buffer[start + 3] == 0x00)
                                return new CTADB_VSDB_AMD(cta, start);
                            else if (cta._parent._Buffer[start + 1] == 0x03 && cta._parent._Buffer[start + 2] == 0x0C && cta._parent._Buffer[start + 3] == 0x00)
                                return new CTADB_VSDB_HDMI(cta, start);
                            else if (cta._parent._Buffer[start + 1] == 0xD8 && cta._parent._Buffer[start + 2] == 0x5D && cta._parent._Buffer[start + 3] == 0xC4)
                                return new CTADB_VSDB_HF(cta, start);
                            else
                                return new CTADB_VSDB(cta, start);
                        }
                    case 0x04: return new CTADB_SADB(cta, start);
                    case 0x05: return new CTADB(cta, start, EnumNodeType.CTADB_VDTC);
                    case 0x07:
                        // Tag 7 carries an extended code in byte 1; only some codes get their own
                        // subclass, others a plain CTADB with the matching type, and any unlisted
                        // code gives Unknown.
                        switch (cta._parent._Buffer[start + 1])
                        {
                            case 0x00: return new CTADB_EX_VCDB(cta, start);
                            case 0x01: return new CTADB(cta, start, EnumNodeType.CTADB_EX_VSVDB);
                            case 0x02: return new CTADB(cta, start, EnumNodeType.CTADB_EX_VDDDB);
                            case 0x03: return new CTADB(cta, start, EnumNodeType.CTADB_EX_VVTBE);
                            case 0x04: return new CTADB(cta, start, EnumNodeType.CTADB_EX_RHVDB);
                            case 0x05: return new CTADB_EX_CDB(cta, start);
                            case 0x06: return new CTADB_EX_HSMDB(cta, start);
                            case 0x07: return new CTADB(cta, start, EnumNodeType.CTADB_EX_HDMDB);
                            case 0x0D: return new CTADB(cta, start, EnumNodeType.CTADB_EX_VFPDB);
                            case 0x0E: return new CTADB(cta, start, EnumNodeType.CTADB_EX_YCC420VDB);
                            case 0x0F: return new CTADB_EX_YCC420CMDB(cta, start);
                            case 0x11: return new CTADB(cta, start, EnumNodeType.CTADB_EX_VSADB);
                            case 0x12: return new CTADB(cta, start, EnumNodeType.CTADB_EX_RHADB);
                            case 0x13: return new CTADB(cta, start, EnumNodeType.CTADB_EX_RCDB);
                            case 0x14: return new CTADB(cta, start, EnumNodeType.CTADB_EX_SLDB);
                            case 0x20: return new CTADB(cta, start, EnumNodeType.CTADB_EX_IFDB);
                            case 0x78: return new CTADB_EX_HFEEODB(cta, start);
                            default: return new CTADB(cta, start, EnumNodeType.Unknown);
                        }
                    default: return new CTADB(cta, start, EnumNodeType.Unknown);
                }
            }
        }
        /// <summary>
        /// Audio data block view whose properties cover only the first three-byte entry at bytes 1
        /// to 3. Each setter captures the old decoded value, writes the bits, updates the checksum,
        /// then raises an event named after Type plus the field, such as "CTADB_ADB-kHz48", on
        /// itself and on the Edid together with a changed flag.
        /// </summary>
        public class CTADB_ADB : CTADB
        {
            public byte MaxNumberOfChannels
            {
                // This field and AudioFormatCode both come from byte 1 through GetBits, with
                // ranges 0 to 2 and 3 to 6; the raw value is passed on without any offset.
                get => _cta._parent._Buffer[_start + 1].GetBits(0, 2);
                set
                {
                    var oldValue = MaxNumberOfChannels;
                    _cta._parent._Buffer[_start + 1].SetBits(0, 2, value);
                    _cta._parent.UpdateCHK();
                    OnPropertyChanged($"{Type}-MaxNumberOfChannels");
                    _cta._parent.OnPropertyChanged($"{Type}-MaxNumberOfChannels", oldValue != MaxNumberOfChannels);
                }
            }
            public byte AudioFormatCode
            {
                get => _cta._parent._Buffer[_start + 1].GetBits(3, 6);
                set
                {
                    var oldValue = AudioFormatCode;
                    _cta._parent._Buffer[_start + 1].SetBits(3, 6, value);
                    _cta._parent.UpdateCHK();
                    OnPropertyChanged($"{Type}-AudioFormatCode");
                    _cta._parent.OnPropertyChanged($"{Type}-AudioFormatCode", oldValue != AudioFormatCode);
                }
            }
            /// <summary>
            /// Byte 2 holds one flag per sample rate, from kHz32 at bit 0 up to kHz192 at bit 6.
            /// </summary>
            public bool kHz192
            {
                get => _cta._parent._Buffer[_start + 2].GetBit(6);
                set
                {
                    var oldValue = kHz192;
                    _cta._parent._Buffer[_start + 2].SetBit(6, value);
                    _cta._parent.UpdateCHK();
                    OnPropertyChanged($"{Type}-kHz192");
                    _cta._parent.OnPropertyChanged($"{Type}-kHz192", oldValue != kHz192);
                }
            }
            public bool kHz176_4
            {
                get => _cta._parent._Buffer[_start + 2].GetBit(5);
                set
                {
                    var oldValue = kHz176_4;
                    _cta._parent._Buffer[_start + 2].SetBit(5, value);
                    _cta._parent.UpdateCHK();
                    OnPropertyChanged($"{Type}-kHz176_4");
                    _cta._parent.OnPropertyChanged($"{Type}-kHz176_4", oldValue != kHz176_4);
                }
            }
            public bool kHz96
            {
                get => _cta._parent._Buffer[_start + 2].GetBit(4);
                set
                {
                    var oldValue = kHz96;
                    _cta._parent._Buffer[_start + 2].SetBit(4, value);
                    _cta._parent.UpdateCHK();
                    OnPropertyChanged($"{Type}-kHz96");
                    _cta._parent.OnPropertyChanged($"{Type}-kHz96", oldValue != kHz96);
                }
            }
            public bool kHz88_2
            {
                get => _cta._parent._Buffer[_start + 2].GetBit(3);
                set
                {
                    var oldValue = kHz88_2;
                    _cta._parent._Buffer[_start + 2].SetBit(3, value);
                    _cta._parent.UpdateCHK();
                    OnPropertyChanged($"{Type}-kHz88_2");
                    _cta._parent.OnPropertyChanged($"{Type}-kHz88_2", oldValue != kHz88_2);
                }
            }
            public bool kHz48
            {
                get => _cta._parent._Buffer[_start + 2].GetBit(2);
                set
                {
                    var oldValue = kHz48;
                    _cta._parent._Buffer[_start + 2].SetBit(2, value);
                    _cta._parent.UpdateCHK();
                    OnPropertyChanged($"{Type}-kHz48");
                    _cta._parent.OnPropertyChanged($"{Type}-kHz48", oldValue != kHz48);
                }
            }
            public bool kHz44_1
            {
                get => _cta._parent._Buffer[_start + 2].GetBit(1);
                set
                {
                    var oldValue = kHz44_1;
                    _cta._parent._Buffer[_start + 2].SetBit(1, value);
                    _cta._parent.UpdateCHK();
                    OnPropertyChanged($"{Type}-kHz44_1");
                    _cta._parent.OnPropertyChanged($"{Type}-kHz44_1", oldValue != kHz44_1);
                }
            }
            public bool kHz32
            {
                get => _cta._parent._Buffer[_start + 2].GetBit(0);
                set
                {
                    var oldValue = kHz32;
                    _cta._parent._Buffer[_start + 2].SetBit(0, value);
                    _cta._parent.UpdateCHK();
                    OnPropertyChanged($"{Type}-kHz32");
                    _cta._parent.OnPropertyChanged($"{Type}-kHz32", oldValue != kHz32);
                }
            }
            /// <summary>
            /// Byte 3 holds sample-size flags: bit16 at bit 0, bit20 at bit 1, bit24 at bit 2.
            /// </summary>
            public bool bit24
            {
                get => _cta._parent._Buffer[_start + 3].GetBit(2);
                set
                {
                    var oldValue = bit24;
                    _cta._parent._Buffer[_start + 3].SetBit(2, value);
                    _cta._parent.UpdateCHK();
                    OnPropertyChanged($"{Type}-bit24");
                    _cta._parent.OnPropertyChanged($"{Type}-bit24", oldValue != bit24);
                }
            }
            public bool bit20
            {
                get => _cta._parent._Buffer[_start + 3].GetBit(1);
                set
                {
                    var oldValue = bit20;
                    _cta._parent._Buffer[_start + 3].SetBit(1, value);
                    _cta._parent.UpdateCHK();
                    OnPropertyChanged($"{Type}-bit20");
                    _cta._parent.OnPropertyChanged($"{Type}-bit20", oldValue != bit20);
                }
            }
            public bool bit16
            {
                get => _cta._parent._Buffer[_start + 3].GetBit(0);
                set
                {
                    var oldValue = bit16;
                    _cta._parent._Buffer[_start + 3].SetBit(0, value);
                    _cta._parent.UpdateCHK();
                    OnPropertyChanged($"{Type}-bit16");
                    _cta._parent.OnPropertyChanged($"{Type}-bit16", oldValue != bit16);
                }
            }

            public CTADB_ADB(ExtBlock_CTA parent, int start) : base(parent, start, EnumNodeType.CTADB_ADB)
            {
            }
        }
        public class CTADB_DB : CTADB
        {
            /// <summary>
            /// Generic wrapper typed CTADataBlocks; GetCTADataBlock never returns this class.
            /// </summary>
            public CTADB_DB(ExtBlock_CTA parent, int start) : base(parent, start, EnumNodeType.CTADataBlocks)
            {
            }
        }
        public partial class CTADB_EX_CDB : CTADB
        {
            /// <summary>
            /// Colorimetry flags sit in byte 2, after the header and the extended code in byte 1,
            /// running from xvYCC601 at bit 0 to opRGB at bit 4; each setter follows the same
            /// write, checksum, notify order as the audio block.
            /// </summary>
            public bool xvYCC601
            {
                get => _cta._parent._Buffer[_start + 2].GetBit(0);
                set
                {
                    var oldValue = xvYCC601;
                    _cta._parent._Buffer[_start + 2].SetBit(0, value);
                    _cta._parent.UpdateCHK();
                    OnPropertyChanged($"{Type}-xvYCC601");
                    _cta._parent.OnPropertyChanged($"{Type}-xvYCC601", oldValue != xvYCC601);
                }
            }
            public bool xvYCC709
            {
                get => _cta._parent._Buffer[_start + 2].GetBit(1);
                set
                {
                    var oldValue = xvYCC709;
                    _cta._parent._Buffer[_start + 2].SetBit(1, value);
                    _cta._parent.UpdateCHK();
                    OnPropertyChanged($"{Type}-xvYCC709");
                    _cta._parent.OnPropertyChanged($"{Type}-xvYCC709", oldValue != xvYCC709);
                }
            }
            public bool sYCC601
            {
                get => _cta._parent._Buffer[_start + 2].GetBit(2);
                set
                {
                    var oldValue = sYCC601;
                    _cta._parent._Buffer[_start + 2].SetBit(2, value);
                    _cta._parent.UpdateCHK();
                    OnPropertyChanged($"{Type}-sYCC601");
                    _cta._parent.OnPropertyChanged($"{Type}-sYCC601", oldValue != sYCC601);
                }
            }
            public bool opYCC601
            {
                get => _cta._parent._Buffer[_start + 2].GetBit(3);
                set
                {
                    var oldValue = opYCC601;
                    _cta._parent._Buffer[_start + 2].SetBit(3, value);
                    _cta._parent.UpdateCHK();
                    OnPropertyChanged($"{Type}-opYCC601");
                    _cta._parent.OnPropertyChanged($"{Type}-opYCC601", oldValue != opYCC601);
                }
            }
            public bool opRGB
            {
                get => _cta._parent._Buffer[_start + 2].GetBit(4);
                set
                {
                    var oldValue = opRGB;
                    _cta._parent._Buffer[_start + 2].SetBit(4, value);
                    _cta._parent.UpdateCHK();
                    OnPropertyChanged($"{Type}-opRGB");
                    _cta._parent.OnPropertyChanged($"{Type}-opRGB", oldValue != opRGB);
                }
            }
        }
    }
}
