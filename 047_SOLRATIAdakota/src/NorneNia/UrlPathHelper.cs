/*
 * Classifies an input string as an http, https or ftp URL, as a rooted file system path or file
 * URI, or as neither, and checks whether such a path exists.
 */
using System;
using System.IO;

namespace SOLRATIA.dakota.NorneNia
{
    public static class UrlPathHelper
    {
        /// <summary>
        /// Prüft, ob der Input eine URL ist.
        /// </summary>
        public static bool IsUrl(string? input)
        {
            // Null, empty or whitespace input is rejected before any parsing.
            if (string.IsNullOrWhiteSpace(input))
                return false;

            // Only absolute URIs with an http, https or ftp scheme count, so "mailto:a@b" parses
            // but returns false.
            return Uri.TryCreate(input, UriKind.Absolute, out var uri) &&
                   (uri.Scheme == Uri.UriSchemeHttp ||
                    uri.Scheme == Uri.UriSchemeHttps||
                    uri.Scheme == Uri.UriSchemeFtp);
        }

        /// <summary>
        /// Prüft, ob der Input ein gültiger Pfad ist.
        /// </summary>
        public static bool IsPath(string input)
        {
            if (string.IsNullOrWhiteSpace(input))
                return false;

            try
            {
                // Fall: file://-Uri
                if (Uri.TryCreate(input, UriKind.Absolute, out var uri) &&
                    uri.IsFile)
                {
                    return true;
                }

                // Fall: klassischer Pfad
                return Path.IsPathRooted(input);
            }
            catch
            {
                return false;
            }
        }

        public enum InputType
        {
            Unknown = 0,
            Url = 1,
            Path = 2
        }

        public static InputType DetectInputType(string input)
        {
            if (IsUrl(input))
                return InputType.Url;

            if (IsPath(input))
                return InputType.Path;

            return InputType.Unknown;
        }

        /// <summary>
        /// Prüft, ob der Input ein existierender Pfad ist.
        /// </summary>
        public static bool Exists(string input)
        {
            // Relative paths fail IsPath, so "data/x.txt" returns false here even when it exists.
            if (!IsPath(input))
                return false;

            return Path.Exists(input);
        }
    }
}
