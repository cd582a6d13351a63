/*
 * Tests UeFeedbackToastNotifier by capturing what it prints to the console for given flag masks.
 * Each known new flag prints one toast line, and flags already seen print nothing. Unknown bits
 * are folded into AlreadySeenFlags silently.
 */
using System;
using System.IO;
using UeFeedback;
using Xunit;

namespace UeFeedback.Tests
{
    public class UeFeedbackToastNotifierTests
    {
        /// <summary>
        /// Swaps Console.Out for a StringWriter and restores it in finally, even when the action
        /// throws, so later output goes to the real console.
        /// </summary>
        private static string Capture(Action action)
        {
            TextWriter original = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(original);
            }
            return output.ToString();
        }

        [Fact]
        public void NewFlagsShowTheirNoticesOnce()
        {
            var notifier = new UeFeedbackToastNotifier("Test.App");

            string first = Capture(() => notifier.UpdateFeedbackFlags(0x03));
            // The same mask again adds no new bits, so nothing is printed.
            string repeat = Capture(() => notifier.UpdateFeedbackFlags(0x03));

            Assert.Equal(
                "[toast Test.App] Low light | Your room is too dark for a good picture. Add some light in front of you." + Environment.NewLine +
                "[toast Test.App] Strong backlight | A bright light behind you is disturbing the camera. Turn it off or face it." + Environment.NewLine,
                first);
            Assert.Equal("", repeat);
        }

        [Fact]
        public void OnlyAFlagThatArrivesLaterIsShown()
        {
            var notifier = new UeFeedbackToastNotifier("Test.App");
            Capture(() => notifier.UpdateFeedbackFlags(0x03));

            // 0x183 is 0x03 plus 0x80 and 0x100, so only the two newly arrived flags produce
            // notices.
            string later = Capture(() => notifier.UpdateFeedbackFlags(0x183));
            // 0x100 was already seen in the previous call.
            string repeat = Capture(() => notifier.UpdateFeedbackFlags(0x100));

            Assert.Equal(
                "[toast Test.App] Strong sunlight | Direct sunlight is disturbing the camera. Close the blinds or move out of the sun." + Environment.NewLine +
                "[toast Test.App] IR-absorbing clothing | Your clothing absorbs infrared light, so the camera may not see you well. Try other clothes." + Environment.NewLine,
                later);
            Assert.Equal("", repeat);
        }

        [Fact]
        public void UnknownBitsAreKeptAsSeenWithoutANotice()
        {
            // Starts with 0x01 already counted as seen.
            var notifier = new UeFeedbackToastNotifier("Test.App", 0x01);

            string output = Capture(() => notifier.UpdateFeedbackFlags(0x0C));

            Assert.Equal("", output);
            // 0x01 | 0x0C = 0x0D: bits 0x04 and 0x08 are recorded even though they printed no
            // notice.
            Assert.Equal(0x0D, notifier.AlreadySeenFlags);
        }
    }
}
