/*
 * Single shared player for background music; it keeps the base class's empty end hook, so music
 * that ends on its own is released without notifying anyone.
 */
namespace tts.Utils
{
    /// <summary>
    /// 背景音乐播放器
    /// </summary>
    public class NAudioBgmPlayerUtil : NAudioPlayerBase
    {
        static readonly NAudioBgmPlayerUtil instance = new NAudioBgmPlayerUtil();
        static NAudioBgmPlayerUtil()
        {
        }

        private NAudioBgmPlayerUtil()
        {
        }

        public static NAudioBgmPlayerUtil Instance
        {
            get
            {
                return instance;
            }
        }
    }
}
