using System;
using System.Linq;
using System.IO;

namespace MPlayer_FormVer.DataProcessing
{
    /// <summary>
    /// 동영상 임시파일이 메모리에 로딩될 시 사용하는 메모리 버퍼 클래스
    /// 사용이 끝나시면 반드시 ClearBuff메소드로 버퍼내용들을 지워주어야 한다.
    /// </summary>
    public class VideoFileBuffer
    {
        /// <summary>
        /// 버퍼 크기
        /// </summary>
        public long Length { get; set; }

        /// <summary>
        /// 버퍼 핸들
        /// </summary>
        public byte[] Buff { get; set; }

        /// <summary>
        /// 원본 임시파일 경로
        /// </summary>
        public string Path { get; set; }

        /// <summary>
        /// 메모리 버퍼 클래스 소멸자
        /// </summary>
        ~VideoFileBuffer() {
            this.ClearBuff();
        }

        /// <summary>
        /// 메모리 버퍼 핸들을 비워주는 메소드
        /// (버퍼를 다 사용한 다음 반드시 호출해야 한다, 메모리 누수로 인한 비정상 종료 방지)
        /// </summary>
        public void ClearBuff() {
            Length = 0;
            Buff = null;
            Path = "";
        }

        /// <summary>
        /// 메모리 버퍼 핸들을 특정한 크기로 생성해주는 메소드
        /// </summary>
        /// <param name="size">메모리 버퍼 크기</param>
        public long CreateBuff(long size) {
            this.Buff = new byte[size];
            Length = size;
            return size;
        }

        /// <summary>
        /// 메모리 버퍼 내부 내용을 지정한 경로에 파일명으로 저장해주는 메소드
        /// </summary>
        public void WriteToFile(string path) {
            if (this.Buff == null) return;

            using (FileStream wFile = new FileStream(path, FileMode.Create, FileAccess.Write)) {
                wFile.Write(this.Buff, 0, this.Buff.Length);
            }
        }

        /// <summary>
        /// 복호화를 통해 유효한 영상파일인지 판별해주는 메소드
        /// </summary>
        public bool IsValidDecrypted() {
            if (this.Buff == null) return false;

            byte[] fTyp = new byte[4];
            byte[] jpgTyp;

            for (int i = 0; i < 4; i++) {
                fTyp[i] = this.Buff[4 + i];
            }
            if (Decrypt.FTyp.SequenceEqual(fTyp)) return true;

            jpgTyp = new byte[3];
            for (int i = 0; i < 3; i++) {
                jpgTyp[i] = this.Buff[i];
            }
            if (Decrypt.JpgTyp.SequenceEqual(jpgTyp)) return true;

            return false;
        }
    }
}
