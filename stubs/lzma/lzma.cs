// Stand-in for the lzma plugin (LZMA for Unity): files coded to and from the .lzma format (the coder's 5 bytes of
// properties, the 8 bytes of the plain size, then the coded data), with the LZMA coder of the SharpCompress package.
using System;
using System.IO;
using SharpCompress.Compressors.LZMA;

public static class lzma
{
    public static int LzmaUtilEncode(string inPath, string outPath)
    {
        try
        {
            using (FileStream input = File.OpenRead(inPath))
            using (FileStream output = File.Create(outPath))
            {
                var coded = new MemoryStream();
                using (var encoder = new LzmaStream(new LzmaEncoderProperties(false), false, coded))
                {
                    input.CopyTo(encoder);
                    output.Write(encoder.Properties, 0, encoder.Properties.Length);
                }
                output.Write(BitConverter.GetBytes(input.Length), 0, 8);
                coded.WriteTo(output);
                UnityEngine.Debug.Log("lzma: " + inPath + " (" + input.Length + " bytes) coded into " + outPath + " (" + output.Length + " bytes)");
            }
            return 1;
        }
        catch (Exception)
        {
            return -1;
        }
    }

    public static int LzmaUtilDecode(string inPath, string outPath)
    {
        try
        {
            using (FileStream input = File.OpenRead(inPath))
            using (FileStream output = File.Create(outPath))
            {
                var reader = new BinaryReader(input);
                byte[] properties = reader.ReadBytes(5);
                long size = reader.ReadInt64();
                using (var decoder = new LzmaStream(properties, input, input.Length - input.Position, size))
                {
                    decoder.CopyTo(output);
                }
                return output.Length == size ? 1 : -2;
            }
        }
        catch (Exception)
        {
            return -1;
        }
    }
}
