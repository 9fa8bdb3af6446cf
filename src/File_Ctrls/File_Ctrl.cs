/*
 * Reads a text file into a list of its lines; with skipEmpty true, lines that are empty or only
 * whitespace after Trim are dropped, otherwise every line is kept.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace File_Ctrls
{
    public class File_Ctrl
    {
        /// <summary>
        /// ファイルを1行ずつ読む
        /// </summary>
        /// <param name="path">ファイルのパス</param>
        /// <param name="skipEmpty">true:空の行を除く</param>
        public static List<string> ReadLine(string path, bool skipEmpty)
        {
            return File.ReadAllLines(path).Where(s => !skipEmpty || s.Trim().Length > 0).ToList();
        }
    }
}
