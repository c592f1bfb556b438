using NorreBex.Edid.BA;
using NorreBex.Edid.Ext;
using System;

namespace NorreBex.Edid {
    public partial class Edid {
        /// <summary>
        /// The capability map follows the header as a bit array, one bit per entry index, least
        /// significant bit first within each byte.
        /// </summary>
        public class CTADB_EX_YCC420CMDB : CTADB {
            /// <summary>
            /// Set the Index index in the DataBlock to Enable
            /// </summary>
            /// <param name="index">index of the entry in the Data Block to set Enabled</param>
            public void SetEnable(int index, bool enable) {
                // With a Count of 1 there are no map bytes to write, so the call does nothing.
                if (Count == 1) //Capability Map not used if only one svd already in the CTA Block
                    return;
                // Example: index 10 gives map byte 2, bit 2; that map byte lies at buffer offset
                // _start + 1 + 2.
                int bitArrayStart = (index / 8) + 1; //Divide by 8 for each byte, add one for first byte which contains DataBlockHeader
                int bitArrayOffset = index % 8; //remainder over 8, start bit index
                // An index past the map bytes is ignored silently, so callers get no error for an
                // out-of-range entry.
                if (bitArrayStart >= Count) //Requested the bit beyond the scope in the structure
                    return;
                var oldV = IsEnable(index);
                _cta._parent._Buffer[_start + 1 + bitArrayStart].SetBit(bitArrayOffset, enable);
                _cta._parent.UpdateCHK();
                // Only the parent is notified here, and the event name carries the index, for
                // example "-10".
                _cta._parent.OnPropertyChanged($"{Type}-{index}", oldV != IsEnable(index));
            }
            /// <summary>
            /// Determine if capability map index is enabled
            /// </summary>
            /// <param name="index">index of the data block to determine if it is enabled</param>
            /// <returns>True if enabled</returns>
            public bool IsEnable(int index) {
                // With no map bytes, every entry is treated as enabled.
                if (Count == 1) //Capability Map not used if only one svd already in the CTA Block
                    return true;
                int bitArrayStart = (index / 8) + 1; //Divide by 8 for each byte, add one for first byte which contains DataBlockHeader
                int bitArrayOffset = index % 8; //remainder over 8, start bit index
                // Indexes past the map read as disabled rather than throwing.
                if (bitArrayStart >= Count)
                    return false;
                return _cta._parent._Buffer[_start + 1 + bitArrayStart].GetBit(bitArrayOffset);
            }

            public CTADB_EX_YCC420CMDB(ExtBlock_CTA parent, int start) : base(parent, start, EnumNodeType.CTADB_EX_YCC420CMDB) { }

        }
    }
}
