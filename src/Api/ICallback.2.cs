/*
 * Declares a callback that receives one response of any caller-chosen type.
 */
namespace tts.Api
{
    public interface ICallback
    {
        void OnResponse<T>(T response);
    }
}
