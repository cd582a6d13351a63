namespace NetworkHandler.SettingHandler
{
    // Represents a setting item for adding a filter.
    public class SettingAddFilterDataItem : SettingItemData
    {
        /// <summary>
        /// Only FromDict by property name fills these, because SetData does nothing.
        /// </summary>
        public string Fill { get; set; }
        public string Stroke { get; set; }
        public double StrokeThickness { get; set; }
        public bool IsLocked { get; set; }
        public byte[] RawImage { get; set; }

        public override void ProcessData()
        {
            // Do nothing
        }

        public override void SetData(object data)
        {
            // Do nothing
        }
    }
}
