/*
 * Writes ERROR, INFO and VERBOSE messages through FileLogger, then reads the file behind the
 * "FileLog" trace listener to check which entries reached it and how they are labelled.
 */
using System;
using System.Diagnostics;
using System.IO;
using TorbeBex.Base;
using Xunit;

namespace HikkoshiServer.Tests
{
    public class FileLoggerTests
    {
        [Fact]
        public void WritesLevelsTheGeneralSwitchLetsThroughToTheConfiguredLog()
        {
            var listener = (TextWriterTraceListener)Trace.Listeners["FileLog"];
            // The casts throw InvalidCastException unless the listener writes through a
            // StreamWriter over a FileStream.
            var log = ((FileStream)((StreamWriter)listener.Writer).BaseStream).Name;
            // The Guid makes each run's messages unique, so lines left in the file by earlier runs
            // can't satisfy the asserts.
            var run = Guid.NewGuid().ToString();

            FileLogger.WriteTraceInfo((int)FileLogger.WarningLevel.ERROR, "error-" + run);
            FileLogger.WriteTraceInfo((int)FileLogger.WarningLevel.INFO, "info-" + run);
            FileLogger.WriteTraceInfo((int)FileLogger.WarningLevel.VERBOSE, "verbose-" + run);

            string text;
            // FileShare.ReadWrite lets the file be read while the listener still holds it open for
            // writing.
            using (var reader = new StreamReader(new FileStream(log, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
            {
                text = reader.ReadToEnd();
            }
            Assert.Contains("Level :: 1", text);
            Assert.Contains("message:: error-" + run, text);
            Assert.Contains("member name:: WritesLevelsTheGeneralSwitchLetsThroughToTheConfiguredLog", text);
            Assert.Contains("message:: info-" + run, text);
            // INFO passes while VERBOSE is held back.
            Assert.DoesNotContain("verbose-" + run, text);
        }
    }
}
