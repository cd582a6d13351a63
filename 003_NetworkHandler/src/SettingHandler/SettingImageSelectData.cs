/*
 * Holds a slide preview image along with an image count and an index. SetData takes a
 * three-element positional list of int, int and byte[]. Dictionary input uses the inherited
 * FromDict, which assigns ImageCount, ImageIndex and ImageData by property name. ProcessData does
 * nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NetworkHandler.SettingHandler
{
    // Represents a setting item that holds of a image select data.
    public class SettingImageSelectData : SettingItemData
    {
        // Implement ImageCount property
        public int ImageCount { get; set; }
        // Implement ImageIndex property
        public int ImageIndex { get; set; }
        // Implement ImageData property
        public byte[] ImageData { get; set; }

        public override void ProcessData()
        {
            // Do nothing
        }


        public override void SetData(object data)
        {
            try
            {
                if (data is List<object> list)
                {
                    // Three elements are the minimum, and extra trailing elements are ignored.
                    if (list.Count < 3)
                    {
                        throw new ArgumentException(String.Format("Invalid data count for class {0}: {1}", this.GetType().Name, list.Count));
                    }

                    // The index is stored as given and never checked against the count, so
                    // ImageIndex 5 with ImageCount 2 is accepted.
                    if (list[0] is int val1)
                    {
                        ImageCount = val1;
                    }
                    if (list[1] is int val2)
                    {
                        ImageIndex = val2;
                    }
                    // The byte array is stored by reference, so later changes to the caller's
                    // array show up in ImageData.
                    if (list[2] is byte[] val3)
                    {
                        ImageData = val3;
                    }
                }
                else
                {
                    throw new ArgumentException(String.Format("Invalid data for class {0}: {1}", this.GetType().Name, data));
                }
            }
            catch (Exception ex)
            {
                // Data does not conform to the expected format
                throw new ArgumentException("Invalid data for class " + GetType().Name + ": " + ex.Message);
            }
        }
    }
}
