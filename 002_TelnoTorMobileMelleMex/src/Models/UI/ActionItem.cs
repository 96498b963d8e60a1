namespace TelnoTor.Mobile.MelleMex.Models.UI
{
    /// <summary>
    /// One entry of an action sheet; Text is both what is shown and the name the chosen action is
    /// known by.
    /// </summary>
    public class ActionItem
    {
        public string Text { get; set; }
        public string Icon { get; set; }
    }
}
