/*
 * Compares two files byte for byte and reports the outcome as a numeric code. The constructor
 * stores both paths, and ExecuteFileCMP then checks that both exist, compares their lengths and
 * walks the bytes in step, so the paths must be set before the call.
 */
using System.IO;
using System.Windows.Forms;
using NorteVexDirectIO;

namespace NorteVex.GUI.PCICard
{
    /// <summary>
    /// ファイル比較クラス
    /// </summary>
    public class FileCMPClass
    {
      private string wk_filepath1;          // 対象ファイル1 
      private string wk_filepath2;          // 対象ファイル2

        /// <summary>
        /// ファイル比較クラスのパラメータセット
        /// </summary>
        /// <param name="file1">比較対象ファイル1</param>
        /// <param name="file2">比較対象ファイル2</param>
        public FileCMPClass(string file1, string file2)
        {
            wk_filepath1 = file1;
            wk_filepath2 = file2;
        }

        /// <summary>
        /// ファイル比較処理（比較対象ファイル1、2をインスタンスに保存する必要有り）
        /// </summary>
        /// <returns>処理結果</returns>
        /// <remarks> 0:正常
        ///           1:異常
        ///           2:ファイルOpenできず。 </remarks>
        public int ExecuteFileCMP()
        {
            int LoopCNT = 0;

            // Code 2 when either file is absent, 1 for any difference in length or content, and 0
            // when the files are equal, including two empty files.
            if (File.Exists(wk_filepath1) == false ||
                File.Exists(wk_filepath2) == false)
                return 2;
            
            // FileShare.ReadWrite lets the files be read even while another process holds them
            // open for writing.
            FileStream fs1 = new FileStream(wk_filepath1, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            FileStream fs2 = new FileStream(wk_filepath2, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);

            FileInfo fsinfo1 = new FileInfo(wk_filepath1);
            FileInfo fsinfo2 = new FileInfo(wk_filepath2);

            if (fsinfo1.Length != fsinfo2.Length)
            {
                fs1.Close();
                fs2.Close();
                return 1;   
            }

            BinaryReader br1 = new BinaryReader(fs1);
            BinaryReader br2 = new BinaryReader(fs2);

            // Only the first stream's position is tested, because the equal-length check above
            // means the second reader reaches its end at the same step; the first mismatching byte
            // ends the scan.
            while (br1.BaseStream.Position < br1.BaseStream.Length)
            {
                if (br1.ReadByte() != br2.ReadByte())                 
                {
                    br1.Close();
                    br2.Close();
                    fs1.Close();
                    fs2.Close();
                    return 1;
                }
                LoopCNT = LoopCNT + 1;
            }
            br1.Close();
            br2.Close();
            fs1.Close();
            fs2.Close();
            return 0;
        }
    }
}
