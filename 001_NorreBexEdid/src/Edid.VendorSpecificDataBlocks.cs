/*
 * Exposes the fields of video, vendor-specific, AMD and HDMI data blocks inside a CTA extension as
 * typed properties. Each property reads and writes the parent EDID byte buffer directly, at
 * offsets counted from the block's start index. Almost every setter follows the same order: it
 * captures the old value, writes the byte or bits, recomputes the checksum through UpdateCHK, and
 * then raises a notification on the block and one on the parent, which carries a flag telling
 * whether the stored value really changed. The AMD Version setter zeroes the trailing fields and
 * assigns Count. The HDMI Ex8 latency flags instead move data by two bytes through the CTA block's
 * MoveData, patch the length bytes and rebuild the node tree with UpdateNode.
 */
using NorreBex.Edid.Ext;
using System.Collections.Generic;

namespace NorreBex.Edid;

public partial class Edid
{
	public partial class CTADB_VDB(ExtBlock_CTA parent, int start) : CTADB(parent, start, EnumNodeType.CTADB_VDB)
	{
		/// <summary>
		/// Each video data block keeps its own list.
		/// </summary>
		List<byte> svd = [];
	}

	/// <summary>
	/// Offset 0 of each block is its header byte: the HDMI setters show the tag kept in the top
	/// three bits and the length in the low five. The three OUI bytes follow at offsets 1 to 3, low
	/// byte first.
	/// </summary>
	public class CTADB_VSDB(ExtBlock_CTA parent, int start) : CTADB(parent, start, EnumNodeType.CTADB_VSDB)
	{
		/// <summary>
		/// The parent's flag compares the old value with a fresh read after the write, so writing
		/// the same byte again still recomputes the checksum and raises the block notification, but
		/// it passes false to the parent.
		/// </summary>
		public byte OUI_L
		{
			get => _cta._parent._Buffer[_start + 0x01];
			set
			{
				byte from = this.OUI_L;
				_cta._parent._Buffer[_start + 0x01] = value;

				// The checksum is recomputed before either notification, so any handler that reads
				// the buffer already sees a matching checksum.
				_cta._parent.UpdateCHK();

				OnPropertyChanged($"{Type}-OUI_L");
				_cta._parent.OnPropertyChanged($"{Type}-OUI_L", from != OUI_L);
			}
		}

		public byte OUI_M
		{
			get => _cta._parent._Buffer[_start + 0x02];
			set
			{
				byte from = this.OUI_M;
				_cta._parent._Buffer[_start + 0x02] = value;

				_cta._parent.UpdateCHK();

				OnPropertyChanged($"{Type}-OUI_M");
				_cta._parent.OnPropertyChanged($"{Type}-OUI_M", from != OUI_M);
			}
		}

		public byte OUI_H
		{
			get => _cta._parent._Buffer[_start + 0x03];
			set
			{
				byte from = this.OUI_H;
				_cta._parent._Buffer[_start + 0x03] = value;

				_cta._parent.UpdateCHK();

				OnPropertyChanged($"{Type}-OUI_H");
				_cta._parent.OnPropertyChanged($"{Type}-OUI_H", from != OUI_H);
			}
		}
	}

	/// <summary>
	/// Uses the same OUI layout as the plain vendor block, followed by a version byte at offset 4
	/// and version-dependent fields from offset 5 onward.
	/// </summary>
	public class CTADB_VSDB_AMD(ExtBlock_CTA parent, int start) : CTADB(parent, start, EnumNodeType.CTADB_VSDB_AMD)
	{
		public byte OUI_L
		{
			get => _cta._parent._Buffer[_start + 0x01];
			set
			{
				byte from = this.OUI_L;
				_cta._parent._Buffer[_start + 0x01] = value;

				_cta._parent.UpdateCHK();

				OnPropertyChanged($"{Type}-OUI_L");
				_cta._parent.OnPropertyChanged($"{Type}-OUI_L", from != OUI_L);
			}
		}

		public byte OUI_M
		{
			get => _cta._parent._Buffer[_start + 0x02];
			set
			{
				byte from = this.OUI_M;
				_cta._parent._Buffer[_start + 0x02] = value;

				_cta._parent.UpdateCHK();

				OnPropertyChanged($"{Type}-OUI_M");
				_cta._parent.OnPropertyChanged($"{Type}-OUI_M", from != OUI_M);
			}
		}

		public byte OUI_H
		{
			get => _cta._parent._Buffer[_start + 0x03];
			set
			{
				byte from = this.OUI_H;
				_cta._parent._Buffer[_start + 0x03] = value;

				_cta._parent.UpdateCHK();

				OnPropertyChanged($"{Type}-OUI_H");
				_cta._parent.OnPropertyChanged($"{Type}-OUI_H", from != OUI_H);
			}
		}

		/// <summary>
		/// Changing the version wipes every field after it and resizes the block to fit the new
		/// version.
		/// </summary>
		public byte Version
		{
			get => _cta._parent._Buffer[_start + 0x04];
			set
			{
				byte from = this.Version;
				_cta._parent._Buffer[_start + 0x04] = value;

				// Writing the same version again does nothing beyond storing the byte: no
				// clearing, no checksum update and no notifications.
				if (from != value)
				{
					// Clears offsets 5 through Count inclusive, which is everything after the
					// version byte within the current length, so no fields from the old layout
					// survive the change.
					for (int i = 5; i <= Count; i++)
					{
						_cta._parent._Buffer[_start + i] = 0x00;
					}
					try
					{
						// Maps version 1 to 8 payload bytes, 2 to 13 and 3 to 20. Any other
						// version keeps the old Count, but its fields have already been zeroed.
						if (this.Version == 0x01)
						{
							Count = 8;
						}
						else if (this.Version == 0x02)
						{
							Count = 13;
						}
						else if (this.Version == 0x03)
						{
							Count = 20;
						}
					}
					catch
					{
						// If assigning Count throws, the old version byte is put back before
						// rethrowing, so the version stays as it was.
						_cta._parent._Buffer[_start + 0x04] = from;
						throw;
					}

					_cta._parent.UpdateCHK();

					OnPropertyChanged($"{Type}-Version");
					_cta._parent.OnPropertyChanged($"{Type}-Version", from != this.Version);
				}
			}
		}

		/// <summary>
		/// Reads byte 5 for the flag getters below. The setters write the buffer element itself
		/// rather than going through this property. Bits 4 and 5 have no property.
		/// </summary>
		byte FLG_B5 => _cta._parent._Buffer[_start + 0x05];
		public bool SVFRS
		{
			get => FLG_B5.GetBit(0);
			set
			{
				bool from = this.SVFRS;
				_cta._parent._Buffer[_start + 0x05].SetBit(0, value);

				_cta._parent.UpdateCHK();

				OnPropertyChanged($"{Type}-SVFRS");
				_cta._parent.OnPropertyChanged($"{Type}-SVFRS", from != SVFRS);
			}
		}

		public bool SNCTS
		{
			get => FLG_B5.GetBit(1);
			set
			{
				bool from = this.SNCTS;
				_cta._parent._Buffer[_start + 0x05].SetBit(1, value);

				_cta._parent.UpdateCHK();

				OnPropertyChanged($"{Type}-SNCTS");
				_cta._parent.OnPropertyChanged($"{Type}-SNCTS", from != SNCTS);
			}
		}

		public bool SGBC
		{
			get => FLG_B5.GetBit(2);
			set
			{
				bool from = this.SGBC;
				_cta._parent._Buffer[_start + 0x05].SetBit(2, value);

				_cta._parent.UpdateCHK();

				OnPropertyChanged($"{Type}-SGBC");
				_cta._parent.OnPropertyChanged($"{Type}-SGBC", from != SGBC);
			}
		}

		public bool LDC
		{
			get => FLG_B5.GetBit(3);
			set
			{
				bool from = this.LDC;
				_cta._parent._Buffer[_start + 0x05].SetBit(3, value);

				_cta._parent.UpdateCHK();

				OnPropertyChanged($"{Type}-LDC");
				_cta._parent.OnPropertyChanged($"{Type}-LDC", from != LDC);
			}
		}

		public bool RMS
		{
			get => FLG_B5.GetBit(6);
			set
			{
				bool from = this.RMS;
				_cta._parent._Buffer[_start + 0x05].SetBit(6, value);

				_cta._parent.UpdateCHK();

				OnPropertyChanged($"{Type}-RMS");
				_cta._parent.OnPropertyChanged($"{Type}-RMS", from != RMS);
			}
		}

		public bool FTS
		{
			get => FLG_B5.GetBit(7);
			set
			{
				bool from = this.FTS;
				_cta._parent._Buffer[_start + 0x05].SetBit(7, value);

				_cta._parent.UpdateCHK();

				OnPropertyChanged($"{Type}-FTS");
				_cta._parent.OnPropertyChanged($"{Type}-FTS", from != FTS);
			}
		}

		/// <summary>
		/// MinRR and MaxRR are stored as single raw bytes at offsets 6 and 7, with no scaling.
		/// </summary>
		public byte MinRR
		{
			get => _cta._parent._Buffer[_start + 0x06];
			set
			{
				byte from = this.MinRR;
				_cta._parent._Buffer[_start + 0x06] = value;

				_cta._parent.UpdateCHK();

				OnPropertyChanged($"{Type}-MinRR");
				_cta._parent.OnPropertyChanged($"{Type}-MinRR", from != MinRR);
			}
		}

		public byte MaxRR
		{
			get => _cta._parent._Buffer[_start + 0x07];
			set
			{
				byte from = this.MaxRR;
				_cta._parent._Buffer[_start + 0x07] = value;

				_cta._parent.UpdateCHK();

				OnPropertyChanged($"{Type}-MaxRR");
				_cta._parent.OnPropertyChanged($"{Type}-MaxRR", from != MaxRR);
			}
		}

		/// <summary>
		/// A 10-bit value: the low eight bits sit in byte 0x0E and the top two in bits 0–1 of byte
		/// 0x0F. For example, 300 (0x12C) stores 0x2C in 0x0E and 01 in the low bits of 0x0F.
		/// </summary>
		public int MaxRRv3
		{
			get => (_cta._parent._Buffer[_start + 0x0f] & 0x03) << 8 | _cta._parent._Buffer[_start + 0x0e];
			set
			{
				int from = this.MaxRRv3;
				_cta._parent._Buffer[_start + 0x0e] = (byte)(value & 0xff);
				// Only the low two bits of byte 0x0F are replaced, and its upper six bits are
				// kept. Bits of value above bit 9 are dropped, so 1024 reads back as 0.
				_cta._parent._Buffer[_start + 0x0f] = (byte)(_cta._parent._Buffer[_start + 0x0f] & 0xfc | value >> 8 & 0x03);

				_cta._parent.UpdateCHK();

				OnPropertyChanged($"{Type}-MaxRRv3");
				_cta._parent.OnPropertyChanged($"{Type}-MaxRRv3", from != MaxRRv3);
			}
		}

		/// <summary>
		/// A raw byte at offset 8, stored between the refresh-rate bytes and the flag byte 9.
		/// </summary>
		public byte MccsVcp
		{
			get => _cta._parent._Buffer[_start + 0x08];
			set
			{
				byte from = this.MccsVcp;
				_cta._parent._Buffer[_start + 0x08] = value;

				_cta._parent.UpdateCHK();

				OnPropertyChanged($"{Type}-MccsVcp");
				_cta._parent.OnPropertyChanged($"{Type}-MccsVcp", from != MccsVcp);
			}
		}

		/// <summary>
		/// The flag byte at offset 9. Only bits 3, 4 and 5 have properties here.
		/// </summary>
		byte FLG_B9 => _cta._parent._Buffer[_start + 0x09];
		public bool SGMA22S
		{
			get => FLG_B9.GetBit(3);
			set
			{
				bool from = this.SGMA22S;
				_cta._parent._Buffer[_start + 0x09].SetBit(3, value);

				_cta._parent.UpdateCHK();

				OnPropertyChanged($"{Type}-SGMA22S");
				_cta._parent.OnPropertyChanged($"{Type}-SGMA22S", from != SGMA22S);
			}
		}

		public bool SPQIS
		{
			get => FLG_B9.GetBit(4);
			set
			{
				bool from = this.SPQIS;
				_cta._parent._Buffer[_start + 0x09].SetBit(4, value);

				_cta._parent.UpdateCHK();

				OnPropertyChanged($"{Type}-SPQIS");
				_cta._parent.OnPropertyChanged($"{Type}-SPQIS", from != SPQIS);
			}
		}

		public bool SPQET
		{
			get => FLG_B9.GetBit(5);
			set
			{
				bool from = this.SPQET;
				_cta._parent._Buffer[_start + 0x09].SetBit(5, value);

				_cta._parent.UpdateCHK();

				OnPropertyChanged($"{Type}-SPQET");
				_cta._parent.OnPropertyChanged($"{Type}-SPQET", from != SPQET);
			}
		}

		/// <summary>
		/// Decodes byte 0x0A as 50 · 2^(code/32), rounded to three decimals. Code 0 gives 50, code
		/// 32 gives 100, and code 128 gives 800.
		/// </summary>
		public double MaxMaxLum
		{
			get => System.Math.Round(50d * System.Math.Pow(2d, _cta._parent._Buffer[_start + 0x0A] / 32d), 3);
			set
			{
				double from = this.MaxMaxLum;
				// The inverse of the getter, rounded to the nearest code, so the value read back is
				// stored unchanged. Inputs below 50 or above about 12800 fall outside 0–255 before
				// the byte cast.
				_cta._parent._Buffer[_start + 0x0A] = (byte)System.Math.Round(32d * System.Math.Log(value / 50d, 2d));

				_cta._parent.UpdateCHK();

				OnPropertyChanged($"{Type}-MaxMaxLum");
				_cta._parent.OnPropertyChanged($"{Type}-MaxMaxLum", from != MaxMaxLum);
			}
		}

		public double MinMaxLum
		{
			// Scales MaxMaxLum by (code/255)² and divides by 100. With MaxMaxLum 800 and code 51,
			// that is 800 · 0.04 / 100 = 0.32.
			get => System.Math.Round(MaxMaxLum * System.Math.Pow(_cta._parent._Buffer[_start + 0x0B] / 255d, 2d) / 100d, 3);
			set
			{
				double from = this.MinMaxLum;
				// The encoding depends on the current MaxMaxLum, so set MaxMaxLum first. The sqrt
				// result is rounded to the nearest code.
				_cta._parent._Buffer[_start + 0x0B] = (byte)System.Math.Round(255d * System.Math.Sqrt(value * 100d / MaxMaxLum));

				_cta._parent.UpdateCHK();

				OnPropertyChanged($"{Type}-MinMaxLum");
				_cta._parent.OnPropertyChanged($"{Type}-MinMaxLum", from != MinMaxLum);
			}
		}

		/// <summary>
		/// Uses the same logarithmic encoding as MaxMaxLum, but in byte 0x0C. MinMinLum depends on
		/// it in the same way that MinMaxLum depends on MaxMaxLum.
		/// </summary>
		public double MaxMinLum
		{
			get => System.Math.Round(50d * System.Math.Pow(2d, _cta._parent._Buffer[_start + 0x0C] / 32d), 3);
			set
			{
				double from = this.MaxMinLum;
				// Rounds 32 · log2(value/50) to the nearest code, the inverse of the getter. For
				// example, 400 gives 32 · 3 = 96.
				_cta._parent._Buffer[_start + 0x0C] = (byte)System.Math.Round(32d * System.Math.Log(value / 50d, 2d));

				_cta._parent.UpdateCHK();

				OnPropertyChanged($"{Type}-MaxMinLum");
				_cta._parent.OnPropertyChanged($"{Type}-MaxMinLum", from != MaxMinLum);
			}
		}

		public double MinMinLum
		{
			// Byte 0x0D holds a fraction of MaxMinLum: the result is MaxMinLum · (code/255)² /
			// 100.
			get => System.Math.Round(MaxMinLum * System.Math.Pow(_cta._parent._Buffer[_start + 0x0D] / 255d, 2d) / 100d, 3);
			set
			{
				double from = this.MinMinLum;
				// Because the code is computed against the current MaxMinLum, set MaxMinLum before
				// this value. Changing MaxMinLum afterwards changes what this property reads back,
				// even though byte 0x0D stays the same.
				_cta._parent._Buffer[_start + 0x0D] = (byte)System.Math.Round(255d * System.Math.Sqrt(value * 100d / MaxMinLum));

				_cta._parent.UpdateCHK();

				OnPropertyChanged($"{Type}-MinMinLum");
				_cta._parent.OnPropertyChanged($"{Type}-MinMinLum", from != MinMinLum);
			}
		}

		/// <summary>
		/// A 24-bit little-endian integer in bytes 0x10–0x12. For example, 0x012345 is stored as
		/// 0x45, 0x23, 0x01.
		/// </summary>
		public int MFTIPR
		{
			get => _cta._parent._Buffer[_start + 0x10] | _cta._parent._Buffer[_start + 0x11] << 8 | _cta._parent._Buffer[_start + 0x12] << 16;
			set
			{
				int from = this.MFTIPR;
				// Each byte is masked separately, so any bits above bit 23 are silently dropped.
				_cta._parent._Buffer[_start + 0x10] = (byte)(value & 0xff);
				_cta._parent._Buffer[_start + 0x11] = (byte)(value >> 8 & 0xff);
				_cta._parent._Buffer[_start + 0x12] = (byte)(value >> 16 & 0xff);

				_cta._parent.UpdateCHK();

				OnPropertyChanged($"{Type}-MFTIPR");
				_cta._parent.OnPropertyChanged($"{Type}-MFTIPR", from != MFTIPR);
			}
		}

		/// <summary>
		/// Bit 7 of byte 0x13 shares the byte with ASIO, which uses the low seven bits.
		/// </summary>
		public bool ASIOS
		{
			get => _cta._parent._Buffer[_start + 0x13].GetBit(7);
			set
			{
				bool from = this.ASIOS;
				_cta._parent._Buffer[_start + 0x13].SetBit(7, value);

				_cta._parent.UpdateCHK();

				OnPropertyChanged($"{Type}-ASIOS");
				_cta._parent.OnPropertyChanged($"{Type}-ASIOS", from != ASIOS);
			}
		}

		public byte ASIO
		{
			get => (byte)(_cta._parent._Buffer[_start + 0x13] & 0x7f);
			set
			{
				byte from = this.ASIO;
				// Keeps bit 7 (ASIOS) and replaces only the low seven bits. For example, with byte
				// 0x85, writing 3 gives 0x83, and any value above 127 loses its top bit.
				_cta._parent._Buffer[_start + 0x13] = (byte)(_cta._parent._Buffer[_start + 0x13] & 0x80 | value & 0x7f);

				_cta._parent.UpdateCHK();

				OnPropertyChanged($"{Type}-ASIO");
				_cta._parent.OnPropertyChanged($"{Type}-ASIO", from != ASIO);
			}
		}
	}

	public partial class CTADB_VSDB_HDMI : CTADB
	{
		/// <summary>
		/// Uses the same OUI layout as the other vendor blocks. After it come the four nibbles of a
		/// dotted address in bytes 4 and 5, high nibble first.
		/// </summary>
		public byte OUI_L
		{
			get => _cta._parent._Buffer[_start + 0x01];
			set
			{
				byte from = this.OUI_L;
				_cta._parent._Buffer[_start + 0x01] = value;

				_cta._parent.UpdateCHK();

				OnPropertyChanged($"{Type}-OUI_L");
				_cta._parent.OnPropertyChanged($"{Type}-OUI_L", from != OUI_L);
			}
		}

		public byte OUI_M
		{
			get => _cta._parent._Buffer[_start + 0x02];
			set
			{
				byte from = this.OUI_M;
				_cta._parent._Buffer[_start + 0x02] = value;

				_cta._parent.UpdateCHK();

				OnPropertyChanged($"{Type}-OUI_M");
				_cta._parent.OnPropertyChanged($"{Type}-OUI_M", from != OUI_M);
			}
		}

		public byte OUI_H
		{
			get => _cta._parent._Buffer[_start + 0x03];
			set
			{
				byte from = this.OUI_H;
				_cta._parent._Buffer[_start + 0x03] = value;

				_cta._parent.UpdateCHK();

				OnPropertyChanged($"{Type}-OUI_H");
				_cta._parent.OnPropertyChanged($"{Type}-OUI_H", from != OUI_H);
			}
		}

		/// <summary>
		/// PhyA and PhyB share byte 4 as its high and low nibbles. PhyC and PhyD do the same in
		/// byte 5. Each setter masks the value to four bits, so 0x1F is stored as 0xF.
		/// </summary>
		public byte PhyA
		{
			get => _cta._parent._Buffer[_start + 0x04].GetBits(4, 7);
			set
			{
				byte from = this.PhyA;
				_cta._parent._Buffer[_start + 0x04].SetBits(4, 7, (byte)(value & 0x0f));

				_cta._parent.UpdateCHK();

				OnPropertyChanged($"{Type}-PhyA");
				_cta._parent.OnPropertyChanged($"{Type}-PhyA", from != PhyA);
			}
		}

		public byte PhyB
		{
			get => _cta._parent._Buffer[_start + 0x04].GetBits(0, 3);
			set
			{
				byte from = this.PhyB;
				_cta._parent._Buffer[_start + 0x04].SetBits(0, 3, (byte)(value & 0x0f));

				_cta._parent.UpdateCHK();

				OnPropertyChanged($"{Type}-PhyB");
				_cta._parent.OnPropertyChanged($"{Type}-PhyB", from != PhyB);
			}
		}

		public byte PhyC
		{
			get => _cta._parent._Buffer[_start + 0x05].GetBits(4, 7);
			set
			{
				byte from = this.PhyC;
				_cta._parent._Buffer[_start + 0x05].SetBits(4, 7, (byte)(value & 0x0f));

				_cta._parent.UpdateCHK();

				OnPropertyChanged($"{Type}-PhyC");
				_cta._parent.OnPropertyChanged($"{Type}-PhyC", from != PhyC);
			}
		}

		public byte PhyD
		{
			get => _cta._parent._Buffer[_start + 0x05].GetBits(0, 3);
			set
			{
				byte from = this.PhyD;
				_cta._parent._Buffer[_start + 0x05].SetBits(0, 3, (byte)(value & 0x0f));

				_cta._parent.UpdateCHK();

				OnPropertyChanged($"{Type}-PhyD");
				_cta._parent.OnPropertyChanged($"{Type}-PhyD", from != PhyD);
			}
		}

		/// <summary>
		/// The notification names drop the Ex6_ prefix (here "DVIDual"), so listeners must match
		/// these strings rather than the property names.
		/// </summary>
		public bool Ex6_DVIDual
		{
			get => _cta._parent._Buffer[_start + 0x06].GetBit(0);
			set
			{
				bool from = this.Ex6_DVIDual;
				_cta._parent._Buffer[_start + 0x06].SetBit(0, value);

				_cta._parent.UpdateCHK();

				OnPropertyChanged($"{Type}-DVIDual");
				_cta._parent.OnPropertyChanged($"{Type}-DVIDual", from != Ex6_DVIDual);
			}
		}

		public bool Ex6_DCY444
		{
			get => _cta._parent._Buffer[_start + 0x06].GetBit(3);
			set
			{
				bool from = this.Ex6_DCY444;
				_cta._parent._Buffer[_start + 0x06].SetBit(3, value);

				_cta._parent.UpdateCHK();

				OnPropertyChanged($"{Type}-DCY444");
				_cta._parent.OnPropertyChanged($"{Type}-DCY444", from != Ex6_DCY444);
			}
		}

		public bool Ex6_DC30bit
		{
			get => _cta._parent._Buffer[_start + 0x06].GetBit(4);
			set
			{
				bool from = this.Ex6_DC30bit;
				_cta._parent._Buffer[_start + 0x06].SetBit(4, value);

				_cta._parent.UpdateCHK();

				OnPropertyChanged($"{Type}-DC30bit");
				_cta._parent.OnPropertyChanged($"{Type}-DC30bit", from != Ex6_DC30bit);
			}
		}

		public bool Ex6_DC36bit
		{
			get => _cta._parent._Buffer[_start + 0x06].GetBit(5);
			set
			{
				bool from = this.Ex6_DC36bit;
				_cta._parent._Buffer[_start + 0x06].SetBit(5, value);

				_cta._parent.UpdateCHK();

				OnPropertyChanged($"{Type}-DC36bit");
				_cta._parent.OnPropertyChanged($"{Type}-DC36bit", from != Ex6_DC36bit);
			}
		}

		public bool Ex6_DC48bit
		{
			get => _cta._parent._Buffer[_start + 0x06].GetBit(6);
			set
			{
				bool from = this.Ex6_DC48bit;
				_cta._parent._Buffer[_start + 0x06].SetBit(6, value);

				_cta._parent.UpdateCHK();

				OnPropertyChanged($"{Type}-DC48bit");
				_cta._parent.OnPropertyChanged($"{Type}-DC48bit", from != Ex6_DC48bit);
			}
		}

		public bool Ex6_SupportsAI
		{
			get => _cta._parent._Buffer[_start + 0x06].GetBit(7);
			set
			{
				bool from = this.Ex6_SupportsAI;
				_cta._parent._Buffer[_start + 0x06].SetBit(7, value);

				_cta._parent.UpdateCHK();

				OnPropertyChanged($"{Type}-SupportsAI");
				_cta._parent.OnPropertyChanged($"{Type}-SupportsAI", from != Ex6_SupportsAI);
			}
		}

		/// <summary>
		/// Byte 7 counts units of 5, so the getter multiplies by 5. The setter uses integer
		/// division, which rounds down: 343 stores 68 and reads back as 340.
		/// </summary>
		public int Ex7_MaxTMDSClk
		{
			get => _cta._parent._Buffer[_start + 0x07] * 5;
			set
			{
				int from = this.Ex7_MaxTMDSClk;
				_cta._parent._Buffer[_start + 0x07] = (byte)(value / 5);

				_cta._parent.UpdateCHK();

				OnPropertyChanged($"{Type}-MaxTMDSClk");
				_cta._parent.OnPropertyChanged($"{Type}-MaxTMDSClk", from != Ex7_MaxTMDSClk);
			}
		}

		/// <summary>
		/// The four flags in bits 0–3 of byte 8 are plain bit writes. Bits 5–7 below also change
		/// the size of the block.
		/// </summary>
		public bool Ex8_CNC0
		{
			get => _cta._parent._Buffer[_start + 0x08].GetBit(0);
			set
			{
				bool from = this.Ex8_CNC0;
				_cta._parent._Buffer[_start + 0x08].SetBit(0, value);

				_cta._parent.UpdateCHK();

				OnPropertyChanged($"{Type}-CNC0");
				_cta._parent.OnPropertyChanged($"{Type}-CNC0", from != Ex8_CNC0);
			}
		}

		public bool Ex8_CNC1
		{
			get => _cta._parent._Buffer[_start + 0x08].GetBit(1);
			set
			{
				bool from = this.Ex8_CNC1;
				_cta._parent._Buffer[_start + 0x08].SetBit(1, value);

				_cta._parent.UpdateCHK();

				OnPropertyChanged($"{Type}-CNC1");
				_cta._parent.OnPropertyChanged($"{Type}-CNC1", from != Ex8_CNC1);
			}
		}

		public bool Ex8_CNC2
		{
			get => _cta._parent._Buffer[_start + 0x08].GetBit(2);
			set
			{
				bool from = this.Ex8_CNC2;
				_cta._parent._Buffer[_start + 0x08].SetBit(2, value);

				_cta._parent.UpdateCHK();

				OnPropertyChanged($"{Type}-CNC2");
				_cta._parent.OnPropertyChanged($"{Type}-CNC2", from != Ex8_CNC2);
			}
		}

		public bool Ex8_CNC3
		{
			get => _cta._parent._Buffer[_start + 0x08].GetBit(3);
			set
			{
				bool from = this.Ex8_CNC3;
				_cta._parent._Buffer[_start + 0x08].SetBit(3, value);

				_cta._parent.UpdateCHK();

				OnPropertyChanged($"{Type}-CNC3");
				_cta._parent.OnPropertyChanged($"{Type}-CNC3", from != Ex8_CNC3);
			}
		}

		/// <summary>
		/// Toggling this flag inserts or removes two bytes at HvpAddr, grows or shrinks the block,
		/// and rebuilds the node tree.
		/// </summary>
		public bool Ex8_HVP
		{
			get => _cta._parent._Buffer[_start + 0x08].GetBit(5);
			set
			{
				// Returning early when the flag already has this value keeps a repeated write from
				// shifting the data a second time.
				if (Ex8_HVP == value) return;
				int from = Count;

				// Turning the flag on moves data from HvpAddr to HvpAddr+2, which opens a two-byte
				// gap. Turning it off moves it back and closes the gap. Both offsets are reduced
				// modulo 0x80 before being passed to MoveData.
				int src = value ? (HvpAddr % 0x80) : ((HvpAddr + 0x02) % 0x80);
				int dst = value ? ((HvpAddr + 0x02) % 0x80) : (HvpAddr % 0x80);
				int cnt = value ? 0b10 : -0b10;

				// The flag and both length bytes are changed only when MoveData reports success.
				// Otherwise the buffer keeps its old flag and length.
				if (_cta.MoveData(src,dst))
				{
					_cta._parent._Buffer[_start + 0x08].SetBit(5, value);
					// Keeps the tag bits (0xE0) and writes the new length into the low five bits.
					// For example, a header of 0x6B (length 11) becomes 0x6D when two bytes are
					// added.
					_cta._parent._Buffer[_start] = (byte)(_cta._parent._Buffer[_start] & 0xE0 | (from + cnt));
					// Byte 2 of the CTA block is adjusted by the same two bytes. For removal,
					// (byte)(-2) is 0xFE, and adding it wraps around to subtract 2.
					_cta._parent._Buffer[_cta.StartIdx + 0x02] += (byte)cnt;
					
					_cta._parent.UpdateNode();
					// Count is reread after UpdateNode, so the flag tells listeners whether the
					// length actually changed.
					_cta._parent.OnPropertyChanged($"UpdateNode_{Type}", from != Count);
				}
			
				// This notification is raised even when MoveData fails. In that case Count is
				// unchanged and the flag is false.
				_cta._parent.OnPropertyChanged($"{Type}-HVP", from != Count);
			}
		}

		/// <summary>
		/// Follows the same insert-or-remove pattern as Ex8_HVP, but with bit 6 and the gap at
		/// IlfpAddr.
		/// </summary>
		public bool Ex8_ILFP
		{
			get => _cta._parent._Buffer[_start + 0x08].GetBit(6);
			set
			{
				if (Ex8_ILFP == value) return;
				int from = Count;

				int src = value ? (IlfpAddr % 0x80) : ((IlfpAddr + 0x02) % 0x80);
				int dst = value ? ((IlfpAddr + 0x02) % 0x80) : (IlfpAddr % 0x80);
				int cnt = value ? 0b10 : -0b10;

				// On success, the bit, the header length and CTA byte 2 are all updated together
				// before the tree is rebuilt.
				if (_cta.MoveData(src,dst))
				{
					_cta._parent._Buffer[_start + 0x08].SetBit(6, value);
					_cta._parent._Buffer[_start] = (byte)(_cta._parent._Buffer[_start] & 0xE0 | (from + cnt));
					_cta._parent._Buffer[_cta.StartIdx + 0x02] += (byte)cnt;
					
					_cta._parent.UpdateNode();
					_cta._parent.OnPropertyChanged($"UpdateNode_{Type}", from != Count);
				}

				_cta._parent.OnPropertyChanged($"{Type}-ILFP", from != Count);
			}
		}

		/// <summary>
		/// Follows the same pattern as Ex8_HVP, but with bit 7 and the gap at lfpAddr.
		/// </summary>
		public bool Ex8_LFP
		{
			get => _cta._parent._Buffer[_start + 0x08].GetBit(7);
			set
			{
				if (Ex8_LFP == value) return;
				int from = Count;

				int src = value ? (lfpAddr % 0x80) : ((lfpAddr + 0x02) % 0x80);
				int dst = value ? ((lfpAddr + 0x02) % 0x80) : (lfpAddr % 0x80);
				int cnt = value ? 0b10 : -0b10;

				if (_cta.MoveData(src,dst))
				{
					_cta._parent._Buffer[_start + 0x08].SetBit(7, value);
					// As with the other two flags, the new length is written into the low five
					// bits of the header, and the tag bits are kept.
					_cta._parent._Buffer[_start] = (byte)(_cta._parent._Buffer[_start] & 0xE0 | (from + cnt));
					_cta._parent._Buffer[_cta.StartIdx + 0x02] += (byte)cnt;

					_cta._parent.UpdateNode();
					_cta._parent.OnPropertyChanged($"UpdateNode_{Type}", from != Count);
				}

				_cta._parent.OnPropertyChanged($"{Type}-LFP", from != Count);
			}
		}

		/// <summary>
		/// A raw byte read from the fixed offset 9, with no scaling applied.
		/// </summary>
		public byte Ex9_VLData
		{
			get => _cta._parent._Buffer[_start + 0x09];
			set
			{
				byte from = this.Ex9_VLData;
				_cta._parent._Buffer[_start + 0x09] = value;

				_cta._parent.UpdateCHK();

				OnPropertyChanged($"{Type}-VLData");
				_cta._parent.OnPropertyChanged($"{Type}-VLData", from != Ex9_VLData);
			}
		}

		/// <summary>
		/// A raw byte read from the fixed offset 0x0A. Like Ex9_VLData, its offset does not change
		/// when the Ex8 flags insert or remove bytes.
		/// </summary>
		public byte Ex10_ALData
		{
			get => _cta._parent._Buffer[_start + 0x0A];
			set
			{
				byte from = this.Ex10_ALData;
				_cta._parent._Buffer[_start + 0x0A] = value;

				_cta._parent.UpdateCHK();

				OnPropertyChanged($"{Type}-ALData");
				_cta._parent.OnPropertyChanged($"{Type}-ALData", from != Ex10_ALData);
			}
		}
	}
}
