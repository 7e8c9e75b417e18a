/*
 * Checks the cryptography classes. Each hash type gives a fixed uppercase hex digest, the same for
 * a string and for its bytes, and the defaults are SHA1 and DES. Symmetric ciphers round-trip text
 * and bytes with short and long keys. RSA encrypts with the public key and decrypts only with the
 * private one.
 */
using System;
using Curtain.Framework.Cryptography;
using Curtain.Framework.Helpers;
using Xunit;

namespace Curtain.Framework.Tests
{
    public class CryptographyTests
    {
        [Theory]
        [InlineData(HashCryptogramType.MD5, "900150983CD24FB0D6963F7D28E17F72")]
        [InlineData(HashCryptogramType.SHA1, "A9993E364706816ABA3E25717850C26C9CD0D89D")]
        [InlineData(HashCryptogramType.SHA256, "BA7816BF8F01CFEA414140DE5DAE2223B00361A396177A9CB410FF61F20015AD")]
        [InlineData(HashCryptogramType.SHA384, "CB00753F45A35E8BB5A03D699AC65007272C32AB0EDED1631A8B605A43FF5BED8086072BA1E7CC2358BAECA134C825A7")]
        [InlineData(HashCryptogramType.SHA512, "DDAF35A193617ABACC417349AE20413112E6FA4E89A97EA20A9EEEE64B55D39A2192992A274FC1A836BA3C23A3FEEBBD454D4423643CE80E2A9AC94FA54CA49F")]
        public void HashGivesTheKnownDigest(HashCryptogramType type, string digest)
        {
            // The string overload must hash the same bytes as the array overload, and ToXString
            // turns the raw digest into the same hex text.
            Assert.Equal(digest, HashCryptogram.Encrypt("abc", type));
            Assert.Equal(digest, ConvertHelper.ToXString(HashCryptogram.Encrypt(new byte[] { 0x61, 0x62, 0x63 }, type)));
        }

        [Fact]
        public void HashDefaultsToSha1()
        {
            Assert.Equal(HashCryptogramType.SHA1, HashCryptogram.DefaultCryptogramType);
            Assert.Equal("A9993E364706816ABA3E25717850C26C9CD0D89D", HashCryptogram.Encrypt("abc"));
        }

        [Theory]
        [InlineData(SymmetricCryptogramType.DES, "k")]
        [InlineData(SymmetricCryptogramType.TripleDES, "k")]
        [InlineData(SymmetricCryptogramType.Aes, "k")]
        [InlineData(SymmetricCryptogramType.Rijndael, "k")]
        public void SymmetricRoundTripsWithShortAndLongKeys(SymmetricCryptogramType type, string shortKey)
        {
            // One character and forty characters give a key shorter and one longer than any key
            // size these four algorithms take, so both key-fitting paths run.
            string longKey = "0123456789abcdefghijklmnopqrstuvwxyzABCD";
            foreach (string key in new[] { shortKey, longKey })
            {
                string secret = SymmetricCryptogram.Encrypt("窗帘 curtain", key, type);
                // The Base64 ciphertext read back as text must differ from the plain text, showing
                // the data was enciphered and not just encoded.
                Assert.NotEqual("窗帘 curtain", ConvertHelper.ToString(ConvertHelper.ToBytesFromBase64(secret)));
                Assert.Equal("窗帘 curtain", SymmetricCryptogram.Decrypt(secret, key, type));
            }
            byte[] data = { 1, 2, 3, 4, 5 };
            byte[] bytesKey = ConvertHelper.ToBytes(longKey);
            Assert.Equal(data, SymmetricCryptogram.Decrypt(SymmetricCryptogram.Encrypt(data, bytesKey, type), bytesKey, type));
        }

        [Fact]
        public void SymmetricKeysArePaddedWithZerosOrFoldedByXor()
        {
            byte[] data = ConvertHelper.ToBytes("curtain");
            // DES takes 8 bytes: a short key is padded with zeros, a long one folded onto itself.
            byte[] padded = SymmetricCryptogram.Encrypt(data, new byte[] { 1, 2, 0, 0, 0, 0, 0, 0 }, SymmetricCryptogramType.DES);
            Assert.Equal(padded, SymmetricCryptogram.Encrypt(data, new byte[] { 1, 2 }, SymmetricCryptogramType.DES));
            // The 17-byte key folds in 8-byte steps: the 7s at positions 9 and 17 both land on
            // index 0, and 1 ^ 7 ^ 7 = 1 gives back the padded key.
            Assert.Equal(padded, SymmetricCryptogram.Encrypt(data, new byte[] { 1, 2, 0, 0, 0, 0, 0, 0, 7, 0, 0, 0, 0, 0, 0, 0, 7 }, SymmetricCryptogramType.DES));
            // A key differing in a single byte must give a different ciphertext.
            Assert.NotEqual(padded, SymmetricCryptogram.Encrypt(data, new byte[] { 1, 3 }, SymmetricCryptogramType.DES));
            Assert.Equal(SymmetricCryptogramType.DES, SymmetricCryptogram.DefaultCryptogramType);
            // Leaving the type out uses the DES default, so the result matches the explicit DES
            // call.
            Assert.Equal(padded, SymmetricCryptogram.Encrypt(data, new byte[] { 1, 2 }));
        }

        [Fact]
        public void RsaEncryptsWithThePublicKeyAndDecryptsWithThePrivateKey()
        {
            // GetKeys returns the private key first and the public key second as XML; only the
            // private one carries the D element, so decrypting with the public key throws.
            string[] keys = AsymmetricCryptogram.GetKeys();
            Assert.Contains("<D>", keys[0]);
            Assert.DoesNotContain("<D>", keys[1]);
            string secret = AsymmetricCryptogram.Encrypt("窗帘 curtain", keys[1]);
            Assert.Equal("窗帘 curtain", AsymmetricCryptogram.Decrypt(secret, keys[0]));
            Assert.ThrowsAny<Exception>(() => AsymmetricCryptogram.Decrypt(secret, keys[1]));

            string privateKey, publicKey;
            // The out-parameter form gives an RSA key pair that round-trips bytes as well as text.
            AsymmetricCryptogram.GetKeys(AsymmetricCryptogramType.RSA, out privateKey, out publicKey);
            byte[] data = { 9, 8, 7 };
            Assert.Equal(data, AsymmetricCryptogram.Decrypt(AsymmetricCryptogram.Encrypt(data, publicKey), privateKey));
        }
    }
}
