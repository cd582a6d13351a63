/*
 * Runs PsyFrameServiceReset.exe from the test output folder under mono. It expects the program to
 * exit within 60 seconds with code 1 when no service controller answers.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace PsyFrameServiceReset.Tests
{
    public class ServiceResetTests
    {
        [Fact]
        public void ExitsWithOneWhereNoServiceControllerAnswers()
        {
            var exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PsyFrameServiceReset.exe");
            var start = new ProcessStartInfo("mono", "\"" + exe + "\"") { UseShellExecute = false };
            using (var process = Process.Start(start))
            {
                Assert.True(process.WaitForExit(60000));
                Assert.Equal(1, process.ExitCode);
            }
        }
    }
}
