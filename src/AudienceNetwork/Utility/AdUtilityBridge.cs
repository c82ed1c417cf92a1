/*
 * Picks one utility bridge per process. Android gets its own subclass, while every other platform
 * uses this class, whose virtual methods return fixed sizes, ignore convert's argument and leave
 * prepare empty.
 */
using UnityEngine;

namespace AudienceNetwork.Utility
{
internal class AdUtilityBridge : IAdUtilityBridge
{
    
    /// <summary>
    /// Built once when the class is first used, so the platform check runs a single time.
    /// </summary>
    public static readonly IAdUtilityBridge Instance = createInstance();

    
    internal AdUtilityBridge()
    {
    }

    private static IAdUtilityBridge createInstance()
    {
        
        switch (Application.platform)
        {
        
        case RuntimePlatform.Android: return new AdUtilityBridgeAndroid();
        
        default: return new AdUtilityBridge();
        }
    }

    public virtual double deviceWidth()
    {
        return 2208;
    }

    public virtual double deviceHeight()
    {
        return 1242;
    }

    public virtual double width()
    {
        return 1104;
    }

    public virtual double height()
    {
        return 621;
    }

    public virtual double convert(double deviceSize)
    {
        return 2;
    }

    public virtual void prepare()
    {
    }
}
    
}
