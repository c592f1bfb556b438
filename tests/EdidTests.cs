/*
 * Parses the EdidSample bytes, a base block followed by one CTA-861 extension, into Edid objects
 * and checks the values they read. It also checks that edits write the expected bytes with valid
 * checksums and raise change events only for real changes. Other tests resize CTA data blocks and
 * check that everything after the block moves, including the DTD offset, and that the node tree
 * follows. Cta and Block fetch the extension and a data block by type from the Edid as it stands.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NorreBex.Edid;
using NorreBex.Edid.Ext;
using Xunit;

namespace NorreBex.Tests
{
    public class EdidTests
    {
        /// <summary>
        /// Single throws unless exactly one extension block is in use, so a test that appends a
        /// block cannot use this helper.
        /// </summary>
        static Edid.Edid.ExtBlock_CTA Cta(Edid.Edid edid) => (Edid.Edid.ExtBlock_CTA)edid.ExtBlocks.Single();

        /// <summary>
        /// Single also fails if two data blocks of type T exist; every test here expects exactly
        /// one.
        /// </summary>
        static T Block<T>(Edid.Edid edid) where T : Edid.Edid.CTADB => Cta(edid).DataBlocks.OfType<T>().Single();

        [Fact]
        public void BaseBlockValuesReadBack()
        {
            // A List<byte> goes through the second constructor, which passes an array to the
            // first.
            var edid = new Edid.Edid(EdidSample.Bytes().ToList());

            Assert.Equal(((byte)1, (byte)3), (edid.VersionMajor, edid.VersionMinor));
            Assert.True(edid.IsDigital);
            Assert.Equal("NorreBex 27", edid.DisplayProductName);
            Assert.Equal("NBX0001", edid.DisplaySerialNumber);
            Assert.Equal((1920, 1080), (edid.PreferredPixels_H, edid.PreferredPixels_V));
            Assert.Equal(new[] { new[] { 600, 340 }, new[] { 600, 340 } }, edid.ImageSize);
            Assert.Equal(EnumColorEncodingFormats.RGB444_YCrCb444, edid.FS_ColorEncodingFormats);
            Assert.True(edid.GetStdTiming(0, out var h, out var v, out var ar, out var rate));
            Assert.Equal((1920, 1080, EnumStdImgAR.AR_16_9, 60), (h, v, ar, rate));
            // The four base descriptors are typed as GetDescriptor picks them: slot 0 has a
            // non-zero pixel clock, and the other slots carry the range limits, product name and
            // serial number tags.
            Assert.Equal(new[] { typeof(Edid.Edid.Descriptor_DetailedTiming), typeof(Edid.Edid.Descriptor_RangeLimits), typeof(Edid.Edid.Descriptor_String), typeof(Edid.Edid.Descriptor_String) },
                edid.BaseDescriptors.Select(d => d.GetType()));
            Assert.Equal(148.5, ((Edid.Edid.Descriptor_DetailedTiming)edid.BaseDescriptors[0]).PixelClock);
        }

        [Fact]
        public void ShortDataIsRefused()
        {
            // 127 bytes is one short of a whole block, the least the constructor accepts.
            Assert.Throws<ArgumentException>(() => new Edid.Edid(new byte[127]));
        }

        [Fact]
        public void EditsKeepChecksumsAndNotifyOnlyOnRealChange()
        {
            var edid = new Edid.Edid(EdidSample.Bytes());
            var names = new List<string>();
            edid.PropertyChanged += (s, e) => names.Add(e.PropertyName);

            edid.DisplayProductName = "Bench 1";
            // The HF block's edit arrives on the Edid's own event under a name prefixed with the
            // block's type, as the asserts below check.
            Block<Edid.Edid.CTADB_VSDB_HF>(edid).MaxTMDSClock = 340;

            Assert.Equal("Bench 1", edid.DisplayProductName);
            Assert.Equal(340, Block<Edid.Edid.CTADB_VSDB_HF>(edid).MaxTMDSClock);
            Assert.Contains("DisplayProductName", names);
            Assert.Contains("CTADB_VSDB_HF-MaxTMDSClock", names);
            // Both edits left every block summing to a valid checksum.
            Assert.True(EdidSample.ChecksumsHold(edid.EdidData));

            names.Clear();
            // Writing the same values again must raise nothing: the stored value does not change,
            // and OnPropertyChanged drops any event whose changed flag is false.
            edid.DisplayProductName = "Bench 1";
            Block<Edid.Edid.CTADB_VSDB_HF>(edid).MaxTMDSClock = 340;
            Assert.DoesNotContain("DisplayProductName", names);
            Assert.DoesNotContain("CTADB_VSDB_HF-MaxTMDSClock", names);
        }

        [Fact]
        public void ValuesAreStoredAtTheirNearestCode()
        {
            var bytes = EdidSample.Bytes();
            // Slot 0x6C becomes an additional white point descriptor (tag 0xFB) with gamma byte
            // 0x78, and known bytes go in at 0xBA. FixChecksums repairs the block sums after these
            // hand edits.
            EdidSample.Put(bytes, 0x6C, 0x00, 0x00, 0x00, 0xFB, 0x00, 0x01, 0x00, 0x50, 0x54, 0x78);
            EdidSample.Put(bytes, 0xBA, 0x78, 0x07);
            EdidSample.FixChecksums(bytes);
            var edid = new Edid.Edid(bytes);
            var hdr = Block<Edid.Edid.CTADB_EX_HSMDB>(edid);
            var whitePoint = ((Edid.Edid.Descriptor_WhitePoint)edid.BaseDescriptors[3]).WhitePointDescriptors[0];
            var dtd = (Edid.Edid.Descriptor_DetailedTiming)edid.BaseDescriptors[0];

            // Assigning each HDR luminance to itself must leave its byte unchanged, so the read
            // conversion and the write conversion have to land on the same code.
            hdr.MinLum = hdr.MinLum;
            hdr.MaxLum = hdr.MaxLum;
            hdr.MaxFrameAvgLum = hdr.MaxFrameAvgLum;
            // In double arithmetic, 2.3 * 100 is 229.99999999999997, 1.15 * 100 is
            // 114.99999999999999 and 4.35 * 100 is 434.99999999999994. These values read back only
            // if each setter stores the nearest code rather than truncating.
            edid.Gamma = 2.3;
            edid.HVUserAR = 1.15;
            whitePoint.Gamma = 2.3;
            dtd.PixelClock = 4.35;

            Assert.Equal(new byte[] { 0x78, 0x78, 0x07 }, edid.EdidData.Skip(0xB9).Take(3));
            Assert.Equal((2.3, 1.15, 2.3, 4.35), (edid.Gamma, edid.HVUserAR, whitePoint.Gamma, dtd.PixelClock));
        }

        [Fact]
        public void AClearedStandardTimingReadsAsUnusedBeforeVersion13()
        {
            var bytes = EdidSample.Bytes();
            // Minor version 2 makes the parent an EDID 1.2, the case this test covers; the slot is
            // built directly on the first standard timing at 0x26.
            bytes[0x13] = 0x02;
            var slot = new Edid.Edid.Descriptor_StandardTiming(new Edid.Edid(bytes), 0x26);

            slot.Used = false;

            Assert.False(slot.Used);
        }

        [Fact]
        public void SettingADescriptorTypeWritesItsTag()
        {
            var edid = new Edid.Edid(EdidSample.Bytes());

            // Setting Type runs Apply, which writes 00 00 00 FE 00 into slot 0x6C and recomputes
            // the checksum. The serial number then reads empty because no slot carries its tag any
            // more.
            edid.BaseDescriptors[3].Type = EnumDescType.DisplayDataString;

            Assert.Equal(0xFE, edid.EdidData[0x6C + 3]);
            Assert.Equal(string.Empty, edid.DisplaySerialNumber);
            Assert.True(EdidSample.ChecksumsHold(edid.EdidData));
        }

        [Fact]
        public void EachDataBlockGetsItsClassByTag()
        {
            var cta = Cta(new Edid.Edid(EdidSample.Bytes()));

            // Each data block's class and node type follow its tag, in the order the blocks sit in
            // the sample; the one CTA DTD is the 1280-wide timing.
            Assert.Equal(new[] { EnumNodeType.CTADB_ADB, EnumNodeType.CTADB_VDB, EnumNodeType.CTADB_VSDB_AMD, EnumNodeType.CTADB_VSDB_HDMI, EnumNodeType.CTADB_VSDB_HF, EnumNodeType.CTADB_SADB, EnumNodeType.CTADB_EX_VCDB, EnumNodeType.CTADB_EX_CDB, EnumNodeType.CTADB_EX_HSMDB, EnumNodeType.CTADB_EX_YCC420CMDB },
                cta.DataBlocks.Select(b => b.Type).ToArray());
            Assert.Equal(new[] { typeof(Edid.Edid.CTADB_ADB), typeof(Edid.Edid.CTADB_VDB), typeof(Edid.Edid.CTADB_VSDB_AMD), typeof(Edid.Edid.CTADB_VSDB_HDMI), typeof(Edid.Edid.CTADB_VSDB_HF), typeof(Edid.Edid.CTADB_SADB), typeof(Edid.Edid.CTADB_EX_VCDB), typeof(Edid.Edid.CTADB_EX_CDB), typeof(Edid.Edid.CTADB_EX_HSMDB), typeof(Edid.Edid.CTADB_EX_YCC420CMDB) },
                cta.DataBlocks.Select(b => b.GetType()));
            Assert.Equal(1280, cta.DetailedTimings.Single().HorizontalActivePixels);
        }

        [Fact]
        public void EachVideoDataBlockKeepsItsOwnSvdList()
        {
            // first is read before a second Edid parses bytes whose first SVD is changed to 0x61;
            // first must not show that change.
            var first = Block<Edid.Edid.CTADB_VDB>(new Edid.Edid(EdidSample.Bytes())).SVDList;
            var other = EdidSample.Bytes();
            other[EdidSample.Cta + 9] = 0x61;
            Block<Edid.Edid.CTADB_VDB>(new Edid.Edid(other)).SVDList.ToList();

            Assert.Equal(new byte[] { 0x90, 0x04, 0x03, 0x01 }, first);
        }

        [Fact]
        public void CountResizeMovesLaterBlocksAndTheDtdOffsetAndBack()
        {
            var original = EdidSample.Bytes();
            var edid = new Edid.Edid(original);

            // Growing the video data block from 4 to 6 SVDs moves everything after it up by 2. The
            // AMD block goes from Cta + 13 to Cta + 15, the DTD offset in byte 2 goes from 63 to
            // 65, and the two new SVDs read as zero.
            Block<Edid.Edid.CTADB_VDB>(edid).Count = 6;

            Assert.Equal(6, Block<Edid.Edid.CTADB_VDB>(edid).Count);
            Assert.Equal(new byte[] { 0x90, 0x04, 0x03, 0x01, 0x00, 0x00 }, Block<Edid.Edid.CTADB_VDB>(edid).SVDList);
            Assert.Equal(EdidSample.Cta + 15, Block<Edid.Edid.CTADB_VSDB_AMD>(edid).StartIdx);
            Assert.Equal(65, edid.EdidData[EdidSample.Cta + 2]);
            // The detailed timing moved with the data and still reads its 720 lines at the new
            // offset.
            Assert.Equal(720, Cta(edid).DetailedTimings.Single().VerticalActiveLines);
            Assert.True(EdidSample.ChecksumsHold(edid.EdidData));

            // Shrinking moves the data back down and zero-fills the freed end, which restores the
            // original bytes exactly.
            Block<Edid.Edid.CTADB_VDB>(edid).Count = 4;
            Assert.Equal(original, edid.EdidData);
        }

        [Fact]
        public void AmdVersionResizesItsBlock()
        {
            var edid = new Edid.Edid(EdidSample.Bytes());

            // Version 2 grows the AMD block from 8 to 13 payload bytes. The HDMI block moves from
            // Cta + 22 to Cta + 27, and the DTD offset goes from 63 to 68.
            Block<Edid.Edid.CTADB_VSDB_AMD>(edid).Version = 0x02;

            Assert.Equal(13, Block<Edid.Edid.CTADB_VSDB_AMD>(edid).Count);
            Block<Edid.Edid.CTADB_VSDB_AMD>(edid).MaxMaxLum = 672.717;
            Assert.Equal(672.717, Block<Edid.Edid.CTADB_VSDB_AMD>(edid).MaxMaxLum);
            Assert.Equal(EdidSample.Cta + 27, Block<Edid.Edid.CTADB_VSDB_HDMI>(edid).StartIdx);
            Assert.Equal(68, edid.EdidData[EdidSample.Cta + 2]);
            Assert.Equal(1280, Cta(edid).DetailedTimings.Single().HorizontalActivePixels);
            Assert.True(EdidSample.ChecksumsHold(edid.EdidData));
        }

        [Fact]
        public void HdmiVicLengthAndLatencyFlagsResizeAndKeepTheAddressChain()
        {
            var edid = new Edid.Edid(EdidSample.Bytes());

            // These edits raise the HDMI block to 15 payload bytes, so the HF block after it
            // starts at Cta + 22 + 16 = Cta + 38 and the DTD offset rises by 4, to 67. The VIC
            // bytes opened by the move read as zero.
            Block<Edid.Edid.CTADB_VSDB_HDMI>(edid).ExHvp_HDMI_VIC_LEN = 3;
            Block<Edid.Edid.CTADB_VSDB_HDMI>(edid).Ex8_LFP = true;
            var hdmi = Block<Edid.Edid.CTADB_VSDB_HDMI>(edid);

            Assert.Equal(15, hdmi.Count);
            Assert.True(hdmi.Ex8_LFP);
            Assert.Equal(3, hdmi.ExHvp_HDMI_VIC_LEN);
            Assert.Equal(0, hdmi.HvpGetHdmiVic(0));
            Assert.Equal(EdidSample.Cta + 38, Block<Edid.Edid.CTADB_VSDB_HF>(edid).StartIdx);
            Assert.Equal(600, Block<Edid.Edid.CTADB_VSDB_HF>(edid).MaxTMDSClock);
            Assert.Equal(67, edid.EdidData[EdidSample.Cta + 2]);
            Assert.True(EdidSample.ChecksumsHold(edid.EdidData));

            // Clearing HVP drops 2 bytes again, leaving Count at 13 and the DTD offset at 65.
            hdmi.Ex8_HVP = false;
            Assert.Equal(13, Block<Edid.Edid.CTADB_VSDB_HDMI>(edid).Count);
            Assert.Equal(65, edid.EdidData[EdidSample.Cta + 2]);
        }

        [Fact]
        public void GrowthIsRefusedWhenNoPaddingIsLeft()
        {
            var bytes = EdidSample.Bytes();
            // A non-zero byte just before the checksum leaves MoveData no padding. For a growth of
            // 2 it checks Cta + 125 and Cta + 126, stops at 126 and returns false, so both edits
            // leave every byte as it was.
            bytes[EdidSample.Cta + 126] = 0x01;
            EdidSample.FixChecksums(bytes);
            var edid = new Edid.Edid(bytes);

            Block<Edid.Edid.CTADB_VDB>(edid).Count = 6;
            Block<Edid.Edid.CTADB_VSDB_HDMI>(edid).Ex8_ILFP = true;

            Assert.Equal(bytes, edid.EdidData);
        }

        [Fact]
        public void NodeTreeFollowsAResize()
        {
            var edid = new Edid.Edid(EdidSample.Bytes());

            Assert.Equal(new[] { EnumNodeType.BASEBlock, EnumNodeType.CTABlock }, edid.Nodes.Select(n => n.NodeType).ToArray());
            Assert.Equal(new[] { EnumNodeType.Header, EnumNodeType.GeneralInfo, EnumNodeType.BasicDisplayParameters, EnumNodeType.ColorCharacteristics, EnumNodeType.EstablishedTimings, EnumNodeType.StandardTimings, EnumNodeType.BaseDescriptors },
                edid.Nodes[0].SubNode.Select(n => n.NodeType).ToArray());
            Assert.Equal(new[] { EnumNodeType.DetailedTiming, EnumNodeType.DisplayRangeLimits, EnumNodeType.DisplayProductName, EnumNodeType.DisplaySerialNumber },
                edid.Nodes[0].SubNode[6].SubNode.Select(n => n.NodeType).ToArray());
            var cta = edid.Nodes[1].SubNode;
            Assert.Equal(new[] { EnumNodeType.CTAGeneral, EnumNodeType.CTADataBlocks, EnumNodeType.CTADetailedTimings }, cta.Select(n => n.NodeType).ToArray());
            Assert.Equal(10, cta[1].SubNode.Count);
            // Before the resize, the AMD node spans 9 bytes from Cta + 13, and the DTD list holds
            // one 18-byte timing at the offset in byte 2.
            Assert.Equal((EdidSample.Cta + 13, 9), (cta[1].SubNode[2].Start, cta[1].SubNode[2].Length));
            Assert.Equal((EdidSample.CtaDtd, 18), (cta[2].Start, cta[2].Length));

            Block<Edid.Edid.CTADB_VDB>(edid).Count = 6;

            cta = edid.Nodes[1].SubNode;
            // After the resize, the data block node spans the new DTD offset minus 4, 65 - 4 = 61
            // bytes. The VDB node covers its header plus 6 SVDs.
            Assert.Equal((EdidSample.Cta + 4, 61), (cta[1].Start, cta[1].Length));
            Assert.Equal((EdidSample.Cta + 8, 7), (cta[1].SubNode[1].Start, cta[1].SubNode[1].Length));
            Assert.Equal(EdidSample.Cta + 15, cta[1].SubNode[2].Start);
            Assert.Equal(EdidSample.CtaDtd + 2, cta[2].SubNode.Single().Start);
        }

        [Fact]
        public void DisplayIdBlockNodesAreTypedByTag()
        {
            var bytes = EdidSample.Bytes().Concat(new byte[128]).ToArray();
            // Byte 0x7E, the EDID extension count, rises to 2 so the appended block at 0x100 is
            // used. Its first byte is 0x70, the tag BuildNodes reads as DisplayID.
            bytes[0x7E] = 2;
            EdidSample.Put(bytes, 0x100, 0x70, 0x12, 0x0C, 0x00, 0x00, 0x03, 0x00, 0x01, 0xAA, 0x22, 0x00, 0x02, 0xBB, 0xCC, 0x81, 0x00, 0x00);
            EdidSample.FixChecksums(bytes);

            var node = new Edid.Edid(bytes).Nodes[2];

            Assert.Equal(EnumNodeType.DIDBlock, node.NodeType);
            Assert.Equal(new[] { EnumNodeType.DIDGeneral, EnumNodeType.DIDDataBlocks }, node.SubNode.Select(n => n.NodeType).ToArray());
            Assert.Equal(new[] { EnumNodeType.DIDDB_TT_1, EnumNodeType.DIDDB_TT_7, EnumNodeType.Unknown }, node.SubNode[1].SubNode.Select(n => n.NodeType).ToArray());
            // Section length 12 makes the data blocks run from 0x105 up to 0x111. Tag 0x03 with 1
            // payload byte sits at 0x105, tag 0x22 with 2 at 0x105 + 3 + 1 = 0x109, and tag 0x81
            // with none at 0x109 + 3 + 2 = 0x10E, which ends at 0x111.
            Assert.Equal(new[] { 0x105, 0x109, 0x10E }, node.SubNode[1].SubNode.Select(n => n.Start));
        }

        [Fact]
        public void DecodeStringReturnsTheDecodersText()
        {
            // The returned text names the sample's product and its CTA-861 extension.
            var text = new Edid.Edid(EdidSample.Bytes()).DecodeString();

            Assert.Contains("NorreBex 27", text);
            Assert.Contains("CTA-861", text);
        }
    }
}
