/*
 * Reads and writes plain UTF-8 settings files in which each line is a key, one space and a value,
 * with no sections. Reading scans for the first matching line; writing adds one line, either
 * appended or replacing the whole file.
 */
using System;
using System.Text;
using System.IO;
using System.Windows.Forms;

namespace MPlayer_FormVer.DataClass
{
    public class IniFile
    {
        /// <summary>
        /// ＩＮＩファイルのキーから文字列値を取得
        /// </summary>
        /// <param name="key">キー</param>
        /// <param name="def">デフォルト値</param>
        /// <param name="ret">キーの対する値</param>
        /// <param name="path">ＩＮＩファイルのパス</param>
        /// <returns>真偽値（true：成功）</returns>
        public static bool GetPrivateProfileString(string key, string def, ref string ret, string path)
        {
            bool isSuccess = false;
            // The default goes into ret before anything else, so after a missing file or key ret
            // still holds a usable value and only the false return shows the lookup failed.
            ret = def;

            //ファイルの存在チェック
            if (File.Exists(path))
            {
                //Streamの設定
                StreamReader rs = new StreamReader(path, System.Text.Encoding.UTF8);

                //ファイルの終わりまで繰り返し
                while (!rs.EndOfStream)
                {
                    //読み込んだ文字列を再設定
                    string[] keyValue = rs.ReadLine().Split(new char[] { ' ' }, 2);

                    //取得したキーの配列が2つ以上で、指定したキーが存在する場合
                    if (((keyValue.Length >= 2) && (keyValue[0] == key)))
                    {
                        //キーに対する値を返す
                        ret = keyValue[1];

                        //戻り値をtrueに設定
                        isSuccess = true;

                        //繰り返し終了
                        break;
                    }
                }

                //ファイルを閉じる
                rs.Close();
            }

            // True only when a line matched: with key AUDIO, the line AUDIO OFF gives OFF; NAME a
            // b splits once into NAME and a b; a bare AUDIO line has no value and is skipped. Keys
            // match case-sensitively and the first match wins.
            return isSuccess;
        }

        /// <summary>
        /// 指定されたキー・データを指定されたパスのＩＮＩファイルに書きこむ
        /// </summary>
        /// <param name="key">キー</param>
        /// <param name="data">データ</param>
        /// <param name="path">ＩＮＩファイルのパス</param>
        /// <param name="isOverwrite">上書きするか</param>
        /// <returns>真偽値（true：成功）</returns>
        public static bool WritePrivateProfileString(string key, string data, string path, bool isOverwrite)
        {
            bool isSuccess = true;

            //上書きの設定
            bool isAppend = (File.Exists(path) && !isOverwrite);

            // With isOverwrite true an existing file is replaced by this single line, losing every
            // other key; with false the line is appended. Output is UTF-8 without a byte order
            // mark, which the reader's UTF-8 decoding accepts. Any exception, such as a missing
            // folder, yields false.
            try
            {
                //StreamWriterオブジェクトの作成
                StreamWriter rw = new StreamWriter(path, isAppend, new UTF8Encoding(false));

                //書き込み
                rw.WriteLine("{0} {1}", key, data);

                //StreamWriterを閉じる
                rw.Close();
            }
            catch
            {
                isSuccess = false;
            }

            //戻り値を返す
            return isSuccess;
        }
    }

}
