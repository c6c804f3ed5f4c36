/*
 * Contributes only an explicit public parameterless constructor with an empty body to the partial
 * class.
 */
namespace tts.Common
{
    public partial class CommonDate
    {
        public CommonDate() { }
    }
}
