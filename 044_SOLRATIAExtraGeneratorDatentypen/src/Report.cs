/*
 * Holds a result code and text, and derives the kind of report from the code when constructed.
 */
using System;
using SOLRATIA.ExtraGenerator.Functions;

namespace SOLRATIA.ExtraGenerator.Datentypen
{
    public class Report
    {
        public Report(string code = "", string text = "")
        {
            Code = code;
            Text = text;

            // An empty code or one starting with "0" is OK, one starting with "I" is INFO, and
            // anything else is ERROR, e.g. "E12"; WARNING is never chosen here.
            if (Code.IsEmpty() || Code.StartsWith("0"))
            {
                ReportKind = ReportKind.OK;
            }
            else if (Code.StartsWith("I"))
            {
                ReportKind = ReportKind.INFO;
            }
            else
            {
                ReportKind = ReportKind.ERROR;
            }
        }

        public string Code { get; set; }

        public ReportKind ReportKind { get; set; }

        public string Text { get; set; }

        /// <summary>
        /// Returns an empty string when the kind is None or the code is empty; otherwise "code:
        /// text", with the text passed through Quote.
        /// </summary>
        public override string ToString()
        {
            if (ReportKind == ReportKind.None ||
                Code.IsEmpty())
            {
                return string.Empty;
            }
            return "{0}: {1}".FormatWith(Code, Text.Quote());
        }
    }

    public enum ReportKind
    {
        None,
        OK,
        ERROR,
        INFO,
        WARNING
    }
}
