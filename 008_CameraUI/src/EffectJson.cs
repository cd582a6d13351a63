/*
 * A mutable record of one effect's settings. The parameterless constructor supplies defaults, the
 * second constructor makes a field-by-field copy, and isValid checks that the record can be used.
 */
using System.IO.Compression;
using System.Runtime.Serialization.Json;
using System.Windows;
using System.IO;
using System.Windows.Resources;
using System.Windows.Threading;
using Microsoft.Win32;

namespace CameraUI
{
    public class EffectJson
    {
        public string filename { get; set; }//file name of the image or video to be displayed
        public string command { get; set; }
        public int width { get; set; }
        public int height { get; set; }
        public int number { get; set; }
        public int speed { get; set; }
        public string fade { get; set; }
        public string movement { get; set; }
        public int timer { get; set; }
        public int r_offset { get; set; }
        public int g_offset { get; set; }
        public int b_offset { get; set; }
        public string response { get; set; }
        public string category { get; set; }
        public int mode { get; set; }

        public EffectJson()
        {
             // number starts at 10, speed at 50, and fade and movement at the strings none and
             // move-none. A default instance still fails isValid, because filename is empty and
             // width and height are 0.
             filename = "";
             command = "";
             width = 0;
             height = 0;
             number = 10;
             speed = 50;
             fade = "none";
             movement = "move-none";
             timer = 0;
             r_offset = 242;

             g_offset = 246;
             b_offset = 248;
             response = "";
             category = "";
             mode = 0;
        }

        /// <summary>
        /// Copies every property. Strings are shared references, which is harmless because strings
        /// are immutable, so later changes to either object leave the other unchanged.
        /// </summary>
        public EffectJson(EffectJson prev)
        {
            filename = prev.filename;
            command = prev.command;
            width = prev.width;
            height = prev.height;
            number = prev.number;
            speed = prev.speed;
            fade = prev.fade;
            movement = prev.movement;
            timer = prev.timer;
            r_offset = prev.r_offset;
            g_offset = prev.g_offset;
            b_offset = prev.b_offset;
            response = prev.response;
            category = prev.category;
            mode = prev.mode;
        }

        ~EffectJson()
        {

        }

        public bool isValid() 
        {
            // Returns false when no file exists at filename (an empty name counts as missing),
            // when width, height or number is 0 or less, or when fade is empty. speed, timer, the
            // offsets and mode are not checked.
            if (!File.Exists(filename) || width <= 0 || height <= 0|| number <= 0 || fade == string.Empty)
            {
              return false;
            }
            return true;
        }
    }
}
