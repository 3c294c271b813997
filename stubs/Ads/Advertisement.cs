// Stand-in for the UnityEngine.Advertisements ad service: a plain stand-in. Every named zone is
// ready, and showing an ad prints its zone and reports it finished.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool IsReady(string zone) => !string.IsNullOrEmpty(zone);

        public static void Show(string zone, ShowOptions options)
        {
            Console.WriteLine("rewarded ad: " + zone);
            options.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}
