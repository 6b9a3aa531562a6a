/*
 * Entry point that runs MainForm behind a process-level net for native faults. Main turns off the
 * system fault dialog and installs Application_UnhandledExFilter as the Win32 top-level exception
 * filter. It waits out or refuses a second running process of the same name, then runs MainForm
 * with the first argument or null. When a fault reaches the filter, the filter reads the native
 * EXCEPTION_RECORD, re-raises it to get managed exception text, writes an Application event log
 * entry and shows a message box. The finally block restores the previous filter and error mode on
 * every exit from Main.
 */
using System;
using System.Collections.Generic; // List<>
using System.Windows.Forms;
using System.Globalization;       // CultureInfo
using System.Diagnostics;         // Process
using System.IO;                  // Path
using System.Runtime.InteropServices; // Marshal
using System.Security;            // SecurityCritical
using System.Runtime.ExceptionServices; // HandleProcessCorruptedStateExceptions

using MPlayer_FormVer.Properties; // Resources

namespace MPlayer_FormVer
{
    public static class Program
    {
        /// <summary>
        /// Layout of the block whose address the filter receives; only pExceptionRecord is read, to
        /// reach the record itself.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct _EXCEPTION_POINTERS
        {
            public IntPtr pExceptionRecord;
            public IntPtr pContext;
        }

        /// <summary>
        /// EXCEPTION_RECORD構造体
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        private struct _EXCEPTION_RECORD
        {
            /// 例外コード
            public uint ExceptionCode;
            /// EXCEPTION_NONCONTINUABLEをセットする（継続不可能な例外）
            public uint ExceptionFlags;
            /// 何かの例外レコードを持っている場合はセットする
            public IntPtr pExceptionRecord;
            /// 例外の原因がある場所のアドレス
            public IntPtr ExceptionAddress;
            /// 例外コードの補助データの個数で、ExceptionInformationで使う配列のサイズです。
            public uint NumberParameters;
            /// 補助データを格納する配列です。
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = EXCEPTION_MAXIMUM_PARAMETERS)]
            public UInt32[] ExceptionInformation;

            /// <summary>
            /// 文字列変換
            /// </summary>
            public override String ToString()
            {
                // Formats the code, flags and address, then recurses through pExceptionRecord so
                // that chained records follow on new lines, each in its own brackets.
                var text = "[";
                text += String.Format("ExceptionCode:0x{0:x8}", this.ExceptionCode);
                text += String.Format(", ExceptionFlags:{0}", this.ExceptionFlags);
                text += String.Format(", ExceptionAddress:0x{0:x8}", (int)this.ExceptionAddress);

                if (this.pExceptionRecord != IntPtr.Zero)
                {
                    // 何かの例外レコードを持っている場合
                    var innerRecord = (_EXCEPTION_RECORD)Marshal.PtrToStructure(this.pExceptionRecord, typeof(_EXCEPTION_RECORD));
                    text += String.Format("\n ExceptionRecord:[{0}]", innerRecord.ToString());
                }
                text += "]";

                return text;
            }

            /// <summary>
            /// RaiseExceptionで再発生させて、.NET Framework で例外変換させる
            /// </summary>
            [HandleProcessCorruptedStateExceptions]
            [SecurityCritical]
            public Exception GetException()
            {
                // Raising the same code, flags and parameters again makes the runtime translate
                // the native exception into a managed one, which the catch returns. The attributes
                // let that catch receive corrupted-state exceptions, and if nothing is thrown,
                // null is returned.
                Exception ret = null;
                try
                {
                    Program.RaiseException(this.ExceptionCode, this.ExceptionFlags, this.NumberParameters, this.ExceptionInformation);
                }
                catch (Exception e)
                {
                    ret = e;
                }
                return ret;
            }
        }

        /// <summary>
        /// SetErrorModeの引数で与えるエラー モード
        /// </summary>
        [Flags]
        public enum ErrorModes : uint
        {
            /// <summary>
            /// Flags for SetErrorMode; Main passes only SEM_NOGPFAULTERRORBOX, which stops the
            /// system's general-protection-fault dialog from appearing.
            /// </summary>
            SYSTEM_DEFAULT = 0x0,
            SEM_FAILCRITICALERRORS = 0x0001,
            SEM_NOALIGNMENTFAULTEXCEPT = 0x0004,
            SEM_NOGPFAULTERRORBOX = 0x0002,
            SEM_NOOPENFILEERRORBOX = 0x8000
        }

        //定数
        private const int EXCEPTION_MAXIMUM_PARAMETERS = 15; // maximum number of exception parameters

        //Win32API宣言
        [DllImport("kernel32.dll")]
        private static extern UnhandledExceptionFilter SetUnhandledExceptionFilter(UnhandledExceptionFilter lpTopLevelExceptionFilter);

        // デバッグ中にスタックトレースを取得するために暫定追加
        [DllImport("NtDll.dll")]
        private static extern UInt16 RtlCaptureStackBackTrace(UInt32 FramesToSkip, UInt32 FramesToCapture, IntPtr pBackTrace, IntPtr pBackTraceHash);

        /// <summary>
        /// 指定された型共通例外をシミュレートします。
        /// </summary>
        /// <param name="ExceptionCode">例外コードを指定</param>
        /// <param name="ExceptionFlags">EXCEPTIONSTATUSをセットする</param>
        /// <param name="NumberParameters">ExceptionInformationパラメータの数</param>
        /// <param name="ExceptionInformation">パラメータ</param>
        [DllImport("kernel32.dll")]
        private static extern void RaiseException(UInt32 ExceptionCode, UInt32 ExceptionFlags, UInt32 NumberParameters, UInt32[] ExceptionInformation);

        /// <summary>
        /// カレントスレッドのスレッドIDを取得します。
        /// </summary>
        [DllImport("kernel32.dll")]
        private static extern UInt32 GetCurrentThreadId();

        /// <summary>
        /// 現在のプロセスのエラー モードを変更します。
        /// アプリケーションはこの機能を使用して、ハード エラーの処理に関する現在の動作を制御できます。
        /// </summary>
        [DllImport("kernel32.dll")]
        private static extern ErrorModes SetErrorMode(ErrorModes uMode);

        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです。
        /// </summary>
        [STAThread]
        public static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // アプリケーションの回復不可能な例外を捕捉し、ログを出力するように対応する。あわせて稀に回復可能な場合がある例外については
            // 無視するように対応する。
            var oldErrorMode_ = SetErrorMode(ErrorModes.SEM_NOGPFAULTERRORBOX);
            // SetUnhandledExceptionFilter returns the filter it replaces, and keeping it lets the
            // finally block reinstall it.
            previousExceptionFilter = SetUnhandledExceptionFilter(exceptionFilter); // 前のハンドラを保存する

            try
            {
                // Each detection of another process with this name uses up one check. With a value
                // of 3, the first two detections each sleep for MULTIPLE_LAUNCH_CHECK_INTERVAL and
                // the third reaches 0 and shows the message. If the other process exits between
                // checks, startup continues.
                int checksLeft = ConstC.MULTIPLE_LAUNCH_CHECK_TIMES;

                // 多重起動チェック
                while (Process.GetProcessesByName(Process.GetCurrentProcess().ProcessName).Length > 1)
                {
                    checksLeft--;

                    // Already launched
                    if (checksLeft == 0)
                    {
                        MessageBox.Show(MPlayer_FormVer.Properties.Resources.STRING_ALREADY_LAUNCHED);
                        // Returning here still runs the finally block, so the filter and error
                        // mode are restored.
                        return;
                    }
                    System.Threading.Thread.Sleep(ConstC.MULTIPLE_LAUNCH_CHECK_INTERVAL);
                }

                // With no arguments MainForm gets null; otherwise only args[0] is passed on.
                if (args.Length == 0)
                {
                    Application.Run(new MainForm(null));
                }
                else
                {
                    Application.Run(new MainForm(args[0]));
                }

            }
            finally
            {
                // 例外ハンドラを元に戻す
                SetUnhandledExceptionFilter(previousExceptionFilter);
                // The error mode returned by the first SetErrorMode call is put back.
                SetErrorMode(oldErrorMode_);
            }
        }

        /// <summary>
        /// 回復不能な例外が発生した時に、最初に実行されるフィルタ関数です。
        /// </summary>
        /// <param name="exceptionPointers">例外の情報を含む構造体へのポインターです。</param>
        /// <returns>常にEXCEPTION_EXECUTE_HANDLERが返ります。</returns>
        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        private static UInt32 Application_UnhandledExFilter(IntPtr exceptionPointers)
        {
            // The thread ID is taken from the thread running the filter. The record is found by
            // reading _EXCEPTION_POINTERS at exceptionPointers and then the _EXCEPTION_RECORD its
            // pExceptionRecord points to.
            var currentProcess_ = Process.GetCurrentProcess();
            var threadId_ = GetCurrentThreadId();
            var exceptionRecord = (_EXCEPTION_RECORD)Marshal.PtrToStructure(
                ((_EXCEPTION_POINTERS)Marshal.PtrToStructure(exceptionPointers, typeof(_EXCEPTION_POINTERS))).pExceptionRecord,
                typeof(_EXCEPTION_RECORD));

            var log_ = new System.Diagnostics.EventLog("Application");
            // The insertion strings keep the fixed positions noted beside each Add, and unused
            // ones stay empty so that later ones do not shift.
            var param_ = new List<string>();

            log_.Source = "Application Error"; // イベントリリースで調査する際に必ず必要なのでハードコーディング
            param_.Add(Path.GetFileName(Application.ExecutablePath));   // 0: アプリケーション名
            param_.Add(MainForm.Instance.ProductVersion);               // 1: アプリケーションバージョン
            param_.Add(String.Empty);                                   // 2: 未使用
            param_.Add(String.Empty);                                   // 3: モジュール名
            param_.Add(String.Empty);                                   // 4: モジュールのバージョン
            param_.Add(String.Empty);                                   // 5: 未使用
            param_.Add(String.Format("{0:x8}", exceptionRecord.ExceptionCode));     // 6: 例外コード
            param_.Add(String.Format("{0:x8}", (int)exceptionRecord.ExceptionAddress));  // 7: 例外発生アドレス
            param_.Add(String.Format("{0:x8}", currentProcess_.Id));   // 8: プロセスID
            param_.Add(String.Format("{0:x16}", currentProcess_.StartTime.ToBinary()));    // 9: アプリケーションタイムスタンプ
            param_.Add(Application.ExecutablePath);             // 10: アプリケーションパス                                 
            param_.Add(String.Empty);                           // 11: モジュールのパス   
            param_.Add(String.Empty);                           // 12: 不明
            param_.Add(String.Empty);                           // 13: 不明
            // The last string is the text of the managed exception GetException builds from the
            // same record, after two blank lines.
            param_.Add("\n\n" + exceptionRecord.GetException().ToString());    // add the explanation

            var event_ = new System.Diagnostics.EventInstance(1000, 0, System.Diagnostics.EventLogEntryType.Warning);
            log_.WriteEvent(event_, param_.ToArray());

            var exceptionCode_ = exceptionRecord.ExceptionCode;
            var readWriteFlag = 0;
            var virtualAddress = 0;
            // Only for code 0xc0000005 are the first two ExceptionInformation entries shown as
            // read-write flag and virtual address; for any other code both print as 00000000.
            if (exceptionRecord.ExceptionCode == 0xc0000005)
            {
                readWriteFlag = (int)exceptionRecord.ExceptionInformation[0];
                virtualAddress = (int)exceptionRecord.ExceptionInformation[1];
            }

            MessageBox.Show(".NET  Framework の内部処理で、修復不可能なエラーが発生しました。\n" +
                    "アプリケーションを終了します。" +
                    String.Format("\n\nException Code:{0:x8}", exceptionCode_) +
                    String.Format("\n\nread-write flag:{0:x8}\nvirtual address:{1:x8}", readWriteFlag, virtualAddress) +
                    String.Format("\n\nThreadID:{0:x8}", threadId_),//現在のスレッドのIDを表示
                    Path.GetFileNameWithoutExtension(Application.ExecutablePath) // アプリケーション
                    );

            // This value lets the system finish handling the exception, which ends the process
            // instead of resuming it.
            return 1; // EXCEPTION_EXECUTE_HANDLER
        }

        /// <summary>
        /// フィルター関数の種類を示します。
        /// </summary>
        private delegate UInt32 UnhandledExceptionFilter(IntPtr exceptionPointers);

        /// <summary>
        /// The field is initialized before Main runs, and being static keeps the delegate passed to
        /// native code reachable so it is not collected.
        /// </summary>
        private static UnhandledExceptionFilter exceptionFilter = new UnhandledExceptionFilter(Application_UnhandledExFilter);
        /// <summary>
        /// Holds the filter that was active before Main's call; the finally block reinstalls it.
        /// </summary>
        private static UnhandledExceptionFilter previousExceptionFilter = null;
    }
}
