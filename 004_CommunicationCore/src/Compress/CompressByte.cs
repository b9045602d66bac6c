/*
 * Compresses byte arrays with GZip or raw Deflate and decompresses Deflate data, all in memory.
 * Each call builds its own MemoryStream, wraps it in a compression stream and returns a new array,
 * so calls share no state. Compressed bytes are read from the backing stream only after the
 * compression stream is closed, because closing writes out the final block. The two-argument
 * Compression handles both directions and returns null instead of throwing when a step fails.
 */
using System;

using System.IO;
using System.IO.Compression;

using System.Runtime.CompilerServices;

using System.Security.Cryptography;

namespace Communication.Core.Compress
{
    public static class CompressByte
    {

        [MethodImpl(MethodImplOptions.NoInlining)]
        [Obsolete]
        public static byte[] CompressBytes(byte[] bytes)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                // The GZip stream is disposed at the end of this inner block, before ToArray runs,
                // so its trailer is already in ms when the array is taken.
                using (GZipStream zip = new GZipStream(ms, CompressionMode.Compress))
                {
                    zip.Write(bytes, 0, bytes.Length);
                }
                return ms.ToArray();
            }
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] Compression(byte[] data)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                 
                // leaveOpen is true so that closing the deflate stream leaves the MemoryStream
                // readable for the ToArray call below.
                DeflateStream deflateStream =   new DeflateStream(stream, CompressionMode.Compress , true );

                deflateStream.Write(data, 0, data.Length);

                // Close flushes the last compressed block, so it must come before ToArray or the
                // output would be cut short.
                deflateStream.Close();

                 
                return stream.ToArray();
 
            }
           
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] Decompress(byte[] data)
        {

            //数据流

            using ( MemoryStream stream = new MemoryStream() )
            {


                // The input is copied into a fresh stream and rewound to position 0 so the deflate
                // reader starts at the first compressed byte.
                stream.Write(data, 0, 
                    data.Length);

                stream.Flush();

                //流偏移从0

                stream.Position = 0;

                //把流转换为deflate流

                DeflateStream deflate = new DeflateStream(stream, CompressionMode.Decompress, true );

                //存取数据的流

                MemoryStream result = new MemoryStream();

                //数据缓存

                int cacheSize = 1024 * 1;

                //把deflate压缩数据读到cache中

                byte[] cache = new byte[cacheSize];

                // Output is pulled in 1 KB chunks; for 2500 decompressed bytes the reads return
                // 1024, 1024 and 452, then 0 ends the loop.
                int rsize=0;

                do
                {

                    rsize = deflate.Read(cache, 0, cacheSize);

                    // A read that returns 0 gets one more attempt, and the loop stops only when
                    // that second read is also 0; writing 0 bytes to result changes nothing.
                    if (rsize == 0)
                    {
                        rsize = deflate.Read(cache, 0, cacheSize);
                    }

                    result.Write(cache, 0, rsize);

                } while (rsize != 0);

                deflate.Close();

                return result.ToArray();   

            }
            
        }


        [MethodImpl(MethodImplOptions.NoInlining)]

        public static byte[] Compression(byte[] data, CompressionMode mode)
        {
            DeflateStream defStream=null;

            try
            {

                // Every mode other than Compress takes the decompression branch.
                if (mode == CompressionMode.Compress)
                {

                    MemoryStream stream = new MemoryStream();

                    defStream = new DeflateStream(stream, mode, true);

                    defStream.Write(data, 0, data.Length);

                    defStream.Close();

                    return stream.ToArray();

                }
                else
                {

                    MemoryStream mystream = new MemoryStream();
                    
                    mystream.Write(data, 0, data.Length);

                    mystream.Flush();

                    mystream.Position = 0;


                    defStream = new DeflateStream(mystream, mode, true);

                    MemoryStream feedback = new MemoryStream();

                    int size = 1024;

                    byte[] readBytes = new byte[size];

                    int readLen = 0;

                    //解压模式

                    do
                    {
                        readLen = defStream.Read(readBytes, 0, size);

                        if (readLen == 0)
                        {
                            readLen = defStream.Read(readBytes, 0, size);//there is a bug, when first read length is 0, must retry
                        }

                        feedback.Write(readBytes, 0, readLen);

                    } while (readLen != 0);

                    defStream.Close();

                    return feedback.ToArray();
                }

            }
            catch
            {

                // Any exception yields null rather than propagating, so callers must check the
                // result for null.
                if (defStream != null)
                {
                    defStream.Close();
                }

                return null;
            }
            finally
            {

                if (defStream != null)
                {
                    defStream.Close();
                }


            }

        }




    }
}
