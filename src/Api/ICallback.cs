/*
 * Declares a single generic callback that receives a response of any type.
 */
namespace tts.Api
{
    public interface ICallback
    {
        void OnResponse<T>(T response);
    }
}
