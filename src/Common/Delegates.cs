/*
 * Provides static one-value broadcast channels for passing data between parts of the UI. Assigning
 * Send stores the value in a static field and at once raises that class's static Get event with
 * it, while reading Send returns the last value stored. The classes differ only in payload type: a
 * model object, a TransferData, an Edit_Anchor or a plain string. The event fires even when the
 * value is null or equal to the previous one, and handlers run synchronously on the thread that
 * sets Send. Because fields and events are static, each class is one channel shared across the
 * process, and handlers stay registered until removed with -=.
 */
using tts.Models;
using static tts.Common.Delegate_BackgroundMusic;

namespace tts.Common
{
    public class Delegate_BackgroundMusic
    {
        public delegate void PropertyChangedEventHandler(BackgroundMusicModel e);
        /// <summary>
        /// Get is null until a handler subscribes; because of the ?. in the setter, setting Send
        /// with no subscribers only stores the value.
        /// </summary>
        public static event PropertyChangedEventHandler Get;


        private static BackgroundMusicModel templateContent;
        public static BackgroundMusicModel Send
        {
            get { return templateContent; }
            // The field is assigned before the event fires, so a handler that reads Send sees the
            // new value.
            set { templateContent = value; Get?.Invoke(templateContent); }
        }
    }
    /// <summary>
    /// Same shape and payload type as Delegate_BackgroundMusic but with separate static state, so
    /// handlers on one never receive values sent through the other.
    /// </summary>
    public class Delegate_BackgroundMusic_
    {
        public delegate void PropertyChangedEventHandler(BackgroundMusicModel e);
        public static event PropertyChangedEventHandler Get;


        private static BackgroundMusicModel templateContent;
        public static BackgroundMusicModel Send
        {
            get { return templateContent; }
            set { templateContent = value; Get?.Invoke(templateContent); }
        }
    }
    public class Delegate_DubbingAnchor
    {
        public delegate void PropertyChangedEventHandler(DubbingAnchorModel e);
        public static event PropertyChangedEventHandler Get;


        private static DubbingAnchorModel templateContent;
        public static DubbingAnchorModel Send 
        {
            get { return templateContent; }
            set { templateContent = value; Get?.Invoke(templateContent); }
        }
    }
    public class Delegate_DubbingAnchorSample
    {
        public delegate void PropertyChangedEventHandler(DubbingAnchorSampleModel e);
        public static event PropertyChangedEventHandler Get;


        private static DubbingAnchorSampleModel templateContent;
        public static DubbingAnchorSampleModel Send 
        {
            get { return templateContent; }
            set { templateContent = value; Get?.Invoke(templateContent); }
        }
    }
    public class Delegate_TransferData
    {
        public delegate void PropertyChangedEventHandler(TransferData e);
        public static event PropertyChangedEventHandler Get;


        private static TransferData templateContent;
        public static TransferData Send 
        {
            get { return templateContent; }
            set { templateContent = value; Get?.Invoke(templateContent); }
        }
    }

    public class Delegate_Text
    {
        public delegate void PropertyChangedEventHandler(string e);
        public static event PropertyChangedEventHandler Get;

        private static string templateContent;
        public static string Send
        {
            get { return templateContent; }
            set { templateContent = value; Get?.Invoke(templateContent); }
        }
    }
    /// <summary>
    /// Delegate_DialoguePlayStopped, Delegate_PlayStopped, Delegate_WorksPlayStopped and
    /// Delegate_BgmPlayStopped are identical string channels, each with its own field and
    /// subscriber list, so a value sent on one reaches only that class's handlers.
    /// </summary>
    public class Delegate_DialoguePlayStopped
    {
        public delegate void PropertyChangedEventHandler(string e);
        public static event PropertyChangedEventHandler Get;

        private static string templateContent;
        public static string Send
        {
            get { return templateContent; }
            set { templateContent = value; Get?.Invoke(templateContent); }
        }
    }
    public class Delegate_PlayStopped
    {
        public delegate void PropertyChangedEventHandler(string e);
        public static event PropertyChangedEventHandler Get;

        private static string templateContent;
        public static string Send
        {
            get { return templateContent; }
            set { templateContent = value; Get?.Invoke(templateContent); }
        }
    }
    public class Delegate_WorksPlayStopped
    {
        public delegate void PropertyChangedEventHandler(string e);
        public static event PropertyChangedEventHandler Get;

        private static string templateContent;
        public static string Send
        {
            get { return templateContent; }
            set { templateContent = value; Get?.Invoke(templateContent); }
        }
    }

    public class Delegate_BgmPlayStopped
    {
        public delegate void PropertyChangedEventHandler(string e);
        public static event PropertyChangedEventHandler Get;

        private static string templateContent;
        public static string Send
        {
            get { return templateContent; }
            set { templateContent = value; Get?.Invoke(templateContent); }
        }
    }

    public class Delegate_Anchor
    {
        public delegate void PropertyChangedEventHandler(Edit_Anchor e);
        public static event PropertyChangedEventHandler Get;


        private static Edit_Anchor edit_Anchor;
        public static Edit_Anchor Send
        {
            get { return edit_Anchor; }
            set { edit_Anchor = value; Get?.Invoke(edit_Anchor); }
        }
    }


}
