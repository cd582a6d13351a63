/*
 * Holds an uploaded file as a name plus its raw bytes. SetData takes a two-element list, string
 * then byte[]; dictionaries go through the inherited reflection-based FromDict. ProcessData does
 * nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NetworkHandler.SettingHandler
{
    // Represents a setting item that holds of a file data.
    public class SettingFileData : SettingItemData
    {
        // Implement FileName, RawData property
        public string FileName { get; set; }
        public byte[] RawData { get; set; }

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
                    // Fewer than two elements is rejected; after the outer catch rewraps it, the
                    // message names the class twice.
                    if (list.Count < 2)
                    {
                        throw new ArgumentException(String.Format("Invalid data count for class {0}: {1}", this.GetType().Name, list.Count));
                    }

                    // A null or non-string first element leaves FileName unchanged, and a
                    // non-byte[] second element leaves RawData unchanged, without any error.
                    if (list[0] is string val1)
                    {
                        FileName = val1;
                    }
                    if (list[1] is byte[] val2)
                    {
                        RawData = val2;
                    }
                }
                else
                {
                    // A non-list input, for example an object array with the same contents, lands
                    // here because only List<object> matches.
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
