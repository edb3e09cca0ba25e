using System;
using System.IO;
using System.Security.Cryptography;
using TalvaBex.Tlv;
using TalvaBex.Tlv.reader;

namespace TalvaBex.Crypto
{
    /// <summary>
    /// Plain mode: data passes unchanged.
    /// </summary>
    class DummyCipherable : ICipherable
    {
        internal static readonly DummyCipherable Instance = new DummyCipherable();

        public byte[] encryp(byte[] data) { return data; }

        public byte[] decrypt(byte[] encrypredData) { return encrypredData; }
    }

    /// <summary>
    /// AES-CBC with the matched session key and IV; padding is left to PaddingDecorator.
    /// </summary>
    class AesImplementor : ICipherable
    {
        byte[] key;
        byte[] iv;

        internal AesImplementor(byte[] key, byte[] iv)
        {
            this.key = key;
            this.iv = iv;
        }

        Aes create()
        {
            Aes aes = Aes.Create();
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.None;
            aes.Key = key;
            aes.IV = iv;
            return aes;
        }

        public byte[] encryp(byte[] data)
        {
            using (Aes aes = create())
                return aes.CreateEncryptor().TransformFinalBlock(data, 0, data.Length);
        }

        public byte[] decrypt(byte[] encrypredData)
        {
            using (Aes aes = create())
                return aes.CreateDecryptor().TransformFinalBlock(encrypredData, 0, encrypredData.Length);
        }
    }

    /// <summary>
    /// Pads plain data with the pad byte up to a whole 16-byte block before the inner cipher.
    /// The framed content carries its own length, so the pad is not stripped on decrypt.
    /// </summary>
    class PaddingDecorator : ICipherable
    {
        const int BLOCK = 16;
        ICipherable inner;
        byte pad;

        internal PaddingDecorator(ICipherable inner, byte pad)
        {
            this.inner = inner;
            this.pad = pad;
        }

        public byte[] encryp(byte[] data)
        {
            int len = (data.Length + BLOCK - 1) / BLOCK * BLOCK;
            byte[] padded = new byte[len];
            for (int i = data.Length; i < len; i++)
                padded[i] = pad;
            Array.Copy(data, padded, data.Length);
            return inner.encryp(padded);
        }

        public byte[] decrypt(byte[] encrypredData)
        {
            return inner.decrypt(encrypredData);
        }
    }

    /// <summary>
    /// Wraps an element whose value goes through a cipher: written as the encrypted bytes of the
    /// element's data, and read by decrypting the value and parsing the children from it.
    /// </summary>
    class CryptoDecorator : TLVELement
    {
        TLVELement decorated;
        ICipherable cipherable;
        byte[] encrypted;

        internal CryptoDecorator(TLVELement decorated, ICipherable cipherable)
            : base(decorated.ID)
        {
            this.decorated = decorated;
            this.cipherable = cipherable ?? DummyCipherable.Instance;
        }

        internal TLVELement DecoratedObj
        {
            get { return decorated; }
        }

        byte[] getEncrypted()
        {
            if (encrypted == null)
                encrypted = cipherable.encryp(decorated.getDataAsByteArray());
            return encrypted;
        }

        public override int getRawDataLen()
        {
            return getEncrypted().Length;
        }

        public override void writeMessageData(Stream stream)
        {
            byte[] data = getEncrypted();
            stream.Write(data, 0, data.Length);
        }

        public override void onRawDataRead(byte[] data)
        {
            decorated.onRawDataRead(cipherable.decrypt(data));
        }

        internal override void parseData(Stream stream, int len, TlvReader reader)
        {
            byte[] plain = cipherable.decrypt(readExactly(stream, len));
            decorated.parseChildren(plain, reader);
        }
    }
}
