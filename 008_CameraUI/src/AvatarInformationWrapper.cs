namespace CameraUI
{
    /// <summary>
    /// An imported creator avatar waiting in the control panel's queue, with the import state it
    /// was queued in.
    /// </summary>
    public class AvatarInformationWrapper
    {
        public AvatarInformationWrapper(CreatorAvatar avatar, ControlPanel.ImportStatus status)
        {
            Avatar = avatar;
            Status = status;
        }

        public CreatorAvatar Avatar { get; }

        public ControlPanel.ImportStatus Status { get; }
    }
}
