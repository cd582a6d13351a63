using System.Xml.Serialization;

namespace RalbeRex
{
    // image background information for organization theme
    public class OrgBackground
    {
        /// <summary>
        /// Filled from the organization theme data.
        /// </summary>
        public int Id;
        public string Name;
        public string URL;
    }

    // image/logo information for organization theme
    public class OrgLogo
    {
        public int Id;
        public string Name;
        /// <summary>
        /// Zoom factor used with Position to place the logo.
        /// </summary>
        public double Zoom;
        public string Position;
        public string URL;
    }
}
