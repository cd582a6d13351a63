/*
 * Formats an exception as text from the first frame of its stack trace: line, column, method and
 * file, then the message. Without debug symbols the line and column come out as 0.
 */
using System.Diagnostics;

namespace CameraUI
{
 // DOCS: https://docs.microsoft.com/en-us/dotnet/api/system.stackframe
    public static class Extensions
    {
        public static string ExceptionInfo(this System.Exception exception)
        {
            var stackframe = new StackTrace(exception, true).GetFrame(0);
            return $"At line {stackframe.GetFileLineNumber()} column {stackframe.GetFileColumnNumber()} in {stackframe.GetMethod()}: {System.Environment.NewLine} {stackframe.GetFileName()}{System.Environment.NewLine}{exception.Message}  ";

        }
    }
}
