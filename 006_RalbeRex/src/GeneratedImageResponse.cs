/*
 * Holds an image-generation reply: a created value with image URLs, plus remaining and limit
 * counts. The nested objects and the list start non-null.
 */
using System.Collections.Generic;
using System.Windows;
using System.Xml.Serialization;

namespace RalbeRex
{
    public class GeneratedImageResponse
    {
        public Result result = new Result();
        public RemainGenerateImages remain_generate_images = new RemainGenerateImages();

        public class Result
        {
            public long created;
            public List<Data> data = new List<Data>();
        }

        public class Data
        {
            public string url;
        }
        public class RemainGenerateImages
        {
            public int number_remaining;
            public int number_limited;
        }
    }
}
