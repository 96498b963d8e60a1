namespace TelnoTor.Mobile.MelleMex.CrossPlatformServices
{
    public interface IMeasureService
    {
        /// <summary>
        /// Width of the text as a label draws it with the default font.
        /// </summary>
        double MeasureLabelWidth(string text);
    }
}
