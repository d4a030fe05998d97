/*
 * Compresses and decompresses single files with gzip, deletes files with repeated attempts and
 * prepares output paths. ZipFile creates the target folder through CreateDirectory, then
 * compresses the whole source after reading it into memory. UnZipFile passes its output path
 * through CheckFilePath, which may rename it to avoid overwriting, then decompresses byte by byte.
 * The overloads that take a count call the basic versions again while those report a nonzero
 * result; both ZipFile and UnZipFile return 0 on success and 1 when the compressed write or read
 * throws.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.IO.Compression;

namespace NorteVex.GUI.PCICard
{
    public class GZLibClass
    {
        /// <summary>
        /// ファイルZIP化処理
        /// </summary>
        /// <param name="strFile">圧縮ファイル名（フルパス）</param>
        /// <param name="strZipFile">ZIPファイル名（フルパス）</param>
        /// <returns>処理結果：0（正常）、0以外（異常）</returns>
        public int ZipFile(string strFile, string strZipFile)
        {
            // Only an exception thrown while writing the compressed data becomes 1; failures
            // opening or reading either file propagate to the caller.
            int iRet = 0;

            // 格納フォルダパスチェック／新規格納フォルダ作成
            CreateDirectory(strZipFile);

            FileStream filestream = new FileStream(strFile, FileMode.Open);

            // The whole source is held in one array sized from the file length, so memory use
            // grows with the file size.
            byte[] buffer = new byte[filestream.Length];

            filestream.Read(buffer, 0, (int)filestream.Length);
            filestream.Close();

            filestream = new FileStream(strZipFile, FileMode.Create);

            // GZipStream writes the gzip format into the new file, and FileMode.Create truncates
            // the file if it already exists.
            GZipStream gzipstream = new GZipStream(filestream, CompressionMode.Compress);

            try
            {
                gzipstream.Write(buffer, 0, buffer.Length);
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
                iRet = 1;
            }

            // The gzip stream is closed first so that it flushes its final block and trailer into
            // the file stream before that stream is closed.
            gzipstream.Close();
            
            filestream.Close();

            return iRet;
        }

        /// <summary>
        ///  ファイルZIP化処理
        /// </summary>
        /// <param name="strFile">圧縮ファイル名（フルパス）</param>
        /// <param name="strZipFile">ZIPファイル名（フルパス）</param>
        /// <param name="iRetry">リトライ回数</param>
        /// <returns>処理結果：0（正常）、0以外（異常）</returns>
        public int ZipFile(string strFile, string strZipFile, int iRetry)
        {
            int iPreTime;
            int iPostTime;
            int dwRetryCounter;
            int iRet = 0;

            // The first attempt always runs; each of the iRetry passes repeats it only while the
            // last result is nonzero, so there are at most iRetry + 1 attempts, and a success
            // stops further work.
            iRet = ZipFile(strFile, strZipFile);                    // ファイルZIP化処理

            for (dwRetryCounter = 0; dwRetryCounter < iRetry; dwRetryCounter++)
            {
                if (iRet != 0)   //0:正常、1:異常、2;初回開始指示停止状態
                {
                    iPreTime = 0;
                    DateTime datenow = DateTime.Now;
                    while (iPreTime > 1)
                    {
                        DateTime datenow2 = DateTime.Now;
                        TimeSpan tmpts = datenow2.Subtract(datenow);
                            iPostTime = tmpts.Seconds;
                            iPreTime = tmpts.Seconds;
                    }
                    iRet = ZipFile(strFile, strZipFile);        // ファイルZIP化処理
                }
            }

            return iRet;
        }

        /// <summary>
        /// ZIP解凍処理
        /// </summary>
        /// <param name="strZipFile">ZIPファイル名（フルパス）</param>
        /// <param name="strUnZipFile">解凍後ファイル名（フルパス）</param>
        /// <param name="bOverWrite">上書きフラグ(true:上書き、false:上書きしない）</param>
        /// <returns>処理結果：0（正常）、0以外（異常）</returns>
        public int UnZipFile(string strZipFile, ref string strUnZipFile , bool bOverWrite)
        {
            int iA;
            int iRet = 0;
            
            // ファイル上書き確認
            CheckFilePath(ref strUnZipFile, bOverWrite);
            
            FileStream filestream = new FileStream(strZipFile, FileMode.Open, FileAccess.Read);
            
            FileStream filestream2 = new FileStream(strUnZipFile, FileMode.Create);
            
            GZipStream gzipstream = new GZipStream(filestream, CompressionMode.Decompress);

            try
            {
                while (true)
                {
                    // ReadByte returns -1 at the end of the decompressed data; any other value is
                    // a byte in the range 0-255.
                    iA = gzipstream.ReadByte();
                    if (iA == -1)
                    {
                        break;
                    }
                    filestream2.WriteByte((byte)iA);
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
                // Corrupt input throws inside the loop and yields 1, but the bytes already written
                // remain in the output file.
                iRet = 1;
            }
            gzipstream.Close();
            filestream.Close();
            filestream2.Close();

            return iRet;
        }

        // ZIP解凍処理（リトライ機能付き）
        // 引数（ZIPファイル名（フルパス）、解凍後ファイル名（フルパス）、上書きフラグ(true:上書き、false:上書きしない）、リトライ回数）
        // 処理結果：0（正常）、0以外（異常）

        /// <summary>
        /// ZIP解凍処理（リトライ機能付き）
        /// </summary>
        /// <param name="strZipFile">ZIPファイル名（フルパス）</param>
        /// <param name="strUnZipFile">解凍後ファイル名（フルパス）</param>
        /// <param name="bOverWrite">bOverWrite：上書きフラグ(true:上書き、false:上書きしない）</param>
        /// <param name="iRetry">リトライ回数</param>
        /// <returns>0（正常）、0以外（異常）</returns>
        public int UnZipFile(string strZipFile, ref string strUnZipFile , bool bOverWrite , int iRetry)
        {
            int iPreTime;
            int iPostTime;
            int dwRetryCounter;
            int iRet = 0;


            // This uses the same retry pattern as the ZipFile overload but leaves the loop on the
            // first success. With bOverWrite false, each retry goes through CheckFilePath again;
            // because a failed attempt has already created its output file, the next attempt
            // writes to the following numbered name, and that name is what strUnZipFile returns.
            iRet = UnZipFile(strZipFile, ref strUnZipFile, bOverWrite);
            
            for (dwRetryCounter = 0; dwRetryCounter < iRetry; dwRetryCounter++)
            {
                if (iRet == 0)    //0:正常、1:異常、2;初回開始指示停止状態）
                {
                    break;
                }

                iPreTime = 0;
                DateTime datenow = DateTime.Now;
                while (iPreTime > 1)
                {
                    DateTime datenow2 = DateTime.Now;
                    TimeSpan tmpts = datenow2.Subtract(datenow);
                        iPostTime = tmpts.Seconds;
                        iPreTime = tmpts.Seconds;
                }
                iRet = UnZipFile(strZipFile, ref strUnZipFile, bOverWrite);
            }

            return iRet;
        }

        // ファイル削除処理（リトライ機能付き）
        // 引数（削除ファイル名（フルパス）
        // 処理結果：0（正常）、0以外（異常）

        /// <summary>
        /// ファイル削除処理（リトライ機能付き）
        /// </summary>
        /// <param name="sfilepath">削除ファイル名（フルパス）</param>
        /// <returns>処理結果</returns>
        public int MyFileDelete(string sfilepath)
        {
            int iRet = 0;
            int iRetryCnt = 0;

            while (true)
            {
                // ファイルが有る場合と、無い場合とがあるらしい

                try
                {
                    // File.Delete does not throw when the file is absent from an existing folder,
                    // so that case ends the loop at once, just like a real deletion.
                    File.Delete(sfilepath);
                    break;
                }
                catch (IOException ex)
                {
                    System.Console.Write("File Delete Fail : " + sfilepath.ToString() + ex.ToString());
                    // The finally block raises the count after this test, so the loop gives up on
                    // the failure seen with a count of 101. That makes 102 attempts with 101
                    // pauses of 500 ms, about 50 seconds. Exceptions other than IOException are
                    // not caught and leave the method.
                    if (iRetryCnt > 100)
                    {
                        break;
                    }
                    System.Threading.Thread.Sleep(500);
                }
                finally
                {
                    iRetryCnt++;
                }
            } // WHILE


            return iRet;
        }

        /// <summary>
        /// 格納フォルダパスチェック／新規格納フォルダ作成
        /// </summary>
        /// <param name="strFilePath">【IN】 編集前パス（フルパス）</param>
        public void CreateDirectory(string strFilePath)
        {
            
            FileInfo fileinfo = new FileInfo(strFilePath);
            
            // DirectoryName is the folder part of the path, and Directory.CreateDirectory also
            // creates any missing parent folders.
            string strFolder = fileinfo.DirectoryName;
            string strFile = fileinfo.Name;

            if (System.IO.Directory.Exists(strFolder) == false) // ディレクトリ無
            {
                System.IO.Directory.CreateDirectory(strFolder);
            }
        }

        /// <summary>
        /// ファイル上書き設定／ファイル名インクリメント
        /// </summary>
        /// <param name="strFilePath"></param>
        /// <param name="bOverWrite">上書きフラグ(true:上書き、false:上書きしない）</param>
        public void CheckFilePath(ref string strFilePath, bool bOverWrite)
        {
            
            FileInfo finfo = new FileInfo(strFilePath);
            
            string strFolder = finfo.DirectoryName;
            string strFile = finfo.Name;

            if (Directory.Exists(strFolder)==false)    // ディレクトリ無
            {
                Directory.CreateDirectory(strFolder);
            }

            if (bOverWrite == true)      // 上書き(デフォルト値)
            {
                return;
            }

            // A number is appended after the whole file name, extension included. If log.txt
            // exists, the candidates are log.txt1, log.txt2 and so on, and the first one that does
            // not exist is returned.
            ulong i = 1;
            string strFile2 = strFilePath;
            bool bExist = System.IO.File.Exists(strFilePath);

            while (bExist == true)
            {
                string strFileNo = strFile + Convert.ToString(i);
                strFile2 = strFolder + "\\" + strFileNo;
                bExist = System.IO.File.Exists(strFile2);
                i++;
            }
            strFilePath = strFile2;
        }
    }
}
