/*
 * Exposes the base 128-byte EDID block held in _Buffer as typed, range-checked properties that
 * pack and unpack the bit fields of the standard layout: screen size or aspect ratio, gamma,
 * feature flags, chromaticity, established and standard timings. Most setters read the old value,
 * write the bytes, then call OnPropertyChanged with a flag computed by reading the value back and
 * comparing it with the old one. Name, serial and preferred-size values are looked up in
 * BaseDescriptors, and image sizes also in the CTA blocks of ExtBlocks. UpdateCHK recomputes the
 * checksum of every block, and DecodeString passes raw bytes to an external decoder program and
 * filters the text it returns.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using NorreBex.Edid.Ext;

namespace NorreBex.Edid
{
    public partial class Edid : EdidChangedPropertyNotify
    {
        #region Properties in EDID header

        /// <summary>
        /// Reads bytes 0x15 and 0x16 together. Both zero means projector, and both non-zero means
        /// real horizontal and vertical sizes. Exactly one zero means the other byte is an
        /// aspect-ratio code, which is matched against fixed codes and otherwise reported as
        /// UserDefined.
        /// </summary>
        public HVAspectRatio HVSizeType
        {
            get
            {
                // The two tests come first, so the code comparisons below are only reached when
                // exactly one of the bytes is zero.
                if (HScreenSize == 0 && VScreenSize == 0) return HVAspectRatio.Projector;
                if (HScreenSize != 0 && VScreenSize != 0) return HVAspectRatio.HVScreenSize;
                if (HScreenSize == 79 && VScreenSize == 0) return HVAspectRatio.Landscape_16_9;
                if (HScreenSize == 61 && VScreenSize == 0) return HVAspectRatio.Landscape_16_10;
                if (HScreenSize == 34 && VScreenSize == 0) return HVAspectRatio.Landscape_4_3;
                if (HScreenSize == 26 && VScreenSize == 0) return HVAspectRatio.Landscape_5_4;
                // 166 - 87 is 79, the same code as Landscape_16_9 but stored in the vertical byte.
                // Through HVUserAR it gives 100 / (79 + 99) ≈ 0.562, close to 9/16.
                if (HScreenSize == 0 && VScreenSize == 166 - 87) return HVAspectRatio.Portrait_9_16;
                // 165 - 104 is 61, the Landscape_16_10 code placed in the vertical byte, which
                // gives 100 / 160 = 0.625 = 10/16.
                if (HScreenSize == 0 && VScreenSize == 165 - 104) return HVAspectRatio.Portrait_10_16;
                if (HScreenSize == 0 && VScreenSize == 34) return HVAspectRatio.Portrait_3_4;
                if (HScreenSize == 0 && VScreenSize == 26) return HVAspectRatio.Portrait_4_5;
                return HVAspectRatio.UserDefined;
            }
            set
            {
                // The old type is captured before either byte changes, so the change flag compares
                // the whole pair and not a half-written state.
                var tmp = HVSizeType;
                // UserDefined and HVScreenSize have no case, so setting either one leaves both
                // bytes unchanged. Use HVUserAR or HScreenSize/VScreenSize to write such values.
                switch (value)
                {
                    case HVAspectRatio.Projector:
                        HScreenSize = 0;
                        VScreenSize = 0;
                        break;
                    case HVAspectRatio.Landscape_16_9:
                        HScreenSize = 79;
                        VScreenSize = 0;
                        break;
                    case HVAspectRatio.Landscape_16_10:
                        HScreenSize = 61;
                        VScreenSize = 0;
                        break;
                    case HVAspectRatio.Landscape_4_3:
                        HScreenSize = 34;
                        VScreenSize = 0;
                        break;
                    case HVAspectRatio.Landscape_5_4:
                        HScreenSize = 26;
                        VScreenSize = 0;
                        break;
                    case HVAspectRatio.Portrait_9_16:
                        HScreenSize = 0;
                        VScreenSize = 166 - 87;
                        break;
                    case HVAspectRatio.Portrait_10_16:
                        HScreenSize = 0;
                        VScreenSize = 165 - 104;
                        break;
                    case HVAspectRatio.Portrait_3_4:
                        HScreenSize = 0;
                        VScreenSize = 34;
                        break;
                    case HVAspectRatio.Portrait_4_5:
                        HScreenSize = 0;
                        VScreenSize = 26;
                        break;
                }
                OnPropertyChanged("HVSizeType", !HVSizeType.Equals(tmp));
            }
        }

        /// <summary>
        /// Raw byte 0x15. It is a size only when VScreenSize is also non-zero, and otherwise acts
        /// as the landscape ratio code read by HVSizeType and HVUserAR.
        /// </summary>
        public byte HScreenSize
        {
            get { return _Buffer[0x15]; }
            set
            {
                var tmp = HScreenSize;
                _Buffer[0x15] = value;
                OnPropertyChanged("HScreenSize", !HScreenSize.Equals(tmp));
            }
        }

        /// <summary>
        /// Raw byte 0x16, the vertical counterpart of HScreenSize. When HScreenSize is zero it
        /// holds the portrait ratio code instead of a size.
        /// </summary>
        public byte VScreenSize
        {
            get { return _Buffer[0x16]; }
            set
            {
                var tmp = VScreenSize;
                _Buffer[0x16] = value;
                OnPropertyChanged("VScreenSize", !VScreenSize.Equals(tmp));
            }
        }

        /// <summary>
        /// Aspect ratio decoded from whichever of the two bytes is non-zero, with landscape as (H +
        /// 99) / 100 and portrait as 100 / (V + 99). It returns 0 whenever HVSizeType is not
        /// UserDefined, so the fixed codes from HVSizeType never show up here.
        /// </summary>
        public double HVUserAR
        {
            get
            {
                if (HVSizeType != HVAspectRatio.UserDefined)
                    return 0;
                if (HScreenSize == 0)
                    return 100.0 / (VScreenSize + 99);
                // Landscape case, for example H = 51 gives 150 / 100 = 1.5.
                return (HScreenSize + 99.0) / 100;
            }
            set
            {
                var tmp = HVUserAR;
                // Ratios below 1 are stored in the vertical byte and ratios of 1 or more in the
                // horizontal byte. Values between 0.99 and 1.00 fall into neither range and throw.
                if (0.28 <= value && value <= 0.99)
                {
                    HScreenSize = 0;
                    // Inverse of the portrait formula, for example 0.5 gives round(200 - 99) =
                    // 101. Math.Min caps the result at 255 before the byte cast.
                    VScreenSize = (byte)Math.Min(Math.Round(100.0 / value - 99), 0xFF);
                }
                else if (1.00 <= value && value <= 3.54)
                {
                    // Inverse of the landscape formula, for example 1.5 gives round(150 - 99) =
                    // 51, and 3.54 gives 255.
                    HScreenSize = (byte)Math.Round(100.0 * value - 99);
                    VScreenSize = 0;
                }
                else
                {
                    throw new ArgumentException("HVARUserDef must be between 0.28~0.99 and 1~3.54");
                }
                // If the chosen ratio rounds to one of the fixed codes, HVSizeType stops reporting
                // UserDefined, so reading this property back returns 0.
                OnPropertyChanged("HVUserAR", !HVUserAR.Equals(tmp));
            }
        }

        /// <summary>
        /// Byte 0x17 stores gamma × 100 − 100, so a stored 120 reads as (120 + 100) / 100 = 2.20.
        /// </summary>
        public double Gamma
        {
            get { return (_Buffer[0x17] + 100) / 100.0; }
            set
            {
                var tmp = Gamma;
                if (1.00 <= value && value <= 3.55)
                {
                    // Inverse of the getter, for example 2.2 gives round(220 - 100) = 120.
                    _Buffer[0x17] = (byte)Math.Round(value * 100 - 100);
                }
                else
                {
                    throw new ArgumentException("Gamma must be between 1.0~3.54");
                }
                OnPropertyChanged("Gamma", !Gamma.Equals(tmp));
            }
        }

        /// <summary>
        /// Bits 4-3 of feature byte 0x18, shared by FS_DisplayColorType and
        /// FS_ColorEncodingFormats. The other bits are kept by masking with ~0x18. This setter
        /// raises no notification itself, and its callers do that.
        /// </summary>
        byte FS_BIT4_3
        {
            get { return (byte)((_Buffer[0x18] & 0x18) >> 3); }
            set
            {
                if (0 > value || value > 3)
                    throw new ArgumentException("FS_BIT4_3 must be 0, 1, 2, 3");

                // Clears bits 4-3, then ORs in the 2-bit value shifted into place. For example,
                // value 2 sets bit 4 only.
                _Buffer[0x18] = (byte)((_Buffer[0x18] & ~0x18) | (value << 3));
            }
        }

        /// <summary>
        /// Each FS_ flag below is one bit of byte 0x18: 0x80 standby, 0x40 suspend, 0x20
        /// active-off, 0x04 sRGB default, 0x02 preferred timing, 0x01 continuous frequency. Each
        /// setter sets or clears only its own bit.
        /// </summary>
        public bool FS_StandbyMode
        {
            get { return ((_Buffer[0x18] & 0x80) == 0x80); }
            set
            {
                var tmp = FS_StandbyMode;
                if (value)
                    _Buffer[0x18] = (byte)(_Buffer[0x18] | 0x80);
                else
                    _Buffer[0x18] = (byte)(_Buffer[0x18] & ~0x80);
                OnPropertyChanged("FS_StandbyMode", !FS_StandbyMode.Equals(tmp));
            }
        }

        public bool FS_SuspendMode
        {
            get { return ((_Buffer[0x18] & 0x40) == 0x40); }
            set
            {
                var tmp = FS_SuspendMode;
                if (value)
                    _Buffer[0x18] = (byte)(_Buffer[0x18] | 0x40);
                else
                    _Buffer[0x18] = (byte)(_Buffer[0x18] & ~0x40);
                OnPropertyChanged("FS_SuspendMode", !FS_SuspendMode.Equals(tmp));
            }
        }

        public bool FS_ActiveOffMode
        {
            get { return ((_Buffer[0x18] & 0x20) == 0x20); }
            set
            {
                var tmp = FS_ActiveOffMode;
                if (value)
                    _Buffer[0x18] = (byte)(_Buffer[0x18] | 0x20);
                else
                    _Buffer[0x18] = (byte)(_Buffer[0x18] & ~0x20);
                OnPropertyChanged("FS_ActiveOffMode", !FS_ActiveOffMode.Equals(tmp));
            }
        }

        /// <summary>
        /// Reads bits 4-3 as a display color type. Both getter and setter throw when the display is
        /// digital and VersionMinor is 4, because in that case the same bits are read through
        /// FS_ColorEncodingFormats.
        /// </summary>
        public EnumDisplayColorType FS_DisplayColorType
        {
            get
            {
                if (IsDigital && VersionMinor == 4)
                    throw new ArgumentException("FS_DisplayColorType: (v1.4) IsDigital must be false");
                return (EnumDisplayColorType)FS_BIT4_3;
            }
            set
            {
                // The check runs before the old value is read, so a rejected call throws before
                // any byte changes.
                if (IsDigital && VersionMinor == 4)
                    throw new ArgumentException("FS_DisplayColorType: (v1.4) IsDigital must be false");
                var tmp = FS_DisplayColorType;
                FS_BIT4_3 = (byte)value;
                OnPropertyChanged("FS_DisplayColorType", !FS_DisplayColorType.Equals(tmp));
            }
        }

        /// <summary>
        /// Reads the same bits 4-3 as a color encoding format. It only works when IsDigital is
        /// true, and otherwise throws in both directions.
        /// </summary>
        public EnumColorEncodingFormats FS_ColorEncodingFormats
        {
            get
            {
                if (!IsDigital)
                    throw new ArgumentException("FS_ColorEncodingFormats: IsDigital must be true");
                return (EnumColorEncodingFormats)FS_BIT4_3;
            }
            set
            {
                if (!IsDigital)
                    throw new ArgumentException("FS_ColorEncodingFormats: IsDigital must be true");
                var tmp = FS_ColorEncodingFormats;
                FS_BIT4_3 = (byte)value;
                OnPropertyChanged("FS_ColorEncodingFormats", !FS_ColorEncodingFormats.Equals(tmp));
            }
        }

        public bool FS_IsSrgbDefaultCSC
        {
            get { return ((_Buffer[0x18] & 0x04) == 0x04); }
            set
            {
                var tmp = FS_IsSrgbDefaultCSC;
                if (value)
                    _Buffer[0x18] = (byte)(_Buffer[0x18] | 0x04);
                else
                    _Buffer[0x18] = (byte)(_Buffer[0x18] & ~0x04);
                OnPropertyChanged("FS_IsSrgbDefaultCSC", !FS_IsSrgbDefaultCSC.Equals(tmp));
            }
        }

        public bool FS_IsPreferredTimingMode
        {
            get { return ((_Buffer[0x18] & 0x02) == 0x02); }
            set
            {
                var tmp = FS_IsPreferredTimingMode;
                if (value)
                    _Buffer[0x18] = (byte)(_Buffer[0x18] | 0x02);
                else
                    _Buffer[0x18] = (byte)(_Buffer[0x18] & ~0x02);
                OnPropertyChanged("FS_IsPreferredTimingMode", !FS_IsPreferredTimingMode.Equals(tmp));
            }
        }

        public bool FS_IsContinuousFrequency
        {
            get { return ((_Buffer[0x18] & 0x01) == 0x01); }
            set
            {
                var tmp = FS_IsContinuousFrequency;
                if (value)
                    _Buffer[0x18] = (byte)(_Buffer[0x18] | 0x01);
                else
                    _Buffer[0x18] = (byte)(_Buffer[0x18] & ~0x01);
                OnPropertyChanged("FS_IsContinuousFrequency", !FS_IsContinuousFrequency.Equals(tmp));
            }
        }

        /// <summary>
        /// Red chromaticity is a 10-bit value for each axis: the high 8 bits are in 0x1B (x) and
        /// 0x1C (y), and the low 2 bits are in bits 7-6 and 5-4 of 0x19. Each value is divided by
        /// 1024 and rounded to 4 decimals.
        /// </summary>
        public PointF CoordinatesR
        {
            get
            {
                // For example, 0x1B = 163 with low bits 3 gives 163 << 2 | 3 = 655, which reads as
                // 655 / 1024 ≈ 0.6396.
                int vx = (((_Buffer[0x19] & (3 << 6)) >> 6) | (_Buffer[0x1B] << 2));
                int vy = (((_Buffer[0x19] & (3 << 4)) >> 4) | (_Buffer[0x1C] << 2));
                return new PointF((float)Math.Round(vx / 1024.0f, 4), (float)Math.Round(vy / 1024.0f, 4));
            }
            set
            {
                if (value.X < 0 || value.X > 1 || value.Y < 0 || value.Y > 1)
                    throw new ArgumentException("CoordinatesR must be between 0 and 1");
                // Scales to 10 bits, for example 0.64 × 1024 = 655.36, which rounds to 655. The
                // high part 655 >> 2 = 163 goes to 0x1B, and the low part 655 & 3 = 3 goes into
                // 0x19.
                int vx = (int)Math.Round(value.X * 1024.0f);
                int vy = (int)Math.Round(value.Y * 1024.0f);
                var tmp = CoordinatesR;

                // Masking with 0x0F keeps the green low bits that share byte 0x19 (bits 3-0) while
                // the red bits 7-4 are replaced.
                _Buffer[0x19] = (byte)((_Buffer[0x19] & 0x0F) | ((vx & 3) << 6) | ((vy & 3) << 4));
                _Buffer[0x1B] = (byte)(vx >> 2);
                _Buffer[0x1C] = (byte)(vy >> 2);

                OnPropertyChanged("CoordinatesR", (tmp != CoordinatesR));
            }
        }

        /// <summary>
        /// Green uses 0x1D and 0x1E for the high bits and bits 3-2 and 1-0 of 0x19 for the low
        /// bits, so it shares 0x19 with red.
        /// </summary>
        public PointF CoordinatesG
        {
            get
            {
                int vx = (((_Buffer[0x19] & (3 << 2)) >> 2) | (_Buffer[0x1D] << 2));
                int vy = ((_Buffer[0x19] & 3) | (_Buffer[0x1E] << 2));
                return new PointF((float)Math.Round(vx / 1024.0f, 4), (float)Math.Round(vy / 1024.0f, 4));
            }
            set
            {
                if (value.X < 0 || value.X > 1 || value.Y < 0 || value.Y > 1)
                    throw new ArgumentException("CoordinatesG must be between 0 and 1");
                int vx = (int)Math.Round(value.X * 1024.0f, 0);
                int vy = (int)Math.Round(value.Y * 1024.0f, 0);
                var tmp = CoordinatesG;
                // Masking with 0xF0 keeps the red low bits in the upper nibble of 0x19.
                _Buffer[0x19] = (byte)((_Buffer[0x19] & (0xF0)) | ((vx & 3) << 2) | (vy & 3));
                _Buffer[0x1D] = (byte)(vx >> 2);
                _Buffer[0x1E] = (byte)(vy >> 2);
                OnPropertyChanged("CoordinatesG", (tmp != CoordinatesG));
            }
        }

        /// <summary>
        /// Blue is laid out like red, but uses byte 0x1A for the low bits and 0x1F and 0x20 for the
        /// high bits.
        /// </summary>
        public PointF CoordinatesB
        {
            get
            {
                int vx = (((_Buffer[0x1A] & (3 << 6)) >> 6) | (_Buffer[0x1F] << 2));
                int vy = (((_Buffer[0x1A] & (3 << 4)) >> 4) | (_Buffer[0x20] << 2));
                return new PointF((float)Math.Round(vx / 1024.0f, 4), (float)Math.Round(vy / 1024.0f, 4));
            }
            set
            {
                if (value.X < 0 || value.X > 1 || value.Y < 0 || value.Y > 1)
                    throw new ArgumentException("CoordinatesB must be between 0 and 1");
                int vx = (int)Math.Round(value.X * 1024.0f);
                int vy = (int)Math.Round(value.Y * 1024.0f);
                var tmp = CoordinatesB;
                // Keeps the white-point low bits in the lower nibble of 0x1A.
                _Buffer[0x1A] = (byte)((_Buffer[0x1A] & (0x0F)) | ((vx & 3) << 6) | ((vy & 3) << 4));
                _Buffer[0x1F] = (byte)(vx >> 2);
                _Buffer[0x20] = (byte)(vy >> 2);
                OnPropertyChanged("CoordinatesB", (tmp != CoordinatesB));
            }
        }

        /// <summary>
        /// The white point is laid out like green, with low bits in the lower nibble of 0x1A and
        /// high bits in 0x21 and 0x22.
        /// </summary>
        public PointF CoordinatesW
        {
            get
            {
                int vx = (((_Buffer[0x1A] & (3 << 2)) >> 2) | (_Buffer[0x21] << 2));
                int vy = ((_Buffer[0x1A] & 3) | (_Buffer[0x22] << 2));
                return new PointF((float)Math.Round(vx / 1024.0f, 4), (float)Math.Round(vy / 1024.0f, 4));
            }
            set
            {
                if (value.X < 0 || value.X > 1 || value.Y < 0 || value.Y > 1)
                    throw new ArgumentException("CoordinatesW must be between 0 and 1");
                int vx = (int)Math.Round(value.X * 1024.0f);
                int vy = (int)Math.Round(value.Y * 1024.0f);
                var tmp = CoordinatesW;
                // Keeps the blue low bits in the upper nibble of 0x1A.
                _Buffer[0x1A] = (byte)((_Buffer[0x1A] & 0xF0) | ((vx & 3) << 2) | (vy & 3));
                _Buffer[0x21] = (byte)(vx >> 2);
                _Buffer[0x22] = (byte)(vy >> 2);
                OnPropertyChanged("CoordinatesW", (tmp != CoordinatesW));
            }
        }

        /// <summary>
        /// Maps each established-timing enum value to one bit: eight in 0x23 (bit 7 down to 0),
        /// eight in 0x24, and bit 7 of 0x25. Any other value returns false.
        /// </summary>
        public bool IsEstablishedTiming(EnumEstTiming @enum)
        {
            switch (@enum)
            {
                case EnumEstTiming.ET_720x400_70Hz:
                    return ((_Buffer[0x23] & (1 << 7)) == (1 << 7));
                case EnumEstTiming.ET_720x400_88Hz:
                    return ((_Buffer[0x23] & (1 << 6)) == (1 << 6));
                case EnumEstTiming.ET_640x480_60Hz:
                    return ((_Buffer[0x23] & (1 << 5)) == (1 << 5));
                case EnumEstTiming.ET_640x480_67Hz:
                    return ((_Buffer[0x23] & (1 << 4)) == (1 << 4));
                case EnumEstTiming.ET_640x480_72Hz:
                    return ((_Buffer[0x23] & (1 << 3)) == (1 << 3));
                case EnumEstTiming.ET_640x480_75Hz:
                    return ((_Buffer[0x23] & (1 << 2)) == (1 << 2));
                case EnumEstTiming.ET_800x600_56Hz:
                    return ((_Buffer[0x23] & (1 << 1)) == (1 << 1));
                case EnumEstTiming.ET_800x600_60Hz:
                    return ((_Buffer[0x23] & (1 << 0)) == (1 << 0));

                case EnumEstTiming.ET_800x600_72Hz:
                    return ((_Buffer[0x24] & (1 << 7)) == (1 << 7));
                case EnumEstTiming.ET_800x600_75Hz:
                    return ((_Buffer[0x24] & (1 << 6)) == (1 << 6));
                case EnumEstTiming.ET_832x624_75Hz:
                    return ((_Buffer[0x24] & (1 << 5)) == (1 << 5));
                case EnumEstTiming.ET_1024x768_87Hz:
                    return ((_Buffer[0x24] & (1 << 4)) == (1 << 4));
                case EnumEstTiming.ET_1024x768_60Hz:
                    return ((_Buffer[0x24] & (1 << 3)) == (1 << 3));
                case EnumEstTiming.ET_1024x768_70Hz:
                    return ((_Buffer[0x24] & (1 << 2)) == (1 << 2));
                case EnumEstTiming.ET_1024x768_75Hz:
                    return ((_Buffer[0x24] & (1 << 1)) == (1 << 1));
                case EnumEstTiming.ET_1280x1024_75Hz:
                    return ((_Buffer[0x24] & (1 << 0)) == (1 << 0));

                case EnumEstTiming.ET_1152x870_75Hz:
                    return ((_Buffer[0x25] & (1 << 7)) == (1 << 7));
                default:
                    return false;
            }
        }

        /// <summary>
        /// Sets or clears the single bit that IsEstablishedTiming reads for the same enum value, so
        /// the two switches must stay in step. An unmapped value writes nothing and reports no
        /// change.
        /// </summary>
        public void SetEstablishedTiming(EnumEstTiming @enum, bool value)
        {
            var tmp = IsEstablishedTiming(@enum);
            switch (@enum)
            {
                case EnumEstTiming.ET_720x400_70Hz:
                    if (value)
                        _Buffer[0x23] = (byte)(_Buffer[0x23] | (1 << 7));
                    else
                        _Buffer[0x23] = (byte)(_Buffer[0x23] & ~(1 << 7));
                    break;
                case EnumEstTiming.ET_720x400_88Hz:
                    if (value)
                        _Buffer[0x23] = (byte)(_Buffer[0x23] | (1 << 6));
                    else
                        _Buffer[0x23] = (byte)(_Buffer[0x23] & ~(1 << 6));
                    break;
                case EnumEstTiming.ET_640x480_60Hz:
                    if (value)
                        _Buffer[0x23] = (byte)(_Buffer[0x23] | (1 << 5));
                    else
                        _Buffer[0x23] = (byte)(_Buffer[0x23] & ~(1 << 5));
                    break;
                case EnumEstTiming.ET_640x480_67Hz:
                    if (value)
                        _Buffer[0x23] = (byte)(_Buffer[0x23] | (1 << 4));
                    else
                        _Buffer[0x23] = (byte)(_Buffer[0x23] & ~(1 << 4));
                    break;
                case EnumEstTiming.ET_640x480_72Hz:
                    if (value)
                        _Buffer[0x23] = (byte)(_Buffer[0x23] | (1 << 3));
                    else
                        _Buffer[0x23] = (byte)(_Buffer[0x23] & ~(1 << 3));
                    break;
                case EnumEstTiming.ET_640x480_75Hz:
                    if (value)
                        _Buffer[0x23] = (byte)(_Buffer[0x23] | (1 << 2));
                    else
                        _Buffer[0x23] = (byte)(_Buffer[0x23] & ~(1 << 2));
                    break;
                case EnumEstTiming.ET_800x600_56Hz:
                    if (value)
                        _Buffer[0x23] = (byte)(_Buffer[0x23] | (1 << 1));
                    else
                        _Buffer[0x23] = (byte)(_Buffer[0x23] & ~(1 << 1));
                    break;
                case EnumEstTiming.ET_800x600_60Hz:
                    if (value)
                        _Buffer[0x23] = (byte)(_Buffer[0x23] | (1 << 0));
                    else
                        _Buffer[0x23] = (byte)(_Buffer[0x23] & ~(1 << 0));
                    break;

                case EnumEstTiming.ET_800x600_72Hz:
                    if (value)
                        _Buffer[0x24] = (byte)(_Buffer[0x24] | (1 << 7));
                    else
                        _Buffer[0x24] = (byte)(_Buffer[0x24] & ~(1 << 7));
                    break;

                case EnumEstTiming.ET_800x600_75Hz:
                    if (value)
                        _Buffer[0x24] = (byte)(_Buffer[0x24] | (1 << 6));
                    else
                        _Buffer[0x24] = (byte)(_Buffer[0x24] & ~(1 << 6));
                    break;

                case EnumEstTiming.ET_832x624_75Hz:
                    if (value)
                        _Buffer[0x24] = (byte)(_Buffer[0x24] | (1 << 5));
                    else
                        _Buffer[0x24] = (byte)(_Buffer[0x24] & ~(1 << 5));
                    break;


                case EnumEstTiming.ET_1024x768_87Hz:
                    if (value)
                        _Buffer[0x24] = (byte)(_Buffer[0x24] | (1 << 4));
                    else
                        _Buffer[0x24] = (byte)(_Buffer[0x24] & ~(1 << 4));
                    break;

                case EnumEstTiming.ET_1024x768_60Hz:
                    if (value)
                        _Buffer[0x24] = (byte)(_Buffer[0x24] | (1 << 3));
                    else
                        _Buffer[0x24] = (byte)(_Buffer[0x24] & ~(1 << 3));
                    break;

                case EnumEstTiming.ET_1024x768_70Hz:
                    if (value)
                        _Buffer[0x24] = (byte)(_Buffer[0x24] | (1 << 2));
                    else
                        _Buffer[0x24] = (byte)(_Buffer[0x24] & ~(1 << 2));
                    break;

                case EnumEstTiming.ET_1024x768_75Hz:
                    if (value)
                        _Buffer[0x24] = (byte)(_Buffer[0x24] | (1 << 1));
                    else
                        _Buffer[0x24] = (byte)(_Buffer[0x24] & ~(1 << 1));
                    break;

                case EnumEstTiming.ET_1280x1024_75Hz:
                    if (value)
                        _Buffer[0x24] = (byte)(_Buffer[0x24] | (1 << 0));
                    else
                        _Buffer[0x24] = (byte)(_Buffer[0x24] & ~(1 << 0));
                    break;

                case EnumEstTiming.ET_1152x870_75Hz:
                    if (value)
                        _Buffer[0x25] = (byte)(_Buffer[0x25] | (1 << 7));
                    else
                        _Buffer[0x25] = (byte)(_Buffer[0x25] & ~(1 << 7));
                    break;
            }
            OnPropertyChanged("EstablishedTiming", (IsEstablishedTiming(@enum) != tmp));
        }

        /// <summary>
        /// Eight two-byte standard-timing slots start at 0x26, and index must be 0 to 7 (the
        /// message counts from 1). A slot counts as unused when either of its bytes is 0x01.
        /// </summary>
        public bool IsStdTimingInUse(int index)
        {
            if (0 > index || index > 7)
                throw new ArgumentException("StandardTiming index must be between 1 and 8");
            return (!((_Buffer[0x26 + index * 2 + 0] == 0x01) || (_Buffer[0x26 + index * 2 + 1] == 0x01)));
        }

        /// <summary>
        /// Marks a slot as unused by writing 0x01 into both of its bytes.
        /// </summary>
        public void ClrStdTiming(int index)
        {
            if (0 > index || index > 7)
                throw new ArgumentException("StandardTiming index must be between 1 and 8");
            var tmp = IsStdTimingInUse(index);
            _Buffer[0x26 + index * 2 + 0] = 0x01;
            _Buffer[0x26 + index * 2 + 1] = 0x01;
            OnPropertyChanged("StdTiming", (IsStdTimingInUse(index) != tmp));
        }

        /// <summary>
        /// Packs one slot. For example, 1920 pixels gives 1920 / 8 - 31 = 209 in the first byte.
        /// The second byte holds the aspect ratio in bits 7-6 and the refresh rate minus 60 in bits
        /// 5-0.
        /// </summary>
        public void SetStdTiming(int index, int hActive, EnumStdImgAR eAR, int refreshRate)
        {
            if (0 > index || index > 7)
                throw new ArgumentException("StandardTiming index must be between 1 and 8");
            // The upper limit 2288 is (255 + 31) × 8, the largest width a byte can encode. The
            // multiple-of-8 rule makes the division exact.
            if (256 > hActive || hActive > 2288 || hActive % 8 != 0)
                throw new ArgumentException("HActive Range is 256 - 2288, And multiple of 8");
            // 60 to 123 maps to 0 to 63, which fits the six low bits of the second byte without
            // reaching the ratio bits.
            if (60 > refreshRate || refreshRate > 123)
                throw new ArgumentException("VFreq Range is 60 - 123");
            _Buffer[0x26 + index * 2 + 0] = (byte)(hActive / 8 - 31);
            _Buffer[0x26 + index * 2 + 1] = (byte)(((int)eAR << 6) | (refreshRate - 60));
            // The change flag is always true here; it is not compared with the old slot.
            OnPropertyChanged("StdTiming", true);
        }

        /// <summary>
        /// Returns false and fills the out values with 0, 0, AR_16_10 and 60 when the slot is
        /// unused. Otherwise it decodes the slot and derives the height from the width and the
        /// ratio.
        /// </summary>
        public bool GetStdTiming(int index, out int hActive, out int vActive, out EnumStdImgAR eAR, out int refreshRate)
        {
            if (0 > index || index > 7)
                throw new ArgumentException("StandardTiming index must be between 1 and 8");
            if (IsStdTimingInUse(index))
            {
                // Inverse of SetStdTiming, for example 209 gives (209 + 31) × 8 = 1920.
                hActive = (_Buffer[0x26 + index * 2 + 0] + 31) * 8;
                eAR = (EnumStdImgAR)((_Buffer[0x26 + index * 2 + 1] & 0xC0) >> 6);
                switch (eAR)
                {
                    case EnumStdImgAR.AR_16_10:
                        vActive = hActive * 10 / 16;
                        break;
                    case EnumStdImgAR.AR_4_3:
                        vActive = hActive * 3 /4;
                        break;
                    case EnumStdImgAR.AR_5_4:
                        vActive = hActive * 4 / 5;
                        break;
                    // Any other ratio value is treated as 16:9, so 1920 gives 1920 × 9 / 16 =
                    // 1080. Integer division truncates any fraction.
                    default:
                        vActive = hActive * 9 / 16;
                        break;
                }
                refreshRate = (_Buffer[0x26 + index * 2 + 1] & (0x3F)) + 60;
                return true;
            }
            hActive = 0;
            vActive = 0;
            eAR = EnumStdImgAR.AR_16_10;
            refreshRate = 60;
            return false;
        }

        /// <summary>
        /// Uses the first product-name descriptor in BaseDescriptors and returns empty if there is
        /// none. The setter changes only that first descriptor and does nothing when none exists,
        /// so it cannot add one.
        /// </summary>
        public string DisplayProductName
        {
            get
            {
                foreach (var des in BaseDescriptors)
                {
                    if (des.Type == EnumDescType.DisplayProductName)
                        return ((Descriptor_String)des).StringData;
                }
                return string.Empty;
            }
            set
            {
                foreach (var des in BaseDescriptors)
                {
                    if (des.Type == EnumDescType.DisplayProductName)
                    {
                        var tmp = DisplayProductName;
                        ((Descriptor_String)des).StringData = value;
                        OnPropertyChanged("DisplayProductName", (DisplayProductName != tmp));
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Same lookup and write rules as DisplayProductName, applied to the serial-number
        /// descriptor.
        /// </summary>
        public string DisplaySerialNumber
        {
            get
            {
                foreach (var des in BaseDescriptors)
                {
                    if (des.Type == EnumDescType.DisplaySerialNumber)
                        return ((Descriptor_String)des).StringData;
                }
                return string.Empty;
            }
            set
            {
                foreach (var des in BaseDescriptors)
                {
                    if (des.Type == EnumDescType.DisplaySerialNumber)
                    {
                        var tmp = DisplaySerialNumber;
                        ((Descriptor_String)des).StringData = value;
                        OnPropertyChanged("DisplaySerialNumber", (DisplaySerialNumber != tmp));
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Width of the first detailed-timing descriptor in BaseDescriptors, or 0 if there is none.
        /// </summary>
        public int PreferredPixels_H
        {
            get
            {
                foreach (var des in BaseDescriptors)
                {
                    if (des.Type == EnumDescType.DetailedTiming)
                        return ((Descriptor_DetailedTiming)des).HorizontalActivePixels;
                }
                return 0;
            }
        }

        /// <summary>
        /// Height from the same first detailed-timing descriptor, or 0 if there is none.
        /// </summary>
        public int PreferredPixels_V
        {
            get
            {
                foreach (var des in BaseDescriptors)
                {
                    if (des.Type == EnumDescType.DetailedTiming)
                        return ((Descriptor_DetailedTiming)des).VerticalActiveLines;
                }
                return 0;
            }
        }
        #endregion

        #region Extension flag
        /// <summary>
        /// Counts the 128-byte blocks after the base block until the first one whose first byte is
        /// 0x00. It reads the buffer itself, not the count stored at 0x7E, so the two can differ.
        /// </summary>
        public int ExtBlockCount
        {
            get
            {
                var result = 0;
                // Starts at 128 to skip the base block. A buffer of exactly 128 bytes gives 0.
                for (int i = 128; i < _Buffer.Length; i += 128)
                {
                    if (_Buffer[i] == 0x00)
                        break;
                    result += 1;
                }
                return result;
            }
        }

        /// <summary>
        /// Raw extension count at byte 0x7E. The int is cast to byte on write, so only its low 8
        /// bits are kept.
        /// </summary>
        public int BaseExtensionCount
        {
            get { return _Buffer[0x7E]; }
            set
            {
                var tmp = BaseExtensionCount;
                _Buffer[0x7E] = (byte)value;
                // The notification name differs from the property name.
                OnPropertyChanged("ExtensionBlockCount", !BaseExtensionCount.Equals(tmp));
            }
        }
        #endregion

        #region Extension block byte

        /// <summary>
        /// For each block (base plus ExtBlockCount), it sums bytes 0 to 126 in a byte, which wraps
        /// mod 256. It then stores 256 − sum in byte 127 so the whole block sums to zero. For
        /// example, a sum of 0x37 gives 0xC9.
        /// </summary>
        private void UpdateCHK()
        {
            for (var i = 0; i < (ExtBlockCount + 1) * 128; i += 128)
            {
                byte sum = 0;
                var oldchksum = _Buffer[i + 127];
                for (var j = i; j < i + 127; j++)
                {
                    sum += _Buffer[j];
                }
                // When the sum is 0, 256 & 0xFF yields 0, so an all-zero block gets checksum 0.
                _Buffer[i + 127] = (byte)((256 - sum) & 0xFF);
                // Raises one notification per block, named with the block index, for example
                // "Checksum #1" for the first extension.
                OnPropertyChanged($"Checksum #{i / 128}", (_Buffer[i + 127] != oldchksum));
            }
        }

        /// <summary>
        /// Reading this property runs UpdateCHK first. It therefore rewrites the checksum byte of
        /// every block and may raise change notifications, and then returns the base block's
        /// checksum.
        /// </summary>
        public byte Checksum
        {
            get
            {
                UpdateCHK();
                return _Buffer[0x7F];
            }
        }

        /// <summary>
        /// Image Size in mm
        /// </summary>
        public List<int[]> ImageSize
        {
            // Collects [horizontal, vertical] pairs: first from detailed-timing descriptors in
            // BaseDescriptors, then from each CTA block's DetailedTimings in order.
            get
            {
                var result = new List<int[]>();
                foreach (var des in BaseDescriptors)
                {
                    if (des.Type == EnumDescType.DetailedTiming)
                    {
                        result.Add(new[] { ((Descriptor_DetailedTiming)des).HorizontalDisplaySize, ((Descriptor_DetailedTiming)des).VerticalDisplaySize });
                    }
                }

                foreach (var blk in ExtBlocks)
                {
                    if (blk.Type == EnumNodeType.CTABlock)
                    {
                        foreach (var des in ((ExtBlock_CTA)blk).DetailedTimings)
                        {
                            result.Add(new[] { des.HorizontalDisplaySize, des.VerticalDisplaySize });
                        }
                    }
                }
                return result;
            }
            // Writes the pairs back in the same order the getter produces them, so list position i
            // matches the i-th detailed timing. Extra entries are ignored, and timings beyond the
            // list's end keep their sizes.
            set
            {
                var i = 0;
                foreach (var des in BaseDescriptors)
                {
                    if (des.Type == EnumDescType.DetailedTiming && i < value.Count)
                    {
                        ((Descriptor_DetailedTiming)des).HorizontalDisplaySize = value[i][0];
                        ((Descriptor_DetailedTiming)des).VerticalDisplaySize = value[i][1];
                        i++;
                    }
                }

                foreach (var blk in ExtBlocks)
                {
                    if (blk.Type == EnumNodeType.CTABlock)
                    {
                        foreach (var des in ((ExtBlock_CTA)blk).DetailedTimings)
                        {
                            if (i < value.Count)
                            {
                                des.HorizontalDisplaySize = value[i][0];
                                des.VerticalDisplaySize = value[i][1];
                                i++;
                            }
                        }
                    }
                }
                // Checksums are refreshed once after all writes, since the sizes change bytes
                // inside the blocks.
                UpdateCHK();
            }
        }
        #endregion

        #region  DecodeString

        /// <summary>
        /// Decodes an EDID image into text by running an external decoder program. Input shorter
        /// than 128 bytes returns empty, and any exception inside is caught, so failures also
        /// return an empty string.
        /// </summary>
        public static string DecodeString(byte[] edid, EnumDecoderType @enum = EnumDecoderType.All)
        {
            if (edid.Length < 128)
                return string.Empty;

            try
            {
                var dir = Path.GetTempPath() + @"NorreBex.Edid";
                var edc = Path.Combine(dir, "edc.lib");
                // The first time through (IsInit false), it deletes and recreates the temp folder
                // and extracts the embedded decoder as edc.lib. Later calls reuse the extracted
                // file.
                if (!IsInit)
                {
                    if (Directory.Exists(dir))
                        Directory.Delete(dir, true);
                    Directory.CreateDirectory(dir);
                    File.WriteAllBytes(edc, Resource.edid_decode);
                    IsInit = true;
                }

                // If the extracted file is missing, it skips decoding and falls through to the
                // empty result.
                if (File.Exists(edc))
                {
                    var test = dir + "edc.test";
                    // The three WithHex options leave out the -s argument. All other options pass
                    // it.
                    var withHex = (EnumDecoderType.AllWithHex == @enum || EnumDecoderType.OnlyCheckWithHex == @enum || EnumDecoderType.NoCheckWithHex == @enum);
                    // The input is written to a temp file for the decoder to read and deleted once
                    // the run returns.
                    File.WriteAllBytes(test, edid);
                    var ret = EXE.RunExe(edc, @" -c -C -n " + (withHex ? "" : @"-s") + " -p \"" + test + "\"", true);
                    File.Delete(test);
                    var result = String.Join(Environment.NewLine, ret);

                    // The output is split at the first "===========" marker. OnlyCheck variants
                    // keep the text before it, and NoCheck variants keep the text from the marker
                    // on. All variants, or output without the marker, return the full text.
                    int index = result.IndexOf("===========");
                    if (index != -1)
                    {
                        if (EnumDecoderType.OnlyCheck == @enum || EnumDecoderType.OnlyCheckWithHex == @enum)
                            result = result.Substring(0, index);
                        else if (EnumDecoderType.NoCheck == @enum || EnumDecoderType.NoCheckWithHex == @enum)
                            result = result.Substring(index);
                    }

                    return result;
                }
            }
            catch
            {
            }
            return String.Empty;
        }

        /// <summary>
        /// Convenience overload that copies the list to an array and applies the same rules.
        /// </summary>
        public static string DecodeString(List<byte> edid, EnumDecoderType @enum = EnumDecoderType.All)
        {
            return DecodeString(edid.ToArray(), @enum);
        }

        /// <summary>
        /// Decodes this instance's EdidData with the static method above.
        /// </summary>
        public string DecodeString(EnumDecoderType @enum = EnumDecoderType.All)
        {
            return DecodeString(EdidData, @enum);
        }
        #endregion
    }
}
