using NorreBex.Edid.Ext;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NorreBex.Edid
{
    public partial class Edid : EdidChangedPropertyNotify
    {
        /// <summary>
        /// The EDID bytes, whole 128-byte blocks. Every view below reads and writes them in place.
        /// </summary>
        private byte[] _Buffer;

        /// <summary>
        /// The four 18-byte descriptors of the base block.
        /// </summary>
        public List<Descriptor> BaseDescriptors { get; private set; }

        /// <summary>
        /// One object per extension block in use.
        /// </summary>
        public List<ExtBlock> ExtBlocks { get; private set; }

        /// <summary>
        /// The node tree: one root node per 128-byte block in use.
        /// </summary>
        public List<EdidNode> Nodes { get; private set; }

        public Edid(byte[] edid)
        {
            if (edid.Length < 128)
                throw new ArgumentException("EDID must hold at least one 128-byte block");
            _Buffer = edid.Take(edid.Length / 128 * 128).ToArray();
            BuildNodes();
        }

        public Edid(List<byte> edid) : this(edid.ToArray())
        {
        }

        /// <summary>
        /// A copy of the blocks in use.
        /// </summary>
        public byte[] EdidData => _Buffer.Take((ExtBlockCount + 1) * 128).ToArray();

        public byte VersionMajor => _Buffer[0x12];

        public byte VersionMinor => _Buffer[0x13];

        public bool IsDigital => _Buffer[0x14].GetBit(7);

        /// <summary>
        /// Refreshes the checksums, then rebuilds the node tree and every list that hangs on
        /// positions from the bytes as they are now. Call it after data has moved.
        /// </summary>
        public void UpdateNode()
        {
            UpdateCHK();
            BuildNodes();
        }

        private void BuildNodes()
        {
            BaseDescriptors = new List<Descriptor>();
            foreach (var start in new[] { 0x36, 0x48, 0x5A, 0x6C })
                BaseDescriptors.Add(GetDescriptor(start));

            ExtBlocks = new List<ExtBlock>();
            for (var i = 128; i <= ExtBlockCount * 128; i += 128)
            {
                switch (_Buffer[i])
                {
                    case 0x02: ExtBlocks.Add(new ExtBlock_CTA(this, i)); break;
                    case 0x70: ExtBlocks.Add(new ExtBlock(this, i, EnumNodeType.DIDBlock)); break;
                    case 0xF0: ExtBlocks.Add(new ExtBlock(this, i, EnumNodeType.MAPBlock)); break;
                    default: ExtBlocks.Add(new ExtBlock(this, i, EnumNodeType.Unknown)); break;
                }
            }

            var root = new EdidNode("Base Block", 0, 128, EnumNodeType.BASEBlock);
            root.SubNode.Add(new EdidNode("Header", 0x00, 8, EnumNodeType.Header));
            root.SubNode.Add(new EdidNode("General Info", 0x08, 12, EnumNodeType.GeneralInfo));
            root.SubNode.Add(new EdidNode("Basic Display Parameters", 0x14, 5, EnumNodeType.BasicDisplayParameters));
            root.SubNode.Add(new EdidNode("Color Characteristics", 0x19, 10, EnumNodeType.ColorCharacteristics));
            root.SubNode.Add(new EdidNode("Established Timings", 0x23, 3, EnumNodeType.EstablishedTimings));
            root.SubNode.Add(new EdidNode("Standard Timings", 0x26, 16, EnumNodeType.StandardTimings));
            var descriptors = new EdidNode("Descriptors", 0x36, 72, EnumNodeType.BaseDescriptors);
            descriptors.SubNode.AddRange(BaseDescriptors.Select(d => d.GetEdidNode()));
            root.SubNode.Add(descriptors);

            Nodes = new List<EdidNode> { root };
            Nodes.AddRange(ExtBlocks.Select(b => b.GetEdidNode()));
        }

        /// <summary>
        /// A non-zero pixel clock makes a detailed timing; otherwise the tag in byte 3 says what
        /// the display descriptor holds.
        /// </summary>
        private Descriptor GetDescriptor(int start)
        {
            if (_Buffer[start] != 0 || _Buffer[start + 1] != 0)
                return new Descriptor_DetailedTiming(this, start);

            var type = (EnumDescType)_Buffer[start + 3];
            switch (type)
            {
                case EnumDescType.DisplaySerialNumber:
                case EnumDescType.DisplayDataString:
                case EnumDescType.DisplayProductName:
                    return new Descriptor_String(this, start, type);
                case EnumDescType.DisplayRangeLimits:
                    return new Descriptor_RangeLimits(this, start);
                case EnumDescType.AdditionalWhitePoint:
                    return new Descriptor_WhitePoint(this, start);
                default:
                    return new Descriptor(this, start, type);
            }
        }

        /// <summary>
        /// An 18-byte descriptor at _start of the parent's buffer.
        /// </summary>
        public class Descriptor : EdidChangedPropertyNotify
        {
            protected Edid _parent;
            protected int _start;
            protected EnumDescType _eType;

            /// <summary>
            /// Setting the kind stores it and applies it to the bytes.
            /// </summary>
            public EnumDescType Type
            {
                get => _eType;
                set
                {
                    var oldValue = _eType;
                    _eType = value;
                    Apply();
                    OnPropertyChanged(nameof(Type));
                    _parent.OnPropertyChanged(nameof(Type), oldValue != _eType);
                }
            }

            public Descriptor(Edid parent, int firstByte, EnumDescType type)
            {
                _parent = parent;
                _start = firstByte;
                _eType = type;
            }

            /// <summary>
            /// Writes a display descriptor's bytes 0-4 as 00 00 00 tag 00, then the checksum.
            /// </summary>
            protected virtual void Apply()
            {
                _parent._Buffer[_start + 0] = 0x00; _parent._Buffer[_start + 1] = 0x00;
                _parent._Buffer[_start + 2] = 0x00; _parent._Buffer[_start + 3] = (byte)_eType;
                _parent._Buffer[_start + 4] = 0x00;
                _parent.UpdateCHK();
            }

            public EdidNode GetEdidNode()
            {
                EnumNodeType type;
                switch (_eType)
                {
                    case EnumDescType.DetailedTiming: type = EnumNodeType.DetailedTiming; break;
                    case EnumDescType.DisplayRangeLimits: type = EnumNodeType.DisplayRangeLimits; break;
                    case EnumDescType.DisplayProductName: type = EnumNodeType.DisplayProductName; break;
                    case EnumDescType.DisplaySerialNumber: type = EnumNodeType.DisplaySerialNumber; break;
                    case EnumDescType.DisplayDataString: type = EnumNodeType.DisplayDataString; break;
                    case EnumDescType.AdditionalWhitePoint: type = EnumNodeType.AdditionalWhitePointData; break;
                    case EnumDescType.CustomTiming: type = EnumNodeType.AdditionalStandardTimings; break;
                    case EnumDescType.Dummy: type = EnumNodeType.DescriptorDummy; break;
                    default: type = EnumNodeType.Unknown; break;
                }
                return new EdidNode(type.ToString(), _start, 18, type);
            }
        }

        /// <summary>
        /// One 128-byte extension block, starting at StartIdx of the parent's buffer.
        /// </summary>
        public class ExtBlock
        {
            internal Edid _parent;

            public int StartIdx { get; }

            public EnumNodeType Type { get; }

            public ExtBlock(Edid parent, int start, EnumNodeType type)
            {
                _parent = parent;
                StartIdx = start;
                Type = type;
            }

            /// <summary>
            /// A DisplayID block holds 5 bytes of header, then data blocks (tag, revision, length,
            /// payload) over the section length in byte 2.
            /// </summary>
            public virtual EdidNode GetEdidNode()
            {
                var node = new EdidNode(Type.ToString(), StartIdx, 128, Type);
                if (Type == EnumNodeType.DIDBlock)
                {
                    var end = StartIdx + 5 + _parent._Buffer[StartIdx + 2];
                    node.SubNode.Add(new EdidNode("DisplayID General", StartIdx, 5, EnumNodeType.DIDGeneral));
                    var blocks = new EdidNode("DisplayID Data Blocks", StartIdx + 5, end - StartIdx - 5, EnumNodeType.DIDDataBlocks);
                    for (var i = StartIdx + 5; i < end; i += 3 + _parent._Buffer[i + 2])
                    {
                        var type = _parent._Buffer[i] == 0x03 ? EnumNodeType.DIDDB_TT_1 : _parent._Buffer[i] == 0x22 ? EnumNodeType.DIDDB_TT_7 : EnumNodeType.Unknown;
                        blocks.SubNode.Add(new EdidNode($"DisplayID Data Block 0x{_parent._Buffer[i]:X2}", i, 3 + _parent._Buffer[i + 2], type));
                    }
                    node.SubNode.Add(blocks);
                }
                return node;
            }
        }

        /// <summary>
        /// A CTA-861 extension block: data blocks from offset 4 up to the offset in byte 2, then
        /// detailed timings up to the checksum.
        /// </summary>
        public class ExtBlock_CTA : ExtBlock
        {
            public List<CTADB> DataBlocks { get; } = new List<CTADB>();

            public List<Descriptor_DetailedTiming> DetailedTimings { get; } = new List<Descriptor_DetailedTiming>();

            public ExtBlock_CTA(Edid parent, int start) : base(parent, start, EnumNodeType.CTABlock)
            {
                var dtd = parent._Buffer[start + 2];
                for (var i = 4; i < dtd; i += 1 + (parent._Buffer[start + i] & 0x1F))
                    DataBlocks.Add(CTADB.GetCTADataBlock(this, start + i));
                for (var i = dtd; dtd >= 4 && i + 18 <= 127 && (parent._Buffer[start + i] | parent._Buffer[start + i + 1]) != 0; i += 18)
                    DetailedTimings.Add(new Descriptor_DetailedTiming(parent, start + i));
            }

            /// <summary>
            /// Moves the bytes from offset <paramref name="from"/> up to the checksum so that they
            /// start at <paramref name="to"/> (offsets inside this block). Growing needs as many
            /// zero padding bytes just before the checksum, else nothing changes and false is
            /// returned; the gap it opens is zeroed. Shrinking zero-fills the freed end.
            /// </summary>
            public bool MoveData(int from, int to)
            {
                var buf = _parent._Buffer;
                int end = StartIdx + 127, distance = to - from;
                for (var i = end - distance; i < end; i++)
                {
                    if (buf[i] != 0)
                        return false;
                }
                Array.Copy(buf, StartIdx + from, buf, StartIdx + to, 127 - Math.Max(from, to));
                Array.Clear(buf, distance > 0 ? StartIdx + from : end + distance, Math.Abs(distance));
                return true;
            }

            public override EdidNode GetEdidNode()
            {
                var node = base.GetEdidNode();
                var dtd = _parent._Buffer[StartIdx + 2];
                node.SubNode.Add(new EdidNode("CTA General", StartIdx, 4, EnumNodeType.CTAGeneral));
                var blocks = new EdidNode("CTA Data Blocks", StartIdx + 4, Math.Max(dtd - 4, 0), EnumNodeType.CTADataBlocks);
                blocks.SubNode.AddRange(DataBlocks.Select(b => b.GetEdidNode()));
                node.SubNode.Add(blocks);
                var timings = new EdidNode("CTA Detailed Timings", StartIdx + dtd, 18 * DetailedTimings.Count, EnumNodeType.CTADetailedTimings);
                timings.SubNode.AddRange(DetailedTimings.Select(d => d.GetEdidNode()));
                node.SubNode.Add(timings);
                return node;
            }
        }
    }
}
