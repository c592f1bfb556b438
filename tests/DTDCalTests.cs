/*
 * Runs DTDCal through init, read, set and write calls on the sample 1080p timing. It checks the
 * totals, rates and text it derives, and that an edited timing survives a round trip through the
 * Edid parser. It also checks how DTDCal reports a timing that cannot be stored and a rate it
 * cannot compute. Each test calls dtdInit before it touches the shared timing.
 */
using System.Linq;
using NorreBex.Edid.Ext;
using Xunit;

namespace NorreBex.Tests
{
    /// <summary>
    /// DTDCal keeps one timing for the whole process, so these tests run in one class.
    /// </summary>
    public class DTDCalTests
    {
        [Fact]
        public void ReadsADtdAndSummarisesIt()
        {
            DTDCal.dtdInit();
            DTDCal.dtdRead(EdidSample.Dtd1080p, 18);

            // Totals of 2200 x 1125 at 148.5 MHz give 148.5e6 / 2200 = 67.5 kHz per line and 67500
            // / 1125 = 60 Hz per frame, the same numbers the summary text shows.
            Assert.Equal((2200, 1125), (DTDCal.dtdGetHTotal(), DTDCal.dtdGetVTotal()));
            Assert.Equal("1920x1080p - 60.000 Hz - 67.500 kHz - 148.50 MHz", DTDCal.GetText());
            Assert.Equal("67.500 kHz", DTDCal.GetActualHRateText());
            // The 45 blanking lines are 1125 total lines minus 1080 active.
            Assert.StartsWith("45 lines\0", DTDCal.GetVBlankLinesText());
        }

        [Fact]
        public void AChangedHActiveIsWrittenBackAsADtd()
        {
            DTDCal.dtdInit();
            DTDCal.dtdRead(EdidSample.Dtd1080p, 18);
            DTDCal.dtdSetHActive(2048);
            DTDCal.dtdSetHTotal(2400);
            var bytes = EdidSample.Bytes();
            var dtd = new byte[18];
            DTDCal.dtdWrite(dtd, dtd.Length);
            dtd.CopyTo(bytes, 0x36);

            var timing = (Edid.Edid.Descriptor_DetailedTiming)new Edid.Edid(bytes).BaseDescriptors[0];

            // Blanking follows from the new total: 2400 - 2048 = 352. The sync offset and width
            // keep the sample's 88 and 44.
            Assert.Equal((2048, 352, 88, 44), (timing.HorizontalActivePixels, timing.HorizontalBlankingPixels, timing.HorizontalSyncOffset, timing.HorizontalSyncPulse));
            Assert.Equal((1080, 45, 4, 5), (timing.VerticalActiveLines, timing.VerticalBlankingLines, timing.VerticalSyncOffset, timing.VerticalSyncPulse));
            Assert.Equal((148.5, 600, 340, true, true), (timing.PixelClock, timing.HorizontalDisplaySize, timing.VerticalDisplaySize, timing.HSync, timing.VSync));
        }

        [Fact]
        public void ATimingThatDoesNotFitADtdIsOverRange()
        {
            DTDCal.dtdInit();
            DTDCal.dtdRead(EdidSample.Dtd1080p, 18);
            // A DTD stores the vertical sync width in 6 bits, so 64 is one past the largest
            // storable value, 63.
            DTDCal.dtdSetVSync(64);

            Assert.Equal(0, DTDCal.dtdIsValid());
            Assert.Equal("!!! Over Range - Not Support !!!", DTDCal.GetText());
        }

        [Fact]
        public void ARateWithAZeroTotalIsNotAvailable()
        {
            DTDCal.dtdInit();
            // Only the clock is set, so both totals stay 0 and a rate would need a division by
            // zero; the clock text still works, with 148500 kHz shown as 148.50 MHz.
            DTDCal.dtdSetPClock(148500);

            Assert.Equal("n/a", DTDCal.GetActualVRateText());
            Assert.Equal("148.50 MHz", DTDCal.GetActualPClockText());
        }
    }
}
