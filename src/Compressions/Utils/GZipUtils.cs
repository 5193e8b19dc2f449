/*
 * Compresses and decompresses gzip data with GZipStream, in three pairings: byte array to byte
 * array, file to byte array and back, and file to file. Each method builds and disposes its own
 * streams, and no method shares state with another.
 */
using System.IO;
using System.IO.Compression;

namespace wellaRia.Compressions.Utils
{
    public class GZipUtils
    {
        public static byte[] Compress(byte[] bytes)
        {
            using (var memoryStream = new MemoryStream())
            using (var gZipStream = new GZipStream(memoryStream, CompressionMode.Compress))
            {
                gZipStream.Write(bytes, 0, bytes.Length);
                // Closing the gzip stream flushes its last block and trailer into memoryStream, so
                // calling ToArray before this would return incomplete data. A MemoryStream still
                // returns its contents after it has been closed.
                gZipStream.Close();

                return memoryStream.ToArray();
            }
        }

        public static byte[] Decompress(byte[] bytes)
        {
            using (var memoryStream = new MemoryStream(bytes))
            using (var gZipStream = new GZipStream(memoryStream, CompressionMode.Decompress))
            using (var decompressedStream = new MemoryStream())
            {
                // All decompressed bytes are copied into a growing buffer. Input that is not valid
                // gzip makes GZipStream throw.
                gZipStream.CopyTo(decompressedStream);
                return decompressedStream.ToArray();
            }
        }

        public static byte[] CompressFileToBytes(string originalFileName)
        {
            return Compress(File.ReadAllBytes(originalFileName));
        }

        public static void DecompressBytesToFile(byte[] bytes, string decompressedFileName)
        {
            using (var memoryStream = new MemoryStream(bytes))
            using (var gZipStream = new GZipStream(memoryStream, CompressionMode.Decompress))
            using (var decompressedStream = new FileStream(decompressedFileName, FileMode.Create))
            {
                gZipStream.CopyTo(decompressedStream);
            }
        }

        public static void CompressFile(string originalFileName, string compressedFileName)
        {
            using (var sourceStream = File.OpenRead(originalFileName))
            using (var compressedFileStream = File.Create(compressedFileName))
            using (var gZipStream = new GZipStream(compressedFileStream, CompressionMode.Compress))
            {
                sourceStream.CopyTo(gZipStream);
            }
        }

        public static void DecompressFile(string compressedFileName, string decompressedFileName)
        {
            using (var sourceStream = File.OpenRead(compressedFileName))
            using (var decompressedStream = File.Create(decompressedFileName))
            using (var gZipStream = new GZipStream(sourceStream, CompressionMode.Decompress))
            {
                gZipStream.CopyTo(decompressedStream);
            }
        }
    }
}
