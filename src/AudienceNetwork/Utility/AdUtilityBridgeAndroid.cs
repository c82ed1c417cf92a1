/*
 * Gives the screen's size in pixels, and in units of pixels divided by dpi / 160: at 480 dpi one
 * unit is 3 pixels, so 1080 pixels become 360.
 */
using UnityEngine;

namespace AudienceNetwork.Utility
{
/// <summary>
/// Sizes of the device's screen: pixels, and density-independent units (160 dpi).
/// </summary>
internal class AdUtilityBridgeAndroid : AdUtilityBridge
{
    public override double deviceWidth()
    {
        return Screen.width;
    }

    public override double deviceHeight()
    {
        return Screen.height;
    }

    public override double width()
    {
        return convert(deviceWidth());
    }

    public override double height()
    {
        return convert(deviceHeight());
    }

    public override double convert(double deviceSize)
    {
        return deviceSize / (Screen.dpi / 160);
    }
}
}
