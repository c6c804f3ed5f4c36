/*
 * Single shared playback player: Play releases any previous player and reader, then opens the
 * address through MediaFoundationReader and starts a new WaveOutEvent.
 */
using NAudio.Wave;

namespace tts.Utils
{
    /// <summary>
    /// 工具页的试听播放器；调用方自己订阅 player.PlaybackStopped 并用 player.Stop() 停止，
    /// 所以不循环（调用方都传 loop = false）
    /// </summary>
    public class AudioPlayer
    {
        static readonly AudioPlayer instance = new AudioPlayer();
        static AudioPlayer()
        {
        }

        private AudioPlayer()
        {
        }

        public static AudioPlayer Instance
        {
            get
            {
                return instance;
            }
        }

        public bool _isPlaying;
        public IWavePlayer player;
        private MediaFoundationReader reader;

        public void Play(string url, bool loop)
        {
            // The previous player is released before the reader it was reading from, so the device
            // stops pulling audio before its source is closed.
            player?.Dispose();
            reader?.Dispose();
            reader = new MediaFoundationReader(url);
            player = new WaveOutEvent();
            player.Init(reader);
            player.Play();
        }
    }
}
