namespace Tormero.Core
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Security.Cryptography;

    /// <summary>
    /// Orders point names naturally: runs of digits compare by their number, so "2" comes before
    /// "10", and other text compares without regard to case. Names that differ only in case or
    /// leading zeros are still told apart, so a sorted dictionary keeps both.
    /// </summary>
    public class IPointNameComparer : IComparer<string>
    {
        public int Compare(string x, string y)
        {
            if (ReferenceEquals(x, y))
            {
                return 0;
            }
            if (x == null)
            {
                return -1;
            }
            if (y == null)
            {
                return 1;
            }

            int i = 0, j = 0;
            while (i < x.Length && j < y.Length)
            {
                if (char.IsDigit(x[i]) && char.IsDigit(y[j]))
                {
                    int startX = i, startY = j;
                    while (i < x.Length && char.IsDigit(x[i])) i++;
                    while (j < y.Length && char.IsDigit(y[j])) j++;
                    string digitsX = x.Substring(startX, i - startX).TrimStart('0');
                    string digitsY = y.Substring(startY, j - startY).TrimStart('0');
                    // Without leading zeros, the longer run is the greater number.
                    if (digitsX.Length != digitsY.Length)
                    {
                        return digitsX.Length.CompareTo(digitsY.Length);
                    }
                    int numbers = string.CompareOrdinal(digitsX, digitsY);
                    if (numbers != 0)
                    {
                        return numbers;
                    }
                }
                else
                {
                    int chars = char.ToUpperInvariant(x[i]).CompareTo(char.ToUpperInvariant(y[j]));
                    if (chars != 0)
                    {
                        return chars;
                    }
                    i++;
                    j++;
                }
            }

            if (i < x.Length || j < y.Length)
            {
                return (x.Length - i).CompareTo(y.Length - j);
            }

            return string.CompareOrdinal(x, y);
        }
    }

    /// <summary>
    /// Orders points by name, in the order of IPointNameComparer.
    /// </summary>
    public class IPointComparer : IComparer<IPoint>
    {
        private readonly IPointNameComparer names = new IPointNameComparer();

        public int Compare(IPoint x, IPoint y)
        {
            if (ReferenceEquals(x, y))
            {
                return 0;
            }
            if (x == null)
            {
                return -1;
            }
            if (y == null)
            {
                return 1;
            }
            return this.names.Compare(x.Name, y.Name);
        }
    }

    /// <summary>
    /// MD5 digest of a stream.
    /// </summary>
    public static class MD5Core
    {
        public static byte[] GetHash(Stream stream)
        {
            using (MD5 md5 = MD5.Create())
            {
                return md5.ComputeHash(stream);
            }
        }
    }
}
