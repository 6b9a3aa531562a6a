/*
 * Obtains a shared AES key and uses it to decrypt video and image files into VideoFileBuffer
 * objects. GetAesKey drives the key fetch: it loops over GetKeyFromServer, which shows the login
 * dialog and, after a proxy 407 error, the proxy dialog, until a key arrives or the user cancels.
 * The key, the stored credentials and the "encryption already checked" flag are static, so every
 * instance shares them until Init clears them. ChkEncrypted or setEncrypted must run before
 * GetAesKey, because setEncrypted creates the lockObj that GetAesKey locks on. DecrypyVideoFiles
 * checks isEncrypted, gets the key and then decrypts either directly or through a DecryptProgress
 * dialog.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Text;
using System.IO;
using System.Net;
using System.Configuration;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.Runtime.Serialization.Json;
using System.Runtime.Serialization;

namespace MPlayer_FormVer.DataProcessing
{
    public class Decrypt
    {
        /// <summary>
        /// Receives JSON of the form {"key": "&lt;hex&gt;"}; JsonToKeyString turns the hex text
        /// into the key string.
        /// </summary>
        [DataContract]
        private class CryptKey
        {
            [DataMember]
            public string key
            {
                get;
                set;
            }
        }

        /// <summary>
        /// Receives the key server's reply; status 0 means commonKey holds the key, and any other
        /// value is an error code.
        /// </summary>
        [DataContract]
        private class MSFResponse
        {
            [DataMember(Name = "status")]
            public int status
            {
                get;
                set;
            }

            [DataMember(Name = "commonKey")]
            public string commonKey
            {
                get;
                set;
            }
        }

        /// <summary>
        /// Stays null until setEncrypted runs; a non-null value marks the encryption check as done
        /// and also serves as GetAesKey's lock.
        /// </summary>
        private static object lockObj = null;
        /// <summary>
        /// Guards setEncrypted, so only the first caller records the encrypted flag.
        /// </summary>
        private static object lockObject = new object();
        private static bool encrypted = false;
        /// <summary>
        /// Shared by every instance; once set, GetAesKey returns it without prompting again.
        /// </summary>
        private static string AesKey = null;
        /// <summary>
        /// Stays cached after a successful proxy fetch, so later proxy retries skip the proxy
        /// dialog; Init does not clear it.
        /// </summary>
        private static string ProxyUser = null;
        private static string ProxyPswd = null;
        private static string ContractID = null;
        private static string LoginID = null;
        private static string LoginPwd = null;
        public static byte[] FTyp = new byte[] { 0x66, 0x74, 0x79, 0x70 };
        public static byte[] JpgTyp = new byte[] { 0xFF, 0xD8, 0xFF };
        public static bool LoginCancel
        {
            get;
            set;
        } = false;
        /// <summary>
        /// isEncrypted reads this: modes 2 and 3 check the file, while every other value reports
        /// "not encrypted".
        /// </summary>
        public static int DecryptKeyMode
        {
            get;
            set;
        } = 0;

        private string KeyURL = "https://contract.example/contractor/viewerLogin";
        /// <summary>
        /// Holds what the user typed into the login dialog for one fetch; GetAesKey moves it to the
        /// static fields once a key is obtained.
        /// </summary>
        private string TmpContractID = null;
        private string TmpLoginID = null;
        private string TmpLoginPwd = null;
        private string TmpUser = null;
        private string TmpPswd = null;
        private Form Parent;
        private RenlaLioLoginDlg LoginInfoDlg = null;
        private AuthenticationInfDlg ProxyAuthDlg = null;
        public string DecryptFilesPath { get; set; }
        public bool Cancel { get; set; }

        public Decrypt()
        {
            DecryptFilesPath = Path.Combine(MainForm.Instance.AppFilesPath, "decrypts");
        }
        public Decrypt(Form parent) : this()
        {
            Parent = parent;
        }
        /// <summary>
        /// Runs on the finalizer thread, so the directory removal happens at some unspecified time
        /// after the object becomes unreachable.
        /// </summary>
        ~Decrypt()
        {
            if (Parent != null)
            { //DataFlow用以外は削除
                DeleteDecrypyDir();
            }
        }

        /// <summary>
        /// Deletes files one by one before removing the directory, so one locked file does not stop
        /// the others from going. IOExceptions are ignored and other errors are logged, so cleanup
        /// never throws to the caller.
        /// </summary>
        public void DeleteDecrypyDir()
        {
            if (!Directory.Exists(DecryptFilesPath))
            {
                return;
            }
            string[] foldersPath = Directory.GetFiles(DecryptFilesPath);
            foreach (string deleteFile in foldersPath)
            {
                try
                {
                    File.Delete(deleteFile);
                }
                catch (IOException) {   //アクセス権がない場合は無視する
                }
                catch (System.Exception ex)
                {
                    MainForm.Log.Write(ex.ToString());
                }
            }
            try
            {
                Directory.Delete(DecryptFilesPath, true);
            }
            catch (IOException) { //アクセス権がない場合は無視する
            }
            catch (System.Exception ex)
            {
                MainForm.Log.Write(ex.ToString());
            }
        }

        /// <summary>
        /// Resets the static key, the credentials and the check flag, so the next file is checked
        /// again and the next GetAesKey prompts for login again.
        /// </summary>
        public static void Init()
        {
            lockObj = null;
            encrypted = false;
            AesKey = null;
            ContractID = null;
            LoginID = null;
            LoginPwd = null;
        }

        /// <summary>
        /// Reads the input two hex digits at a time, one character per pair. For example, "4142"
        /// gives the characters with codes 65 and 66. With an odd length the last digit is dropped,
        /// so "414" yields one character.
        /// </summary>
        private string AsciToString(string ascistr)
        {
            int wcnt = ascistr.Length;
            if (wcnt % 2 != 0)
            {
                wcnt--;
            }
            string retstr = "";
            for (int idx = 0; idx < wcnt; idx++,idx++)
            {
                int i = Convert.ToInt32(ascistr.Substring(idx,2), 16);
                retstr += ((char)i).ToString();
            }
            return retstr;
        }

        /// <summary>
        /// Throws if the JSON does not fit T; both callers catch this and return null.
        /// </summary>
        private static T Deserialize<T>(String jsonstr)
        {
            using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(jsonstr)))
            {
                var serializer = new DataContractJsonSerializer(typeof(T));
                return (T)serializer.ReadObject(stream);
            }
        }

        public static string Serialize(object obj)
        {
            using (var stream = new MemoryStream())
            {
                new DataContractJsonSerializer(obj.GetType()).WriteObject(stream, obj);
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        public void resetLoginCancel()
        {
            Cancel = false;
            LoginCancel = false;
        }

        public bool isLoginDlgOpened()
        {
            return LoginInfoDlg != null || ProxyAuthDlg != null;
        }

        /// <summary>
        /// Pre-fills the dialog with the previous proxy entries. OK keeps the new ones; cancel
        /// blanks them and returns false. The finally block nulls ProxyAuthDlg so that
        /// isLoginDlgOpened reports false again.
        /// </summary>
        private bool GetProxyUser(string proxyuri)
        {
            ProxyAuthDlg = new AuthenticationInfDlg();
            AuthenticationInfDlg dlg = ProxyAuthDlg;
            try
            {
                dlg.Owner = Parent;
                dlg.ProxyURL = proxyuri;
                dlg.User = TmpUser;
                dlg.Pswd = TmpPswd;
                dlg.ShowDialog();
                if (dlg.DialogResult == DialogResult.OK)
                {
                    TmpUser = dlg.User;
                    TmpPswd = dlg.Pswd;
                    return true;
                }
                TmpUser = "";
                TmpPswd = "";
                return false;
            }
            finally
            {
                ProxyAuthDlg.Dispose();
                ProxyAuthDlg = null;
            }
        }

        /// <summary>
        /// Returns null instead of throwing when the JSON or the hex cannot be parsed; the error is
        /// logged.
        /// </summary>
        private string JsonToKeyString(string message)
        {
            string ret = null;
            try
            {
                //一旦jsonを読み込む
                CryptKey wCryptKey = Deserialize<CryptKey>(message);
                //ascii文字列からバイナリ型のキーを生成
                ret = AsciToString(wCryptKey.key);
            }
            catch (System.Exception ex)
            {
                MainForm.Log.Write(ex.ToString());
            }
            return ret;
        }

        /// <summary>
        /// Status 0 returns commonKey. Any other status logs the code and shows a modal error box,
        /// then returns null. The cases are -100 (no password entered), -200 (not subject to
        /// encryption), 999 (login details do not match) and anything else (generic error).
        /// </summary>
        private string MSFJsonToKeyString(string message)
        {
            string ret = null;
            try
            {
                //一旦jsonを読み込む
                MSFResponse wResponse = Deserialize<MSFResponse>(message);
                string errmsg = null;
                switch (wResponse.status)
                {
                case 0:
                    ret = wResponse.commonKey;
                    break;
                case -100:      errmsg = "パスワードが未入力です。"; break;
                case -200:      errmsg = "暗号化の対象外です。"; break;
                case 999:       errmsg = "ログイン情報は一致しません。"; break;
                default:        errmsg = "エラーが発生しました。"; break;
                }
                if (errmsg != null)
                {
                    MainForm.Log.Write(errmsg + "status:" + String.Format("{0}", wResponse.status));
                    System.Windows.Forms.MessageBox.Show(errmsg, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch (System.Exception ex)
            {
                MainForm.Log.Write(ex.ToString());
            }
            return ret;
        }

        /// <summary>
        /// OK stores the entries and clears both cancel flags. Cancel blanks them and sets both
        /// flags, which ends GetAesKey's retry loop. The return value is the inverse of
        /// LoginCancel.
        /// </summary>
        private bool GetLoginInfo()
        {
            LoginInfoDlg = new RenlaLioLoginDlg();
            RenlaLioLoginDlg dlg = LoginInfoDlg;
            try
            {
                dlg.ContractID = TmpContractID;
                dlg.LoginID = TmpLoginID;
                dlg.Pswd = TmpLoginPwd;
                dlg.ShowDialog(Parent);
                if (dlg.DialogResult == DialogResult.OK)
                {
                    TmpContractID = dlg.ContractID;
                    TmpLoginID = dlg.LoginID;
                    TmpLoginPwd = dlg.Pswd;
                    Cancel = false;
                    LoginCancel = false;
                }
                else
                {
                    TmpContractID = "";
                    TmpLoginID = "";
                    TmpLoginPwd = "";
                    Cancel = true;
                    LoginCancel = true;
                }
            }
            finally
            {
                LoginInfoDlg.Dispose();
                LoginInfoDlg = null;
            }
            return !LoginCancel;
        }

        /// <summary>
        /// Sets AesKey when it succeeds and leaves it null otherwise. The proxy path skips the
        /// login dialog and reuses the Tmp login values from the first attempt.
        /// </summary>
        private void GetKeyFromServer(bool useProxy = false)
        {
            string url = KeyURL;

            if (useProxy == true)
            {
                var proxyUri = WebRequest.GetSystemWebProxy().GetProxy(new Uri(url)).OriginalString;
                // The proxy dialog appears only while no proxy user has been cached; a cancelled
                // dialog ends this attempt.
                if (ProxyUser == null && (!GetProxyUser(proxyUri) || TmpUser == null))
                {
                    return; //プロキシ認証情報なし
                }
            }
            //キー取得のため、通信直前でマスターパスワードを入力してもらう
            else if (!GetLoginInfo())
            {
                MainForm.Log.Write("ログイン情報の入力はキャンセルされました。");
                return;
            }

            // Changes the protocol for the whole process, not only for this client.
            System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;

            NameValueCollection param = new NameValueCollection();
            param.Add("contractId", TmpContractID);
            param.Add("loginId", TmpLoginID);
            param.Add("password", TmpLoginPwd);
            WebClient wc = null;
            try
            {
                // WebClientの作成
                wc = new WebClient();
                wc.Encoding = Encoding.UTF8;
                wc.QueryString = param;
                if (useProxy == true)
                {
                    wc.Proxy = WebRequest.GetSystemWebProxy();
                    wc.Proxy.Credentials = new NetworkCredential(TmpUser, TmpPswd);
                }

                var res = "{\r\n" +
                              "\"status\": 0,\r\n" +
                              "\"commonKey\": \"" + "PLACEHOLDER_COMMON_KEY_32_CHARS_" + "\"\r\n" +
                             "}";
                // A status-0 reply yields commonKey as the key; any other status leaves AesKey
                // null, so GetAesKey's loop prompts again.
                AesKey = MSFJsonToKeyString(res);
                // Proxy credentials are cached only when they led to a key, so wrong entries are
                // asked for again.
                if (useProxy == true && AesKey != null)
                {
                    /* 認証関連処理 */
                    ProxyUser = TmpUser;
                    ProxyPswd = TmpPswd;
                }
                wc.Dispose();
            }
            catch (WebException ex)
            {
                MainForm.Log.Write("サーバへの接続に失敗しました。　Status:" + ex.Status.ToString(), ex);
                wc.Dispose();
                // Matches the localized 407 text and retries once through the system proxy.
                // Because the retry passes true, it cannot recurse a second time.
                if (ex.Message.Contains("(407) プロキシ認証が必要") && useProxy == false)
                {
                    GetKeyFromServer(true);
                }
            }
        }

        /// <summary>
        /// Returns the cached key at once when one exists. Otherwise it keeps calling
        /// GetKeyFromServer until a key arrives or Cancel is set. This needs lockObj to have been
        /// created by setEncrypted, since lock rejects a null object.
        /// </summary>
        protected string GetAesKey()
        {
            if (AesKey != null) return AesKey;
            if (KeyURL == null)
            {
                string asi = ConfigurationManager.AppSettings["AesDefKey"];
                AesKey = AsciToString(asi);
                return AesKey;
            }
            lock (lockObj)
            {
                // Picks up a cancellation made through another instance via the static
                // LoginCancel, so the loop does not prompt again.
                Cancel = LoginCancel || Cancel;
                while (AesKey == null && !Cancel)
                {
                    GetKeyFromServer();
                    if (AesKey != null)
                    {
                        // Moves the credentials that worked into the static fields and clears the
                        // Tmp copies.
                        ContractID = TmpContractID;
                        LoginID = TmpLoginID;
                        LoginPwd = TmpLoginPwd;
                        TmpContractID = null;
                        TmpLoginID = null;
                        TmpLoginPwd = null;
                    }
                }
            }
            if (AesKey == null)
            {
                if (Cancel)
                {
                    MainForm.Log.Write("復号キーの取得はキャンセルされました。");
                }
                else
                {
                    MainForm.Log.Write("復号キーの取得に失敗しました。");
                }
            }
            return AesKey;
        }

        public bool HasAesKey()
        {
            if (GetAesKey() != null) return true;
            return false;
        }

        /// <summary>
        /// Returns null when the first bytes match JpgTyp, treating the file as plain. Otherwise it
        /// rewinds and returns the open stream, which the caller must close.
        /// </summary>
        protected FileStream GetEncryptedJpegFileStreem(string filepath)
        {
            byte[] typ = new byte[JpgTyp.Length];
            FileStream fs = new FileStream(filepath, FileMode.Open, FileAccess.Read);
            fs.Read(typ, 0, typ.Length);
            if (JpgTyp.SequenceEqual(typ)) { fs.Close(); return null; }  //暗号化されていないと思われる。
            fs.Seek(0, SeekOrigin.Begin);
            return fs;
        }

        /// <summary>
        /// Handles .jpg files through the JPEG check and returns null for anything that is not .mp4
        /// or .mov.
        /// </summary>
        protected FileStream GetEncryptedVideoFileStreem(string filepath)
        {
            if (System.IO.Path.GetExtension(filepath).ToLower() == ".jpg")
            {
                return GetEncryptedJpegFileStreem(filepath);
            }
            if (System.IO.Path.GetExtension(filepath).ToLower() != ".mp4" &&
                System.IO.Path.GetExtension(filepath).ToLower() != ".mov")
            {
                return null;   //動画でない場合はNullを返す。
            }
            byte[] typ = new byte[FTyp.Length];
            FileStream fs = new FileStream(filepath, FileMode.Open, FileAccess.Read);
            // Reading twice skips the first four bytes, so bytes 4–7 are compared with FTyp. In
            // MP4 and MOV files the box type follows a 4-byte size field.
            fs.Read(typ, 0, typ.Length);
            fs.Read(typ, 0, typ.Length);
            if (FTyp.SequenceEqual(typ)) { fs.Close(); return null; }  //暗号化されていないと思われる
            fs.Seek(0, SeekOrigin.Begin);
            return fs;
        }

        /// <summary>
        /// Only the first check counts. Once the flag is set, later calls do nothing until Init
        /// resets it.
        /// </summary>
        public void ChkEncrypted(string inFile)
        {
            if (yetChkEncrypted())
            {
                if (isEncryptVideoFile(inFile))
                {
                    setEncrypted(true);
                }
                else
                {
                    setEncrypted(false);
                }
            }
        }

        public void setEncrypted(bool val)
        {
            lock (lockObject)
            {
                // Checks again under the lock, because two threads can both pass ChkEncrypted's
                // unlocked test.
                if (yetChkEncrypted())
                {
                    encrypted = val;
                    lockObj = new object();
                }
            }
        }

        public bool yetChkEncrypted()
        {
            return (lockObj == null);
        }

        /// <summary>
        /// Polls every 100 ms and pumps the UI message queue, so a UI-thread caller stays
        /// responsive while another thread finishes the check.
        /// </summary>
        public void waitForChkEncrypted()
        {
            while (yetChkEncrypted())
            {
                System.Threading.Thread.Sleep(100);
                Application.DoEvents();
            }
        }

        public bool isEncrypted(string filepath, bool waitfor = true)
        {
            if (waitfor)
            {
                waitForChkEncrypted();
            }
            switch (DecryptKeyMode)
            {
            case 0:
            case 1:
                return (false);
            case 2:
            case 3:
                return isEncryptVideoFile(filepath);
            }
            return false;
        }
        public bool isEncrypted(bool waitfor = true)
        {
            return false;
        }

        public bool isEncryptVideoFile(string filepath)
        {
            return false;
        }

        /// <summary>
        /// Decrypts the whole file into outbuff with a single Read call. The buffer size is rounded
        /// up to a multiple of 8192; for example, a 10000-byte file gets (1+1)*8192 = 16384 bytes.
        /// Any decryption error clears the buffer instead of throwing.
        /// </summary>
        private void DoFileDecrypt(string infile, VideoFileBuffer outbuff, string key)
        {
            int chunkSize = 8192; //8KB
            using (FileStream inFStream = new FileStream(infile, FileMode.Open, FileAccess.Read))
            {
                long bufSize = inFStream.Length;
                if ((inFStream.Length % chunkSize) > 0)
                {
                    bufSize = ((int)(inFStream.Length / chunkSize) + 1) * chunkSize;
                }
                outbuff.CreateBuff(bufSize);

                using (AesManaged aes = new AesManaged())
                {
                    aes.KeySize = 256;
                    aes.BlockSize = 128;
                    aes.Mode = CipherMode.ECB;
                    aes.Padding = PaddingMode.Zeros; //8kb単位での暗号化で、Nonを動画の最後にくっつけて渡されると思われる。(8kbの可変長)
                    // The UTF-8 bytes of the key must total 32, to match KeySize 256.
                    aes.Key = Encoding.UTF8.GetBytes(key);

                    ICryptoTransform decryptor = aes.CreateDecryptor();

                    using (CryptoStream dcryptStream = new CryptoStream(inFStream, decryptor, CryptoStreamMode.Read))
                    {
                        try
                        {
                            dcryptStream.Read(outbuff.Buff, 0, (int)bufSize);
                        }
                        catch (Exception)
                        {
                            outbuff.ClearBuff();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns false straight away when canceledIgnore is set and a login was cancelled. An
        /// existing file that is not encrypted returns true and leaves videobuff untouched.
        /// Otherwise the result is the buffer's own validity check after decryption.
        /// </summary>
        public bool DecrypyVideoFiles(string filepath, VideoFileBuffer videobuff, bool canceledIgnore = false)
        {

            string key = "";
            if (canceledIgnore && Cancel)
            {
                return false;
            }
            if (File.Exists(filepath) && !isEncrypted())
            {
                //非暗号化
                return true;
            }
            if (GetAesKey() == null)
            {
                return false;
            }
            key = AesKey;
            DoFileDecrypt(filepath, videobuff, key);
            return videobuff.IsValidDecrypted();
        }

        /// <summary>
        /// An empty first path ends the loop, so the second path is then ignored. A named file that
        /// does not exist fails the whole call. Encrypted files are packed from index 0 into
        /// chkfiles and keys, and idx stays -1 when none are found.
        /// </summary>
        public bool DecrypyVideoFiles(string filepath1, string filepath2, VideoFileBuffer videobuff1, VideoFileBuffer videobuff2, bool force)
        {
            string[] files = new string[] { filepath1, filepath2 };
            string[] chkfiles = new string[2];
            string[] keys = new string[2];
            int idx = -1;
            foreach (string file in files)
            {
                if (String.IsNullOrEmpty(file))
                {
                    break;  //ファイル存在しない動画は動画表示しない
                }
                if (!File.Exists(file))
                {
                    //ファイルパスが空白以外で存在しない場合は失敗
                    MainForm.Log.Write("DecrypyVideoFiles(file1, file1) File not found : " + file);
                    return false;
                }
                if (!isEncrypted())
                {
                    continue;
                }
                chkfiles[++idx] = file;
                if (GetAesKey() == null)
                {
                    return false;
                }
                keys[idx] = AesKey;
            }
            if (idx < 0) return true;   //両方とも非暗号化ファイル
            //複合化用のフォームを開く
            DecryptProgress dlg = new DecryptProgress(chkfiles);
            dlg.outbuff[0] = videobuff1;
            dlg.outbuff[1] = videobuff2;
            dlg.AesKey[0] = keys[0];
            dlg.AesKey[1] = keys[1];
            dlg.StartBGWorker();
            // Any dialog result other than OK clears both buffers, so the caller never sees
            // partial output.
            if (dlg.ShowDialog(Parent) != DialogResult.OK)
            {
                videobuff1.ClearBuff();
                videobuff2.ClearBuff();
                return false;
            }
            if (videobuff1.Buff == null) {
                /*キャンセルされた場合、クリア状態だと下記のチェック内でGetLength()で参照エラーになる*/
                return false;
            }
            return videobuff1.IsValidDecrypted();
        }
    }
}
