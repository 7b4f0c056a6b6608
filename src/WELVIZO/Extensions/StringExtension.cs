/*
 * String helpers: a character-wise XOR against a key that repeats, and removal of every occurrence
 * of a substring.
 */
using System;
using System.Text;

namespace WELVIZO.Extensions
{
    public static class StringExtension
    {
        public static string XOREncryptOrDecrypt(this string text,string key)
        {
            StringBuilder s = new StringBuilder();
            for (int i = 0; i < text.Length; ++i)
            {
                // Because XOR undoes itself, calling this again with the same key restores the
                // text.
                s.Append(Convert.ToChar(text[i] ^ (key[i % key.Length])));
            }
            return s.ToString();
        }

        public static string Remove(this string text, string toRemove)
        {
            return text.Replace(toRemove, "");
        }
    }
}
