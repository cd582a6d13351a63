/*
 * Holds the shape of a list of photo results. results contains items, each with an id, full,
 * regular and thumb URL strings, and a user with a username, a name and a links.html string. Every
 * property is settable and defaults to null.
 */
using System.Collections.Generic;

namespace CameraUI
{
    public class UnsplashResult
    {
        public List<UnsplashItem> results { get; set; }

        public class UnsplashItemUrls
        {
            public string full { get; set; }
            public string regular { get; set; }
            public string thumb { get; set; }
        }

        public class UnsplashUserLink
        {
            public string html { get; set; }
        }

        public class UnsplashUser
        {
            public string username { get; set; }
            public string name { get; set; }
            public UnsplashUserLink links { get; set; }
        }

        public class UnsplashItem
        {
            public string id { get; set; }
            public UnsplashItemUrls urls { get; set; }
            public UnsplashUser user { get; set; } 
        }
    }
}
