/*
 * Exposes the byte at offset 2 of a CTA data block as ExtensionCount, writing straight into the
 * parent EDID buffer and then running UpdateCHK and raising change notifications.
 */
using NorreBex.Edid.BA;
using NorreBex.Edid.Ext;
using System;

namespace NorreBex.Edid {
    public partial class Edid {
        public class CTADB_EX_HFEEODB : CTADB {
            /// <summary>
            /// Byte 3 Bit 0-7
            /// Number of Extension Blocks that follow with possibly additional HF-EEODB Extension Blocks
            /// </summary>
            public byte ExtensionCount {
                get => _cta._parent._Buffer[_start + 2];
                set {
                    byte oldV = ExtensionCount;
                    _cta._parent._Buffer[_start + 2] = value;
                    _cta._parent.UpdateCHK();
                    OnPropertyChanged($"{Type}-ExtensionCount", true);
                    // The block's own event always reports a change; the parent's reports one only
                    // if the stored byte now differs.
                    _cta._parent.OnPropertyChanged($"{Type}-ExtensionCount", ExtensionCount != oldV);
                }
            }

            public CTADB_EX_HFEEODB(ExtBlock_CTA parent, int start) : base(parent, start, EnumNodeType.CTADB_EX_HFEEODB) { }
        }
    }
}
