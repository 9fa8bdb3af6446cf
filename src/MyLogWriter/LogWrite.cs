/*
 * Writes one log entry to an optional TextWriter and, when file output is enabled, appends it as a
 * line to a file. The file is either the given path or, in day mode, a per-day file inside a
 * folder named after the path without its extension. FileName records the last file that was
 * actually written.
 */
using System;
using System.IO;

namespace MyLogWriter
{
    /// <summary>
    /// 動作ログをテキストボックス(TextWriter)とファイルに書く
    /// </summary>
    public class LogWrite
    {
        private string _path;       //ログファイルのパス
        private bool _enable;       //ファイルに保存する
        private TextWriter _writer; //ログを書くテキストボックス
        private bool _newLine;      //1行ごとに改行する
        private bool _day;          //日付単位のファイル

        public LogWrite(string path, bool enable, bool day) : this(path, enable, null, false, day)
        {
        }

        public LogWrite(string path, bool enable, TextWriter writer, bool newLine, bool day)
        {
            _path = path;
            _enable = enable;
            _writer = writer;
            _newLine = newLine;
            _day = day;
            FileName = "";
        }

        /// <summary>
        /// 最後に書いたファイル
        /// </summary>
        public string FileName { get; private set; }

        public void Write(string s, bool timeStamp)
        {
            // Taken once so that the time stamp and the day file name come from the same moment,
            // even across midnight.
            DateTime now = DateTime.Now;
            if (timeStamp) s = now.ToString("yyyy/MM/dd HH:mm:ss ") + s;
            if (_writer != null)
            {
                if (_newLine) _writer.WriteLine(s);
                else _writer.Write(s);
            }
            if (!_enable) return;

            string file = _path;
            if (_day)
            {
                // Log_Dayが作るフォルダ(パスから拡張子を除いたもの)の中に1日1ファイル
                FileInfo f = new FileInfo(_path);
                string folder = f.FullName;
                if (!string.IsNullOrEmpty(f.Extension)) folder = folder.Replace(f.Extension, "");
                // Example: path C:\logs\app.log gives the folder C:\logs\app and a file there
                // named by the day in yyyyMMdd form plus .log. AppendAllText does not create
                // folders, so that folder must already exist.
                file = folder + @"\" + now.ToString("yyyyMMdd") + f.Extension;
            }
            File.AppendAllText(file, s + Environment.NewLine);
            FileName = file;
        }
    }
}
