/*
 * Screen size in pixels and converted units, the conversion, and prepare.
 */
namespace AudienceNetwork.Utility
{
internal interface IAdUtilityBridge
{
    double deviceWidth();
    double deviceHeight();
    double width();
    double height();
    double convert(double deviceSize);
    void prepare();
}
}
