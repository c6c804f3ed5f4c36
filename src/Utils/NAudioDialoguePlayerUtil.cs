/*
 * Single shared player for dialogue dubbing clips; its end hook reports the finished address
 * through Delegate_DialoguePlayStopped.
 */
using tts.Common;

namespace tts.Utils
{
    /// <summary>
    /// 对话配音播放器
    /// </summary>
    public class NAudioDialoguePlayerUtil : NAudioPlayerBase
    {
        static readonly NAudioDialoguePlayerUtil instance = new NAudioDialoguePlayerUtil();
        static NAudioDialoguePlayerUtil()
        {
        }

        private NAudioDialoguePlayerUtil()
        {
        }

        public static NAudioDialoguePlayerUtil Instance
        {
            get
            {
                return instance;
            }
        }

        /// <summary>
        /// Runs after the base class has already released the device, with the address that just
        /// finished.
        /// </summary>
        protected override void PlayStopped(string url)
        {
            Delegate_DialoguePlayStopped.Send = url;
        }
    }
}
