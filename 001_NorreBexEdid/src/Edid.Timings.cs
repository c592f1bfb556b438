/*
 * Provides timing lookup tables and two typed views over descriptor bytes inside an Edid object's
 * buffer. DictSVD and EstablishedTimings are static tables that pair readable labels with codes or
 * EnumEstTiming values. Descriptor_DetailedTiming and Descriptor_RangeLimits keep no field data of
 * their own. Every property reads its bits straight from _parent._Buffer at offsets relative to
 * _start, and every setter writes masked bits back in place. Each setter follows the same order:
 * read the old value, write the bytes, call _parent.UpdateCHK, raise the descriptor's own change
 * event, then tell the parent whether the read-back value differs from the old one.
 */
using NorreBex.Edid.Ext;
using System;
using System.Collections.Generic;

namespace NorreBex.Edid
{
    public partial class Edid : EdidChangedPropertyNotify
    {
        /// <summary>
        /// Keys are display labels that begin with their code in brackets, and each value is that
        /// same code, so a lookup goes from label to code. Finding the label for a code means
        /// searching the values. The table covers codes 0 through 127 and 193 through 219, with no
        /// entries for 128 through 192, so a code in that gap or above 219 has no label here.
        /// </summary>
        public static readonly Dictionary<string, int> DictSVD = new Dictionary<string, int>() {
			{ "[0] Reserved (Don`t Use)", 0 },
			{ "[1] 640x480p@59.94Hz/60Hz@4:3@1:1", 1 },
			{ "[2] 720x480p@59.94Hz/60Hz@4:3@8:9", 2 },
			{ "[3] 720x480p@59.94Hz/60Hz@16:9@32:27", 3 },
			{ "[4] 1280x720p@59.94Hz/60Hz@16:9@1:1", 4 },
			{ "[5] 1920x1080i@59.94Hz/60Hz@16:9@1:1", 5 },
			{ "[6] 720(1440)x480i@59.94Hz/60Hz@4:3@8:9", 6 },
			{ "[7] 720(1440)x480i@59.94Hz/60Hz@16:9@32:27", 7 },
			{ "[8] 720(1440)x240p@59.94Hz/60Hz@4:3@4:9", 8 },
			{ "[9] 720(1440)x240p@59.94Hz/60Hz@16:9@16:27", 9 },
			{ "[10] 2880x480i@59.94Hz/60Hz@4:3@2:9–20:9", 10 },
			{ "[11] 2880x480i@59.94Hz/60Hz@16:9@8:27–80:27", 11 },
			{ "[12] 2880x240p@59.94Hz/60Hz@4:3@1:9–10:9", 12 },
			{ "[13] 2880x240p@59.94Hz/60Hz@16:9@4:27–40:27", 13 },
			{ "[14] 1440x480p@59.94Hz/60Hz@4:3@4:9/8:9", 14 },
			{ "[15] 1440x480p@59.94Hz/60Hz@16:9@16:27/32:27", 15 },
			{ "[16] 1920x1080p@59.94Hz/60Hz@16:9@1:1", 16 },
			{ "[17] 720x576p@50Hz@4:3@16:15", 17 },
			{ "[18] 720x576p@50Hz@16:9@64:45", 18 },
			{ "[19] 1280x720p@50Hz@16:9@1:1", 19 },
			{ "[20] 1920x1080i@50Hz@16:9@1:1", 20 },
			{ "[21] 720(1440)x576i@50Hz@4:3@16:15", 21 },
			{ "[22] 720(1440)x576i@50Hz@16:9@64:45", 22 },
			{ "[23] 720(1440)x288p@50Hz@4:3@8:15", 23 },
			{ "[24] 720(1440)x288p@50Hz@16:9@32:45", 24 },
			{ "[25] 2880x576i@50Hz@4:3@2:15–20:15", 25 },
			{ "[26] 2880x576i@50Hz@16:9@16:45–160:45", 26 },
			{ "[27] 2880x288p@50Hz@4:3@1:15–10:15", 27 },
			{ "[28] 2880x288p@50Hz@16:9@8:45–80:45", 28 },
			{ "[29] 1440x576p@50Hz@4:3@8:15/16:15", 29 },
			{ "[30] 1440x576p@50Hz@16:9@32:45/64:45", 30 },
			{ "[31] 1920x1080p@50Hz@16:9@1:1", 31 },
			{ "[32] 1920x1080p@23.98Hz/24Hz@16:9@1:1", 32 },
			{ "[33] 1920x1080p@25Hz@16:9@1:1", 33 },
			{ "[34] 1920x1080p@29.97Hz/30Hz@16:9@1:1", 34 },
			{ "[35] 2880x480p@59.94Hz/60Hz@4:3@2:9/4:9/8:94", 35 },
			{ "[36] 2880x480p@59.94Hz/60Hz@16:9@8:27/16:27/32:27", 36 },
			{ "[37] 2880x576p@50Hz@4:3@4:15, 8:15,/16:15", 37 },
			{ "[38] 2880x576p@50Hz@16:9@16:45, 32:45,/64:45", 38 },
			{ "[39] 1920x1080i(1250 total)@50Hz@16:9@1:1", 39 },
			{ "[40] 1920x1080i@100Hz@16:9@1:1", 40 },
			{ "[41] 1280x720p@100Hz@16:9@1:1", 41 },
			{ "[42] 720x576p@100Hz@4:3@16:15", 42 },
			{ "[43] 720x576p@100Hz@16:9@64:45", 43 },
			{ "[44] 720(1440)x576i@100Hz@4:3@16:15", 44 },
			{ "[45] 720(1440)x576i@100Hz@16:9@64:45", 45 },
			{ "[46] 1920x1080i@119.88/120Hz@16:9@1:1", 46 },
			{ "[47] 1280x720p@119.88/120Hz@16:9@1:1", 47 },
			{ "[48] 720x480p@119.88/120Hz@4:3@8:9", 48 },
			{ "[49] 720x480p@119.88/120Hz@16:9@32:27", 49 },
			{ "[50] 720(1440)x480i@119.88/120Hz@4:3@8:9", 50 },
			{ "[51] 720(1440)x480i@119.88/120Hz@16:9@32:27", 51 },
			{ "[52] 720x576p@200Hz@4:3@16:15", 52 },
			{ "[53] 720x576p@200Hz@16:9@64:45", 53 },
			{ "[54] 720(1440)x576i@200Hz@4:3@16:15", 54 },
			{ "[55] 720(1440)x576i@200Hz@16:9@64:45", 55 },
			{ "[56] 720x480p@239.76/240Hz@4:3@8:9", 56 },
			{ "[57] 720x480p@239.76/240Hz@16:9@32:27", 57 },
			{ "[58] 720(1440)x480i@239.76/240Hz@4:3@8:9", 58 },
			{ "[59] 720(1440)x480i@239.76/240Hz@16:9@32:27", 59 },
			{ "[60] 1280x720p@23.98Hz/24Hz@16:9@1:1", 60 },
			{ "[61] 1280x720p@25Hz@16:9@1:1", 61 },
			{ "[62] 1280x720p@29.97Hz/30Hz@16:9@1:1", 62 },
			{ "[63] 1920x1080p@119.88/120Hz@16:9@1:1", 63 },
			{ "[64] 1920x1080p@100Hz@16:9@1:1", 64 },
			{ "[65] 1280x720p@23.98Hz/24Hz@64:276@4:3", 65 },
			{ "[66] 1280x720p@25Hz@64:276@4:3", 66 },
			{ "[67] 1280x720p@29.97Hz/30Hz@64:276@4:3", 67 },
			{ "[68] 1280x720p@50Hz@64:276@4:3", 68 },
			{ "[69] 1280x720p@59.94Hz/60Hz@64:276@4:3", 69 },
			{ "[70] 1280x720p@100Hz@64:276@4:3", 70 },
			{ "[71] 1280x720p@119.88/120Hz@64:276@4:3", 71 },
			{ "[72] 1920x1080p@23.98Hz/24Hz@64:276@4:3", 72 },
			{ "[73] 1920x1080p@25Hz@64:276@4:3", 73 },
			{ "[74] 1920x1080p@29.97Hz/30Hz@64:276@4:3", 74 },
			{ "[75] 1920x1080p@50Hz@64:276@4:3", 75 },
			{ "[76] 1920x1080p@59.94Hz/60Hz@64:276@4:3", 76 },
			{ "[77] 1920x1080p@100Hz@64:276@4:3", 77 },
			{ "[78] 1920x1080p@119.88/120Hz@64:276@4:3", 78 },
			{ "[79] 1680x720p@23.98Hz/24Hz@64:276@64:63", 79 },
			{ "[80] 1680x720p@25Hz@64:276@64:63", 80 },
			{ "[81] 1680x720p@29.97Hz/30Hz@64:276@64:63", 81 },
			{ "[82] 1680x720p@50Hz@64:276@64:63", 82 },
			{ "[83] 1680x720p@59.94Hz/60Hz@64:276@64:63", 83 },
			{ "[84] 1680x720p@100Hz@64:276@64:63", 84 },
			{ "[85] 1680x720p@119.88/120Hz@64:276@64:63", 85 },
			{ "[86] 2560x1080p@23.98Hz/24Hz@64:276@1:1", 86 },
			{ "[87] 2560x1080p@25Hz@64:276@1:1", 87 },
			{ "[88] 2560x1080p@29.97Hz/30Hz@64:276@1:1", 88 },
			{ "[89] 2560x1080p@50Hz@64:276@1:1", 89 },
			{ "[90] 2560x1080p@59.94Hz/60Hz@64:276@1:1", 90 },
			{ "[91] 2560x1080p@100Hz@64:276@1:1", 91 },
			{ "[92] 2560x1080p@119.88/120Hz@64:276@1:1", 92 },
			{ "[93] 3840x2160p@23.98Hz/24Hz@16:9@1:1", 93 },
			{ "[94] 3840x2160p@25Hz@16:9@1:1", 94 },
			{ "[95] 3840x2160p@29.97Hz/30Hz@16:9@1:1", 95 },
			{ "[96] 3840x2160p@50Hz@16:9@1:1", 96 },
			{ "[97] 3840x2160p@59.94Hz/60Hz@16:9@1:1", 97 },
			{ "[98] 4096x2160p@23.98Hz/24Hz@256:135@1:1", 98 },
			{ "[99] 4096x2160p@25Hz@256:135@1:1", 99 },
			{ "[100] 4096x2160p@29.97Hz/30Hz@256:135@1:1", 100 },
			{ "[101] 4096x2160p@50Hz@256:135@1:1", 101 },
			{ "[102] 4096x2160p@59.94Hz/60Hz@256:135@1:1", 102 },
			{ "[103] 3840x2160p@23.98Hz/24Hz@64:276@4:3", 103 },
			{ "[104] 3840x2160p@25Hz@64:276@4:3", 104 },
			{ "[105] 3840x2160p@29.97Hz/30Hz@64:276@4:3", 105 },
			{ "[106] 3840x2160p@50Hz@64:276@4:3", 106 },
			{ "[107] 3840x2160p@59.94Hz/60Hz@64:276@4:3", 107 },
			{ "[108] 1280x720p@47.95Hz/48Hz@16:9@1:1", 108 },
			{ "[109] 1280x720p@47.95Hz/48Hz@64:276@4:3", 109 },
			{ "[110] 1680x720p@47.95Hz/48Hz@64:276@64:63", 110 },
			{ "[111] 1920x1080p@47.95Hz/48Hz@16:9@1:1", 111 },
			{ "[112] 1920x1080p@47.95Hz/48Hz@64:276@4:3", 112 },
			{ "[113] 2560x1080p@47.95Hz/48Hz@64:276@1:1", 113 },
			{ "[114] 3840x2160p@47.95Hz/48Hz@16:9@1:1", 114 },
			{ "[115] 4096x2160p@47.95Hz/48Hz@256:135@1:1", 115 },
			{ "[116] 3840x2160p@47.95Hz/48Hz@64:276@4:3", 116 },
			{ "[117] 3840x2160p@100Hz@16:9@1:1", 117 },
			{ "[118] 3840x2160p@119.88/120Hz@16:9@1:1", 118 },
			{ "[119] 3840x2160p@100Hz@64:276@4:3", 119 },
			{ "[120] 3840x2160p@119.88/120Hz@64:276@4:3", 120 },
			{ "[121] 5120x2160p@23.98Hz/24Hz@64:276@1:1", 121 },
			{ "[122] 5120x2160p@25Hz@64:276@1:1", 122 },
			{ "[123] 5120x2160p@29.97Hz/30Hz@64:276@1:1", 123 },
			{ "[124] 5120x2160p@47.95Hz/48Hz@64:276@1:1", 124 },
			{ "[125] 5120x2160p@50Hz@64:276@1:1", 125 },
			{ "[126] 5120x2160p@59.94Hz/60Hz@64:276@1:1", 126 },
			{ "[127] 5120x2160p@100Hz@64:276@1:1", 127 },
			{ "[193] 5120x2160p@119.88/120Hz@64:276@1:1", 193 },
			{ "[194] 7680x4320p@23.98Hz/24Hz@16:9@1:1", 194 },
			{ "[195] 7680x4320p@25Hz@16:9@1:1", 195 },
			{ "[196] 7680x4320p@29.97Hz/30Hz@16:9@1:1", 196 },
			{ "[197] 7680x4320p@47.95Hz/48Hz@16:9@1:1", 197 },
			{ "[198] 7680x4320p@50Hz@16:9@1:1", 198 },
			{ "[199] 7680x4320p@59.94Hz/60Hz@16:9@1:1", 199 },
			{ "[200] 7680x4320p@100Hz@16:9@1:1", 200 },
			{ "[201] 7680x4320p@119.88/120Hz@16:9@1:1", 201 },
			{ "[202] 7680x4320p@23.98Hz/24Hz@64:276@4:3", 202 },
			{ "[203] 7680x4320p@25Hz@64:276@4:3", 203 },
			{ "[204] 7680x4320p@29.97Hz/30Hz@64:276@4:3", 204 },
			{ "[205] 7680x4320p@47.95Hz/48Hz@64:276@4:3", 205 },
			{ "[206] 7680x4320p@50Hz@64:276@4:3", 206 },
			{ "[207] 7680x4320p@59.94Hz/60Hz@64:276@4:3", 207 },
			{ "[208] 7680x4320p@100Hz@64:276@4:3", 208 },
			{ "[209] 7680x4320p@119.88/120Hz@64:276@4:3", 209 },
			{ "[210] 10240x4320p@23.98Hz/24Hz@64:276@1:1", 210 },
			{ "[211] 10240x4320p@25Hz@64:276@1:1", 211 },
			{ "[212] 10240x4320p@29.97Hz/30Hz@64:276@1:1", 212 },
			{ "[213] 10240x4320p@47.95Hz/48Hz@64:276@1:1", 213 },
			{ "[214] 10240x4320p@50Hz@64:276@1:1", 214 },
			{ "[215] 10240x4320p@59.94Hz/60Hz@64:276@1:1", 215 },
			{ "[216] 10240x4320p@100Hz@64:276@1:1", 216 },
			{ "[217] 10240x4320p@119.88/120Hz@64:276@1:1", 217 },
			{ "[218] 4096x2160p@100Hz@256:135@1:1", 218 },
			{ "[219] 4096x2160p@119.88/120Hz@256:135@1:1", 219 }
		};

        /// <summary>
        /// establishedTimings中保存
        /// </summary>
        public static readonly Dictionary<EnumEstTiming, string> EstablishedTimings = new Dictionary<EnumEstTiming, string>() {
			{ EnumEstTiming.ET_720x400_70Hz, "720 x 400 @ 70Hz IBM, VGA" },
			{ EnumEstTiming.ET_720x400_88Hz, "720 x 400 @ 88Hz IBM, XGA2" },
			{ EnumEstTiming.ET_640x480_60Hz, "640 x 480 @ 60Hz IBM, VGA" },
			{ EnumEstTiming.ET_640x480_67Hz, "640 x 480 @ 67Hz Apple, Mac II" },
			{ EnumEstTiming.ET_640x480_72Hz, "640 x 480 @ 72Hz VESA" },
			{ EnumEstTiming.ET_640x480_75Hz, "640 x 480 @ 75Hz VESA" },
			{ EnumEstTiming.ET_800x600_56Hz, "800 x 600 @ 56Hz VESA" },
			{ EnumEstTiming.ET_800x600_60Hz, "800 x 600 @ 60Hz VESA" },
			{ EnumEstTiming.ET_800x600_72Hz, "800 x 600 @ 72Hz VESA" },
			{ EnumEstTiming.ET_800x600_75Hz, "800 x 600 @ 75Hz VESA" },
			{ EnumEstTiming.ET_832x624_75Hz, "832 x 624 @ 75Hz Apple, Mac II" },
			{ EnumEstTiming.ET_1024x768_87Hz, "1024 x 768 @ 87Hz(I) IBM - Interlaced" },
			{ EnumEstTiming.ET_1024x768_60Hz, "1024 x 768 @ 60Hz VESA" },
			{ EnumEstTiming.ET_1024x768_70Hz, "1024 x 768 @ 70Hz VESA" },
			{ EnumEstTiming.ET_1024x768_75Hz, "1024 x 768 @ 75Hz VESA" },
			{ EnumEstTiming.ET_1280x1024_75Hz, "1280 x 1024 @ 75Hz VESA" },
			{ EnumEstTiming.ET_1152x870_75Hz, "1152 x 870 @ 75Hz Apple, Mac II" }
		};

        private static bool IsInit = false;

        /// <summary>
        /// Typed view over one detailed timing descriptor in the parent's buffer, addressed from
        /// byte _start. Several wide fields are split between a low byte and a byte of high bits
        /// that other fields share, so setters mask the shared byte to leave the neighbouring
        /// fields untouched.
        /// </summary>
        public class Descriptor_DetailedTiming : Descriptor
        {
            /// <summary>
            /// Pixel Clock is saved in MHz in the EDID, with 10 kHz resolution.（单位：MHz）
            /// </summary>
            public double PixelClock
            {
                // Little-endian 16-bit count of 10 kHz units. For example, 0x02 at _start and 0x3A
                // at _start+1 give 0x3A02 = 14850, which reads as 148.5 MHz.
                get { return (_parent._Buffer[_start + 1] << 8 | _parent._Buffer[_start]) / 100.0; }
                set
                {
                    // Rounded to the nearest 10 kHz, so 148.499 MHz is stored as 14850
                    // (148.50 MHz).
                    var v = (int)Math.Round(value * 100.0);
                    // Clamped to the 1..65535 range that the two bytes can hold. 700 MHz is stored
                    // as 655.35 MHz, and any value that rounds to 0 or below becomes 0.01 MHz.
                    if (v > 0xFFFF) v = 0xFFFF;
                    if (v < 1) v = 1;
                    // The old clock is read before either byte is overwritten, so the flag passed
                    // to the parent compares the value before the write with the value after it.
                    var t = PixelClock;
                    _parent._Buffer[_start] = (byte)(v & 0xFF);
                    _parent._Buffer[_start + 1] = (byte)((v >> 8) & 0xFF);
                    // UpdateCHK runs after both bytes are written, so it sees the new value; every
                    // setter below uses the same placement.
                    _parent.UpdateCHK();
                    OnPropertyChanged(nameof(PixelClock));
                    // The descriptor raises its own event first. The parent then gets the property
                    // name and whether the value read back differs from the old one, so writing
                    // the same value, or a value clamped to the old one, passes false.
                    _parent.OnPropertyChanged(nameof(PixelClock), t != PixelClock);
                }
            }
            public int HorizontalActivePixels
            {
                // A 12-bit value: the low 8 bits come from _start+2 and bits 8 to 11 from the
                // upper nibble of _start+4. For 1920 (0x780), _start+2 holds 0x80 and the upper
                // nibble of _start+4 holds 7.
                get { return _parent._Buffer[_start + 2] + ((_parent._Buffer[_start + 4] & 0xF0) << 4); }
                set
                {
                    var v = HorizontalActivePixels;
                    _parent._Buffer[_start + 2] = (byte)(value & 0xFF);
                    // The lower nibble of _start+4 belongs to HorizontalBlankingPixels and is kept
                    // by the 0x0F mask. Bits above 11 are dropped, so 4096 is stored and read back
                    // as 0.
                    _parent._Buffer[_start + 4] = (byte)((_parent._Buffer[_start + 4] & 0x0F) | ((value >> 4) & 0xF0));
                    _parent.UpdateCHK();
                    OnPropertyChanged(nameof(HorizontalActivePixels));
                    _parent.OnPropertyChanged(nameof(HorizontalActivePixels), v != HorizontalActivePixels);
                }
            }
            /// <summary>
            /// 含前后肩和同步脉冲
            /// </summary>
            public int HorizontalBlankingPixels
            {
                // Shares _start+4 with HorizontalActivePixels and uses its lower nibble for bits 8
                // to 11. For example, 280 (0x118) puts 0x18 in _start+3 and 1 in that nibble.
                get { return _parent._Buffer[_start + 3] + ((_parent._Buffer[_start + 4] & 0x0F) << 8); }
                set
                {
                    var v = HorizontalBlankingPixels;
                    _parent._Buffer[_start + 3] = (byte)(value & 0xFF);
                    // The 0xF0 mask keeps the active-pixel high bits while the new high nibble is
                    // merged in.
                    _parent._Buffer[_start + 4] = (byte)((_parent._Buffer[_start + 4] & 0xF0) | ((value >> 8) & 0x0F));
                    _parent.UpdateCHK();
                    OnPropertyChanged(nameof(HorizontalBlankingPixels));
                    _parent.OnPropertyChanged(nameof(HorizontalBlankingPixels), v != HorizontalBlankingPixels);
                }
            }
            public int VerticalActiveLines
            {
                // Same 12-bit split as the horizontal pair, using _start+5 and the upper nibble of
                // _start+7. For 1080 (0x438), the low byte is 0x38 and the nibble is 4.
                get { return _parent._Buffer[_start + 5] + ((_parent._Buffer[_start + 7] & 0xF0) << 4); }
                set
                {
                    var v = VerticalActiveLines;
                    _parent._Buffer[_start + 5] = (byte)(value & 0xFF);
                    // The lower nibble of _start+7 holds bits 8 to 11 of VerticalBlankingLines and
                    // is preserved.
                    _parent._Buffer[_start + 7] = (byte)((_parent._Buffer[_start + 7] & 0x0F) | ((value >> 4) & 0xF0));
                    _parent.UpdateCHK();
                    OnPropertyChanged(nameof(VerticalActiveLines));
                    _parent.OnPropertyChanged(nameof(VerticalActiveLines), v != VerticalActiveLines);
                }
            }
            /// <summary>
            /// 含前后肩和同步脉冲
            /// </summary>
            public int VerticalBlankingLines
            {
                // Low byte in _start+6, with bits 8 to 11 in the lower nibble of _start+7. A value
                // of 45 needs no high bits, so that nibble becomes 0.
                get { return _parent._Buffer[_start + 6] + ((_parent._Buffer[_start + 7] & 0x0F) << 8); }
                set
                {
                    var v = VerticalBlankingLines;
                    _parent._Buffer[_start + 6] = (byte)(value & 0xFF);
                    _parent._Buffer[_start + 7] = (byte)((_parent._Buffer[_start + 7] & 0xF0) | ((value >> 8) & 0x0F));
                    _parent.UpdateCHK();
                    OnPropertyChanged(nameof(VerticalBlankingLines));
                    _parent.OnPropertyChanged(nameof(VerticalBlankingLines), v != VerticalBlankingLines);
                }
            }

            public int HorizontalSyncOffset
            {
                // A 10-bit value in the range 0..1023. The low byte is at _start+8, and bits 8 and
                // 9 come from bits 7 and 6 of _start+11, which the shift left by 2 moves into
                // place.
                get { return _parent._Buffer[_start + 8] + ((_parent._Buffer[_start + 11] & 0xC0) << 2); }
                set
                {
                    var v = HorizontalSyncOffset;
                    _parent._Buffer[_start + 8] = (byte)(value & 0xFF);
                    // _start+11 carries the high bits of all four sync fields, two bits each. The
                    // 0x3F mask keeps the other three pairs, and the shift right by 2 with mask
                    // 0xC0 places value bits 8 and 9 in bits 7 and 6.
                    _parent._Buffer[_start + 11] = (byte)((_parent._Buffer[_start + 11] & 0x3F) | ((value >> 2) & 0xC0));
                    _parent.UpdateCHK();
                    OnPropertyChanged(nameof(HorizontalSyncOffset));
                    _parent.OnPropertyChanged(nameof(HorizontalSyncOffset), v != HorizontalSyncOffset);
                }
            }
            public int HorizontalSyncPulse
            {
                // Also 10-bit: the low byte is at _start+9, and bits 8 and 9 come from bits 5 and
                // 4 of _start+11.
                get { return _parent._Buffer[_start + 9] + ((_parent._Buffer[_start + 11] & 0x30) << 4); }
                set
                {
                    var v = HorizontalSyncPulse;
                    _parent._Buffer[_start + 9] = (byte)(value & 0xFF);
                    // The 0xCF mask clears only bits 5 and 4 of the shared byte before the new
                    // high bits are merged.
                    _parent._Buffer[_start + 11] = (byte)((_parent._Buffer[_start + 11] & 0xCF) | ((value >> 4) & 0x30));
                    _parent.UpdateCHK();
                    OnPropertyChanged(nameof(HorizontalSyncPulse));
                    _parent.OnPropertyChanged(nameof(HorizontalSyncPulse), v != HorizontalSyncPulse);
                }
            }
            public int VerticalSyncOffset
            {
                // A 6-bit value in the range 0..63. Bits 0 to 3 come from the upper nibble of
                // _start+10, and bits 4 and 5 from bits 3 and 2 of _start+11. For 4, the upper
                // nibble of _start+10 is 4 and both of those bits are clear.
                get { return ((_parent._Buffer[_start + 10] & 0xF0) >> 4) + ((_parent._Buffer[_start + 11] & 0x0C) << 2); }
                set
                {
                    var v = VerticalSyncOffset;
                    // Shifting left by 4 moves the low nibble of value into the upper nibble of
                    // _start+10 and leaves the lower nibble used by VerticalSyncPulse alone.
                    // Values above 63 lose their upper bits.
                    _parent._Buffer[_start + 10] = (byte)((_parent._Buffer[_start + 10] & 0x0F) | ((value << 4) & 0xF0));
                    _parent._Buffer[_start + 11] = (byte)((_parent._Buffer[_start + 11] & 0xF3) | ((value >> 2) & 0x0C));
                    _parent.UpdateCHK();
                    OnPropertyChanged(nameof(VerticalSyncOffset));
                    _parent.OnPropertyChanged(nameof(VerticalSyncOffset), v != VerticalSyncOffset);
                }
            }
            public int VerticalSyncPulse
            {
                // A 6-bit value: bits 0 to 3 come from the lower nibble of _start+10, and bits 4
                // and 5 from bits 1 and 0 of _start+11. A value of 5 fits entirely in the nibble.
                get { return (_parent._Buffer[_start + 10] & 0x0F) + ((_parent._Buffer[_start + 11] & 0x3) << 4); }
                set
                {
                    var v = VerticalSyncPulse;
                    _parent._Buffer[_start + 10] = (byte)((_parent._Buffer[_start + 10] & 0xF0) | (value & 0x0F));
                    // The 0xF0 and 0xFC masks keep VerticalSyncOffset's nibble and the other sync
                    // bits in the two shared bytes.
                    _parent._Buffer[_start + 11] = (byte)((_parent._Buffer[_start + 11] & 0xFC) | ((value >> 4) & 0x3));
                    _parent.UpdateCHK();
                    OnPropertyChanged(nameof(VerticalSyncPulse));
                    _parent.OnPropertyChanged(nameof(VerticalSyncPulse), v != VerticalSyncPulse);
                }
            }

            public int HorizontalDisplaySize
            {
                // Printed in mm by ToString. It is a 12-bit value with the low byte at _start+12
                // and bits 8 to 11 in the upper nibble of _start+14.
                get { return _parent._Buffer[_start + 12] + ((_parent._Buffer[_start + 14] & 0xF0) << 4); }
                set
                {
                    var v = HorizontalDisplaySize;
                    _parent._Buffer[_start + 12] = (byte)(value & 0xFF);
                    // Masking with 0xF00 before the shift places bits 8 to 11 in the upper nibble,
                    // the same result as the other 12-bit setters. Bits above 11 are dropped.
                    _parent._Buffer[_start + 14] = (byte)((_parent._Buffer[_start + 14] & 0x0F) | ((value & 0xF00) >> 4));
                    _parent.UpdateCHK();
                    OnPropertyChanged(nameof(HorizontalDisplaySize));
                    _parent.OnPropertyChanged(nameof(HorizontalDisplaySize), v != HorizontalDisplaySize);
                }
            }
            public int VerticalDisplaySize
            {
                // Low byte at _start+13, with bits 8 to 11 in the lower nibble of _start+14, a
                // byte it shares with HorizontalDisplaySize.
                get { return _parent._Buffer[_start + 13] + ((_parent._Buffer[_start + 14] & 0x0F) << 8); }
                set
                {
                    var v = VerticalDisplaySize;
                    _parent._Buffer[_start + 13] = (byte)(value & 0xFF);
                    _parent._Buffer[_start + 14] = (byte)((_parent._Buffer[_start + 14] & 0xF0) | ((value & 0xF00) >> 8));
                    _parent.UpdateCHK();
                    OnPropertyChanged(nameof(VerticalDisplaySize));
                    _parent.OnPropertyChanged(nameof(VerticalDisplaySize), v != VerticalDisplaySize);
                }
            }

            public int HorizontalBorderPixels
            {
                // One whole byte, so only 0..255 round-trips. The setter keeps the low 8 bits,
                // which turns 256 into 0.
                get { return _parent._Buffer[_start + 15]; }
                set
                {
                    var v = HorizontalBorderPixels;
                    _parent._Buffer[_start + 15] = (byte)(value & 0xFF);
                    _parent.UpdateCHK();
                    OnPropertyChanged(nameof(HorizontalBorderPixels));
                    _parent.OnPropertyChanged(nameof(HorizontalBorderPixels), v != HorizontalBorderPixels);
                }
            }
            public int VerticalBorderPixels
            {
                get { return _parent._Buffer[_start + 16]; }
                set
                {
                    var v = VerticalBorderPixels;
                    _parent._Buffer[_start + 16] = (byte)(value & 0xFF);
                    _parent.UpdateCHK();
                    OnPropertyChanged(nameof(VerticalBorderPixels));
                    _parent.OnPropertyChanged(nameof(VerticalBorderPixels), v != VerticalBorderPixels);
                }
            }

            /// <summary>
            /// 隔行
            /// </summary>
            public bool Interlaced
            {
                // Byte _start+17 packs every flag field: bit 7 here, bits 6, 5 and 0 for
                // StereoMode, bits 4 and 3 for SyncType, bit 2 for VSync and bit 1 for HSync. Each
                // setter targets only its own bits.
                get { return _parent._Buffer[_start + 17].GetBit(7); }
                set
                {
                    var v = Interlaced;
                    _parent._Buffer[_start + 17].SetBit(7, value);
                    _parent.UpdateCHK();
                    OnPropertyChanged(nameof(Interlaced));
                    _parent.OnPropertyChanged(nameof(Interlaced), v != Interlaced);
                }
            }
            /// <summary>
            /// 立体声模式
            /// </summary>
            public EnumStereoMode StereoMode
            {
                // Three scattered bits are gathered into a number from 0 to 7: bit 6 becomes bit
                // 2, bit 5 becomes bit 1, and bit 0 stays. With bits 6 and 0 set the result is 5,
                // and that number is cast to EnumStereoMode whether or not the enum names it.
                get { return (EnumStereoMode)(((_parent._Buffer[_start + 17] & 0x40) >> 4) | ((_parent._Buffer[_start + 17] & 0x20) >> 4) | (_parent._Buffer[_start + 17] & 0x01)); }
                set
                {
                    var v = StereoMode;
                    // The setter reverses the mapping by taking bits 2, 1 and 0 of the enum's byte
                    // value; any higher bits of that value are ignored.
                    _parent._Buffer[_start + 17].SetBit(6, ((byte)value).GetBit(2));
                    _parent._Buffer[_start + 17].SetBit(5, ((byte)value).GetBit(1));
                    _parent._Buffer[_start + 17].SetBit(0, ((byte)value).GetBit(0));
                    _parent.UpdateCHK();
                    OnPropertyChanged(nameof(StereoMode));
                    _parent.OnPropertyChanged(nameof(StereoMode), v != StereoMode);
                }
            }
            /// <summary>
            /// 同步类型
            /// </summary>
            public EnumSyncType SyncType
            {
                // Bits 4 and 3 shifted down give a value from 0 to 3; for example, 0x18 in those
                // bits yields 3.
                get { return (EnumSyncType)((_parent._Buffer[_start + 17] & 0x18) >> 3); }
                set
                {
                    var v = SyncType;
                    // The 0xE7 mask clears bits 4 and 3, and the 0x18 mask drops any enum bits
                    // beyond the two that fit.
                    _parent._Buffer[_start + 17] = (byte)((_parent._Buffer[_start + 17] & 0xE7) | (((int)value << 3) & 0x18));
                    _parent.UpdateCHK();
                    OnPropertyChanged(nameof(SyncType));
                    _parent.OnPropertyChanged(nameof(SyncType), v != SyncType);
                }
            }
            /// <summary>
            /// 垂直同步极性，正极性输出 True，负极性输出 False
            /// </summary>
            public bool VSync
            {
                // Bit 2 of the flag byte. ToString prints true as + and false as -.
                get { return _parent._Buffer[_start + 17].GetBit(2); }
                set
                {
                    var v = VSync;
                    _parent._Buffer[_start + 17].SetBit(2, value);
                    _parent.UpdateCHK();
                    OnPropertyChanged(nameof(VSync));
                    _parent.OnPropertyChanged(nameof(VSync), v != VSync);
                }
            }
            /// <summary>
            /// 水平同步极性，正极性输出 True，负极性输出 False
            /// </summary>
            public bool HSync
            {
                // Bit 1 of the flag byte, printed the same way as VSync.
                get { return _parent._Buffer[_start + 17].GetBit(1); }
                set
                {
                    var v = HSync;
                    _parent._Buffer[_start + 17].SetBit(1, value);
                    _parent.UpdateCHK();
                    OnPropertyChanged(nameof(HSync));
                    _parent.OnPropertyChanged(nameof(HSync), v != HSync);
                }
            }

            /// <summary>
            /// Each total adds blanking to the active size, and the frequencies chain from the
            /// totals. A clock of 148.5 MHz over 2200 pixels gives 148.5*1000/2200 = 67.5 kHz, and
            /// 67.5*1000 over 1125 lines gives 60 Hz. The arithmetic is in double, so a zero total
            /// yields infinity, or NaN when the clock bytes are also 0, rather than an exception.
            /// </summary>
            public int HTotalPixels => HorizontalActivePixels + HorizontalBlankingPixels;
            public int VTotalLines => VerticalActiveLines + VerticalBlankingLines;
            /// <summary>
            /// 水平频率（kHz）
            /// </summary>
            public double HFrequency => PixelClock * 1000 / HTotalPixels;
            /// <summary>
            /// 垂直频率（Hz）
            /// </summary>
            public double VFrequency => HFrequency * 1000 / VTotalLines;

            /// <summary>
            /// The back porch is not stored. It is derived as blanking minus sync pulse minus front
            /// porch, for example 280 - 44 - 88 = 148 pixels, or 45 - 5 - 4 = 36 lines, and it
            /// prints negative when the pulse and offset exceed the blanking. Both frequencies are
            /// rounded to three decimals, while the clock prints unrounded.
            /// </summary>
            public override string ToString() => $"{HorizontalActivePixels}x{VerticalActiveLines}@{Math.Round(VFrequency,3)}Hz {PixelClock} MHz {Math.Round(HFrequency,3)} Khz {StereoMode} {SyncType} ({HorizontalDisplaySize} mm x {VerticalDisplaySize} mm)\n" + $"\tHfront:\t{HorizontalSyncOffset}\tHsync:\t{HorizontalSyncPulse}\tHback:\t{HorizontalBlankingPixels - HorizontalSyncPulse - HorizontalSyncOffset}\tHpol:\t{(HSync ? "+" : "-")}\n" + $"\tVfront:\t{VerticalSyncOffset}\tVsync:\t{VerticalSyncPulse}\tVback:\t{VerticalBlankingLines - VerticalSyncPulse - VerticalSyncOffset}\tVpol:\t{(VSync ? "+" : "-")}";

            public Descriptor_DetailedTiming(Edid parent, int firstByte) : base(parent, firstByte, EnumDescType.DetailedTimingDescriptors)
            {
            }
        }
        public partial class Descriptor_RangeLimits : Descriptor
        {
            /// <summary>
            /// 范围最小垂直场频数
            /// </summary>
            public int MinVF
            {
                // Each of the four rate limits is one byte plus 255 when its flag bit in _start+4
                // is set: bit 0 here, bit 1 for MaxVF, bit 2 for MinHF and bit 3 for MaxHF. With
                // the flag clear the range is 0..255, and with it set the range is 255..510.
                get { return _parent._Buffer[_start + 5] + (_parent._Buffer[_start + 4].GetBit(0) ? 255 : 0); }
                set
                {
                    var v = MinVF;
                    // Values above 255 are stored as value - 255 with the flag raised, so 300
                    // writes 45 and reads back as 45 + 255 = 300. Values above 510 do not fit and
                    // wrap through the & 255: 600 stores 345 & 255 = 89 and reads back as 344.
                    _parent._Buffer[_start + 5] = (byte)((value > 255 ? value - 255 : value) & 255);
                    _parent._Buffer[_start + 4].SetBit(0, value > 255);
                    _parent.UpdateCHK();
                    OnPropertyChanged(nameof(MinVF));
                    _parent.OnPropertyChanged(nameof(MinVF), v != MinVF);
                }
            }
            /// <summary>
            /// 范围最大垂直场频数
            /// </summary>
            public int MaxVF
            {
                // Same scheme as MinVF, using flag bit 1 of _start+4.
                get { return _parent._Buffer[_start + 6] + (_parent._Buffer[_start + 4].GetBit(1) ? 255 : 0); }
                set
                {
                    var v = MaxVF;
                    _parent._Buffer[_start + 6] = (byte)((value > 255 ? value - 255 : value) & 255);
                    _parent._Buffer[_start + 4].SetBit(1, value > 255);
                    _parent.UpdateCHK();
                    OnPropertyChanged(nameof(MaxVF));
                    _parent.OnPropertyChanged(nameof(MaxVF), v != MaxVF);
                }
            }
            /// <summary>
            /// 范围最小水平场频数
            /// </summary>
            public int MinHF
            {
                // Same scheme, using flag bit 2 of _start+4.
                get { return _parent._Buffer[_start + 7] + (_parent._Buffer[_start + 4].GetBit(2) ? 255 : 0); }
                set
                {
                    var v = MinHF;
                    _parent._Buffer[_start + 7] = (byte)((value > 255 ? value - 255 : value) & 255);
                    _parent._Buffer[_start + 4].SetBit(2, value > 255);
                    _parent.UpdateCHK();
                    OnPropertyChanged(nameof(MinHF));
                    _parent.OnPropertyChanged(nameof(MinHF), v != MinHF);
                }
            }
            /// <summary>
            /// 范围最大水平场频数
            /// </summary>
            public int MaxHF
            {
                // Same scheme, using flag bit 3 of _start+4.
                get { return _parent._Buffer[_start + 8] + (_parent._Buffer[_start + 4].GetBit(3) ? 255 : 0); }
                set
                {
                    var v = MaxHF;
                    _parent._Buffer[_start + 8] = (byte)((value > 255 ? value - 255 : value) & 255);
                    _parent._Buffer[_start + 4].SetBit(3, value > 255);
                    _parent.UpdateCHK();
                    OnPropertyChanged(nameof(MaxHF));
                    _parent.OnPropertyChanged(nameof(MaxHF), v != MaxHF);
                }
            }
            /// <summary>
            /// 支持的最大像素时钟（单位：MHz）
            /// </summary>
            public int MaxPixelClock
            {
                // One byte in steps of 10 MHz, so every read is a multiple of 10 up to 2550.
                get { return _parent._Buffer[_start + 9] * 10; }
                set
                {
                    var v = MaxPixelClock;
                    // Integer division truncates, so 165 is stored as 16 and reads back as 160.
                    // From 2560 upward the quotient wraps through & 255, so 2560 stores 0.
                    _parent._Buffer[_start + 9] = (byte)(((value / 10) & 255));
                    _parent.UpdateCHK();
                    OnPropertyChanged(nameof(MaxPixelClock));
                    _parent.OnPropertyChanged(nameof(MaxPixelClock), v != MaxPixelClock);
                }
            }
        }
    }
}
