/*
 * Turns XML response text into typed results. Each ResponseParser method loads the text into an
 * XmlDocument with external resolution switched off. If the text is not well-formed XML it returns
 * an empty or default result; otherwise it walks a fixed XPath under a root element named resp and
 * copies child text into a dictionary or object. ResponseXmlParser<T> instead hands the whole text
 * to XmlSerializer and falls back to a new T on any exception. The methods share no state, so they
 * can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using System.Web;
using System.Globalization;
using RestSharp;
using System.Xml.Serialization;
using System.Web.UI.WebControls;

namespace RalbeRex
{
    /// <summary>
    /// Organisation settings filled by ProcessOrgSettingXML; any element the response omits or
    /// leaves empty keeps the default here (access flags true, lock flags false, default indices
    /// 0).
    /// </summary>
    public class OrgSetting
    {
        /// <summary>
        /// Both lists start empty and receive one entry per child element, in document order.
        /// </summary>
        public List<OrgBackground> OrgBackgrounds = new List<OrgBackground>(); 
        public List<OrgLogo> OrgLogos = new List<OrgLogo>();
        public bool AccessLocalImage = true;
        public bool AccessLocalLogo = true;
        public int DefaultBackgroundIndex;
        public int DefaultLogoIndex;
        public bool LockBackground = false;
        public bool LockLogo = false;
        public bool LockEffect = false;
        public bool LockUnsplash = false;
        public bool LockAvatar = false;
        public bool LockFilter = false;
        public bool LockVideoBackground = false;
        public bool LockSlide = false;
        public bool LockSplashScreen = false;
        public bool LockTwitchLogin = false;
        public bool LockGoogleLogin = false;
        public bool LockAzureLogin = false;
    }

    /// <summary>
    /// The new() constraint lets Process build a fallback instance without knowing the concrete
    /// type.
    /// </summary>
    public class ResponseXmlParser<T> where T: new()
    {
        public T Process(string text)
        {
            // Created before the try block so a failed parse still returns a fresh T.
            T result = new T();

            try
            {
                // The whole body is guarded, so a serializer that cannot be built for T is handled
                // the same way as malformed text.
                XmlSerializer serializer = new XmlSerializer(typeof(T));
                using (TextReader reader = new StringReader(text))
                {
                    // If the text deserializes, this replaces the fallback; otherwise the catch
                    // discards the error and the caller gets the default T, indistinguishable from
                    // an empty response.
                    result = (T)serializer.Deserialize(reader);
                }
            }
            catch (Exception)
            {
            }

            return result;
        }

    }

    public class ResponseParser
    {
        /// <summary>
        /// Flattens the direct children of resp into name-to-text pairs.
        /// </summary>
        public Dictionary<string, string> ProcessXML(string text)
        {
            XmlDocument xmlDocument = new XmlDocument();
            // With no resolver, LoadXml does not fetch external DTDs or entities referenced by the
            // response.
            xmlDocument.XmlResolver = null;
            Dictionary<string, string> result = new Dictionary<string, string>();

            try
            {
                xmlDocument.LoadXml(text);
            }
            catch (XmlException)
            {
                return result;
            }

            // The path is absolute, so a document whose root is not resp yields no nodes and an
            // empty dictionary.
            foreach (XmlNode node in xmlDocument.DocumentElement.SelectNodes("/resp/*"))
            {
                // A repeated element name overwrites the earlier value, so
                // <status>a</status><status>b</status> leaves status = "b"; InnerText joins the
                // text of any nested elements.
                result[node.Name] = node.InnerText;
            }

            return result;
        }

        /// <summary>
        /// Maps each capability element's name attribute to a boolean.
        /// </summary>
        public Dictionary<string, bool> ProcessCapabilitiesXML(string text)
        {
            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.XmlResolver = null;
            Dictionary<string, bool> result = new Dictionary<string, bool>();

            try
            {
                xmlDocument.LoadXml(text);
            }
            catch (XmlException)
            {
                return result;
            }

            foreach (XmlNode node in xmlDocument.DocumentElement.SelectNodes("/resp/capabilities/*"))
            {
                // Each child must carry a name attribute, since its value is read without a check;
                // only the exact text "true" maps to true, so "True" or "1" become false.
                result[node.Attributes.GetNamedItem("name").InnerText] = node.InnerText == "true";
            }

            return result;
        }

        /// <summary>
        /// Reads the remaining and limited image counts; fields whose elements are absent keep
        /// ImageGenInfo's defaults.
        /// </summary>
        public ImageGenInfo ProcessImageGenInfo(string text)
        {
            ImageGenInfo info = new ImageGenInfo();
            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.XmlResolver = null;

            try
            {
                xmlDocument.LoadXml(text);
            }
            catch (XmlException)
            {
                return info;
            }

            foreach (XmlNode node in xmlDocument.DocumentElement.SelectNodes("/resp/remain_generate_images/*"))
            {
                // Empty elements are skipped, but non-numeric or out-of-range text makes
                // Int32.Parse throw, and that exception is not caught here.
                if (node.Name == "number_remaining" && !string.IsNullOrEmpty(node.InnerText))
                {
                    info.remain = Int32.Parse(node.InnerText);
                }
                else if (node.Name == "number_limited" && !String.IsNullOrEmpty(node.InnerText))
                {
                    info.limit = Int32.Parse(node.InnerText);
                }
            }

            return info;
        }

        /// <summary>
        /// Builds an OrgSetting in three passes over org_setting: scalar flags and indices, then
        /// backgrounds, then logos.
        /// </summary>
        public OrgSetting ProcessOrgSettingXML(string text)
        {
            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.XmlResolver = null;
            OrgSetting result = new OrgSetting();            

            try
            {
                xmlDocument.LoadXml(text);
            }
            catch (XmlException)
            {
                return result;
            }

            // Every child of org_setting is visited, including backgrounds and logos, which match
            // no branch here and are left to the later passes.
            foreach (XmlNode node in xmlDocument.DocumentElement.SelectNodes("/resp/org_setting/*"))
            {
                if (node.Name == "lock_background" && !string.IsNullOrEmpty(node.InnerText))
                {
                    // Flags are true only for the exact text "1"; "0", "true" or "yes" all give
                    // false. An empty element is skipped, so an empty access_local_image stays
                    // true.
                    result.LockBackground = node.InnerText.Equals("1");
                }
                else if (node.Name == "access_local_image" && !string.IsNullOrEmpty(node.InnerText))
                {
                    result.AccessLocalImage = node.InnerText.Equals("1");
                }
                else if (node.Name == "default_background" && !string.IsNullOrEmpty(node.InnerText))
                {
                    // Parsed with the current culture; non-numeric text throws out of this method.
                    result.DefaultBackgroundIndex = Int32.Parse(node.InnerText);
                }
                else if (node.Name == "default_logo" && !string.IsNullOrEmpty(node.InnerText))
                {
                    result.DefaultLogoIndex = Int32.Parse(node.InnerText);
                }
                else if (node.Name == "lock_logo" && !string.IsNullOrEmpty(node.InnerText))
                {
                    result.LockLogo = node.InnerText.Equals("1");
                }
                else if (node.Name == "access_local_logo" && !string.IsNullOrEmpty(node.InnerText))
                {
                    result.AccessLocalLogo = node.InnerText.Equals("1");
                }
                else if (node.Name == "lock_effect" && !string.IsNullOrEmpty(node.InnerText))
                {
                    result.LockEffect = node.InnerText.Equals("1");
                }
                else if (node.Name == "lock_unsplash" && !string.IsNullOrEmpty(node.InnerText))
                {
                    result.LockUnsplash = node.InnerText.Equals("1");
                }
                else if (node.Name == "lock_avatar" && !string.IsNullOrEmpty(node.InnerText))
                {
                    result.LockAvatar = node.InnerText.Equals("1");
                }
                else if (node.Name == "lock_filter" && !string.IsNullOrEmpty(node.InnerText))
                {
                    result.LockFilter = node.InnerText.Equals("1");
                }
                else if (node.Name == "lock_video_background" && !string.IsNullOrEmpty(node.InnerText))
                {
                    result.LockVideoBackground = node.InnerText.Equals("1");
                }
                else if (node.Name == "lock_slide" && !string.IsNullOrEmpty(node.InnerText))
                {
                    result.LockSlide = node.InnerText.Equals("1");
                }
                else if (node.Name == "lock_splash_screen" && !string.IsNullOrEmpty(node.InnerText))
                {
                    result.LockSplashScreen = node.InnerText.Equals("1");
                }
                else if (node.Name == "lock_twitch_login" && !string.IsNullOrEmpty(node.InnerText))
                {
                    result.LockTwitchLogin = node.InnerText.Equals("1");
                }
                else if (node.Name == "lock_azure_login" && !string.IsNullOrEmpty(node.InnerText))
                {
                    result.LockAzureLogin = node.InnerText.Equals("1");
                }
                else if (node.Name == "lock_google_login" && !string.IsNullOrEmpty(node.InnerText))
                {
                    result.LockGoogleLogin = node.InnerText.Equals("1");
                }
            }

            // Each child of backgrounds becomes one OrgBackground even if it has no url or id, in
            // which case those fields keep their defaults.
            foreach (XmlNode node in xmlDocument.DocumentElement.SelectNodes("/resp/org_setting/backgrounds/*"))
            {
                OrgBackground orgBackground = new OrgBackground();
                foreach (XmlNode innerNode in node.ChildNodes)
                {
                    if (innerNode.Name == "url" && !string.IsNullOrEmpty(innerNode.InnerText))
                    {
                        orgBackground.URL = innerNode.InnerText;
                    }
                    else if (innerNode.Name == "id" && !string.IsNullOrEmpty(innerNode.InnerText))
                    {
                        orgBackground.Id = Int32.Parse(innerNode.InnerText);
                    }
                }
                result.OrgBackgrounds.Add(orgBackground);
            }

            foreach (XmlNode node in xmlDocument.DocumentElement.SelectNodes("/resp/org_setting/logos/*"))
            {
                OrgLogo orgLogo= new OrgLogo();
                foreach (XmlNode innerNode in node.ChildNodes)
                {
                    // Unlike backgrounds, logo fields are parsed without an empty check, so an
                    // empty id or zoom makes Parse throw.
                    if (innerNode.Name == "id")
                    {
                        orgLogo.Id = Int32.Parse(innerNode.InnerText);
                    }
                    else if (innerNode.Name == "zoom")
                    {
                        // The invariant culture makes "1.5" read as 1.5 regardless of the
                        // machine's locale, where a comma-decimal locale would otherwise misread
                        // it.
                        orgLogo.Zoom = Double.Parse(innerNode.InnerText, CultureInfo.InvariantCulture);
                    }
                    else if (innerNode.Name == "position")
                    {
                        orgLogo.Position = innerNode.InnerText;
                    }
                    else if (innerNode.Name == "url")
                    {
                        orgLogo.URL = innerNode.InnerText;
                    }
                }
                // The logo is added after all its children are read, so a logo element with no
                // known children still produces an entry with default fields.
                result.OrgLogos.Add(orgLogo);
            }

            return result;
        }
    }
}
