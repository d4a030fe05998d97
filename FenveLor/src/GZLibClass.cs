/*
 * Provides file-level gzip packing and unpacking, retry wrappers that wait about a second between
 * attempts, and helpers that create folders and pick free file names. Each pack or unpack call
 * returns 0 on success and 1 when an exception occurs while data is being written, while errors
 * opening the files propagate to the caller. Blbtool inherits these methods for its .blb files.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.IO.Compression;


namespace FenveLor
{
    public class GZLibClass
    {
        /// <summary>
        /// Reads the whole source into memory, then writes it gzip-compressed to strZipFile,
        /// creating the folder if needed; FileMode.Create replaces any existing file.
        /// </summary>
        public int ZipFile(string strFile, string strZipFile)
        {
            int iret;
            iret = 0;
            CreateDirectory(strZipFile);
            System.IO.FileStream fsRead = new System.IO.FileStream(strFile, FileMode.Open);
            byte[] b = new byte[fsRead.Length];
            fsRead.Read(b, 0, (int)fsRead.Length);
            fsRead.Close();
            fsRead = new System.IO.FileStream(strZipFile, FileMode.Create);
            GZipStream gzipStream = new GZipStream(fsRead, CompressionMode.Compress);
            try
            {
                gzipStream.Write(b, 0, b.Length);
            }
            catch (Exception ex)
            {
                string sErrMes;
                sErrMes = ex.Message;
                iret = 1;
            }
            // Closing the gzip stream first writes its final block and footer, and it also closes
            // the file stream under it.
            gzipStream.Close();
            fsRead.Close();
            return iret;
        }

        /// <summary>
        /// Makes one attempt plus up to iRetry retries, so iRetry 3 allows four attempts. Before
        /// each retry it polls the clock until one whole second has passed instead of sleeping.
        /// </summary>
        public int ZipFile(string strFile, string strZipFile,int iRetry)
        {
            int iret;
            int iret2;
            iret2 = 0;
            iret = 0;

            iret = ZipFile(strFile, strZipFile);

            for (int jjj = 0; jjj < iRetry; jjj++)
            {
                if (iret == 0)
                {
                    break;
                }
                else
                {
                    iret2 = 0;
                    DateTime t1 = DateTime.Now;
                    while (iret2 < 1)
                    {
                        DateTime t2 = DateTime.Now;
                        TimeSpan t3 = t2.Subtract(t1);
                        iret2 = t3.Seconds;
                    }
                    iret = ZipFile(strFile, strZipFile);
                }
            }
            return iret;
        }        

        /// <summary>
        /// The numbered name CheckFilePath may choose stays in this method's copy of the path; a
        /// caller needing the exact output path uses the ref overload.
        /// </summary>
        public int UnZipFile(string strZipFile, string strUnZipFile)
        {
            CheckFilePath(ref strUnZipFile, false);
            return UnZipFile( strZipFile, ref strUnZipFile, true);
        }

        /// <summary>
        /// With bOverWrite false, strUnZipFile may come back as a numbered name. The output file is
        /// created before decompression, so a failure leaves a partial file behind.
        /// </summary>
        public int UnZipFile(string strZipFile,ref string strUnZipFile, bool bOverWrite)
        {
            int iret;
            int data;
            iret = 0;
            CheckFilePath(ref strUnZipFile, bOverWrite);
            System.IO.FileStream sReadFileStream = new System.IO.FileStream(strZipFile, FileMode.Open);
            System.IO.FileStream sUnZipFileStream = new System.IO.FileStream(strUnZipFile, FileMode.Create);
            GZipStream gzipStream;
            gzipStream = new GZipStream(sReadFileStream, CompressionMode.Decompress);

            try
            {
                while (true)
                {
                    // ReadByte returns -1 at the end of the compressed data, which ends the copy.
                    data = gzipStream.ReadByte();
                    if (data == -1)
                    {
                        break;
                    }
                    sUnZipFileStream.WriteByte((byte)data);
                }
            }
            catch (Exception ex)
            {
                string sErrMes;
                sErrMes = ex.Message;
                iret = 1;
            }

            gzipStream.Close();
            sReadFileStream.Close();
            sUnZipFileStream.Close();
            return iret;
        }

        /// <summary>
        /// Retry wrapper with the same attempt count and one-second wait as the ZipFile version;
        /// strUnZipFile is passed by ref through every attempt.
        /// </summary>
        public int UnZipFile(string strZipFile, ref string strUnZipFile, bool bOverWrite, int iRetry)
        {
            int iret;
            int iret2;
            iret2 = 0;
            iret = 0;

            iret = UnZipFile(strZipFile, ref strUnZipFile, bOverWrite);

            for (int jjj = 0; jjj < iRetry; jjj++)
            {
                if (iret == 0)
                {
                    break;
                }
                else
                {
                    iret2 = 0;
                    DateTime t1 = DateTime.Now;
                    while (iret2 < 1)
                    {
                        DateTime t2 = DateTime.Now;
                        TimeSpan t3 = t2.Subtract(t1);
                        iret2 = t3.Seconds;
                    }
                    iret = UnZipFile(strZipFile, ref strUnZipFile, bOverWrite);
                }
            }
            return iret;
        }        

        /// <summary>
        /// Retries only on IOException and waits 500 ms between attempts. i is checked before the
        /// finally step, so up to 102 attempts run before it gives up. It always returns 0, and
        /// other exceptions propagate.
        /// </summary>
        public int MyFileDelete(string filepath)
        {
            int iret;
            int i;
            iret = 0;
            i = 0;
            while (true)
            {
                try
                {
                    System.IO.File.Delete(filepath);    // 削除
                    break;
                }
                catch (System.IO.IOException ex)
                {
                    System.Console.Write("File Delete Fail : " + filepath.ToString() + ex.ToString());
                    if (i > 100)
                    {
                        break;
                    }
                    System.Threading.Thread.Sleep(500);
                }
                finally
                {
                    i++;
                }
            }
            return iret;
        }        

        /// <summary>
        /// Makes sure the folder holding strFilePath exists; the file itself is not touched.
        /// </summary>
        public void CreateDirectory(string strFilePath)
        {
            System.IO.FileInfo  fileinfo = new System.IO.FileInfo(strFilePath);
            string              strDirectory = fileinfo.DirectoryName;
            string              strFilename = fileinfo.Name;
            if (!System.IO.Directory.Exists(strDirectory))
            {
                System.IO.Directory.CreateDirectory(strDirectory);
            }
        }

        /// <summary>
        /// Creates the folder, then, when bOverWrite is false and the file exists, appends a
        /// counter after the full name until a free one is found. Example: "x.blbtmp" becomes
        /// "x.blbtmp1", then "x.blbtmp2".
        /// </summary>
        public void CheckFilePath(ref string strFilePath, bool bOverWrite)
        {
            System.IO.FileInfo  fileinfo = new System.IO.FileInfo(strFilePath);
            string              strDirectory = fileinfo.DirectoryName;
            string              strFilename = fileinfo.Name;
            ulong               uilNum = 1;
            bool                bExists;
            string              strTemp = strFilePath;

            if (!System.IO.Directory.Exists(strDirectory))
                System.IO.Directory.CreateDirectory(strDirectory);

            if (!bOverWrite)
            {
                bExists = System.IO.File.Exists(strFilePath);
                while (bExists)
                {
                    string  strFileTemp = strFilename + uilNum.ToString("");
                    strTemp = strDirectory + "\\" + strFileTemp;
                    bExists = System.IO.File.Exists(strTemp);
                    uilNum++;
                }
                strFilePath = strTemp;
            }
        }
    }
}
