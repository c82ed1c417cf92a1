/// <summary>
/// One value a link in UserConsent.OpenLinks, in its order.
/// </summary>
public enum StudioPrivacyPolicy
{
    StudioOne,
    StudioTwo,
    StudioThree,
    StudioFour,
    StudioFourSecond,
    SharedDocument
}
