// Stand-in for Realistic Car Controller's RCC_Settings: a plain shared settings object created on first use.
public class RCC_Settings
{
    private static RCC_Settings _instance;

    public static RCC_Settings instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new RCC_Settings();
            }
            return _instance;
        }
    }

    public bool useAutomaticGear = true;
}
