// Stand-in for Xam.Plugin.Share: the phone's share sheet prints what is shared and reports success.
using System;
using System.Threading.Tasks;
using Plugin.Share.Abstractions;

namespace Plugin.Share.Abstractions
{
    public class ShareMessage
    {
        public string Title { get; set; }
        public string Text { get; set; }
    }

    public interface IShare
    {
        Task<bool> Share(ShareMessage message);
    }
}

namespace Plugin.Share
{
    public static class CrossShare
    {
        public static IShare Current { get; } = new ShareSheet();

        class ShareSheet : IShare
        {
            public Task<bool> Share(ShareMessage message)
            {
                Console.WriteLine($"share: {message.Title}: {message.Text}");
                // The result is fixed at true here, whatever the platform would have reported.
                return Task.FromResult(true);
            }
        }
    }
}
