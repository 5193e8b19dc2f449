/*
 * Holds a stored file's bytes and write time, filled from a reader row. It exposes a
 * GZip-decompressed view of those bytes.
 */
using CommonLib.Databases;
using wellaRia.Compressions.Utils;
using System;
using System.Data;

namespace wellaRia.Models
{
    public class EClickFiles
    {
        public byte[] File { get; set; }
        public DateTime LastWriteTime { get; set; }
        /// <summary>
        /// 압축 해제 버퍼
        /// </summary>
        public byte[] DecompressedFileBuffer
        {
            // Decompression runs again on every access, with no caching. A null File or any
            // exception during decompression yields null, so callers cannot tell a missing file
            // from a corrupt one.
            get
            {                
                try
                {
                    return this.File == null ?
                        null :
                        GZipUtils.Decompress(File);
                }
                catch
                {
                    return null;
                }
            }
        }

        public EClickFiles(IDataReader dr)
        {
            dr.SetProperties(this);
        }
    }
}
