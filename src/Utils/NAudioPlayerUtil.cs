/*
 * Shared playback logic for the singleton players. Play releases any earlier playback, then opens
 * the address and starts a WaveOutEvent. When playback ends on its own it either restarts or
 * releases and notifies through PlayStopped. DisPose unhooks the handler before stopping, so a
 * manual stop never notifies.
 */
using NAudio.Wave;
using tts.Common;

namespace tts.Utils
{
    /// <summary>
    /// 播放器：播放一个地址，loop 为 true 时播完从头再放
    /// </summary>
    public abstract class NAudioPlayerBase
    {
        private IWavePlayer _device;
        private MediaFoundationReader _reader;
        private string _url;
        private bool _loop;

        public void Play(string url, bool loop = false)
        {
            // Releasing first removes the old device's handler, so replacing a sound does not
            // report the old one as finished.
            DisPose();
            _url = url;
            _loop = loop;
            _reader = new MediaFoundationReader(url);
            _device = new WaveOutEvent();
            _device.Init(_reader);
            _device.PlaybackStopped += Device_OnPlaybackStopped;
            _device.Play();
        }

        /// <summary>
        /// 停止并释放（不发送播放结束）
        /// </summary>
        public void DisPose()
        {
            if (_device != null)
            {
                // The handler is detached before Stop, because stopping raises PlaybackStopped and
                // would otherwise be taken for a natural end.
                _device.PlaybackStopped -= Device_OnPlaybackStopped;
                _device.Stop();
                _device.Dispose();
                _device = null;
            }
            _reader?.Dispose();
            _reader = null;
        }

        private void Device_OnPlaybackStopped(object sender, StoppedEventArgs e)
        {
            if (_loop)
            {
                // When looping, the reader is rewound and the same device restarts, so the handler
                // stays attached and nothing is reported.
                _reader.Position = 0;
                _device.Play();
                return;
            }
            string url = _url;
            // Resources are released before the notification, so a listener that calls DisPose or
            // Play again finds nothing left to release.
            DisPose();
            PlayStopped(url);
        }

        /// <summary>
        /// 自己播放结束
        /// </summary>
        protected virtual void PlayStopped(string url)
        {
        }
    }

    /// <summary>
    /// 试听播放器
    /// </summary>
    public class NAudioPlayerUtil : NAudioPlayerBase
    {
        static readonly NAudioPlayerUtil instance = new NAudioPlayerUtil();
        static NAudioPlayerUtil()
        {
        }

        private NAudioPlayerUtil()
        {
        }

        public static NAudioPlayerUtil Instance
        {
            get
            {
                return instance;
            }
        }

        protected override void PlayStopped(string url)
        {
            Delegate_PlayStopped.Send = url;
        }
    }
}
