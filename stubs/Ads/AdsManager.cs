// Stand-in for AppAdvisory's ads manager (AppAdvisory.Ads): no interstitial is ever ready and showing one does nothing.
namespace AppAdvisory.Ads
{
    public class Singleton<T> where T : class, new()
    {
        private static T _instance;

        public static T instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new T();
                }
                return _instance;
            }
        }
    }

    public class AdsManager : Singleton<AdsManager>
    {
        public bool IsReadyInterstitial()
        {
            return false;
        }

        public void ShowInterstitial()
        {
        }
    }
}
