/*
 * Packs a string into Base64 text and back. The output holds the count of UTF-8 bytes as a
 * four-byte little-endian integer written by BinaryWriter, followed by the BZip2-compressed bytes.
 * UnzipString reads the count first to size its buffer, so only strings made by ZipString can be
 * read back.
 */
using System;
using System.IO;
using ICSharpCode.SharpZipLib.BZip2;

[Serializable]
public struct Zipper
{
    public static string ZipString(string sBuffer)
    {
        MemoryStream compStream = null;
        BZip2OutputStream zipStream = null;
        try
        {
            compStream = new MemoryStream();
            System.Text.Encoding encoding = System.Text.Encoding.UTF8;
            using (BinaryWriter mrBW = new BinaryWriter(compStream, encoding))
            {
                byte[] rawBytes = encoding.GetBytes(sBuffer);
                // Example: "hi" is two UTF-8 bytes, so the output begins with 02 00 00 00 before
                // the compressed data.
                mrBW.Write(rawBytes.Length);

                zipStream = new BZip2OutputStream(compStream);
                zipStream.Write(rawBytes, 0, rawBytes.Length);
                // Closing the BZip2 stream writes its final block, and ToArray is read afterwards,
                // which a MemoryStream allows even once it is closed.
                zipStream.Close();

                string returnString = Convert.ToBase64String(compStream.ToArray());
                compStream.Close();
                mrBW.Close();

                return returnString;
            }
        }
        finally
        {
            if (zipStream != null) zipStream.Dispose();
            if (compStream != null) compStream.Dispose();
        }
    }

    public static string UnzipString(string compbytes)
    {
        MemoryStream compStream = null;
        BZip2InputStream zipStream = null;

        try
        {
            compStream = new MemoryStream(Convert.FromBase64String(compbytes));
            using (BinaryReader mrBR = new BinaryReader(compStream, System.Text.Encoding.UTF8))
            {
                // The stored byte count, not the compressed length, sizes the buffer.
                int bytes = mrBR.ReadInt32();
                zipStream = new BZip2InputStream(compStream);

                byte[] bBuffer = new byte[bytes];
                zipStream.Read(bBuffer, 0, bBuffer.Length);

                zipStream.Close();
                compStream.Close();
                string result = System.Text.Encoding.UTF8.GetString(bBuffer);
                mrBR.Close();
                return result;
            }
        }
        finally
        {
            if (zipStream != null) zipStream.Dispose();
            if (compStream != null) compStream.Dispose();
        }
    }
}
