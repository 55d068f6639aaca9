// Stand-in for Android's storage: the external storage folder (EXTERNAL_STORAGE, else one under the temp
// folder), Java.IO.File, BitmapFactory, the media store and Android.Net.Uri.
using System;
using System.IO;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;

namespace Android.OS
{
    public static class Environment
    {
        public static Java.IO.File ExternalStorageDirectory => new Java.IO.File(Directory.CreateDirectory(
            System.Environment.GetEnvironmentVariable("EXTERNAL_STORAGE") ?? System.IO.Path.Combine(System.IO.Path.GetTempPath(), "sdcard")).FullName);
    }
}

namespace Java.IO
{
    public class File
    {
        public static readonly string Separator = "/";

        public File(string pathname)
        {
            AbsolutePath = Path.GetFullPath(pathname);
        }

        public string AbsolutePath { get; }

        public bool Exists() => Path.Exists(AbsolutePath);

        public bool Mkdir()
        {
            if (Exists() || !Directory.Exists(Path.GetDirectoryName(AbsolutePath)))
                return false;
            Directory.CreateDirectory(AbsolutePath);
            return true;
        }
    }
}

namespace Android.Net
{
    public class Uri
    {
        readonly string text;

        Uri(string text)
        {
            this.text = text;
        }

        public static Uri Parse(string uriString) => new Uri(uriString ?? throw new ArgumentNullException(nameof(uriString)));

        public string Scheme => text.IndexOf(':') > 0 ? text[..text.IndexOf(':')] : null;

        public override string ToString() => text;
    }
}

namespace Android.Graphics
{
    public class Bitmap
    {
        internal byte[] Data;
    }

    public static class BitmapFactory
    {
        public static Bitmap DecodeResource(Resources res, int id) => new Bitmap { Data = System.IO.File.ReadAllBytes(res.Path(id, ".png")) };
    }
}

namespace Android.Provider
{
    public static class MediaStore
    {
        public static class Images
        {
            public static class Media
            {
                public static string InsertImage(ContentResolver cr, Bitmap source, string title, string description)
                {
                    var name = DateTime.Now.Ticks.ToString();
                    // Writes the bitmap as a file named by the clock ticks and returns a made-up
                    // content URI. Title and description are dropped, unlike the media store,
                    // which records them.
                    System.IO.File.WriteAllBytes(Path.Combine(OS.Environment.ExternalStorageDirectory.AbsolutePath, "DCIM", "Camera", name + ".png"), source.Data);
                    return "content://media/external/images/media/" + name;
                }
            }
        }
    }
}
