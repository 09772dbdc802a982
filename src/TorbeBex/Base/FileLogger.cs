/*
 * Filters trace messages by a level number, checked against a TraceSwitch named General, and
 * writes each message that passes as a block of lines through System.Diagnostics.Trace. Callers
 * pass a WarningLevel cast to int, and the compiler fills in the calling member name and line
 * number through the caller-info attributes.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Windows;

namespace TorbeBex.Base
{
    class FileLogger
    {

        /// <summary>
        /// Its level comes from the application configuration's switch named General; without an
        /// entry it stays Off, and every call returns early.
        /// </summary>
        static TraceSwitch mySwitch = new TraceSwitch("General", "Entire Application");

        public enum WarningLevel
        {
            NONE,
            ERROR,
            WARNING,
            INFO,
            VERBOSE
        }

        public static void WriteTraceInfo(int level, string aMessage, [CallerMemberName] string memberName = "", [CallerLineNumber] int sourceLineNumber = 0)
        {
            if (mySwitch.Level == TraceLevel.Off)
            {
                return;
            }
            // NONE, or any number outside 1 to 4, matches no case and is dropped; for example, a
            // WARNING (2) message is written only when the switch level is Warning or higher.
            switch (level)
            {
                case (int)WarningLevel.ERROR:
                    if (mySwitch.TraceError)
                    {
                        TraceMessage(level, aMessage, memberName, sourceLineNumber);
                    }

                    break;
                case (int)WarningLevel.INFO:
                    if (mySwitch.TraceInfo)
                    {
                        TraceMessage(level, aMessage, memberName, sourceLineNumber);
                    }

                    break;
                case (int)WarningLevel.VERBOSE:
                    if (mySwitch.TraceVerbose)
                    {
                        TraceMessage(level, aMessage, memberName, sourceLineNumber);
                    }

                    break;
                case (int)WarningLevel.WARNING:
                    if (mySwitch.TraceWarning)
                    {
                        TraceMessage(level, aMessage, memberName, sourceLineNumber);
                    }

                    break;
            }


        }

        static void TraceMessage(int level, string aMessage, string aMemberName, int aSourceLineNumber)
        {
            Trace.WriteLine("");
            Trace.WriteLine("Level :: " + level.ToString());
            // HH is the 24-hour clock while tt adds an AM/PM marker, so a time can read 14:05:09
            // PM.
            Trace.WriteLine("Time :: " + DateTime.Now.ToString("HH:mm:ss tt"));
            Trace.WriteLine("message:: " + aMessage);
            Trace.WriteLine("member name:: " + aMemberName);
            Trace.WriteLine("source line number:: " + aSourceLineNumber.ToString());
        }

    }


}
