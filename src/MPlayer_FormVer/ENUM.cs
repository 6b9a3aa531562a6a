/*
 * Holds a zero-valued off constant and an int enum of three image slot indices.
 */
namespace MPlayer_FormVer
{
    // ADASの各CONDITION列挙型と比較するため、定数0とする
    public static class ENUM_MODE
    {
        public const int OFF = 0;
    }

    // ImageProcess.DrawADASPictの画像配列の添字
    public enum ENUM_ADAS : int
    {
        STARTDELAY = 0,
        FRONTCRASH = 1,
        WHITE = 2,
    }
}
