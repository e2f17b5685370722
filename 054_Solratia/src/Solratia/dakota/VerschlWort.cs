/*
 * Holds a text in two linked forms, an encoded Base64 string and its plain form, and the two
 * property setters keep them in step. Encoding raises each character code by a character of a
 * fixed key, cycled by position, keeps the low byte and Base64-encodes the bytes. Decoding undoes
 * this by subtracting the same key characters. Setting Verschluesselt accepts Base64 or raw
 * shifted text and derives the plain text; setting Unverschluesselt derives the encoded form.
 * VerschluesseltBase64 re-encodes the plain text through the Base64 helper on every read.
 */
using System;
using Microsoft.VisualBasic;

namespace SOLRATIA.dakota
{
   [Serializable()]
   public class VerschlWort
   {
      string _verschluesselt;
      string _unverschluesselt;

      public VerschlWort()
      {
      }

      public VerschlWort(string verschlWort)
      {
         Verschluesselt = verschlWort;
      }

      public bool IsBase64Verschluesselt { get; private set; }

      public string Verschluesselt
      {
         get{return _verschluesselt;}
         set
         {
            _verschluesselt = value;

            // Raw non-Base64 input is first packed into Base64, one byte per character, so the
            // stored value is Base64 from here on; null or empty input is kept as given.
            if (!Base64.IsBase64String(_verschluesselt))
            {
               if (!string.IsNullOrEmpty(_verschluesselt))
               {
                  IsBase64Verschluesselt = false;

                  byte[] bytes = new byte[_verschluesselt.Length];
                  for (int i = 1; i <= _verschluesselt.Length; i++)
                  {
                     int asc = Strings.Asc(_verschluesselt.Substring(i - 1, 1));
                     bytes[i - 1] = Convert.ToByte(asc & 0xFF);
                  }
                  _verschluesselt = Convert.ToBase64String(bytes);
               }
            }
            else
               IsBase64Verschluesselt = true;

            // Decoding runs on every set, so Unverschluesselt always matches the value just
            // stored.
            _unverschluesselt = EntschluessleString(_verschluesselt);
         }
      }

      public string VerschluesseltBase64
      {
         get{ return VerschluessleStringBase64(_unverschluesselt); }
      }

      public string Unverschluesselt
      {
         get{return _unverschluesselt;}
         set
         {
            _unverschluesselt = value;
            _verschluesselt = VerschluessleString(_unverschluesselt);
         }
      }

      static string EntschluessleString(string s)
      {
         if (string.IsNullOrEmpty(s))
            return string.Empty;

         string bstr = s;

         // Base64 is decoded to one character per byte; other input is treated as already raw
         // shifted text.
         if (Base64.IsBase64String(s))
         {
            var binary = Convert.FromBase64String(s);
            bstr = string.Empty;
            for (int i = 1; i <= binary.Length; i++)
            {
               var b = binary[i-1];
               bstr += (Strings.Chr(b & 0xFF)).ToString();
            }
         }

         var cstr = string.Empty;

         for (int i = 1; i <= bstr.Length; i++)
         {
            int asc = Strings.Asc(bstr.Substring(i - 1, 1));
            // The key index is i % key length, so position 1 uses the key's second character and
            // position L, the key length, uses its first. The & 0xFF wraps underflow, e.g. 10 - 20
            // = -10 becomes 246.
            asc -= Strings.Asc("KEY_PLACEHOLDER".Substring(i % "KEY_PLACEHOLDER".Length + 1 - 1, 1));
            cstr += (Strings.Chr(asc & 0xFF)).ToString();
         }
         return cstr;
      }

      static string VerschluessleString(string s)
      {
         if (string.IsNullOrEmpty(s))
            return string.Empty;

         string bstr = string.Empty;
         for (int i = 1; i <= s.Length; i++)
         {
            int asc = Strings.Asc(s.Substring(i - 1, 1));
            asc += Strings.Asc("KEY_PLACEHOLDER".Substring(i % "KEY_PLACEHOLDER".Length + 1 - 1, 1));
            bstr += (Strings.Chr(asc & 0xFF)).ToString();
         }

         if (Base64.IsBase64String(bstr))
            return bstr;

         if (string.IsNullOrEmpty(bstr))
            return bstr;

         // Each shifted character's low byte goes into the array that is then Base64-encoded.
         var binary = new byte[bstr.Length];
         for (int i = 1; i <= bstr.Length; i++)
         {
            int asc = Strings.Asc(bstr.Substring(i - 1, 1));
            binary[i - 1] = Convert.ToByte(asc & 0xFF);
         }

         bstr = Convert.ToBase64String(binary);
         return bstr;
      }

      static string VerschluessleStringBase64(string s)
      {
         if (string.IsNullOrEmpty(s))
            return string.Empty;

         var binary = new byte[s.Length];

         for (int i = 1; i <= s.Length; i++)
         {
            int asc = Strings.Asc(s.Substring(i - 1, 1));
            // Uses the same position-to-key rule as decoding, so EntschluessleString can reverse
            // it.
            asc += Strings.Asc("KEY_PLACEHOLDER".Substring(i % "KEY_PLACEHOLDER".Length + 1 - 1, 1));
            binary[i - 1] = Convert.ToByte(asc & 0xFF);
         }

         string err;
         var base64 = Base64.VerschluesseleBase64(binary, out err);
         // Any error text from the helper yields an empty string instead of a partial result.
         if (string.IsNullOrEmpty(err))
            return base64;

         return string.Empty;
      }
   }
}
