// Stand-in for the Prime31 Android plug-in (not the plug-in): the review prompt is the phone's own service,
// which is not rebuilt; this prints the request it got.
namespace Prime31
{
    public static class EtceteraAndroid
    {
        public static void askForReview(int days, int width, int height, string title, string message, bool flag)
        {
            System.Console.WriteLine($"Review prompt requested: \"{title}\" \"{message}\" after {days} days ({width}x{height}, {flag})");
        }
    }
}
