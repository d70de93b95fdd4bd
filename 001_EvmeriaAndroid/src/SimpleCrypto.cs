/*
 * Turns a text seed and a text message into an uppercase hex string and back, using AES through
 * the Android Java crypto classes. Both public methods derive the same 16-byte key from the seed,
 * so text encrypted under one seed can only be read back with that same seed. Encryption runs
 * UTF-8 bytes, then the cipher, then hex text. Decryption runs the mirror path: hex text, then the
 * cipher, then UTF-8 text. The class keeps no state, so calls need no particular order.
 */
namespace Evmeria.Android
{
    using System;
    using System.Security.Cryptography;
    using System.Text;
    using Java.Security;

    public static class SimpleCrypto
    {
        /// <summary>
        /// The result has two hex characters per cipher byte, so it can be stored as plain text and
        /// passed back to Decrypt with the same seed.
        /// </summary>
        public static string Encrypt(string seed, string clearText)
        {
            var encryptionKey = GetRawKey(BytesFromString(seed));
            var clearBytes = BytesFromString(clearText);

            return HexStringFromBytes(Encrypt(encryptionKey, clearBytes));
        }

        /// <summary>
        /// Expects text shaped like Encrypt's output: an even length and only the characters 0-9
        /// and A-F, otherwise BytesFromHexString throws ArgumentException before any decryption is
        /// tried.
        /// </summary>
        public static string Decrypt(string seed, string encryptedText)
        {
            var encryptionKey = GetRawKey(BytesFromString(seed));
            var bytes = BytesFromHexString(encryptedText);

            return StringFromBytes(Decrypt(encryptionKey, bytes));
        }

        /// <summary>
        /// Hashes the seed with SHA-1 and cuts the 20-byte digest down to its first 16 bytes, the
        /// size of an AES-128 key; the same seed therefore always yields the same key.
        /// </summary>
        private static byte[] GetRawKey(byte[] seedBytes)
        {
            var sha1 = MessageDigest.GetInstance("SHA-1");

            var key = sha1.Digest(seedBytes);

            // Since we need a 128 bit key
            var keyBytes = new byte[16];

            // Copies digest bytes 0 to 15 and drops the last four.
            for (var i = 0; i < keyBytes.Length; i++)
            {
                keyBytes[i] = key[i];
            }

            return keyBytes;
        }

        private static byte[] Encrypt(byte[] key, byte[] clear)
        {
            // "AES" names both the key algorithm and the cipher, so the cipher uses the provider's
            // default mode and padding.
            var secretKeySpec = new Javax.Crypto.Spec.SecretKeySpec(key, "AES");

            var cipher = Javax.Crypto.Cipher.GetInstance("AES");

            cipher.Init(Javax.Crypto.CipherMode.EncryptMode, secretKeySpec);

            // DoFinal encrypts the whole input array in a single call.
            var encrypted = cipher.DoFinal(clear);

            return encrypted;
        }

        private static byte[] Decrypt(byte[] key, byte[] encrypted)
        {
            var secretKeySpec = new Javax.Crypto.Spec.SecretKeySpec(key, "AES");

            // Must use the same transformation string and key spec as Encrypt; changing one side
            // alone stops stored text from decrypting.
            var cipher = Javax.Crypto.Cipher.GetInstance("AES");

            cipher.Init(Javax.Crypto.CipherMode.DecryptMode, secretKeySpec);

            var decrypted = cipher.DoFinal(encrypted);

            return decrypted;
        }

        /// <summary>
        ///     Output any string as a UTF-8 byte[].
        /// </summary>
        /// <param name="txt"></param>
        /// <returns></returns>
        private static byte[] BytesFromString(string txt)
        {
            return Encoding.UTF8.GetBytes(txt);
        }

        /// <summary>
        ///     return a string from a byte[] representation.
        /// </summary>
        /// <param name="bytes"></param>
        /// <returns></returns>
        private static string StringFromBytes(byte[] bytes)
        {
            return Encoding.UTF8.GetString(bytes);
        }

        /// <summary>
        ///     returns hex representation of byte[].
        /// </summary>
        /// <param name="bytes"></param>
        /// <returns></returns>
        private static string HexStringFromBytes(byte[] bytes)
        {
            // "X2" writes each byte as exactly two uppercase digits, so 0x0A becomes "0A" and the
            // output is twice as long as the byte count.
            var str = "";

            for (var i = 0; i < bytes.Length; i++)
            {
                str += bytes[i].ToString("X2");
            }

            return str;
        }

        /// <summary>
        ///     returns byte[] for hex representation string.
        /// </summary>
        /// <param name="hex"></param>
        /// <returns></returns>
        private static byte[] BytesFromHexString(string hex)
        {
            // An odd length would leave half a byte over. An empty string passes this check and
            // yields an empty array.
            if (hex.Length % 2 != 0)
            {
                throw new ArgumentException("String must have even number of characters for HEX converion");
            }

            var bytes = new byte[hex.Length / 2];

            for (var i = 0; i < hex.Length; i += 2)
            {
                // Worked example for "3F": 3 shifted left by four is 48, F is 15, and 48 | 15 =
                // 63, which is 0x3F.
                var first = IntFromHexChar(hex[i]) << 4;
                var second = IntFromHexChar(hex[i + 1]);
                bytes[i / 2] = (byte) (first | second);
            }

            return bytes;
        }

        /// <summary>
        ///     converts hex char (0-F) into an int.
        /// </summary>
        /// <param name="hex"></param>
        /// <returns></returns>
        private static int IntFromHexChar(char hex)
        {
            // Only digits and uppercase A-F match, the same set that HexStringFromBytes writes; a
            // lowercase letter such as 'a' falls through to the throw.
            switch (hex)
            {
                case '0':
                case '1':
                case '2':
                case '3':
                case '4':
                case '5':
                case '6':
                case '7':
                case '8':
                case '9':
                    return hex - '0';
                case 'A':
                case 'B':
                case 'C':
                case 'D':
                case 'E':
                case 'F':
                    // For example, 'C' - 'A' + 10 gives 12.
                    return hex - 'A' + 10;
            }

            throw new ArgumentException("Only \"0123456789ABCDEF\" are valid for hex chars!");
        }
    }
}
