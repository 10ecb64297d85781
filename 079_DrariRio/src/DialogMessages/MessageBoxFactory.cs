/*
 * Builds AtgMessageBoxOptions from a message string, a string array or a list, always reducing the
 * text to five line slots. BuildMessageBox splits on newlines and FromMessageList copies into an
 * array. Both then go through BuildFromLines, which pads short input with nulls and passes the
 * first five entries to the message box constructor, along with the options' label font and button
 * style.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using RalreTia;

namespace DialogMessages
{
    internal class MessageBoxFactory
    {
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static AtgMessageBoxOptions BuildMessageBox(string message, AtgDialogOptions options)
        {
            return BuildFromLines(MessageBoxFactory.SplitLines(message), options);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static AtgMessageBoxOptions BuildFromLines(string[] lines, AtgDialogOptions options)
        {
            // PadLines returns a new array when growing, so the caller's array is never changed;
            // entries past the fifth are never read. Example: {"a","b"} becomes
            // {"a","b",null,null,null}.
            lines = MessageBoxFactory.PadLines(lines);
            return new AtgMessageBoxOptions(options, lines[0], lines[1], lines[2], lines[3], lines[4])
            {
                LabelFont = options.LabelFont,
                ButtonStyle = options.ButtonStyle
            };
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static AtgMessageBoxOptions FromMessageList(IList<string> messageLines, AtgDialogOptions options)
        {
            // Sizes the copy to max(count, 5): 3 lines give 5 slots with the last two null, while
            // 7 lines give 7 slots of which only the first five reach the message box.
            string[] data = new string[(messageLines != null && messageLines.Count > 5) ? messageLines.Count : 5];
            if (messageLines != null)
            {
                messageLines.CopyTo(data, 0);
            }
            return MessageBoxFactory.BuildFromLines(data, options);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string[] SplitLines(string message)
        {
            string[] strArray = null;
            if (!string.IsNullOrEmpty(message))
            {
                // The limit of 5 makes the fifth piece hold all remaining text, newlines included;
                // a "\r\n" break leaves '\r' on the earlier line, so "a\r\nb" gives "a\r" and "b".
                strArray = message.Split(new char[] { '\n' }, 5);
            }
            return MessageBoxFactory.PadLines(strArray);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string[] PadLines(string[] lines)
        {
            if (lines == null)
            {
                lines = new string[5];
            }
            else if (lines.Length < 5)
            {
                Array.Resize<string>(ref lines, 5);
            }
            return lines;
        }
    }
}
