namespace tts.Models
{
    /// <summary>
    /// Delegate_Anchor 传递的主播（当前版本没有发送方）
    /// </summary>
    public class Edit_Anchor
    {
    }
}
