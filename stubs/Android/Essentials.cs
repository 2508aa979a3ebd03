// Stand-in for Xamarin.Essentials' Share: prints the title and the file that would go to the phone's share sheet.
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public class ShareFile
    {
        public string FullPath { get; }

        public ShareFile(string fullPath)
        {
            FullPath = fullPath;
        }
    }

    public class ShareFileRequest
    {
        public string Title { get; set; }
        public ShareFile File { get; set; }
    }

    public static class Share
    {
        public static Task RequestAsync(ShareFileRequest request)
        {
            Console.WriteLine("Compartilhar: " + request.Title + " " + request.File.FullPath);
            return Task.CompletedTask;
        }
    }
}
