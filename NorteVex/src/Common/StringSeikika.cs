/*
 * Normalizes free-form test-item names into a compact uppercase key, and checks that a string is
 * short hexadecimal text. Seikika strips spaces and tabs, uppercases the text, then applies a
 * fixed chain of abbreviations and deletions whose order decides the final key.
 */
using System;
using System.Collections.Generic;


namespace NorteVex.Common
{
    public class StringSeikika
    {
        public StringSeikika()
        {
        }

        // Remove Space
        public string RemoveSpace(string temp)
        {
            if (temp == null)
            {
                return "";
            }

            // Each pass finds the first remaining space and removes it, repeating until IndexOf
            // returns -1.
            for (int i = temp.IndexOf(' '); i >= 0; i = temp.IndexOf(' '))
            {
                temp = temp.Remove(i, 1);
            }
            return temp;
        }

        // Remove Tab
        public string RemoveTab(string temp)
        {
            for (int i = temp.IndexOf('\t'); i >= 0; i = temp.IndexOf('\t'))
            {
                temp = temp.Remove(i, 1);
            }
            return temp;
        }
        // Remove Canma
        public string RemoveCanma(string temp)
        {
            for (int i = temp.IndexOf(','); i >= 0; i = temp.IndexOf(','))
            {
                temp = temp.Remove(i, 1);
            }
            return temp;
        }

        // 文字列正規化 (全て大文字に変更し、slashを抜く）
        public string Seikika(string temp)
        {
            // RemoveSpace turns null into an empty string, so every later step receives a non-null
            // string.
            temp = RemoveSpace(temp);
            temp = RemoveTab(temp);
            temp = temp.ToUpper();

            temp = temp.Replace("VERIFY", "VFY");
            temp = temp.Replace("SEQUENTIL", "SEQ");
            temp = temp.Replace("SEQUENTIAL", "SEQ");
            temp = temp.Replace("SEQUENTAIL", "SEQ");
            // RANDOM is replaced before RAND so it becomes RND rather than RNDOM; WRITE before WR
            // follows the same rule.
            temp = temp.Replace("RANDOM", "RND");
            temp = temp.Replace("RAND", "RND");
            temp = temp.Replace("READ", "RD");
            temp = temp.Replace("WRITE", "WT");
            temp = temp.Replace("WR", "WT");
            // This runs after VERIFY and READ have been shortened, so "READ VERIFY" becomes RDVFY
            // and then VFY.
            temp = temp.Replace("RDVFY", "VFY");

            temp = temp.Replace("-", "");
            temp = temp.Replace("_", "");
            temp = temp.Replace("/", "");
            temp = temp.Replace("TEST", "");
            temp = temp.Replace("CHECK", "");
            // Separators are already gone here, so "SMART_READ" has become SMARTRD and ends as
            // SMART.
            temp = temp.Replace("SMARTRD", "SMART");
            temp = temp.Replace("SMARTRTN", "SMART");
            // The longest LOG form is replaced first so the shorter patterns do not leave trailing
            // letters behind, as LOGSEC would turn LOGSECTER into LOGTER.
            temp = temp.Replace("LOGSECTER", "LOG");
            temp = temp.Replace("LOGSECT", "LOG");
            temp = temp.Replace("LOGSEC", "LOG");
            temp = temp.Replace("STATUS", "STS");
            temp = temp.Replace("DEFECT", "DEF");
            temp = temp.Replace("ATTRIBUTE", "ATTRI");
            temp = temp.Replace("COMPARE", "COMP");
            temp = temp.Replace("ERROR", "ERR");
            temp = temp.Replace("EVENT", "EVT");
            temp = temp.Replace("REPAIR", "REP");
            temp = temp.Replace("RESULT", "RST");
            temp = temp.Replace("OPTION", "OPT");
            temp = temp.Replace("FORMAT", "FMT");
            temp = temp.Replace("DRIVESELFTEST", "DST");
            temp = temp.Replace("ABORT", "ABT");
            temp = temp.Replace("REASSIGN", "REAS");

            return temp;
        }


        // 16進文字列正規化
        public int CheckStringSuuti(string stemp, int ilength)
        {
            // 文字数確認
            if (stemp.Length > ilength || stemp.Length==0)
            {
                // 1 means the string is empty or longer than ilength.
                return (1);
            }

            // 文字チェック(Hex文字

            // Small->large変換
            stemp=stemp.ToUpper();

            // Returns 2 at the first character outside 0-9 and A-F, otherwise 0; for example,
            // "1aG" with a limit of 4 is uppercased to "1AG" and returns 2 at G.
            for (int count = 0; count < stemp.Length; count++)
            {
                char data=System.Convert.ToChar(stemp.Substring(count,1));
                if (data < 'A' || data > 'F')
                {
                    if (data < '0' || data > '9')
                    {
                        return (2);						
                    }
                }
            }

            return (0);
        }
    }
}
